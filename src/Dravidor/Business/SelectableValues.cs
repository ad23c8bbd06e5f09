using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Collections;

using Dravidor.Common;

using Dravidor.Business;

namespace Dravidor.Business
{
	///<summary>
	///Represents a collection of SelectableValue objects, which are names of values with selection status, 
	///and a list of help methods.
	///</summary>
	///<typeparam name="C">The type of the Value property in SelectableValue.  This will be used 
	///to interpret the Value property.</typeparam>
	public class SelectableValues<C> : BindingList<SelectableValue<C>>
	{
		/// <summary>
		///Add a new SelectableValue to the list.
		/// </summary>
		/// <param name="value">The value being encapsulated.</param>
		/// <param name="formatString">The preferred format string.</param>
		public SelectableValue<C> Add(C value, string formatString = null)
		{
			return Add(value, false, formatString);
		}

		/// <summary>
		///Adds a selectable value to the list.
		/// </summary>
		/// <param name="value">The value to be encapsulated.</param>
		/// <param name="selected">Whether or not the value is selected.</param>
		/// <param name="formatString">The format string to use when displaying the value.</param>
		/// <returns>The added selectable value.</returns>
		public SelectableValue<C> Add(C value, bool selected, string formatString = null)
		{
			return Add(value, null, selected, formatString);
		}

		/// <summary>
		///Adds a selectable value to the list.
		/// </summary>
		/// <param name="value">The value to be encapsulated.</param>
		/// <param name="count">The count associated with this value.</param>
		/// <param name="selected">Whether or not the value is selected.</param>
		/// <param name="formatString">The format string to use when displaying the value.</param>
		/// <returns>The added selectable value.</returns>
		public SelectableValue<C> Add(C value, int count, bool selected, string formatString = null)
		{
			return Add(value, null, count, selected, formatString);
		}

		/// <summary>
		///Adds a selectable value to the list.
		/// </summary>
		/// <param name="value">The value to be encapsulated.</param>
		/// <param name="display">How the value will be displayed in controls.</param>
		/// <param name="selected">Whether or not the value is selected.</param>
		/// <param name="formatString">The format string to use when displaying the value.</param>
		/// <returns>The added selectable value.</returns>
		public SelectableValue<C> Add(C value, string display, bool selected, string formatString = null)
		{
			// Without an explicit count, an added value has a count of 1.
			return Add(value, display, 1, selected, formatString);
		}

		///<summary>
		///Adds a selectable value to the list.
		///</summary>
		/// <param name="value">The value to be encapsulated.</param>
		/// <param name="display">How the value will be displayed in controls.</param>
		/// <param name="count">The count associated with this value.</param>
		/// <param name="selected">Whether or not the value is selected.</param>
		/// <param name="formatString">The format string to use when displaying the value.</param>
		/// <returns>The added selectable value.</returns>
		public SelectableValue<C> Add(C value, string display, int count, bool selected, string formatString = null)
		{
			SelectableValue<C> sc = new SelectableValue<C>();
			sc.Value = value;
			sc.FormatString = formatString;
			sc.Display = display;
			sc.Count = count;
			sc.Selected = selected;

			base.Add(sc);

			return sc;
		}

		///<summary>
		///Adds a selectable value to the list.
		///</summary>
		/// <param name="values">The values to be added.</param>
		/// <param name="formatString">The format string to use when displaying the values.</param>
		public void AddRange(IEnumerable<C> values, string formatString = null)
		{
			foreach (C value in values) Add(value, formatString);
		}

		///<summary>
		///Gets the SelectableValue corresponding to the specified value.
		///</summary>
		/// <param name="value">The value we want associated with the corresponding SelectableValue.</param>
		/// <returns>The SelectableValue corresponding to the specified value.</returns>
		public SelectableValue<C> GetSelectableValue(object value)
		{
			foreach (SelectableValue<C> item in this)
			{
				// Uses Equals on the stored value, so a boxed int does not match a long or a
				// string of the same number.
				if (item.Value == null) { if (value == null) return item; }
				else if (item.Value.Equals(value)) return item;
			}
			return null;
		}

		///<summary>
		///Whether or not this list contains a SelectableValue with the specified value.
		///</summary>
		/// <param name="value">The value we're looking for in this list.</param>
		/// <returns>True if a value is stored in this list.</returns>
		public bool ContainsSelectableValue(object value)
		{
			return GetSelectableValue(value) != null;
		}

		///<summary>
		///Whether or not all the items stored in this list are selected.
		///</summary>
		public bool IsAllSelected
		{
			get
			{
				foreach (SelectableValue<C> item in this) if (!item.Selected) return false;
				return true;
			}
		}

		///<summary>
		///Whether or not the specified item is selected.  Returns false if the item is not found.
		///</summary>
		/// <param name="value">The item's value we're checking.</param>
		/// <returns>True if the item is found and it is selected.</returns>
		public bool IsSelected(object value)
		{
			SelectableValue<C> svc = GetSelectableValue(value);
			if (svc != null) return svc.Selected;
			return false;
		}

		///<summary>
		///The count of items that are selected.
		///</summary>
		public int SelectedCount
		{
			get
			{
				int count = 0;
				foreach (SelectableValue<C> item in this) if (item.Selected) ++count;
				return count;
			}
		}

		///<summary>
		///Sets all items to be either all selected or all deselected.
		///</summary>
		/// <param name="selected">True to select all items, false to deselect them.</param>
		public void SetAllSelected(bool selected)
		{
			foreach (SelectableValue<C> item in this) item.Selected = selected;
		}

		///<summary>
		///Uses the specified list to set the selected members of this list.
		///</summary>
		/// <param name="selectableValuesToCopyFrom">The values whose selection status is copied.</param>
		public void SetSelectedFrom(IEnumerable<SelectableValue<C>> selectableValuesToCopyFrom)
		{
			foreach (SelectableValue<C> selectableValue in selectableValuesToCopyFrom)
			{
				SelectableValue<C> svc = GetSelectableValue(selectableValue.Value);
				if (svc != null) svc.Selected = selectableValue.Selected;
			}
		}

		///<summary>
		///Gets an array of all the selected items.
		///</summary>
		/// <returns>All the selected items.</returns>
		public C[] GetSelectedValues()
		{
			return this
				.Where(x => x.Selected)
				.Select(x => x.Value)
				.ToArray();
		}

		///<summary>
		///Adds the values from a particular property within a collection of objects.
		///</summary>
		/// <param name="collection">The collection of objects (not the collection in this class).</param>
		/// <param name="propertyName">The property of the objects from which we'll be getting the values to be 
		/// added to our list.</param>
		/// <param name="formatString">The format string to use when displaying the values.</param>
		public void Add(IEnumerable collection, string propertyName, string formatString)
		{
			PropertyInfo propertyInfo = GetProperty(collection, propertyName);
			if (propertyInfo == null) return;

			SortedDictionary<C, int> counts = new SortedDictionary<C, int>();
			
			int numNull = 0;
			foreach (object item in collection)
			{
				object value = propertyInfo.GetValue(item, null);
				C selectableValue = ToSelectableValue(value);
				// For a value type C, default(C) is not null, so nothing is counted as null and
				// unmapped values appear as a 0 entry.
				if (selectableValue == null) { ++numNull; continue; }

				int count = 0;
				// Duplicates are merged, and their number becomes the item's Count; the keys come
				// out in sorted order.
				if (!counts.TryGetValue(selectableValue, out count)) counts.Add(selectableValue, 1);
				else counts[selectableValue] = ++count;
			}

			// All null values become a single entry placed first, holding their count; every added
			// entry starts selected.
			if (numNull > 0) Add(default(C), numNull, true, formatString);
			foreach (KeyValuePair<C, int> pair in counts)
			{
				Add(pair.Key, pair.Value, true, formatString);
			}
		}

		private static C ToSelectableValue(object obj)
		{
			if (obj == null) return default(C);

			// Only an exact type match is passed through; other values are taken only via the sort
			// items or the DateTime, double and int cases below.
			if (obj.GetType() == typeof(C)) return (C)obj;

			MultiValueSortItem mvsi = obj as MultiValueSortItem;
			if (mvsi != null) return ToSelectableValue(mvsi);

			SortValueItem svi = obj as SortValueItem;
			if (svi != null) return ToSelectableValue(svi);

			DateTime? dtNull = obj as DateTime?;
			// These casts throw InvalidCastException when C is not the matching type.
			if (dtNull != null && dtNull.HasValue) return (C)(object)dtNull;

			double? dNull = obj as double?;
			if (dNull != null && dNull.HasValue) return (C)(object)dNull;

			int? iNull = obj as int?;
			if (iNull != null && iNull.HasValue) return (C)(object)iNull;

			return default(C);
		}

		private static C ToSelectableValue(MultiValueSortItem obj)
		{
			IComparable iComparable = obj.Value;
			if (iComparable.GetType() == typeof(C)) return (C)(object)iComparable;

			MultiValueSortItem mviComparable = iComparable as MultiValueSortItem;
			if (mviComparable != null) return ToSelectableValue(mviComparable);

			SortValueItem svi = iComparable as SortValueItem;
			if (svi != null) return ToSelectableValue(svi);

			return default(C);
		}

		private static C ToSelectableValue(SortValueItem sortValueItem)
		{
			// Throws InvalidCastException if the wrapped value is not of type C.
			return (C)(object)sortValueItem.Value;
		}

		/// <summary>
		/// This static cache is shared across instances without locking.
		/// </summary>
		private static readonly Dictionary<string, PropertyInfo> s_cache = new Dictionary<string, PropertyInfo>();

		private static PropertyInfo GetProperty(IEnumerable enumerable, string propertyName)
		{
			// Only the first item's type is checked; the remaining items are assumed to have the
			// same type.
			foreach (object item in enumerable)
			{
				PropertyInfo propertyInfo = null;
				
				Type type = item.GetType();
				// The key combines the type and the property name, so the same property name on
				// different types is cached separately.
				string key = type.ToString() + " " + propertyName;
				if (s_cache.TryGetValue(key, out propertyInfo)) return propertyInfo;
				
				propertyInfo = type.GetProperty(propertyName);
				if (propertyInfo == null) return null;
				
				s_cache.Add(key, propertyInfo);
				
				return propertyInfo;
			}
			return null;
		}

		/// <summary>
		///Creates a new SelectableValues instance with the values in the collection added.
		/// </summary>
		/// <param name="collection">The collection of objects (not the collection in this class).</param>
		/// <param name="propertyName">The property of the objects from which we'll be getting the values to be 
		/// added to our list.</param>
		/// <param name="formatString">The format string to use when displaying the values.</param>
		/// <returns>A new SelectableValues instance with the values in the collection added.</returns>
		public static SelectableValues<C> NewSelectableValues(IEnumerable collection, string propertyName, string formatString)
		{
			SelectableValues<C> ss = new SelectableValues<C>();
			ss.Add(collection, propertyName, formatString);
			return ss;
		}
	}
}

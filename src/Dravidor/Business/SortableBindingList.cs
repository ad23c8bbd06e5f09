/*
 * Wraps each sort change of SortableBindingListBase in notifications. Applying a sort either way
 * or removing it raises SortChanging, calls the base class, then raises SortChanged. RefreshSort
 * reapplies the current property and direction through the same path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dravidor.Business
{
	/// <summary>
	/// A generic sortable binding list.
	/// </summary>
	/// <typeparam name="T">The type of the stored items.</typeparam>
	public class SortableBindingList<T> : SortableBindingListBase<T>, ISortable
	{
		/// <summary>
		/// Exposes the base SourceList through ISortable as a non-generic IEnumerable.
		/// </summary>
		IEnumerable ISortable.SourceList { get { return SourceList; } }
		
		public SortableBindingList(IList<T> list) : base(list) { }

		public event EventHandler SortChanging;
		private void OnSortChanging()
		{
			if (SortChanging != null) SortChanging(this, EventArgs.Empty);
		}

		public event EventHandler SortChanged;
		private void OnSortChanged()
		{
			if (SortChanged != null) SortChanged(this, EventArgs.Empty);
		}

		public override void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			// If the base sort throws, SortChanged is not raised for this call.
			OnSortChanging();
			base.ApplySort(property, direction);
			OnSortChanged();
		}

		public override void ApplySort(string propertyName, ListSortDirection direction)
		{
			OnSortChanging();
			base.ApplySort(propertyName, direction);
			OnSortChanged();
		}

		public override void RemoveSort()
		{
			OnSortChanging();
			base.RemoveSort();
			OnSortChanged();
		}

		/// <summary>
		/// Refreshes sort applied to the list.
		/// </summary>
		public void RefreshSort()
		{
			// This goes through the overridden ApplySort, so both events fire.
			ApplySort(SortProperty, SortDirection);
		}
	}
}

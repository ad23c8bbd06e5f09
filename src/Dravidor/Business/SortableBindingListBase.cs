using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Dravidor.Business
{
	/// <summary>
	/// Presents a list as a binding list that sorts by a property of its items.
	/// </summary>
	/// <remarks>
	/// IBindingList is implemented again so that its ApplySort and RemoveSort reach the virtual
	/// methods below, and a subclass sees sorts asked for through the interface too.
	/// </remarks>
	/// <typeparam name="T">The type of the stored items.</typeparam>
	public class SortableBindingListBase<T> : BindingList<T>, IBindingList
	{
		private bool m_isSorted = false;
		private PropertyDescriptor m_sortProperty = null;
		private ListSortDirection m_sortDirection = ListSortDirection.Ascending;
		/// <summary>
		/// The items in the order they had before the first sort, which RemoveSort restores.
		/// </summary>
		private List<T> m_unsortedItems = null;

		public SortableBindingListBase(IList<T> list) : base(list) { }

		/// <summary>
		/// The list this binding list presents; sorting reorders it in place.
		/// </summary>
		public IList<T> SourceList { get { return Items; } }

		public bool IsSorted { get { return m_isSorted; } }
		public PropertyDescriptor SortProperty { get { return m_sortProperty; } }
		public ListSortDirection SortDirection { get { return m_sortDirection; } }

		protected override bool SupportsSortingCore { get { return true; } }
		protected override bool IsSortedCore { get { return m_isSorted; } }
		protected override PropertyDescriptor SortPropertyCore { get { return m_sortProperty; } }
		protected override ListSortDirection SortDirectionCore { get { return m_sortDirection; } }

		public virtual void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			ApplySortCore(property, direction);
		}

		/// <summary>
		/// Sorts by the property of T with the given name.
		/// </summary>
		/// <exception cref="ArgumentException">No property of T has that name.</exception>
		public virtual void ApplySort(string propertyName, ListSortDirection direction)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(T)).Find(propertyName, false);
			if (property == null)
				throw new ArgumentException(string.Format(StringsBiz.PropertyNameNotFound, propertyName), "propertyName");
			ApplySortCore(property, direction);
		}

		public virtual void RemoveSort()
		{
			RemoveSortCore();
		}

		protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
		{
			if (m_unsortedItems == null) m_unsortedItems = new List<T>(Items);

			// OrderBy is stable, so items with equal values keep their order.
			Func<T, object> key = item => property.GetValue(item);
			IComparer<object> comparer = Comparer<object>.Default;
			List<T> sorted = (direction == ListSortDirection.Ascending ?
				Items.OrderBy(key, comparer) :
				Items.OrderByDescending(key, comparer)).ToList();

			m_sortProperty = property;
			m_sortDirection = direction;
			m_isSorted = true;
			Reorder(sorted);
		}

		protected override void RemoveSortCore()
		{
			if (m_unsortedItems != null)
			{
				// Items added since the first sort have no earlier place, so they go last.
				List<T> unsorted = Items.OrderBy(item =>
				{
					int index = m_unsortedItems.IndexOf(item);
					return index < 0 ? int.MaxValue : index;
				}).ToList();
				m_unsortedItems = null;
				Reorder(unsorted);
			}

			m_sortProperty = null;
			m_isSorted = false;
		}

		private void Reorder(List<T> items)
		{
			for (int i = 0; i < items.Count; i++) Items[i] = items[i];
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}
	}
}

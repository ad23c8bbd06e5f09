using System.ComponentModel;
using System.Collections.Generic;

namespace Dravidor.Business
{
    public static class FilterFactory
    {
        /// <summary>
        /// returns a FilterableBindingList which is not sorted.
        /// Initializes a PrefixFilter for filtering
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static FilterableBindingList<T> GetSortedFilter<T>(IList<T> list)
        {
            // string.Empty skips the initial sort.
            return GetSortedFilter<T>(list, string.Empty);
        }
        /// <summary>
        /// returns a FilterableBindingList which is sorted on the specified property.
        /// Initializes a PrefixFilter for filtering
        /// by using the specified property
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="defaultSortProperty"></param>
        /// <returns></returns>
        public static FilterableBindingList<T> GetSortedFilter<T>(IList<T> list, string defaultSortProperty)
        {
            // The sortable wrapper is the bindable source, so sort calls on the filterable list
            // are forwarded to it.
            SortableBindingList<T> sblList = new SortableBindingList<T>(list);
            FilterableBindingList<T> fblList = new FilterableBindingList<T>(sblList);
            fblList.FilterMethod = new FilterMethod(PrefixFilter.Filter);

            // Always ascending. The name is resolved by the sortable list.
            if (!string.IsNullOrEmpty(defaultSortProperty))
                sblList.ApplySort(defaultSortProperty, ListSortDirection.Ascending);

            return fblList;
        }
    }
}

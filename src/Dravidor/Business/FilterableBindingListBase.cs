using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace Dravidor.Business
{
    /// <summary>
    /// Class that implements filtering over a generic Bindinglist
    /// </summary>
    /// <example>
    /// By default the constructor of a FilterableBindingList uses StartsWithFilter. The filtering can
    /// be over multiple properties.
    /// 
    /// First get the PropertyDescriptors of the properties:
    /// <code>
    /// List&lt;PropertyDescriptor&gt; props = new List&lt;PropertyDescriptor&gt;();
    /// props.Add(TypeDescriptor.GetProperties(typeof(Contact))["FirstName"]);
    /// props.Add(TypeDescriptor.GetProperties(typeof(Contact))["LastName"]);
    /// </code>
    /// 
    /// But It is possible to assign a special filter method which fits your needs. The signature of a filter
    /// method is specified in the FilterMethod Delegate. The filtering is property independent, because you
    /// need to pass the value of the candidate property in this method. So its possible that a filter method
    /// for string values will fail if you use it with longs.
    ///<code>
    /// FilterableBindingList&lt;Contact&gt; flc = new FilterableBindingList&lt;Contact&gt;(contacts);
    /// 
    /// flc.FilterMethod = new FilterMethod(PrefixFilter.Filter);
    /// 
    /// flc.ApplyFilter(props.ToArray(), Filter.Text);
    ///</code>
    /// </example>
    public class FilterableBindingListBase<T> : IList<T>, IBindingList, IList, ICancelAddNew
    {
        //The source list of the filterable binding list.The source list
        //may be a so called non bindable list(i.e. a List<T>) which does not 
        //implement the binding interfaces. In such a case the filterable 
        //binding list itself must implement these interfaces.If the soruce list
        //instance is bindable (i.e. BindingList<T>, a DataTable or similar)
        //the filtereable binding list afers the required binding interfaces
        //to its consumers, and forwards the functionality to the source list.
        private IList<T> m_list;
        //Indicates if the source list is bindalbe or not.
        private bool m_supportsBinding;
        //Accessed if source binding is supported
        private IBindingList m_bindingList;

        //Filtering
        private bool m_isFiltered;
        /// <summary>
        /// Properties whose values are passed to the filter method. When null or empty, each whole
        /// item is passed to the filter method instead.
        /// </summary>
        private PropertyDescriptor[] m_filterBy;
        /// <summary>
        /// Last filter value. RefreshFilter and ApplyFilter() re-run the filter with it.
        /// </summary>
        private object m_filter;
        /// <summary>
        /// Stays null until set. DoFilter then assigns PrefixFilter.Filter here for good.
        /// </summary>
        private FilterMethod m_method = null;
        
        //Accellerator for fast filtering
        private List<ListItem> m_filterIndexes = new List<ListItem>();

        //Encapsulation class for an item pointing to the item in the source list
        private class ListItem
        {
            /// <summary>
            /// Position of the item in the source list. It is mutable so that a deletion in the
            /// source can shift later entries down in place.
            /// </summary>
            public int BaseIndex { get; set; }

            public ListItem(int baseIndex)
            {
                BaseIndex = baseIndex;
            }
        }

        /// <summary>
        /// Rebuilds the view from scratch. m_filterIndexes ends up holding, in source order, the
        /// source positions of the items that pass. Reset is always raised because any row may have
        /// changed.
        /// </summary>
        private void DoFilter()
        {            
            int i = 0;
            m_filterIndexes.Clear();
            // The default is stored, not just used, so later reads of FilterMethod return
            // PrefixFilter.Filter.
            if (m_method == null)
                m_method = new FilterMethod(PrefixFilter.Filter);

            // With no filter properties, the whole item is handed to the filter method rather than
            // a property value.
            if (m_filterBy == null || m_filterBy.Length == 0)
            {
                //No property name 
                //Filter all searchable columns or properties
                
                foreach (T item in m_list)
                {
                    if (m_method(item, m_filter))
                        m_filterIndexes.Add(new ListItem(i));
                    i++;
                }
            }
            else
            {
                // addedIndexes stops one source position from being added twice. i counts every
                // source item, so it always equals the source index.
                Dictionary<int, int> addedIndexes = new Dictionary<int, int>();

                // Two delegates compare equal when they target the same static method. So the
                // multi-word search runs only with PrefixFilter.Filter and a string filter; any
                // other method or value goes to the per-property branch.
                if (m_method == new FilterMethod(PrefixFilter.Filter) && m_filter is string)
                {
                    //full text search
                    string[] searchSequence = m_filter.ToString().Split(' ');

                    foreach (T item in m_list)
                    {
                        if (!addedIndexes.ContainsKey(i))
                        {
                            // Each word starts as not found. Duplicate words collapse into one
                            // key.
                            var searchKeyIsPresent = new Dictionary<string, bool>();
                            foreach (var sKey in searchSequence)
                            {
                                searchKeyIsPresent[sKey] = false;
                            }

                            // The search words are reduced to distinct keys, so "ann ann" searches
                            // for a single word.
                            searchSequence = searchKeyIsPresent.Keys.ToArray();
                            foreach (var sKey in searchSequence)
                            {
                                // A word counts as found when any filtered property accepts it.
                                // Different words may be matched by different properties.
                                foreach (PropertyDescriptor property in m_filterBy)
                                {
                                    object value = property.GetValue(item);
                                    if (m_method(value, sKey))
                                    {
                                        searchKeyIsPresent[sKey] = true;
                                        break;
                                    }
                                }

                                // The first word that no property matches ends the scan. That word
                                // stays false, so the item fails.
                                if (!searchKeyIsPresent[sKey])
                                {
                                    break;
                                }
                            }

                            // An item passes only when every distinct word was found: AND across
                            // words, OR across properties.
                            var searchSuccess = true;
                            foreach (var kvp in searchKeyIsPresent)
                            {
                                if (!kvp.Value)
                                {
                                    searchSuccess = false;
                                    break;
                                }
                            }

                            if (searchSuccess)
                            {
                                m_filterIndexes.Add(new ListItem(i));
                                addedIndexes.Add(i, i);
                            }

                        }
                        i++;
                    }
                }
                else
                {
                    //filter with defined properties
                    foreach (T item in m_list)
                    {
                        if (!addedIndexes.ContainsKey(i))
                        {
                            // An item passes when any one property value satisfies the filter. The
                            // break keeps it from being added once per matching property.
                            foreach (PropertyDescriptor property in m_filterBy)
                            {
                                object value = property.GetValue(item);
                                if (m_method(value, m_filter))
                                {
                                    m_filterIndexes.Add(new ListItem(i));
                                    addedIndexes.Add(i, i);
                                    break;
                                }
                            }
                        }
                        i++;
                    }
                }
            }

            // Set only after the index list is complete, so Count, the indexer and enumeration
            // switch to the filtered view together.
            m_isFiltered = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));

        }

        //Removes the filter and resets the list
        private void UnDoFilter()
        {
            // Clearing m_filterBy and m_filter makes ApplyFilter() with no arguments throw until a
            // new filter is supplied.
            m_filterIndexes.Clear();
            m_filterBy = null;
            m_filter = null;
            m_isFiltered = false;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
        }


        #region IEnumerable<T> Members
        // Enumeratores of collections cannot be refactored that simple, because
        // they always require a knowledge of the underlying collection. So we write a custom enumerator
        // for filtered collections.
        #endregion
        /// <summary>
        /// Return an enumerator for an enumerable object
        /// </summary>
        /// <returns>An enumerator</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // The enumerator reads the live m_filterIndexes list. Refiltering during enumeration
            // therefore changes what it yields.
            if (m_isFiltered)
                return new FilteredEnumerator(this.m_list, m_filterIndexes);
            else
                return m_list.GetEnumerator();
        }
        
        /// <summary>
        /// Encapsulates a custoim enumerator with FilterIndexes for filtered lists.
        /// </summary>
        private class FilteredEnumerator : IEnumerator<T>
        {
            private IList<T> m_list;
            private List<ListItem> m_filterIndexes;
            private int m_index;
            private bool m_disposedValue = false;

            public FilteredEnumerator(IList<T> list, List<ListItem> filterIndex)
            {
                m_list = list;
                m_filterIndexes = filterIndex;
                
                Reset();
            }
        
            #region IEnumerator<T> Members

            public T Current
            {
                // Valid only after MoveNext has returned true. Before that m_index is -1 and the
                // list indexer throws.
                get { return m_list[m_filterIndexes[m_index].BaseIndex]; }
            }
            #endregion
        
            #region IEnumerator Members

            object IEnumerator.Current
            {
                get { return m_list[m_filterIndexes[m_index].BaseIndex]; }
            }

            public bool MoveNext()
            {
                // Advances only while another filtered position remains. At the end m_index stays
                // on the last item.
                if (m_index < m_filterIndexes.Count - 1)
                {
                    m_index++;
                    return true;
                }
                else
                    return false;
            }

            public void Reset()
            {
                // -1 places the enumerator before the first item, as IEnumerator requires.
                m_index = -1;
            }
            #endregion

            #region IDisposable Members

            protected virtual void Dispose(bool disposing)
            {
                if (!m_disposedValue)
                {
                    if (disposing)
                    {
                    }
                }
                m_disposedValue = true;
            }
            
            public void Dispose()
            {
                // Do not change this code. Put cleanup code in Dispose(ByVal disposing As Boolean) above.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            ~FilteredEnumerator()
            {
                Dispose(false);
            }
            #endregion
        }
        #region IBindingList Members
        /// <summary>
        /// Adds the PropertyDescriptor to the indexes used for searching.
        /// </summary>
        /// <param name="property"></param>
        public void AddIndex(PropertyDescriptor property)
        {
            if (m_supportsBinding)
                m_bindingList.AddIndex(property);
        }

        /// <summary>
        /// Adds a new item to the source list if it supports binding.
        /// </summary>
        /// <returns></returns>
        public object AddNew()
        {
            T result;
            // Without a bindable source no item is created, and default(T) is returned.
            if (m_supportsBinding)
                result = (T)m_bindingList.AddNew();
            else
                result = default(T);
            return result;
        }

        /// <summary>
        /// Gets whether you can update items in the list.
        /// </summary>
        public bool AllowEdit
        {
            get
            {
                if (m_supportsBinding)
                    return m_bindingList.AllowEdit;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets whether you can add items to the list using AddNew.
        /// </summary>
        public bool AllowNew
        {
            get
            {
                if (m_supportsBinding)
                    return m_bindingList.AllowNew;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets whether you can remove items from the list, using Remove or RemoveAt.
        /// </summary>
        public bool AllowRemove
        {
            get
            {
                if (m_supportsBinding)
                    return m_bindingList.AllowRemove;
                else
                    return false;
            }
        }

        /// <summary>
        /// Sorts the list based on a PropertyDescriptor and a ListSortDirection
        /// </summary>
        /// <param name="property"></param>
        /// <param name="direction"></param>
        public virtual void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            if (SupportsSorting)
                m_bindingList.ApplySort(property, direction);
            else
                throw new NotSupportedException(StringsBiz.SortingNotSupported);
        }

        public virtual void ApplySort(string propertyName, ListSortDirection direction)
        {
            if(SupportsSorting)
            {
                // A SortableBindingListBase source resolves the property name itself. Other
                // bindable sources need the descriptor looked up here.
                var sortableList = m_bindingList as SortableBindingListBase<T>;
                if(sortableList != null)
                    sortableList.ApplySort(propertyName, direction);
                else
                {
                    PropertyDescriptor prop = GetPropertyDescriptor(propertyName);
                    m_bindingList.ApplySort(prop, direction);
                }
            }
            else
                throw new NotSupportedException(StringsBiz.SortingNotSupported);
        }

        private static PropertyDescriptor GetPropertyDescriptor(string propertyName)
        {
            PropertyDescriptor prop = null;
            // A null or empty name returns null, and that null is passed on as the sort property.
            if (!string.IsNullOrEmpty(propertyName))
            {
                Type type = typeof(T);
                var coll = TypeDescriptor.GetProperties(type);
                foreach (PropertyDescriptor pd in coll)
                {
                    if (pd.Name == propertyName)
                    {
                        prop = pd;
                        break;
                    }
                }

                // An unknown property name throws instead of sorting by nothing.
                if (prop == null)
                    throw new ArgumentException(
                        string.Format(StringsBiz.PropertyNameNotFound, propertyName),
                        propertyName);                
            }

            return prop;                    
        }
        /// <summary>
        /// Searchs for the index of the item that has the specified propertyname and key value. 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public int Find(string propertyName, object key)
        {
            // Unlike GetPropertyDescriptor, an empty or unknown name is not an error here. A null
            // descriptor is passed on to the source's Find.
            PropertyDescriptor prop = null;
            if (!string.IsNullOrEmpty(propertyName))
            {
                Type type = typeof(T);
                var coll = TypeDescriptor.GetProperties(type);
                foreach (PropertyDescriptor pd in coll)
                {
                    if (pd.Name == propertyName)
                    {
                        prop = pd;
                        break;
                    }
                }
            }
            return Find(prop, key);
        }

        /// <summary>
        /// Searchs for the index of the row that has the given PropertyDescriptor
        /// </summary>
        /// <param name="property"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public int Find(PropertyDescriptor property, object key)
        {
            if (m_supportsBinding)
                return FilteredIndex(m_bindingList.Find(property, key));
            else
                return -1;
        }

        /// <summary>
        /// Returns whether the items in the list are sorted.
        /// </summary>
        public bool IsSorted
        {
            get
            {
                if (SupportsSorting)
                    return m_bindingList.IsSorted;
                else
                    return false;
            }
        }

        /// <summary>
        /// If the source list implements IBindingList,the source list ListChanged event
        /// is forwarded via this eventhandler.
        /// </summary>
        public event ListChangedEventHandler ListChanged;
        /// <summary>
        /// Triggers the ListChanged eventhandler
        /// </summary>
        /// <param name="e"></param>
        protected void OnListChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
                ListChanged(this, e);
        }

        /// <summary>
        /// Removes the specified PropertyDescriptor from the indexes used for searching.
        /// </summary>
        /// <param name="property"></param>
        public void RemoveIndex(PropertyDescriptor property)
        {
            if (m_supportsBinding)
                m_bindingList.RemoveIndex(property);
        }

        /// <summary>
        /// Removes any sort applied using ApplySort.
        /// </summary>
        public virtual void RemoveSort()
        {
            if (SupportsSorting)
                m_bindingList.RemoveSort();
            else
                throw new NotSupportedException(StringsBiz.SortingNotSupported);
        }

        /// <summary>
        /// Returns the direction of the sort if the IBindingList is sorted by calling ApplySort.
        /// </summary>
        public ListSortDirection SortDirection
        {
            get
            {
                if (SupportsSorting)
                    return m_bindingList.SortDirection;
                else
                    return ListSortDirection.Ascending;
            }
        }

        /// <summary>
        /// Returns the PropertyDescriptor that is being used for sorting.
        /// </summary>
        public PropertyDescriptor SortProperty
        {
            get
            {
                if (SupportsSorting)
                    return m_bindingList.SortProperty;
                else
                    return null;
            }
        }

        public bool SupportsChangeNotification
        {
            get
            {
                // Always true because this class raises ListChanged itself on filter changes, even
                // over a non-bindable source.
                return true;
            }
        }

        /// <summary>
        /// Returns whether the list supports searching using the Find method.
        /// </summary>
        public bool SupportsSearching
        {
            get
            {
                if (m_supportsBinding)
                    return m_bindingList.SupportsSearching;
                else
                    return false;
            }
        }
        /// <summary>
        /// Returns whether the list supports sorting.
        /// </summary>
        public bool SupportsSorting
        {
            get
            {
                if (m_supportsBinding)
                    return m_bindingList.SupportsSorting;
                else
                    return false;
            }
        }
        #endregion
        #region ICollection<T> Members

        public void CopyTo(T[] array, int arrayIndex)
        {
            int destinationIndex = arrayIndex;
            // Enumerates the view, so only visible items are copied, starting at arrayIndex.
            foreach (T item in this)
            {
                array[destinationIndex] = item;
                destinationIndex++;
            }
        }
        void ICollection.CopyTo(Array array, int index)
        {
            T[] myArray = new T[array.Length];
            CopyTo(myArray, index);
            Array.Copy(myArray, index, array, index, Count);
        }

        public int Count
        {
            get
            {
                if (m_isFiltered)
                    return m_filterIndexes.Count;
                else
                    return m_list.Count;
            }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            // The source list is the sync root, so locks taken by consumers guard the source
            // itself.
            get { return m_list; }
        }
        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region IList<T> Members

        public void Add(T item)
        {
            // Goes straight to the source. The view only learns of the new item if the source
            // raises ListChanged.
            m_list.Add(item);
        }

        int IList.Add(object value)
        {
            Add((T)value);
            // View position of the new last source item. When it is not visible, the -1 from
            // FilteredIndex is reported as 0.
            int result = FilteredIndex(m_list.Count - 1);
            if (result > -1)
                return result;
            return 0;
        }

        public void Clear()
        {
            // When filtered, only visible items are removed. Removing from the last one down keeps
            // the remaining view indexes valid during the loop.
            if (m_isFiltered)
            {
                //Removes only the items that conform the current filter
                for (int i = this.Count - 1; i >= 0; i--)
                    RemoveAt(i);
            }
            else
                m_list.Clear();
        }

        public bool Contains(T item)
        {
            // Tests the whole source, so an item hidden by the filter still counts as contained.
            return m_list.Contains(item);
        }

        #region IList<T> Members

        bool IList.Contains(object value)
        {
            return Contains((T)value);
        }

        public int IndexOf(T item)
        {
            // Returns -1 both for items missing from the source and for items hidden by the
            // filter.
            return FilteredIndex(m_list.IndexOf(item));
        }

        int IList.IndexOf(object value)
        {
            return IndexOf((T)value);
        }

        public void Insert(int index, T item)
        {
            // index is used as a source position even when the list is filtered.
            m_list.Insert(index, item);

        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (T)value);

        }

        bool IList.IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return m_list.IsReadOnly;
            }
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (T)value;
            }
        }

        public bool Remove(T item)
        {
            // Removes from the source even when the item is hidden by the filter.
            return m_list.Remove(item);
        }

        void IList.Remove(object value)
        {
            Remove((T)value);
        }

        public void RemoveAt(int index)
        {
            // The view index is translated to a source position before removal.
            if (m_isFiltered)
                m_list.RemoveAt(OriginalIndex(index));
            else
                m_list.RemoveAt(index);
        }

        /// <summary>
        /// Allows access to objects in the list.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public T this[int index]
        {
            get
            {
                if (m_isFiltered)
                {
                    // The view index is translated to a source position before reading.
                    int pos = OriginalIndex(index);
                    return m_list[pos];
                }
                else
                    return m_list[index];
            }
            set
            {
                if (m_isFiltered)
                    m_list[OriginalIndex(index)] = value;
                else
                    m_list[index] = value;
            }
        }
        #endregion

        /// <summary>
        /// Allows access to to the base list which is treated as an Ilist
        /// (which it may or may not be)
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public IList<T> SourceList
        {
            get { return m_list; }
        }
        #endregion

        //Initializing constructor
        /// <summary>
        /// Creates a FilterableBindingList object using the provided list. You can use any property or 
        /// collection of type T.
        /// Filtering is performed by comparing whether the value of
        /// a property or a column (in case you use DataTables and the like) starts with a given filter
        /// string. This filter method ignores cases
        /// </summary>
        /// <param name="list"></param>
        public FilterableBindingListBase(IList<T> list)

        {
            m_list = list;

            IBindingList bindingList = m_list as IBindingList;
            if (bindingList != null)
            {
                m_supportsBinding = true;
                m_bindingList = bindingList;

                // Only bindable sources report changes. Over a plain list the view changes only
                // when the filter is reapplied.
                m_bindingList.ListChanged += SourceChanged;
                
            }
        }

        /// <summary>
        /// Creates a FilterableBindingList object using the provided list and a filter method.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="filterMethod"></param>
        /// <example></example>
        public FilterableBindingListBase(IList<T> list, FilterMethod filterMethod)
            : this(list)
        {
            // Replaces the null default, so DoFilter does not substitute PrefixFilter.Filter.
            m_method = filterMethod;
        }

        /// <summary>
        /// Get/Set a FilterMethod Delegate to a selected method which fits your filtering needs.
        /// </summary>
        public FilterMethod FilterMethod
        {
            get { return m_method; }
            set { m_method = value; }
        }

        /// <summary>
        /// Returns the columns or properties used for Filtering.
        /// </summary>
        public PropertyDescriptor[] FilterProperties
        {
            get { return m_filterBy; }
        }

        /// <summary>
        /// Returns the filter that was used to filter the list most recently
        /// </summary>
        public object Filter
        {
            get { return m_filter; }
        }

        /// <summary>
        /// Gets a boolean value that indictaes whether the list is filtered or not.
        /// </summary>
        public bool IsFiltered
        {
            get { return m_isFiltered; }
        }

        /// <summary>
        /// Applys a filter to the list. Use this method after you have called RemoveFilter 
        /// to reapply the current filter.
        /// </summary>
        /// <exception cref="ArgumentNullException" />
        public void ApplyFilter()
        {
            // Needs properties and a filter value from an earlier call. An empty property array
            // still passes this check.
            if (m_filterBy == null || m_filter == null)
                throw new ArgumentNullException(StringsBiz.FilterRequiredException);
            DoFilter();
        }

        /// <summary>
        /// Applys a filter to the given properties. You can filter over multiple
        /// Properties by passing their names separated by '|'.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="filter"></param>
        public virtual void ApplyFilter(string propertyName, object filter)
        {
            m_filter = filter;

            List<PropertyDescriptor> props = new List<PropertyDescriptor>();
            if (!string.IsNullOrEmpty(propertyName))
            {
                // "FirstName|LastName" filters on both properties. Names matching no property are
                // ignored; if none match, the array is empty and whole items are filtered.
                string[] pNames = propertyName.Split(SortableBindingList.SEPARATOR);
                
                foreach (PropertyDescriptor prop in
                    TypeDescriptor.GetProperties(typeof(T)))
                {
                    if (pNames.Contains(prop.Name))
                        props.Add(prop);
                }
            }
        
            ApplyFilter(props.ToArray(), filter);
        }

        public virtual void ApplyFilter(PropertyDescriptor[] properties, object filter)
        {
            m_filterBy = properties;
            m_filter = filter;

            DoFilter();   
        }

        public void RefreshFilter(string filter)
        {
            // Only refreshes an existing filter. On an unfiltered list this does nothing, whatever
            // the text.
            if (!this.IsFiltered) return;

            // Text that is only whitespace removes the filter instead of applying it.
            if (filter != null)
                filter = filter.Trim();

            if (string.IsNullOrEmpty(filter))
            {
                RemoveFilter();
            }
            else
                ApplyFilter(this.FilterProperties, filter);

        }

        /// <summary>
        /// Removes the filter and resets the view to the datasource.State of filtering hotkeys
        /// is maintained.
        /// </summary>
        public virtual void RemoveFilter()
        {
            UnDoFilter();
        }

        //Eventhandler method for processing ListChanged events
        private void SourceChanged(object sender, ListChangedEventArgs e)
        {
            // Unfiltered changes are forwarded as they are. Filtered ones must be translated to
            // view positions.
            if (m_isFiltered)
            {
                int filteredIndex;
                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:
                        // The new item is appended to the view without testing the filter. It
                        // stays visible, at the last view position, until the filter runs again.
                        // Entries at or after an insert position move up by one.
                        foreach (ListItem item in m_filterIndexes)
                        {
                            if (item.BaseIndex >= e.NewIndex)
                                item.BaseIndex++;
                        }
                        m_filterIndexes.Add(new ListItem(e.NewIndex));
                        filteredIndex = m_filterIndexes.Count - 1;
                        OnListChanged(new ListChangedEventArgs(e.ListChangedType, filteredIndex));
                        break;
                    case ListChangedType.ItemChanged:
                        filteredIndex = FilteredIndex(e.NewIndex);
                        // A changed item stays visible even if it no longer matches. Its entry is
                        // replaced with one holding the same base index.
                        if (filteredIndex != -1) m_filterIndexes[filteredIndex] = new ListItem(e.NewIndex);
                        
                        if (filteredIndex > -1)
                            OnListChanged(new ListChangedEventArgs(
                                e.ListChangedType, filteredIndex, e.PropertyDescriptor));
                        break;
                    case ListChangedType.ItemDeleted:
                        //The m_filterIndexes is a list of indexes that are mapped to the base list.
                        //As we remove items the indexes need to be adjusted.
                        filteredIndex = FilteredIndex(e.NewIndex);
                        // Example: view entries [1, 4, 7] and source item 4 deleted. Entry 4 is
                        // removed, then 7 shifts to 6, giving [1, 6].
                        if (filteredIndex != -1) m_filterIndexes.RemoveAt(filteredIndex);
                        foreach (ListItem item in m_filterIndexes)
                        {
                            if (item.BaseIndex > e.NewIndex)
                                item.BaseIndex--;
                        }
                        // Deleting a hidden item still shifts the indexes but raises no event.
                        if (filteredIndex > -1)
                            OnListChanged(new ListChangedEventArgs(e.ListChangedType, filteredIndex));
                        break;
                    // Schema changes do not change which rows pass, so they are forwarded
                    // unchanged.
                    case ListChangedType.PropertyDescriptorAdded:
                    case ListChangedType.PropertyDescriptorDeleted:
                    case ListChangedType.PropertyDescriptorChanged:
                        OnListChanged(e);
                        break;
                    default:
                        // Reset, ItemMoved and other types rebuild the view. DoFilter already
                        // raises Reset, so consumers receive two Resets.
                        DoFilter();
                        OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                        break;
                }

            }
            else
                OnListChanged(e);

        }

        //Gets the index of the item in the original datasource.
        private int OriginalIndex(int filteredIndex)
        {
            if (m_isFiltered)
            {
                // Negative indexes pass through unchanged. Positive indexes beyond the view throw
                // from the list indexer.
                if (filteredIndex >= 0)
                    return m_filterIndexes[filteredIndex].BaseIndex;
            }
            return filteredIndex;
            
        }
        //Gets the index of the item in the current list
        private int FilteredIndex(int originalIndex)
        {
            int result = -1;
            if (m_isFiltered)
            {
                // Linear scan, so each lookup costs O(n) in the view size. Returns -1 when the
                // source position is hidden.
                for (int i = 0; i < m_filterIndexes.Count; i++)
                {
                    if (m_filterIndexes[i].BaseIndex == originalIndex)
                    {
                        result = i;
                        break;
                    }
                }
            }
            else
                result = originalIndex;
            return result;
        }

        #region ICancelAddNew Members

        void ICancelAddNew.CancelNew(int itemIndex)
        {
            ICancelAddNew cancelNew = m_list as ICancelAddNew;
            if (cancelNew != null)
                cancelNew.CancelNew(OriginalIndex(itemIndex));
            else
                m_list.RemoveAt(OriginalIndex(itemIndex));
        }

        void ICancelAddNew.EndNew(int itemIndex)
        {
            ICancelAddNew cancelNew = m_list as ICancelAddNew;
            // Sources without ICancelAddNew have nothing to commit.
            if (cancelNew != null)
                cancelNew.EndNew(OriginalIndex(itemIndex));
        }

        #endregion
    }
}

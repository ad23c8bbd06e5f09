using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Dravidor.Business
{
    /// <summary>
    /// Basically handles sorted lists for things like tags etc
    /// </summary>
    [Serializable]
    public class SortValueItemBase<T> : IComparable, IComparable<SortValueItemBase<T>>, ISortValueItem
        where T : class
    {
        // .NET Style Properties - PascalCase

        public T Value { get; protected set; }
        public String SortValue { get; protected set; }

        public SortValueItemBase(T value, String sortValue)
        {
            Value = value;
            SortValue = sortValue;
        }

        public SortValueItemBase(T value)
        {
            Value = value;
            // The sort key is derived from ToString: "Item2" becomes "Item0000000002".
            SortValue = StringNumberSortValueParser.GetSortValue(value.ToString());
        }

        public override String ToString()
        {
            return Value.ToString();
        }

        #region ISortItem Members

        Object ISortValueItem.Value 
        { 
            get { return Value; } 
        }

        #endregion

        #region IComparable Members

        public Int32 CompareTo(Object obj)
        {
            if (obj == null) return 1;

            SortValueItemBase<T> sortValueItem = obj as SortValueItemBase<T>;
            // Against anything other than an item, comparison falls back to the text forms.
            if (sortValueItem == null) return Value.ToString().CompareTo(obj.ToString());

            return CompareTo(sortValueItem);
        }

        public Int32 CompareTo(SortValueItemBase<T> other)
        {
            if (other == null) return 1;

            // The natural key comes first and plain text breaks ties. "a01" and "a1" share the key
            // "a0000000001", so they are ordered by their text.
            Int32 ret = this.SortValue.CompareTo(other.SortValue);
            if (ret != 0) return ret;

            return Value.ToString().CompareTo(other.Value.ToString());
        }

        #endregion // IComparable Members

        #region IEquatable Members - Calls IComparable

        public override Boolean Equals(Object obj)
        {
            if (obj == null) return false;

            SortValueItemBase<T> sortValueItem = obj as SortValueItemBase<T>;
            if (sortValueItem == null) return false;

            return Equals(sortValueItem);
        }

        public Boolean Equals(SortValueItemBase<T> sortValueItem)
        {
            if (sortValueItem == null) return false;

            // Equality uses the sort key, so "a1" and "a01" are Equal. GetHashCode below uses the
            // sort key too.
            return SortValue == sortValueItem.SortValue;
        }

        #endregion // IEquatable Members

        // Empirically does not need to be overridden, but let us do it nevertheless

        #region GetHashCode

        public override Int32 GetHashCode()
        {
            return SortValue.GetHashCode();
        }

        #endregion
    }

    [Serializable]
    public class SortValueItem : SortValueItemBase<String>
    {
        public SortValueItem(String value)
            : base(value)
        {
        }

        public SortValueItem(String value, String sortValue)
            : base(value, sortValue)
        {
        }

        public static implicit operator SortValueItem(String value)
        {
            return new SortValueItem(value);
        }

        public static String[] Sort(IEnumerable<String> values)
        {
            SortValueItems sortItems = new SortValueItems();
            sortItems.AddRange(values);
            return sortItems.GetSortedValues();
        }
    }

    /// <summary>
    /// Handles sort items that are unique
    /// </summary>
    [Serializable]
    public class SortValueItemsBase<T> : List<SortValueItemBase<T>>
        where T : class
    {
        /// <summary>
        /// Uniqueness here rests on Value.Equals, not the sort key, so "a1" and "a01" are both
        /// kept. A duplicate returns the existing item.
        /// </summary>
        public SortValueItemBase<T> Add(T value)
        {
            SortValueItemBase<T> existingItem = GetItem(value);
            if (existingItem != null) return existingItem;

            SortValueItemBase<T> item = new SortValueItemBase<T>(value);
            Add(item);
            return item;
        }

        public void AddRange(IEnumerable<T> values)
        {
            // A null sequence adds nothing.
            if (values == null) return;
            foreach (T value in values) Add(value);
        }

        public SortValueItemBase<T> GetItem(T value)
        {
            foreach (SortValueItemBase<T> item in this)
            {
                // Linear search, so adding n values costs O(n²) comparisons.
                if (item.Value.Equals(value)) return item;
            }
            return null;
        }

        public Boolean ContainsValue(T value)
        {
            SortValueItemBase<T> item = GetItem(value);
            return (item != null);
        }

        public T[] GetSortedValues()
        {
            // Sorts this list in place, and it stays sorted afterwards.
            this.Sort();
            return this.Select(i => i.Value).ToArray();
        }

        public SortValueItemsBase() { }

        public static T[] GetSortedValues(IEnumerable<T> values)
        {
            SortValueItemsBase<T> sortItems = new SortValueItemsBase<T>();
            sortItems.AddRange(values);
            return sortItems.GetSortedValues();
        }
    }

    public static class SortValueItemsHelper
    {
        public static T[] GetSortedValues<T>(IEnumerable<T> values) 
            where T : class
        {
            return SortValueItemsBase<T>.GetSortedValues(values);
        }
    }

    [Serializable]
    public class SortValueItems : SortValueItemsBase<String>
    {
        public SortValueItems() { }

        public SortValueItems(Boolean addEmptyString)
        {
            // The empty string has an empty key, so it sorts first.
            if (addEmptyString) Add(String.Empty);
        }
    }

    public static class StringNumberSortValueParser
    {
        #region SortValue Code

        // This code is based on an original which did not pad the length of 10 (10 was our invention)
        // Source: http://www.codeproject.com/KB/database/PhoneNumberSort.aspx
        
        /// <summary>
        /// Grab the numeric parts of a string and pad the length to 10 digits, to help sorting. For
        /// example, a Sort on the array containing {"Item1", "Item2", "Item10", "Item20"} will sort
        /// incorrectly in the standard Sort function. The numeric parts are {"1", "2", "10", "20"}.
        /// Standard Sorting will place "10" after "1", this will place them in the correct order.
        /// </summary>
        /// <param name="value">String containing numeric characters (ie. "Item12")</param>
        /// <returns>The numeric part of the string, padded to 10 characters (ie "Item0000000012")</returns>
        public static String GetSortValue(String value)
        {
            // Each run of digits is padded to ten: "v2.10" gives "v0000000002.0000000010". Runs
            // longer than ten digits are not shortened.
            return Regex.Replace(
                value,
                @"\d+",
                x => x.Value.PadLeft(10, '0'));
        }

        #endregion // SortValue Code
    }
}

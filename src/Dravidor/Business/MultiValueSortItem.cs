using System;

namespace Dravidor.Business
{
    /// <summary>
    /// Similar to SortValueItems, the difference being that MultiValueSortItems are not distinct - different item can have the same sortValue
    /// whereas in SortValueItems two items cannot have the same sortValue
    /// 
    /// Note that MultiValueSortItems will compare sortValues if the value of two items are the same. This 
    /// is unlike the SortValueItems, which does not compare its value
    /// </summary>
    [Serializable]
    public class MultiValueSortItem : IComparable, IComparable<MultiValueSortItem>
    {
        public IComparable Value { get; private set; }
        public IComparable[] SortValues { get; private set; }
        public void UpdateValue(IComparable value) { Value = value; }
        /// <summary>
        /// Replaces the sort values with the array passed in.
        /// </summary>
        public void UpdateValues(IComparable value, params IComparable[] args) { Value = value; SortValues = args; }
        public String Display { get { return ToString(); } }
        public String ValueAndSortItems
        {
            get
            {
                // Value and sort values joined with spaces, for example "Smith 2 A". A null
                // SortValues throws.
                String ret = Value.ToString();
                foreach (IComparable sortValue in SortValues)
                {
                    ret += " " + sortValue;
                }
                return ret;
            }
        }

        public override String ToString()
        {
            return Value.ToString();
        }

        public MultiValueSortItem(IComparable value, params IComparable[] args)
        {
            Value = value;
            SortValues = args;
        }

        #region IComparable Members
        public Int32 CompareTo(Object obj)
        {
            if (obj == null) return 1;

            MultiValueSortItem sortValueItem = obj as MultiValueSortItem;
            // Against anything other than an item, Value is compared with obj directly.
            if (sortValueItem == null) return Value.CompareTo(obj);

            return CompareTo(sortValueItem);
        }

        public Int32 CompareTo(MultiValueSortItem other)
        {
            if (other == null) return 1;

            // Value decides first. Sort values only break ties, compared in order.
            Int32 ret = Value.CompareTo(other.Value);
            if (ret != 0) return ret;

            // Note that MultiValueSortItems will compare sortValues if the value of two items are the same
            IComparable[] otherValues = other.SortValues;
            for (Int32 i = 0; i < this.SortValues.Length; i++)
            {
                // When this item has more sort values, it sorts after: (x,1,2) > (x,1). When it
                // has fewer, it sorts before: (x,1) < (x,1,2).
                if (otherValues.Length <= i) return 1; // We must return 1 here, as we have checked values up to otherValues.Length; anything more than this is potentially different

                IComparable sortValue = this.SortValues[i];
                IComparable otherSortValue = otherValues[i];
                // A null sort value throws.
                ret = sortValue.CompareTo(otherSortValue);
                if (ret != 0) return ret;
            }

            return otherValues.Length > this.SortValues.Length ? -1 : 0;
        }
        #endregion

        #region IEquatable Members (calls IComparable)
        public override Boolean Equals(Object obj)
        {
            if (obj == null) return false;

            MultiValueSortItem sortValueItem = obj as MultiValueSortItem;
            if (sortValueItem == null) return false;

            return Equals(sortValueItem);
        }

        public Boolean Equals(MultiValueSortItem other)
        {
            if (other == null) return false;

            // Only Value counts, so items with the same Value are Equal even when CompareTo is
            // non-zero. The hash uses Value as well.
            return Value.Equals(other.Value);
        }
        #endregion // IEquatable and (also) IComparable

        #region GetHashCode
        public override Int32 GetHashCode()
        {
            return Value.GetHashCode();
        }
        #endregion
    }
}

using System;

namespace Dravidor.Business
{
    /// <summary>
    /// Handles items whose unique combination of words is to be treated as unique items
    /// </summary>
    [Serializable]
    public class TagsValueItem : IHasTags, IComparable, IComparable<TagsValueItem>
    {
        // .NET Style Properties - PascalCase

        public String Tags { get; set; }
        public String TagsWithSpaces { get; set; }

        public TagsValueItem(String tags)
        {
            Tags = tags;
            // Normalises the separator for display: "a,b, c" becomes "a, b, c". Tags keeps the raw
            // text.
            TagsWithSpaces = tags.Replace(", ", ",").Replace(",", ", ");
        }

        public String ToStringMultiline()
        {
            // Puts each tag on its own line. Both separator forms are handled so a comma-space
            // leaves no leading space.
            return Tags.Replace(", ", Environment.NewLine).Replace(",", Environment.NewLine);
        }

        public override String ToString()
        {
            return TagsWithSpaces;
        }

        // The below handles sorting, where only the String portion needs to be compared

        #region IComparable Members

        public Int32 CompareTo(Object obj)
        {
            if (obj == null) return 1;

            TagsValueItem other = obj as TagsValueItem;
            // Falls back to String.CompareTo, which accepts a string and throws ArgumentException
            // for other types.
            if (other == null) return Tags.CompareTo(obj);

            return CompareTo(other);
        }

        public Int32 CompareTo(TagsValueItem other)
        {
            if (other == null) return 1;

            // Culture-sensitive comparison of the raw string, so the same tags in a different
            // order compare unequal.
            return Tags.CompareTo(other.Tags);
        }

        #endregion // IComparable Members

        // The below handles distinct (to weed out duplicates), where only the String portion needs to be compared

        #region IEquatable Members - Calls IComparable

        public override Boolean Equals(Object obj)
        {
            if (obj == null) return false;

            TagsValueItem other = obj as TagsValueItem;
            if (other == null) return false;

            return Equals(other);
        }

        public Boolean Equals(TagsValueItem tagsValueItem)
        {
            if (tagsValueItem == null) return false;

            // Equality is ordinal on the raw string, so "a,b" and "a, b" are distinct. GetHashCode
            // below rests on the same value.
            return Tags == tagsValueItem.Tags;
        }

        #endregion // IEquatable Members

        // Empirically does not need to be overridden, but let us do it nevertheless

        #region GetHashCode

        public override Int32 GetHashCode()
        {
            // Hash and Equals both use Tags alone, which keeps Distinct and hash sets consistent.
            // A null Tags throws here.
            return Tags.GetHashCode();
        }

        #endregion

        // The below handles where a normal List(Of T) is used as a TagsValueItem, and casting is not done
        // so it will automatically convert (cast implicitly) into a single tags item

        #region Implicit Cast

        public static implicit operator TagsValueItem(String tags)
        {
            return new TagsValueItem(tags);
        }

        public static implicit operator TagsValueItem(String[] values)
        {
            // Values are joined with a bare comma. Nothing is trimmed or sanitised.
            String tags = String.Join(",", values);
            return new TagsValueItem(tags);
        }

        #endregion // Implicit Cast
    }
}

using System;
using System.Linq;

namespace Dravidor.Business
{
    /// <summary>
    /// Tag lists are stored as one comma-separated string. Every method here splits it, edits the
    /// pieces and joins them back with a bare comma and no space.
    /// </summary>
    public static class IHasTagsExtensions
    {
        // .NET Style Properties - PascalCase

        private static StringComparer s_comparer = StringComparer.CurrentCultureIgnoreCase;

        private const Char SEPARATOR = ',';

        public static String[] SplitTags(this IHasTags obj, Boolean addEmptyStringIfNoTags = false)
        {
            // MUST match the SplitTags method in StringHelper

            return SplitTags(obj.Tags, addEmptyStringIfNoTags);
        }

        /// <summary>
        /// Pieces are trimmed and empty pieces dropped, so "a,, b ," gives {"a", "b"}. A null tags
        /// string throws on Split.
        /// </summary>
        public static String[] SplitTags(String tags, Boolean addEmptyStringIfNoTags = false)
        {
            // MUST match the SplitTags method in StringHelper

            // Returns an array of tag strings with no commas, leading or trailing spaces.

            String[] result = tags.Split(SEPARATOR);
            System.Collections.Generic.List<String> list = new System.Collections.Generic.List<String>();
            foreach (String s in result)
            {
                String tag = s.Trim();
                if (tag == String.Empty)
                {
                    continue;
                }
                list.Add(tag);
            }

            // Callers needing at least one entry, such as a pick-list, get {""} instead of an
            // empty array.
            if (addEmptyStringIfNoTags && list.Count == 0) list.Add(String.Empty);
            return list.ToArray();
        }

        public static Boolean Contains(this IHasTags obj, String tag)
        {
            return Contains(obj.Tags, tag);
        }

        public static Boolean Contains(String tags, String tag)
        {
            // The probe is sanitised the same way a stored tag is, so looking for "a, b" searches
            // for "a b".
            tag = SanitiseTag(tag);

            String[] tagItems = SplitTags(tags);

            foreach (String tagItem in tagItems)
            {
                if (s_comparer.Equals(tagItem, tag)) return true;
            }

            return false;
        }
        
        /// <summary>
        /// A comma-space becomes a space and any other comma is dropped, so "x, y,z" becomes "x
        /// yz". A sanitised tag can therefore never split the list.
        /// </summary>
        public static String SanitiseTag(String tag)
        {
            tag = tag.Replace(", ", " ").Replace(",", "").Trim();
            return tag;
        }

        /// <summary>
        /// Replaces the whole list. Duplicates are kept as given. A tag that sanitises to empty is
        /// written out but vanishes on the next split.
        /// </summary>
        public static void SetTags(this IHasTags obj, System.Collections.Generic.IEnumerable<String> tags)
        {
            System.Collections.Generic.List<String> list = new System.Collections.Generic.List<String>();
            foreach (String tag in tags)
            {
                String sanitisedTag = SanitiseTag(tag);
                list.Add(sanitisedTag);
            }

            obj.Tags = String.Join<String>(SEPARATOR.ToString(), list);
        }

        public static Boolean AddTag(this IHasTags obj, String tag)
        {
            String tags = obj.Tags;
            Boolean added = AddTag(ref tags, tag);
            if (added) obj.Tags = tags;
            return added;
        }

        /// <summary>
        /// Appending rewrites the existing tags trimmed and joined without spaces.
        /// </summary>
        public static Boolean AddTag(ref String tags, String tag)
        {
            tag = SanitiseTag(tag);

            // Add the tag and return true if it does not exist
            // return false if it exists

            String[] tagItems = SplitTags(tags);
            foreach (String tagItem in tagItems)
            {
                if (s_comparer.Equals(tagItem, tag)) return false;
            }
            var list = tagItems.ToList();
            list.Add(tag);
            tags = String.Join<String>(SEPARATOR.ToString(), list);
            return true;
        }

        public static Boolean EditTag(this IHasTags obj, String oldTag, String newTag)
        {
            newTag = SanitiseTag(newTag);
            // This check is ordinal, so a change of capitals alone still goes through and renames
            // the tag.
            if (oldTag == newTag) return false; // No change necessary

            // Edits the old tag to be the new tag, taking into account the spelling/capitals

            String[] tagItems = SplitTags(obj);
            System.Collections.Generic.List<String> list = new System.Collections.Generic.List<String>();

            // Since we are using CONTAINS below, we have to use CONTAINS here, instead of EXISTS below
            if (!obj.Contains(oldTag)) return false;

            // The check is ordinal. If newTag is already present exactly, apart from the tags being
            // replaced, the old tag is dropped instead of being duplicated.
            Boolean alreadyContainsNew = tagItems.Any(t => t == newTag && !s_comparer.Equals(t, oldTag));
            foreach (String tag in tagItems)
            {
                // Every case-insensitive match of oldTag is replaced in its original position.
                if (s_comparer.Equals(tag, oldTag))
                {
                    // Change the old one to the new
                    if (!alreadyContainsNew) list.Add(newTag);
                }
                else list.Add(tag);
            }

            // remember to join them too
            String tags = String.Join<String>(SEPARATOR.ToString(), list);
            obj.Tags = tags;
            return true;
        }

        /// <summary>
        /// The tag is not sanitised before matching, and all case-insensitive matches are removed.
        /// A missing tag still rewrites Tags in trimmed form.
        /// </summary>
        public static void RemoveTag(this IHasTags obj, String tag)
        {
            String[] tagItems = SplitTags(obj);

            System.Collections.Generic.List<String> list = new System.Collections.Generic.List<String>();
            foreach (String tagItem in tagItems)
            {
                // Skip the specified tag

                if (s_comparer.Equals(tagItem, tag)) continue;
                list.Add(tagItem);
            }

            String tags = String.Join<String>(SEPARATOR.ToString(), list);
            obj.Tags = tags;
        }

        public static Boolean MoveTagUp(this IHasTags obj, String tag)
        {
            // Moves the specified tag up

            String[] tagItems = SplitTags(obj);
            if (tagItems.Length < 2) return false;

            // Determine the index for the specified tag

            Int32 tagIndex = -1;
            for (Int32 i = 0; i < tagItems.Length; i++)
            {
                String tagItem = tagItems[i];
                // This match is ordinal and case-sensitive, unlike Contains.
                if (tagItem == tag)
                {
                    tagIndex = i;
                    break;
                }
            }
            // A missing tag (-1) and the first tag (0) both return false and leave Tags untouched.
            if (tagIndex < 1) return false;

            // Swap the above tag and the one preceding it

            String aboveTag = tagItems[tagIndex - 1];
            tagItems[tagIndex - 1] = tag;
            tagItems[tagIndex] = aboveTag;

            // Join it back together again

            String tags = String.Join(SEPARATOR.ToString(), tagItems);
            obj.Tags = tags;

            return true;
        }

        public static Boolean MoveTagDown(this IHasTags obj, String tag)
        {
            // Moves the specified tag down

            String[] tagItems = SplitTags(obj);
            if (tagItems.Length < 2) return false;

            // Determine the index for the specified tag

            Int32 tagIndex = Int32.MaxValue;
            for (Int32 i = 0; i < tagItems.Length; i++)
            {
                String tagItem = tagItems[i];
                if (tagItem == tag)
                {
                    tagIndex = i;
                    break;
                }
            }
            // The last tag and a missing tag both return false.
            if (tagIndex >= tagItems.Length - 1) return false;

            // Swap the above tag and the one following it

            String belowTag = tagItems[tagIndex + 1];
            tagItems[tagIndex + 1] = tag;
            tagItems[tagIndex] = belowTag;

            // Join it back together again

            String tags = String.Join(SEPARATOR.ToString(), tagItems);
            obj.Tags = tags;

            return true;
        }

        /// <summary>
        /// Natural order, so "Tag2" precedes "Tag10". SortValueItems also drops exact (ordinal)
        /// duplicates.
        /// </summary>
        public static void SortTags(this IHasTags obj)
        {
            // Sorts the tags

            String[] tagItems = SplitTags(obj);

            SortValueItems sortItems = new SortValueItems();
            sortItems.AddRange(tagItems);
            tagItems = sortItems.GetSortedValues();

            String tags = String.Join(SEPARATOR.ToString(), tagItems);
            obj.Tags = tags;
        }
    }
}

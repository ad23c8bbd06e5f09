using System;

namespace Dravidor.Business
{
    /// <summary>
    /// The default FilterMethod of the filterable binding lists.
    /// </summary>
    public static class PrefixFilter
    {
        /// <summary>
        /// Whether the value's text starts with the filter's text, ignoring case. A null value does
        /// not match.
        /// </summary>
        public static bool Filter(object item, object filter)
        {
            if (item == null) return false;
            return item.ToString().StartsWith(Convert.ToString(filter), StringComparison.CurrentCultureIgnoreCase);
        }
    }
}

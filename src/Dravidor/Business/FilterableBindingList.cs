using System.Collections.Generic;

namespace Dravidor.Business
{
    /// <summary>
    /// A filterable binding list over a source list; see FilterableBindingListBase.
    /// </summary>
    public class FilterableBindingList<T> : FilterableBindingListBase<T>
    {
        public FilterableBindingList(IList<T> list) : base(list) { }
    }
}

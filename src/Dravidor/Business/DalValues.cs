using System;
using System.Linq;

namespace Dravidor.Business
{
    /// <summary>
    /// Used when handling ratio adjustments for persisting into the DAL
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class DalValues<T>
    {
        /// <summary>
        /// Values stays null under the protected constructor until a subclass sets it.
        /// </summary>
        public T[] Values { get; protected set; }

        private Int32 m_index = 0; // Initialise to the first value

        protected DalValues()
        {
        }
        
        public DalValues(System.Collections.Generic.IEnumerable<T> values)
        {
            Values = values.ToArray();
        }

        public T GetCurrent()
        {
            // Reading past the end yields default(T) instead of throwing, so MoveNext may run past
            // the end.
            if (m_index >= Values.Length) return default(T);
            return Values[m_index];
        }

        public T GetCurrentMoveNext()
        {
            T current = GetCurrent();
            MoveNext();
            return current;
        }

        public void MoveNext()
        {
            m_index++;
        }
    }
}

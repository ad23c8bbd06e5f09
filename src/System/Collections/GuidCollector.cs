using System;
using System.Collections.Generic;

namespace System.Collections
{
	/// <summary>
	/// Fast guid collector.
	/// </summary>
	[Serializable]
	public class GuidCollector
	{
		/// <summary>
		/// The dictionary is used only as a set for fast lookups; each key maps to itself.
		/// </summary>
		private Dictionary<Guid, Guid> m_dictionary = new Dictionary<Guid, Guid>();
		/// <summary>
		/// Adds the specified value (but only if it doesn't already exist in the collection).
		/// </summary>
		/// <param name="value">The value.</param>
		public void Add(Guid value)
		{
			// Duplicates are skipped silently, so the Count is the number of distinct GUIDs added.
			if (m_dictionary.ContainsKey(value))
				return;
			m_dictionary.Add(value, value);
		}

		/// <summary>
		/// Adds the range.
		/// </summary>
		/// <param name="values">The values.</param>
		public void AddRange(IEnumerable<Guid> values)
		{
			foreach (Guid value in values)
				Add(value);
		}

		/// <summary>
		/// Determines whether [contains] [the specified value].
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// 	<c>true</c> if [contains] [the specified value]; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(Guid value)
		{
			return m_dictionary.ContainsKey(value);
		}

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get
			{
				return m_dictionary.Count;
			}
		}

		/// <summary>
		/// Returns an array of the values.
		/// </summary>
		/// <returns></returns>
		public Guid[] ToArray()
		{
			Dictionary<Guid, Guid>.KeyCollection keyCollection = m_dictionary.Keys;
			Guid[] result = new Guid[keyCollection.Count];
			// The order of the array follows the dictionary's key order, which is not guaranteed
			// to match the order the GUIDs were added.
			keyCollection.CopyTo(result, 0);
			return result;
		}
	}
}

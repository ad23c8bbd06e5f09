using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Dravidor.Business;

namespace Dravidor.Business
{
	///<summary>
	///Represents a collection of SelectableValue objects, which are names of values with selection status, 
	///and a list of help methods.
	///</summary>
	public class SelectableStrings : SelectableValues<string>
	{
		/// <summary>
		///Creates a new SelectableStrings instance with the values in the collection added.
		/// </summary>
		/// <param name="collection">The collection of objects (not the collection in this class).</param>
		/// <param name="propertyName">The property of the objects from which we'll be getting the values to be 
		/// added to our list.</param>
		/// <param name="formatString">The format string to use when displaying the values.</param>
		/// <returns>A new SelectableStrings instance with the values in the collection added.</returns>
		public static SelectableStrings NewSelectableStrings(IEnumerable collection, string propertyName, string formatString)
		{
			SelectableStrings ss = new SelectableStrings();
			ss.Add(collection, propertyName, formatString);
			return ss;
		}

		///<summary>
		///Creates a copy of this set of selectable strings.
		///</summary>
		/// <returns>The copied set of selectable strings.</returns>
		public SelectableStrings Clone()
		{
			SelectableStrings selectableStrings = new SelectableStrings();
			foreach (SelectableValue<string> selectableValue in this)
			{
				// Display, Count and Value objects are not carried over; the clone recomputes its
				// display from Value and FormatString.
				var newSelectableValue = selectableStrings.Add(selectableValue.Value, selectableValue.Selected, selectableValue.FormatString);
				// Tag is copied as a reference, so both lists share the same Tag object.
				newSelectableValue.Tag = selectableValue.Tag;
			}
			return selectableStrings;
		}
	}
}

using System.Data;

namespace System.Data
{
	/// <summary>
	/// Extension methods for DataColumn.
	/// </summary>
	public static class DataColumnExtensions
	{
		private const string IS_VISIBLE = "IsVisible";

		/// <summary>
		/// Gets a value indicating whether this instance is visible.
		/// </summary>
		/// <param name="dataColumn">The data column.</param>
		/// <returns>
		/// 	<c>true</c> if this instance is visible; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsVisible(this DataColumn dataColumn)
		{
			PropertyCollection properties = dataColumn.ExtendedProperties;
			// Columns without the property are treated as visible, so only an explicit
			// SetIsVisible(false) hides a column.
			if (!properties.ContainsKey(IS_VISIBLE))
				return true;
			return (bool)properties[IS_VISIBLE];
		}

		/// <summary>
		/// Sets a value indicating whether this instance is visible.
		/// </summary>
		/// <param name="dataColumn">The data column.</param>
		/// <param name="isVisible">If set to <c>true</c> [is visible].</param>
		public static void SetIsVisible(this DataColumn dataColumn, bool isVisible)
		{
			// The flag is kept in ExtendedProperties, so it travels with the column, including
			// into copies made by DataTable.Clone.
			dataColumn.ExtendedProperties[IS_VISIBLE] = isVisible;
		}
	}
}

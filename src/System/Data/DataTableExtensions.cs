using System;
using System.Data;
using Dravidor.Business;

namespace System.Data
{
	/// <summary>
	/// Extension methods for DataTable.
	/// </summary>
	public static class DataTableExtensions
	{
		/// <summary>
		/// Saves the datatable as CSV.
		/// </summary>
		/// <param name="dataTable">The data table.</param>
		/// <param name="fileName">The file name.</param>
		public static void SaveAsCsv(this DataTable dataTable, string fileName)
		{
			// By default only visible columns are written.
			dataTable.SaveAsCsv(fileName, true);
		}

		/// <summary>
		/// Saves the datatable as CSV.
		/// </summary>
		/// <param name="dataTable">The data table.</param>
		/// <param name="fileName">The file name.</param>
		/// <param name="visibleColumnsOnly">If true, visible columns only.</param>
		public static void SaveAsCsv(this DataTable dataTable, string fileName, bool visibleColumnsOnly)
		{
			// The using block disposes the writer, so the file is closed even if writing throws.
			using (CsvWriter csvWriter = new CsvWriter(fileName))
			{
				csvWriter.WriteDataTable(dataTable, visibleColumnsOnly);
			}
		}

		/// <summary>
		/// Sorts this DataTable based on the visible columns in order. To hide a particular column, use dataColumn.SetIsVisible(false);
		/// </summary>
		/// <param name="dataTable">The data table.</param>
		public static void Sort(this DataTable dataTable)
		{
			System.Text.StringBuilder sort = new System.Text.StringBuilder();
			foreach (DataColumn dataColumn in dataTable.Columns)
			{
				if (dataColumn.IsVisible())
				{
					if (sort.Length > 0)
						sort.Append(',');
					sort.Append(dataColumn.ColumnName);
				}
			}

			// When no column is visible the sort string is empty, and Select returns the rows in
			// their current order.
			dataTable.Sort(sort.ToString());
		}


		/// <summary>
		/// Sorts this DataTable based on the specified sort.
		/// </summary>
		/// <param name="dataTable">The data table.</param>
		/// <param name="sort">The sort.</param>
		public static void Sort(this DataTable dataTable, string sort)
		{
			// Clone copies the schema only, so the sorted rows are staged in a separate table
			// before the original rows are cleared.
			DataTable tempTable = dataTable.Clone();

			// Select returns references to the live rows, so their values are copied out before
			// Rows.Clear deletes them.
			DataRow[] rows = dataTable.Select(null, sort);

			int columnCount = dataTable.Columns.Count;

			// Select leaves out deleted rows, so only the rows it returns are copied.
			for (int i = 0; i < rows.Length; i++)
			{
				object[] rowValues = new object[columnCount];

				for (int j = 0; j < dataTable.Columns.Count; j++)
					rowValues[j] = rows[i][j];

				DataRow row = tempTable.NewRow();
				row.ItemArray = rowValues;
				tempTable.Rows.Add(row);
			}

			// The rows are rebuilt as new rows, so their previous row states and any pending
			// changes are lost.
			dataTable.Rows.Clear();

			for (int i = 0; i < tempTable.Rows.Count; i++)
			{
				object[] rowValues = new object[columnCount];

				for (int j = 0; j < dataTable.Columns.Count; j++)
				{
					rowValues[j] = tempTable.Rows[i][j];
				}

				DataRow row = dataTable.NewRow();
				row.ItemArray = rowValues;
				dataTable.Rows.Add(row);
			}
		}

		/// <summary>
		/// Gets a data column from the data table.
		/// </summary>
		/// <param name="dataTable">The data table.</param>
		/// <param name="names">The column names to pick from.</param>
		/// <returns></returns>
		public static DataColumn GetColumn(this DataTable dataTable, params string[] names)
		{
			return dataTable.GetColumn(false, names);
		}

		/// <summary>
		/// Gets a data column from the data table.
		/// </summary>
		/// <param name="dataTable">The data table.</param>
		/// <param name="replaceSpaceIfNecessary">If true, tries to resolve the specified column name (spaces removed).</param>
		/// <param name="names">The column names to pick from.</param>
		/// <returns></returns>
		public static DataColumn GetColumn(this DataTable dataTable, bool replaceSpaceIfNecessary, params string[] names)
		{
			DataColumnCollection dataColumnCollection = dataTable.Columns;

			foreach (string columnName in names)
			{
				// DataColumnCollection lookups ignore case, so upper-casing the name does not stop
				// a mixed-case column from matching.
				string up = columnName.ToUpper();

				DataColumn dataColumn = dataColumnCollection[up];
				if (dataColumn != null)
					return dataColumn;

				if (replaceSpaceIfNecessary)
				{
					// The space-stripped form is tried for each name before moving to the next
					// name, so the order of names sets the priority.
					up = up.Replace(" ", "");

					dataColumn = dataColumnCollection[up];
					if (dataColumn != null)
						return dataColumn;
				}
			}
			// Null means no name matched in any form.
			return null;
		}
	}
}

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Dravidor.Business
{
	///<summary>
	///Writes a data table to a comma-separated file: a line of column names, then a line per row.
	///</summary>
	public class CsvWriter : IDisposable
	{
		private static readonly char[] s_charsToQuote = { ',', '"', '\r', '\n' };

		private readonly StreamWriter m_writer;

		///<summary>
		///Creates or overwrites the file.
		///</summary>
		public CsvWriter(string fileName)
		{
			m_writer = new StreamWriter(fileName, false);
		}

		/// <param name="visibleColumnsOnly">If true, only the columns whose IsVisible() is true.</param>
		public void WriteDataTable(DataTable dataTable, bool visibleColumnsOnly)
		{
			List<DataColumn> columns = dataTable.Columns.Cast<DataColumn>()
				.Where(c => !visibleColumnsOnly || c.IsVisible())
				.ToList();

			WriteLine(columns.Select(c => c.ColumnName));
			// DBNull gives an empty string, so it is written as an empty field.
			foreach (DataRow row in dataTable.Rows) WriteLine(columns.Select(c => row[c].ToString()));
		}

		private void WriteLine(IEnumerable<string> fields)
		{
			m_writer.WriteLine(string.Join(",", fields.Select(Quote)));
		}

		///<summary>
		///A field holding a comma, a double quote or a line break goes in double quotes, with its
		///quotes doubled.
		///</summary>
		private static string Quote(string field)
		{
			if (field.IndexOfAny(s_charsToQuote) < 0) return field;
			return "\"" + field.Replace("\"", "\"\"") + "\"";
		}

		public void Dispose()
		{
			m_writer.Dispose();
		}
	}
}

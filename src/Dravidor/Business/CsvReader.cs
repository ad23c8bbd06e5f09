using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Dravidor.Business
{
	///<summary>
	///Reads comma-separated lines, as CsvWriter writes them, into a data table of strings.
	///</summary>
	public class CsvReader : IDisposable
	{
		private readonly string[] m_lines;

		///<summary>
		///The first line gives the column names, each later line one row.
		///</summary>
		public DataTable DataTable { get; private set; }

		public CsvReader(string[] lines)
		{
			m_lines = lines;
		}

		public void RunWorker()
		{
			DataTable = new DataTable();
			List<string[]> records = ReadRecords();
			if (records.Count == 0) return;

			foreach (string columnName in records[0]) DataTable.Columns.Add(columnName);
			for (int i = 1; i < records.Count; i++) DataTable.Rows.Add(records[i]);
		}

		private List<string[]> ReadRecords()
		{
			List<string[]> records = new List<string[]>();
			List<string> fields = new List<string>();
			StringBuilder field = new StringBuilder();
			bool inQuotes = false;

			foreach (string line in m_lines)
			{
				// A quoted field that is still open carries its line break into the next line.
				if (inQuotes) field.Append(Environment.NewLine);

				for (int i = 0; i < line.Length; i++)
				{
					char c = line[i];
					if (inQuotes)
					{
						if (c != '"') field.Append(c);
						// A doubled quote inside quotes stands for one quote.
						else if (i + 1 < line.Length && line[i + 1] == '"') { field.Append(c); i++; }
						else inQuotes = false;
					}
					else if (c == '"') inQuotes = true;
					else if (c == ',') { fields.Add(field.ToString()); field.Clear(); }
					else field.Append(c);
				}
				if (inQuotes) continue;

				fields.Add(field.ToString());
				field.Clear();
				records.Add(fields.ToArray());
				fields.Clear();
			}
			return records;
		}

		public void Dispose()
		{
		}
	}
}

/*
 * Tests the DataTable extensions, CSV reading and writing, pick lists, numeric format choices,
 * settings files and a stepping value list. NewPeople builds a three-row table with a DBNull note.
 * ReadCsv parses a file back by handing its lines to CsvReader and running it before reading its
 * DataTable. Tests that touch disk work inside a TempFolder disposed at the end.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Dravidor.Business.Tests
{
    public class DataTests
    {
        private static DataTable NewPeople()
        {
            DataTable table = new DataTable("People");
            table.Columns.Add("Name");
            table.Columns.Add("Age", typeof(int));
            table.Columns.Add("Notes");
            table.Rows.Add("Sam", 40, "x");
            table.Rows.Add("Ann", 35, DBNull.Value);
            table.Rows.Add("Ann", 30, "y");
            return table;
        }

        /// <summary>
        /// RunWorker must finish before DataTable is read; every value comes back as a string.
        /// </summary>
        private static DataTable ReadCsv(string path)
        {
            using (CsvReader reader = new CsvReader(File.ReadAllLines(path)))
            {
                reader.RunWorker();
                return reader.DataTable;
            }
        }

        /// <summary>
        /// Flattens rows into value arrays so whole tables compare in one assertion.
        /// </summary>
        private static object[][] RowsOf(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => r.ItemArray).ToArray();
        }

        [Fact]
        public void SortsFindsColumnsAndSavesTablesAsCsv()
        {
            DataTable table = NewPeople();
            // Hidden columns are skipped by the default SaveAsCsv and by the no-argument Sort.
            table.Columns["Notes"].SetIsVisible(false);
            Assert.False(table.Columns["Notes"].IsVisible());

            // With no expression, rows sort by visible columns in order, Name then Age: the two
            // Ann rows first, 30 before 35, then 40.
            table.Sort();
            Assert.Equal(new[] { 30, 35, 40 }, table.Rows.Cast<DataRow>().Select(r => (int)r["Age"]));
            table.Sort("Age DESC");
            Assert.Equal(new[] { 40, 35, 30 }, table.Rows.Cast<DataRow>().Select(r => (int)r["Age"]));
            // GetColumn tries each name in turn, ignoring case, and returns the first found:
            // Height is absent, age finds Age.
            Assert.Same(table.Columns["Age"], table.GetColumn("Height", "age"));

            using (TempFolder folder = new TempFolder())
            {
                string path = Path.Combine(folder.Path, "people.csv");
                table.SaveAsCsv(path);

                Assert.Equal(new[] { "Name,Age", "Sam,40", "Ann,35", "Ann,30" }, File.ReadAllLines(path));
                DataTable read = ReadCsv(path);
                Assert.Equal(new[] { "Name", "Age" }, read.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                // Age reads back as the string 40.
                Assert.Equal(new[] { "Sam", "40" }, read.Rows[0].ItemArray);
            }
        }

        [Fact]
        public void CsvKeepsHiddenColumnsOnRequestAndQuotedValuesRoundTrip()
        {
            DataTable table = NewPeople();
            table.Columns["Notes"].SetIsVisible(false);
            table.Rows[0]["Name"] = "Smith, \"Sam\"";
            table.Rows[2]["Notes"] = "two" + Environment.NewLine + "lines";

            using (TempFolder folder = new TempFolder())
            {
                string path = Path.Combine(folder.Path, "people.csv");
                // False keeps hidden columns in the output.
                table.SaveAsCsv(path, false);
                // A value holding a comma or quotes is quoted with each inner quote doubled.
                Assert.StartsWith("Name,Age,Notes" + Environment.NewLine + "\"Smith, \"\"Sam\"\"\",40,x", File.ReadAllText(path));

                DataTable read = ReadCsv(path);
                Assert.Equal(3, read.Columns.Count);
                // Quoted and two-line values read back unchanged, and the DBNull note reads back
                // as an empty string.
                Assert.Equal(
                    new[] { new object[] { "Smith, \"Sam\"", "40", "x" }, new object[] { "Ann", "35", "" }, new object[] { "Ann", "30", "two" + Environment.NewLine + "lines" } },
                    RowsOf(read));
            }
        }

        [Fact]
        public void TableRulesForColumnNamesAndSorting()
        {
            DataTable table = NewPeople();
            table.Columns.Add("FirstName");
            // With true first, spaces in the requested name are ignored; without it the lookup
            // returns null.
            Assert.Same(table.Columns["FirstName"], table.GetColumn(true, "First Name"));
            Assert.Null(table.GetColumn("First Name"));

            foreach (DataColumn column in table.Columns) column.SetIsVisible(false);
            // With every column hidden, Sort has no key and the original order stays.
            table.Sort();
            Assert.Equal(new[] { 40, 35, 30 }, table.Rows.Cast<DataRow>().Select(r => (int)r["Age"]));

            // AcceptChanges makes the delete a real row state, and the sorted rows leave the
            // deleted one out, so 30 and 40 remain.
            table.AcceptChanges();
            table.Rows[1].Delete();
            table.Sort("Age");
            Assert.Equal(new[] { 30, 40 }, table.Rows.Cast<DataRow>().Select(r => (int)r["Age"]));
        }

        /// <summary>
        /// Green has the value 2, which a later assertion looks up as a plain int.
        /// </summary>
        private enum Colour
        {
            Red = 1,
            Green = 2,
            Blue = 3,
        }

        [Fact]
        public void BuildsPickLists()
        {
            // GetList takes a display function and keeps declaration order.
            DisplayValueItems colours = DisplayValueItems.GetList<Colour>(c => c.ToString());
            Assert.Equal(new[] { "Red", "Green", "Blue" }, colours.Select(i => i.Display));
            Assert.True(colours.HasValue(Colour.Green));
            Assert.Equal("Blue", colours.GetDisplayValueItem(Colour.Blue).Display);

            colours.Add("Amber", 4);
            colours.SortByDisplay();
            Assert.Equal(new[] { "Amber", "Blue", "Green", "Red" }, colours.Select(i => i.Display));

            // GetSortedList leaves out the values given after the function and sorts the rest by
            // display.
            DisplayValueItems sorted = DisplayValueItems.GetSortedList<Colour>(c => c.ToString(), Colour.Red);
            Assert.Equal(new[] { "Blue", "Green" }, sorted.Select(i => i.Display));
            Assert.False(sorted.HasValue(Colour.Red));
            // Stored values keep their enum type, so the int 2 does not match Green.
            Assert.False(sorted.HasValue(2));

            using (TempFolder folder = new TempFolder())
            {
                string path = Path.Combine(folder.Path, "list.csv");
                File.WriteAllLines(path, new[] { "Value,Display", "1,One", "2,Two" });
                // Values loaded from CSV are strings, so the lookup uses the text 2.
                DisplayValueItems fromFile = new DisplayValueItems(path);
                Assert.Equal(new[] { "One", "Two" }, fromFile.Select(i => i.Display));
                Assert.Equal("Two", fromFile.GetDisplayValueItem("2").Display);
            }
        }

        [Theory]
        [InlineData("display,VALUE\nOne,1\nTwo,2", "1=One,2=Two")]
        [InlineData("Code,Name\n1,One\n2,Two", "1=One,2=Two")]
        [InlineData("Code\n1\n2", "1=1,2=2")]
        [InlineData("Name,Value\nOne,1\nTwo,2", "1=One,2=Two")]
        public void PickListsFromCsvFindTheirColumns(string text, string expected)
        {
            using (TempFolder folder = new TempFolder())
            {
                string path = Path.Combine(folder.Path, "list.csv");
                File.WriteAllText(path, text);
                DisplayValueItems items = new DisplayValueItems(path);
                Assert.Equal(expected, string.Join(",", items.Select(i => i.Value + "=" + i.Display)));
            }
        }

        [Fact]
        public void OffersNumericFormats()
        {
            DisplayValueItems decimals = NumericFormatEnumExtensions.GetList(DataTypeEnum.Decimal);
            DisplayValueItems integers = NumericFormatEnumExtensions.GetList(DataTypeEnum.Integer);

            Assert.Contains(decimals, i => (NumericFormatEnum)i.Value == NumericFormatEnum.Currency2);
            Assert.Contains(decimals, i => (NumericFormatEnum)i.Value == NumericFormatEnum.None);
            // The friendly name shows a sample before and after formatting; the expectation builds
            // both halves the same way, so it holds in any culture.
            Assert.Equal("Currency 2: " + 1234.567 + "→" + 1234.567.ToString("C2"), NumericFormatEnum.Currency2.GetFriendlyName());
            Assert.Equal("Integer 3: 1→001", NumericFormatEnum.Integer3.GetFriendlyName());
            Assert.Equal("P1", NumericFormatEnum.Percent1.GetFormatString());
            Assert.Equal("None", Assert.Single(NumericFormatEnumExtensions.GetList(DataTypeEnum.Text)).Display);
            // The integer list is expected already sorted by display text.
            Assert.Equal(integers.Select(i => i.Display).OrderBy(d => d), integers.Select(i => i.Display));
        }

        [Fact]
        public void EveryOfferedFormatSuitsItsDataType()
        {
            NumericFormatEnum[] decimals = NumericFormatEnumExtensions.GetList(DataTypeEnum.Decimal).Select(i => (NumericFormatEnum)i.Value).ToArray();
            NumericFormatEnum[] integers = NumericFormatEnumExtensions.GetList(DataTypeEnum.Integer).Select(i => (NumericFormatEnum)i.Value).ToArray();

            Assert.Equal(19, decimals.Length);
            // No decimal choice uses a D format, which double formatting rejects.
            Assert.DoesNotContain(decimals, f => f.GetFormatString().StartsWith("D"));
            Assert.Equal(11, integers.Length);
            Assert.All(integers, f => Assert.True(f == NumericFormatEnum.None || f.GetFormatString().StartsWith("D")));

            // Formatting a sample with every offered string checks that none throws
            // FormatException.
            foreach (NumericFormatEnum format in decimals) 1234.5.ToString(format.GetFormatString());
            foreach (NumericFormatEnum format in integers) 42.ToString(format.GetFormatString());
        }

        /// <summary>
        /// Exposes the base class's m_dataSet so the tests can fill and read the loaded data.
        /// </summary>
        private class MySettings : SettingsBase<DataSet>
        {
            public MySettings(string companyName, string productName, string name, string extension)
                : base(companyName, productName, name, extension) { }

            public MySettings(string folder, string fileName) : base(folder, fileName) { }

            public DataSet Data { get { return m_dataSet; } }
        }

        [Fact]
        public void SavesAndLoadsSettingsFiles()
        {
            // The expected path below shows settings land under the folder given by
            // XDG_CONFIG_HOME.
            using (TempFolder config = new TempFolder("XDG_CONFIG_HOME"))
            {
                MySettings settings = new MySettings("Dravidor", "Proofs", "Settings", "xml");
                Assert.Empty(settings.Data.Tables);
                DataTable window = settings.Data.Tables.Add("Window");
                window.Columns.Add("Width");
                window.Rows.Add("800");
                settings.Save();

                // The file sits in company and product folders, named from company, product, name
                // and extension joined by dots.
                Assert.Equal(Path.Combine(config.Path, "Dravidor", "Proofs", "Dravidor.Proofs.Settings.xml"), settings.FilePath);
                // A new instance with the same arguments loads what Save wrote.
                MySettings loaded = new MySettings("Dravidor", "Proofs", "Settings", "xml");
                Assert.Equal("800", loaded.Data.Tables["Window"].Rows[0]["Width"]);
            }
        }

        [Fact]
        public void CorruptSettingsFileIsDeleted()
        {
            using (TempFolder folder = new TempFolder())
            {
                string path = Path.Combine(folder.Path, "Settings.xml");
                File.WriteAllText(path, "not <xml");

                // Loading unreadable XML deletes the file and leaves an empty DataSet instead of
                // throwing.
                MySettings settings = new MySettings(folder.Path, "Settings.xml");
                Assert.False(File.Exists(path));
                Assert.Empty(settings.Data.Tables);
            }
        }

        private class Ratios : DalValues<double>
        {
            public Ratios(params double[] values) : base(values) { }
        }

        [Fact]
        public void StepsThroughDalValues()
        {
            Ratios ratios = new Ratios(0.25, 0.75);
            // GetCurrent does not move; GetCurrentMoveNext returns the current value, then
            // advances.
            Assert.Equal(0.25, ratios.GetCurrent());
            Assert.Equal(0.25, ratios.GetCurrentMoveNext());
            Assert.Equal(0.75, ratios.GetCurrent());
            ratios.MoveNext();
            // Past the last value both calls return 0.0, the default for double, rather than
            // throwing.
            Assert.Equal(0.0, ratios.GetCurrentMoveNext());
            Assert.Equal(0.0, ratios.GetCurrent());
        }
    }
}

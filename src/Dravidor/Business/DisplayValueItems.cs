/*
 * Pairs a display string with a value for list controls, and builds lists of such pairs from
 * explicit values, a CSV file or the members of an enum type. DisplayValueItemBase<T> holds the
 * pair and exposes the value untyped through IDisplayValueItem; DisplayValueItem and
 * DisplayGuidItem fix T to Object and Guid. DisplayValueItems is a list whose Add overloads build
 * and append items, whose lookups compare values with Equals, and whose sorting uses one shared
 * comparer on Display. GetList and GetSortedList enumerate an enum, skip excluded members, name
 * each member through a caller-supplied function and optionally sort.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Dravidor.Business
{
    [Serializable]
    public class DisplayValueItemBase<T> : IDisplayValueItem
    {
        // .NET Style Properties - PascalCase

        public const String DISPLAY = "Display";
        /// <summary>
        /// These names are matched case-insensitively against CSV column headers in the file
        /// constructor.
        /// </summary>
        public const String VALUE = "Value";

        public String Display { get; protected set; }
        public T Value { get; protected set; }

        #region IDisplayValueItem Members

        /// <summary>
        /// Read through the interface, a value-type T comes back boxed.
        /// </summary>
        Object IDisplayValueItem.Value
        {
            get { return Value; }
        }

        #endregion

        /// <summary>
        /// Controls that show ToString therefore show the display text.
        /// </summary>
        public override String ToString()
        {
            return Display;
        }

        public DisplayValueItemBase(String display, T value)
        {
            Display = display;
            Value = value;
        }
    }

    [Serializable]
    public class DisplayValueItem : DisplayValueItemBase<Object>
    {
        public DisplayValueItem(String display, Object value)
            : base(display, value)
        { }
    }

    [Serializable]
    public class DisplayGuidItem : DisplayValueItemBase<Guid>, IHasId
    {
        /// <summary>
        /// The Guid value doubles as the item's identity.
        /// </summary>
        Guid IHasId.Id { get { return Value; } }

        public DisplayGuidItem(String display, Guid value)
            : base(display, value)
        { }

    }

    /// <summary>
    /// This handles a list of values where in the display and the value can be different. Best used with ComboBoxes
    /// </summary>
    [Serializable]
    public class DisplayValueItems : List<IDisplayValueItem>
    {
        // Sort by Name/Display

        private class DisplayValueItemComparer : IComparer<IDisplayValueItem>
        {
            private static DisplayValueItemComparer s_instance = null;
            /// <summary>
            /// Creates the single shared comparer on first use.
            /// </summary>
            public static DisplayValueItemComparer Instance
            {
                get
                {
                    if (s_instance == null) s_instance = new DisplayValueItemComparer();
                    return s_instance;
                }
            }

            #region Compare ... 

            public Int32 Compare(IDisplayValueItem x, IDisplayValueItem y)
            {
                // Uses the culture-sensitive String.CompareTo on Display.
                return x.Display.CompareTo(y.Display);
            }

            #endregion // Compare ... 
        }

        public DisplayValueItems()
        {
        }

        public DisplayValueItems(IEnumerable<IDisplayValueItem> list)
        {
            AddRange(list);
        }

        /// <summary>
        /// Reads the whole file and lets CsvReader parse it into a DataTable. Columns headed Value
        /// or Display are used when present; otherwise the value comes from the first column and
        /// the display from the other of the first two. With headers "Id,Name", Id becomes the
        /// value and Name the display. With a single column, the display is the value's text.
        /// </summary>
        public DisplayValueItems(String csvFileName)
        {
            String[] csvLines = File.ReadAllLines(csvFileName);
            DataTable table = null;
            using (CsvReader csvReader = new CsvReader(csvLines))
            {
                csvReader.RunWorker();
                table = csvReader.DataTable;
            }

            DataColumnCollection dataColumns = table.Columns;
            // A file with no columns yields an empty list.
            if (dataColumns.Count == 0) return;

            DataColumn valueColumn = null, displayColumn = null;
            foreach (DataColumn c in dataColumns)
            {
                String columnName = c.ColumnName;
                if (columnName.Equals(DisplayValueItemBase<Object>.VALUE, StringComparison.CurrentCultureIgnoreCase)) valueColumn = c;
                else if (columnName.Equals(DisplayValueItemBase<Object>.DISPLAY, StringComparison.CurrentCultureIgnoreCase)) displayColumn = c;
            }
            if (valueColumn == null) valueColumn = dataColumns[0];
            if (displayColumn == null)
            {
                // The display is the other of the first two columns, so a Value column in second
                // place takes its display from the first.
                if (dataColumns.Count > 1) displayColumn = dataColumns[valueColumn.Ordinal == 1 ? 0 : 1];
            }

            foreach (DataRow row in table.Rows)
            {
                Object value = row[valueColumn];
                String display = null;
                // A DBNull display cell gives String.Empty through ToString.
                if (displayColumn != null) display = row[displayColumn].ToString();
                else display = value.ToString();

                // The value is typed Object, so the non-generic overload is chosen and every row
                // becomes a DisplayValueItem.
                this.Add(display, value);
            }
        }

        public DisplayValueItemBase<T> Add<T>(String display, T value)
        {
            DisplayValueItemBase<T> item = new DisplayValueItemBase<T>(display, value);
            this.Add(item);
            return item;
        }

        public DisplayValueItem Add(String display, Object value)
        {
            DisplayValueItem item = new DisplayValueItem(display, value);
            this.Add(item);
            return item;
        }

        public DisplayValueItemBase<T> Add<T>(Func<T, String> getFriendlyName, T enumValue) where T : struct, IConvertible
        {
            DisplayValueItemBase<T> item = new DisplayValueItemBase<T>(getFriendlyName(enumValue), enumValue);
            this.Add(item);
            return item;
        }

        /// <summary>
        /// The (int) cast unboxes, so value must hold an Int32 when castValueToInt is true.
        /// </summary>
        public DisplayValueItem Add(String display, Object value, Boolean castValueToInt)
        {
            if (castValueToInt)
            {
                DisplayValueItem item = new DisplayValueItem(display, (int)value);
                this.Add(item);
                return item;
            }
            else return Add(display, value);
        }

        public IDisplayValueItem GetDisplayValueItem(Object value)
        {
            foreach (IDisplayValueItem item in this)
            {
                // Linear search that returns the first item whose value is Equal, or null when
                // none is.
                if (item.Value.Equals(value)) return item;
            }
            return null;
        }

        public Boolean HasValue(Object value)
        {
            return (this.GetDisplayValueItem(value) != null);
        }

        public void SortByDisplay()
        {
            // List.Sort is not stable, so items with equal Display may change their relative
            // order.
            this.Sort(DisplayValueItemComparer.Instance);
        }

        // Usage: DisplayValueItems.GetList(Business.Account.GetFriendlyAccountType);
        // Usage: DisplayValueItems.GetList(Business.Account.GetFriendlyAccountType, ADR_TYPE.Bank, ADR_TYPE.Cash, ADR_TYPE.CreditCard);

        public static DisplayValueItems GetList<T>(Func<T, String> getFriendlyName) where T : struct, IConvertible
        {
            // An empty array means nothing is excluded.
            return GetList(getFriendlyName, false, new T[0]);
        }

        public static DisplayValueItems GetList<T>(Func<T, String> getFriendlyName, params T[] valuesToExclude) where T : struct, IConvertible
        {
            return GetList(getFriendlyName, false, valuesToExclude);
        }

        // Usage: DisplayValueItems.GetSortedList(Business.Account.GetFriendlyAccountType);

        public static DisplayValueItems GetSortedList<T>(Func<T, String> getFriendlyName) where T : struct, IConvertible
        {
            return GetList(getFriendlyName, true, new T[0]);
        }

        // Usage: DisplayValueItems.GetSortedList(Business.Account.GetFriendlyAccountType, ADR_TYPE.Bank, ADR_TYPE.Cash, ADR_TYPE.CreditCard);

        public static DisplayValueItems GetSortedList<T>(Func<T, String> getFriendlyName, params T[] valuesToExclude) where T : struct, IConvertible
        {
            return GetList(getFriendlyName, true, valuesToExclude);
        }

        /// <summary>
        /// Members come in the order Enum.GetValues yields. Exclusion uses LINQ Contains with
        /// default equality, and a null exclusion array skips the check.
        /// </summary>
        private static DisplayValueItems GetList<T>(Func<T, String> getFriendlyName, Boolean sortByDisplay, params T[] valuesToExclude)
            where T : struct, IConvertible
        {
            DisplayValueItems displayValueItems = new DisplayValueItems();
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                if (valuesToExclude != null)
                {
                    if (valuesToExclude.Contains(value)) continue;
                }
                displayValueItems.Add<T>(getFriendlyName, value);
            }

            if (sortByDisplay) displayValueItems.SortByDisplay();

            return displayValueItems;
        }
    }

    /// <summary>
    /// Immutable pairs; the setters are private and assigned only in the constructors.
    /// </summary>
    public class DoubleKeyValue
    {
        public Double Key { get; private set; }
        public Double Value { get; private set; }

        public DoubleKeyValue(Double key, Double value)
        {
            Key = key;
            Value = value;
        }
    }
    public class StringKeyValue
    {
        public String Key { get; private set; }
        public String Value { get; private set; }

        public StringKeyValue(String key, String value)
        {
            Key = key;
            Value = value;
        }
    }
}

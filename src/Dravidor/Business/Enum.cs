using System;

namespace Dravidor.Business
{
    /// <summary>
    /// Values are explicit 0 to 3, so reordering members does not change them.
    /// </summary>
    public enum BoolDisplay
    {
        /// <summary>
        /// [True=True, False=False]
        /// </summary>
        TrueFalse = 0,
        /// <summary>
        /// [True=Yes, False=No]
        /// </summary>
        YesNo = 1,
        /// <summary>
        /// [True=On, False=Off]
        /// </summary>
        OnOff = 2,
        /// <summary>
        /// [True=Enabled, False=Disabled]
        /// </summary>
        EnabledDisabled = 3,
    }

    /// <summary>
    /// The type of data on a SbColumn (also <see cref="ITableField"/>),
    /// which dictates its storage in the database, and how it is edited.
    /// </summary>
    public enum DataTypeEnum : byte
    {
        /// <summary>
        /// Date only
        /// </summary>
        /// <remarks>
        /// Edited in a set of comboboxes, only for the date.
        /// Stored as a <see cref="System.DateTime"/>, with Time portion = midnight.
        /// </remarks>
        Date = 2,

        /// <summary>
        /// Text
        /// </summary>
        /// <remarks>
        /// Edited in a textbox.
        /// Stored as a <see langword="string"/>.
        /// </remarks>
        Text = 7,

        /// <summary>
        /// Multiline Text
        /// </summary>
        /// <remarks>
        /// Edited in a textbox.
        /// Stored as a <see langword="string"/>.
        /// </remarks>
        MultilineText = 9,

        /// <summary>
        /// Hyperlink URL
        /// </summary>
        /// <remarks>
        /// Edited in a textbox.
        /// Stored as a <see langword="string"/>.
        /// </remarks>
        Url = 12,

        /// <summary>
        /// Image URL, for showing in a PictureBox
        /// </summary>
        /// <remarks>
        /// Edited in a textbox.
        /// Stored as a <see langword="string"/>.
        /// </remarks>
        ImageUrl = 13,

        /// <summary>
        /// Boolean
        /// </summary>
        /// <remarks>
        /// Edited with a checkbox.
        /// Stored as a <see langword="bool"/>.
        /// </remarks>
        Bool = 50,

        /// <summary>
        /// Boolean (Yes / No)
        /// </summary>
        /// <remarks>
        /// Edited with a checkbox.
        /// Stored as a <see langword="bool"/>.
        /// </remarks>
        BoolYesNo = 51,

        /// <summary>
        /// Boolean (On / Off)
        /// </summary>
        /// <remarks>
        /// Edited with a checkbox.
        /// Stored as a <see langword="bool"/>.
        /// </remarks>
        BoolOnOff = 52,

        /// <summary>
        /// Integer
        /// </summary>
        /// <remarks>
        /// Edited in a textbox.
        /// Stored as an int.
        /// </remarks>
        Integer = 60,

        /// <summary>
        /// Decimal
        /// </summary>
        /// <remarks>
        /// Edited in a textbox.
        /// Stored as an double.
        /// </remarks>
        Decimal = 70,

        /// <summary>
        /// Identifier / GUID (Globally Unique IDentifier)
        /// </summary>
        /// <remarks>
        /// Edited as a readonly textbox.
        /// Stored as a uniqueidentifier.
        /// </remarks>
        Guid = 80,

        /// <summary>
        /// Categorical
        /// </summary>
        /// <remarks>
        /// Edited in a combobox, containing a list of <see cref="ListItem"/> s.
        /// Categorical is the fallback / default data type for any unknown.
        /// Stored as a <see langword="string"/>.
        /// </remarks>
        Categorical = 255,
    }

    /// <summary>
    /// Stipulates how many decimal places to use in <see cref="System.DateTime"/> fields.
    /// </summary>
    /// <remarks>
    /// Decimal places are those of the fractional seconds, from 0 to 7.
    /// </remarks>
    public enum DateTime2Precision
    {
        Digits0 = 0,
        Digits1 = 1,
        Digits2 = 2,
        Digits3 = 3,
        Digits4 = 4,
        Digits5 = 5,
        Digits6 = 6,
        /// <summary>
        /// The value equals the number of fractional-second digits. Seven digits matches the
        /// 100-nanosecond tick of DateTime.
        /// </summary>
        Digits7 = 7,
    }

    /// <summary>
    /// Implicit values run 0 to 19 in declaration order. Inserting a member renumbers every one
    /// after it, which changes any stored integer.
    /// </summary>
    public enum DateRangeEnum
    {
        Tomorrow,
        Today,
        Yesterday,

        NextWeek,
        ThisWeek,
        LastWeek,

        NextMonth,
        ThisMonth,
        LastMonth,

        NextQuarter,
        ThisQuarter,
        LastQuarter,

        NextYear,
        ThisYear,
        LastYear,
        YearToDate,

        NextFinancialYear,
        ThisFinancialYear,
        LastFinancialYear,
        FinancialYearToDate,
    }

    /// <summary>
    /// Delegate type held by IFilterable.FilterMethod.
    /// </summary>
    public delegate bool FilterMethod(object item, object filter);

    #region Attribute Enums
    /// <summary>
    /// Values fit in a byte. After Boolean = 0 the members take implicit values (Byte = 1 through
    /// UInt64 = 17), so inserting or reordering changes every later value.
    /// </summary>
    public enum FieldType : byte
    {
        Boolean = 0,

        Byte,
        ByteArray,

        Char,
        CharArray,

        DateTime,

        Decimal,

        Double,

        Guid,

        Int16,
        Int32,
        Int64,

        SByte,

        Single,

        String,

        UInt16,
        UInt32,
        /// <summary>
        /// UInt64 is 17. Values 18 to 249 are unused, ChildStart is 250 and ChildEnd takes 251.
        /// </summary>
        UInt64,

        //// for object serialisation
        /// <summary>
        /// Specifies the start of an object's child objects.
        /// </summary>
        ChildStart = 250,
        /// <summary>
        /// Specifies the end of a group of child objects.  May be followed by another ChildStart item afterwards.
        /// </summary>
        ChildEnd
    }
    #endregion Attribute Enums

    #region Number Format
    /// <summary>
    /// Indicates the settings to use for formatting currency with <see cref="System.Globalization.NumberFormatInfo"/> and <see cref="StringProcs.ToString(double, NumericFormatEnum)"/>.
    /// </summary>
    /// <remarks>
    /// The currency format should currently only be used for double values.
    /// The <see cref="NumericFormatEnum"/> <see cref="None"/> (0) indicates a default .ToString() value, and is different to <see cref="CurrencyRegion"/>  (1).
    /// </remarks>
    public enum NumericFormatEnum
    {
        /// <summary>
        /// Indicates no numeric format, shows value with normal ToString() (default).
        /// </summary>
        None = 0,

        /// <summary>
        /// Regional decimal separator, 2 decimal places, regional currency symbol
        /// (eg $100,000.00)
        /// </summary>
        CurrencyRegion = 1,

        /// <summary>
        /// Regional decimal separator, no decimals, no currency symbol
        /// (eg 100,000)
        /// </summary>
        Currency0 = 10,

        /// <summary>
        /// Regional decimal separator, 1 decimal place, no currency symbol
        /// (eg 100,000.0)
        /// </summary>
        Currency1 = 11,

        /// <summary>
        /// Regional decimal separator, 2 decimal places, no currency symbol
        /// (eg 100,000.00)
        /// </summary>
        Currency2 = 12,

        /// <summary>
        /// Regional decimal separator, 3 decimal places, no currency symbol
        /// (eg 100,000.000)
        /// </summary>
        Currency3 = 13,

        /// <summary>
        /// Regional decimal separator, 4 decimal places, no currency symbol
        /// (eg 100,000.0000)
        /// </summary>
        Currency4 = 14,

        ///<summary>
        /// Shows a integer using regional decimalseparator.
        /// (e.g, 98,000)
        ///</summary>
        IntegerRegion = 2,

        /// <summary>
        /// Shows a integer using regional decimalseparator with no decimalplaces.
        /// (e.g, 98,000)
        /// </summary>
        Integer1 = 21,

        /// <summary>
        /// Shows a integer using regional decimalseparator with 1 decimalplaces.
        /// (e.g, 98,000.0)
        /// </summary>
        Integer2 = 22,

        /// <summary>
        /// Shows a integer using regional decimalseparator with 2 decimalplaces.
        /// (e.g, 98,000.00)
        /// </summary>
        Integer3 = 23,

        /// <summary>
        /// Shows a integer using regional decimalseparator with 3 decimalplaces.
        /// (e.g, 98,000.000)
        /// </summary>
        Integer4 = 24,

        /// <summary>
        /// Shows a integer using regional decimalseparator with 4 decimalplaces.
        /// (e.g, 98,000.0000)
        /// </summary>
        Integer5 = 25,

        /// <summary>
        /// Shows a integer using regional decimalseparator with 5 decimalplaces.
        /// (e.g, 98,000.00000)
        /// </summary>
        Integer6 = 26,

        /// <summary>
        /// Shows a integer using regional decimalseparator with 6 decimalplaces.
        /// (e.g, 98,000.000000)
        /// </summary>
        Integer7 = 27,

        /// <summary>
        /// Shows a integer using regional decimalseparator with 7 decimalplaces.
        /// (e.g, 98,000.0000000)
        /// </summary>
        Integer8 = 28,

        /// <summary>
        /// Shows a integer using regional decimalseparator with 8 decimalplaces.
        /// (e.g, 98,000.00000000)
        /// </summary>
        Integer9 = 29,

        /// <summary>
        /// Regional Number ToString decimal pattern.
        /// </summary>
        NumberRegion = 6,

        /// <summary>
        /// Regional Number ToString decimal pattern, 0 decimal places
        /// </summary>
        Number0 = 60,

        /// <summary>
        /// Regional Number ToString decimal pattern, 1 decimal place
        /// </summary>
        Number1 = 61,

        /// <summary>
        /// Regional Number ToString decimal patternm, 2 decimal places
        /// </summary>
        Number2 = 62,

        /// <summary>
        /// Regional Number ToString decimal pattern, 3 decimal places.
        /// </summary>
        Number3 = 63,

        /// <summary>
        /// Regional Number ToString decimal pattern, 4 decimal places.
        /// </summary>
        Number4 = 64,

        /// <summary>
        /// Percentage Regional Number ToString decimal pattern.
        /// </summary>
        PercentRegion = 7,

        /// <summary>
        /// Regional Number ToString decimal pattern, 0 decimal places
        /// </summary>
        Percent0 = 70,

        /// <summary>
        /// Regional Number ToString decimal pattern, 1 decimal place
        /// </summary>
        Percent1 = 71,

        /// <summary>
        /// Regional Number ToString decimal patternm, 2 decimal places
        /// </summary>
        Percent2 = 72,

        /// <summary>
        /// Regional Number ToString decimal pattern, 3 decimal places.
        /// </summary>
        Percent3 = 73,

        /// <summary>
        /// Regional Number ToString decimal pattern, 4 decimal places.
        /// </summary>
        Percent4 = 74,
    }
    #endregion Number Format

    /// <summary>
    /// Not IEnumerable, so LINQ methods do not apply directly, though foreach still works through
    /// GetEnumerator.
    /// </summary>
    public interface ICategoryList
    {
        System.Collections.Generic.IEnumerator<IHasCategory> GetEnumerator();
    }

    /// <summary>
    /// The type of IHasCategory.CategorySort.
    /// </summary>
    public enum CategorySort
    {
    }

    public interface IHasCategory
    {
        string Category { get; }

        string CategoryOrNone { get; }

        string CategoryPath { get; }

        CategorySort CategorySort { get; }
    }

    /// <summary>
    /// The new keyword hides the read-only Category. One public get/set property on an implementer
    /// satisfies both declarations.
    /// </summary>
    public interface IHasCategoryEdit : IHasCategory
    {
        new string Category { get; set; }
    }

    public static class IHasCategoryExtensions
    {
        /// <summary>
        /// Equals the name of IHasCategory.CategoryPath, so renaming that property means updating
        /// this string.
        /// </summary>
        public const string CATEGORY_PATH = "CategoryPath";
    }

    public interface IDisplayValueItem
    {
        string Display { get; }

        object Value { get; }
    }

    public interface IErasable
    {
        bool IsErased { get; set; }
    }

    public interface IExceptionHandler
    {
        void HandleException(System.Exception ex);
    }

    /// <summary>
    /// Both this interface and ISortable declare SourceList, and one public property on an
    /// implementing class satisfies both.
    /// </summary>
    public interface IFilterable : ISortable, System.Collections.IEnumerable
    {
        System.Collections.IEnumerable SourceList { get; }

        FilterMethod FilterMethod { get; set; }

        void ApplyFilter(string propertyName, object filter);
        void RemoveFilter();
        bool IsFiltered { get; }

        event System.EventHandler FilterChanging;
        event System.EventHandler FilterChanged;
    }

    /// <summary>
    /// Implemented by FlagsDictionary&lt;T&gt;, whatever its key type.
    /// </summary>
    public interface IFlagsDictionary
    {
    }

    public interface IFriendlyName
    {
        string FriendlyNameSingular { get; }
        string FriendlyNamePlural { get; }
    }

    public interface IHasFileExtension
    {
        /// <summary>
        /// The file extension expected for this instance of IHasFileExtension.
        /// </summary>
        string FileExtension { get; }
    }

    public interface IHasId
    {
        System.Guid Id { get; }
    }

    public interface IHasNotes
    {
        string Notes { get; set; }
    }

    public interface IHasTags
    {
        string Tags { get; set; }
    }

    public interface IHasTaxonomy
    {
        string Name { get; }

        string Taxonomy { get; set; }
    }

    /// <summary>
    /// Disposable, so it can be scoped with a using block.
    /// </summary>
    public interface IProgressBar : System.IDisposable
    {
        void Start(string message, int minPos, int maxPos);
        void Start();
        void Restart();
        void MeterProgress(int pos);
        void MeterProgress();

        /// <summary>
        /// The current progress value as a precentage (eg 50).
        /// </summary>
        int Percentage { get; }

        void Stop();
    }

    public interface IProgressBarProvider
    {
        IProgressBar NewProgressBar();
    }

    public interface IRange<T>
    {
        T Start { get; }
        T End { get; }

        bool Includes(T value);
        bool Includes(IRange<T> range);
    }

    public interface ISelectable
    {
        bool Selected { get; set; }
    }

    public interface ISelectableValue : ISelectable
    {
        object Value { get; }

        string Display { get; }

        object Tag { get; set; }

        int Count { get; }
    }

    public interface ISortValueItem
    {
        object Value { get; }
        string SortValue { get; }
    }

    public interface ISortable
    {
        System.Collections.IEnumerable SourceList { get; }

        void ApplySort(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction);

        void ApplySort(string propertyName, System.ComponentModel.ListSortDirection direction);

        void RefreshSort();

        void RemoveSort();

        bool IsSorted { get; }

        System.ComponentModel.PropertyDescriptor SortProperty { get; }

        event System.EventHandler SortChanging;

        event System.EventHandler SortChanged;
    }

    public interface IStreamReader
    {
        void SetMemoryStream(System.IO.BinaryReader binaryReader);
        void Read(IStreamable streamable);
    }

    #region Stream

    /// <summary>
    /// The WriteField overloads cover the same eighteen types as FieldType Boolean to UInt64.
    /// </summary>
    public interface IStreamWriter
    {
        void WriteField(int fieldId, bool value);
        void WriteField(int fieldId, byte value);
        void WriteField(int fieldId, byte[] value);
        void WriteField(int fieldId, char value);
        void WriteField(int fieldId, char[] value);
        void WriteField(int fieldId, decimal value);
        void WriteField(int fieldId, double value);
        void WriteField(int fieldId, short value);
        void WriteField(int fieldId, int value);
        void WriteField(int fieldId, long value);
        void WriteField(int fieldId, sbyte value);
        void WriteField(int fieldId, float value);
        void WriteField(int fieldId, string value);
        void WriteField(int fieldId, ushort value);
        void WriteField(int fieldId, uint value);
        void WriteField(int fieldId, ulong value);
        void WriteField(int fieldId, System.Guid value);
        void WriteField(int fieldId, System.DateTime value);
        void WriteChild(int childId, IStreamable child);
    }

    /// <summary>
    /// MarkDirty is what Vector3D LoadX, LoadY and LoadZ call when a loaded value differs from the
    /// current one.
    /// </summary>
    public interface IStreamable
    {
        void WriteFields(IStreamWriter writer);
        object BeginReadValues();
        void LoadField(object readController, int fieldId, object value);
        IStreamable GetChild(object readController, int childId);
        void EndReadValues(object readController);
        void MarkDirty();
    }
    #endregion Stream

    public static class SortableBindingList
    {
        public const char SEPARATOR = '|';
    }

    public static class SelectableValue
    {
        /// <summary>
        /// Each constant equals a property name on ISelectableValue or ISelectable, so renaming a
        /// property means updating its constant.
        /// </summary>
        public const string VALUE = "Value";
        public const string DISPLAY = "Display";
        public const string TAG = "Tag";
        public const string COUNT = "Count";
        public const string SELECTED = "Selected";
    }

    public enum PasswordVerificationResult
    {
        /// <summary>
        /// Failed is 0, so an unassigned value reads as failure.
        /// </summary>
        Failed,
        Success,
        SuccessRehashNeeded,
    }

    public enum ProgrammeUpdateType
    {
        /// <summary>
        /// None is 0, the default for an unassigned value.
        /// </summary>
        None = 0,
        Internet = 1,
        SetupExePath = 2,
    }
}

namespace System
{
    /// <summary>
    /// Declared in the System namespace, so it is visible wherever System is imported.
    /// </summary>
    public enum ChangeCaseEnum
    {
        Lower,
        Upper,
        Sentence,
        Title,
    }
}

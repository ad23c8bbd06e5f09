/*
 * Maps each NumericFormatEnum value to a standard .NET numeric format string, a sample rendering
 * of that format and a display label. It also builds the format lists offered for a data type.
 * GetFormatString is the base: GetExample formats a fixed sample number with that string, and
 * GetFriendlyName puts a label before the example. The list builders pass GetFriendlyName to
 * DisplayValueItems together with a fixed set of enum values. Values without a case in the
 * switches, such as None, get an empty format, an empty example and the StringsBiz.None label.
 */
using System;

namespace Dravidor.Business
{
	public static class NumericFormatEnumExtensions
	{
		/// <summary>
		/// This separator sits between the unformatted sample and its formatted form in every
		/// example, as in "1→001".
		/// </summary>
		private static readonly string ARROW = "→";

		/// <summary>
		/// These are the sample inputs for the examples. The int feeds the D formats, which .NET
		/// accepts only for integral types. The first double feeds the currency and number formats,
		/// and the second feeds the percent formats.
		/// </summary>
		private const int INTEGER = 1;
		private const double DOUBLE = 1234.567;
		private const double PERCENT = 0.456789;

		public static DisplayValueItems GetList(DataTypeEnum dataType)
		{
			// Only Decimal and Integer have format choices. Every other data type gets a one-entry
			// list holding None, whose label is the StringsBiz.None default of GetFriendlyName.
			switch (dataType)
			{
				case DataTypeEnum.Decimal	: return GetDecimalList();
				case DataTypeEnum.Integer	: return GetIntegerList();
				default:
					DisplayValueItems list = new DisplayValueItems();
					list.Add(GetFriendlyName, NumericFormatEnum.None);
					return list;
			}
		}

		///<summary>
		///Returns the values and display strings that can be used for combo box values.
		///</summary>
		public static DisplayValueItems GetDecimalList(this NumericFormatEnum value)
		{
			// The value is not used; the result is the same as from the parameterless overload.
			return GetDecimalList();
		}
		
		///<summary>
		///Returns the values and display strings that can be used for combo box values.
		///</summary>
		public static DisplayValueItems GetDecimalList()
		{
			// Note that these are the formats left out: the decimal list leaves out the "D" integer
			// formats and the integer list below leaves out currency, number and percent.
			NumericFormatEnum[] values = { 
				NumericFormatEnum.IntegerRegion,
				NumericFormatEnum.Integer1,
				NumericFormatEnum.Integer2,
				NumericFormatEnum.Integer3,
				NumericFormatEnum.Integer4,
				NumericFormatEnum.Integer5,
				NumericFormatEnum.Integer6,
				NumericFormatEnum.Integer7,
				NumericFormatEnum.Integer8,
				NumericFormatEnum.Integer9
			};

			// GetFriendlyName is passed along with the values; DisplayValueItems.GetSortedList
			// decides how the entries are built and ordered.
			return DisplayValueItems.GetSortedList<NumericFormatEnum>(GetFriendlyName, values);
		}
		
		///<summary>
		///Returns the values and display strings that can be used for combo box values.
		///</summary>
		public static DisplayValueItems GetIntegerList(this NumericFormatEnum value)
		{
			// As with GetDecimalList, the receiver value is not used.
			return GetIntegerList();
		}
		
		///<summary>
		///Returns the values and display strings that can be used for combo box values.
		///</summary>
		public static DisplayValueItems GetIntegerList()
		{
			// The entries are grouped by family, each starting with its region default followed by
			// precisions 0 to 4.
			NumericFormatEnum[] values = { 
				NumericFormatEnum.CurrencyRegion,
				NumericFormatEnum.Currency0,
				NumericFormatEnum.Currency1,
				NumericFormatEnum.Currency2,
				NumericFormatEnum.Currency3,
				NumericFormatEnum.Currency4,

				NumericFormatEnum.NumberRegion,
				NumericFormatEnum.Number0,
				NumericFormatEnum.Number1,
				NumericFormatEnum.Number2,
				NumericFormatEnum.Number3,
				NumericFormatEnum.Number4,

				NumericFormatEnum.PercentRegion,
				NumericFormatEnum.Percent0,
				NumericFormatEnum.Percent1,
				NumericFormatEnum.Percent2,
				NumericFormatEnum.Percent3,
				NumericFormatEnum.Percent4
			};

			// This is built the same way as the decimal list, with the generic type argument
			// inferred from the array.
			return DisplayValueItems.GetSortedList(GetFriendlyName, values);
		}
		
		///<summary>
		///Returns a friendly name for formats.
		///</summary>
		public static string GetFriendlyName(this NumericFormatEnum value)
		{
			// Each label is a family name, then the precision digit for fixed-precision members,
			// then ": " and the example. Integer3, for instance, gives StringsBiz.Integer followed
			// by " 3: 1→001".
			switch (value)
			{
				// Currency	
				case NumericFormatEnum.CurrencyRegion	: return StringsBiz.NumericFormatCurrencyRegion + ": " + GetExample(value);
				// The digit in each Currency label matches the precision in its C format string,
				// so Currency2 shows the sample under "C2".
				case NumericFormatEnum.Currency0		: return StringsBiz.Currency + " 0: " + GetExample(value);
				case NumericFormatEnum.Currency1		: return StringsBiz.Currency + " 1: " + GetExample(value);
				case NumericFormatEnum.Currency2		: return StringsBiz.Currency + " 2: " + GetExample(value);
				case NumericFormatEnum.Currency3		: return StringsBiz.Currency + " 3: " + GetExample(value);
				case NumericFormatEnum.Currency4		: return StringsBiz.Currency + " 4: " + GetExample(value);

				// Integer
				case NumericFormatEnum.IntegerRegion	: return StringsBiz.NumericFormatIntegerRegion + ": " + GetExample(value);
				case NumericFormatEnum.Integer1			: return StringsBiz.Integer + " 1: " + GetExample(value);
				case NumericFormatEnum.Integer2			: return StringsBiz.Integer + " 2: " + GetExample(value);
				case NumericFormatEnum.Integer3			: return StringsBiz.Integer + " 3: " + GetExample(value);
				case NumericFormatEnum.Integer4			: return StringsBiz.Integer + " 4: " + GetExample(value);
				case NumericFormatEnum.Integer5			: return StringsBiz.Integer + " 5: " + GetExample(value);
				case NumericFormatEnum.Integer6			: return StringsBiz.Integer + " 6: " + GetExample(value);
				case NumericFormatEnum.Integer7			: return StringsBiz.Integer + " 7: " + GetExample(value);
				case NumericFormatEnum.Integer8			: return StringsBiz.Integer + " 8: " + GetExample(value);
				case NumericFormatEnum.Integer9			: return StringsBiz.Integer + " 9: " + GetExample(value);

				// Number	
				case NumericFormatEnum.NumberRegion		: return StringsBiz.NumericFormatNumberRegion + ": " + GetExample(value);
				case NumericFormatEnum.Number0			: return StringsBiz.Number + " 0: " + GetExample(value);
				case NumericFormatEnum.Number1			: return StringsBiz.Number + " 1: " + GetExample(value);
				case NumericFormatEnum.Number2			: return StringsBiz.Number + " 2: " + GetExample(value);
				case NumericFormatEnum.Number3			: return StringsBiz.Number + " 3: " + GetExample(value);
				case NumericFormatEnum.Number4			: return StringsBiz.Number + " 4: " + GetExample(value);
				
				// Percent	
				case NumericFormatEnum.PercentRegion	: return StringsBiz.NumericFormatPercentRegion + ": " + GetExample(value);
				case NumericFormatEnum.Percent0			: return StringsBiz.Percent + " 0: " + GetExample(value);
				case NumericFormatEnum.Percent1			: return StringsBiz.Percent + " 1: " + GetExample(value);
				case NumericFormatEnum.Percent2			: return StringsBiz.Percent + " 2: " + GetExample(value);
				case NumericFormatEnum.Percent3			: return StringsBiz.Percent + " 3: " + GetExample(value);
				case NumericFormatEnum.Percent4			: return StringsBiz.Percent + " 4: " + GetExample(value);
			}
			// Reached by any value without a case, including the None entry that GetList adds.
			return StringsBiz.None;
		}
		
		///<summary>
		///Returns an example use of the format.
		///</summary>
		public static string GetExample(this NumericFormatEnum value)
		{
			// The format is looked up before the switch for every value; for a value without a
			// case it is empty and goes unused.
			string format = GetFormatString(value);
			switch (value)
			{
				// Default
				case NumericFormatEnum.CurrencyRegion	:
				// Region defaults use the same double as their fixed-precision members, so the
				// example shows the current culture's default number of decimals.
				case NumericFormatEnum.NumberRegion		: return GetExample(DOUBLE, format);
				
				// Currency	
				case NumericFormatEnum.Currency0		:
				case NumericFormatEnum.Currency1		:
				case NumericFormatEnum.Currency2		:
				case NumericFormatEnum.Currency3		:
				case NumericFormatEnum.Currency4		: return GetExample(DOUBLE, format);

				// Number
				case NumericFormatEnum.Number0			:
				case NumericFormatEnum.Number1			:
				case NumericFormatEnum.Number2			:
				case NumericFormatEnum.Number3			:
				case NumericFormatEnum.Number4			: return GetExample(DOUBLE, format);

				// Integer
				case NumericFormatEnum.IntegerRegion	:
				case NumericFormatEnum.Integer1			:
				case NumericFormatEnum.Integer2			:
				case NumericFormatEnum.Integer3			:
				case NumericFormatEnum.Integer4			:
				case NumericFormatEnum.Integer5			:
				case NumericFormatEnum.Integer6			:
				case NumericFormatEnum.Integer7			:
				case NumericFormatEnum.Integer8			:
				// The int overload is needed here because D formats throw a FormatException when
				// applied to a double.
				case NumericFormatEnum.Integer9			: return GetExample(INTEGER, format);
				
				// Percent	
				case NumericFormatEnum.PercentRegion	:
				case NumericFormatEnum.Percent0			:
				case NumericFormatEnum.Percent1			:
				case NumericFormatEnum.Percent2			:
				case NumericFormatEnum.Percent3			:
				// A value below one suits the P formats, which multiply by 100: P1 turns 0.456789
				// into 45.7 with a percent sign placed by the culture.
				case NumericFormatEnum.Percent4			: return GetExample(PERCENT, format);
			}
			// Values without a case, such as None, have no example.
			return string.Empty;
		}

		private static string GetExample(int number, string format)
		{
			// The plain ToString shows the input unchanged, so the arrow shows what the format
			// adds, as in "1→001" for D3.
			return number.ToString() + ARROW + number.ToString(format);
		}

		private static string GetExample(double number, string format)
		{
			// Neither ToString call passes a provider, so both halves follow the current culture.
			// Number2 gives "1234.567→1,234.57" under a culture with comma grouping and a period
			// decimal separator.
			return number.ToString() + ARROW + number.ToString(format);
		}
		
		///<summary>
		///Returns the .NET format string.
		///</summary>
		public static string GetFormatString(this NumericFormatEnum value)
		{
			// These are standard .NET numeric formats: C currency, D integer digits, N number with
			// group separators, P percent. A trailing digit sets the decimals for C, N and P, but
			// the minimum digit count, padded with zeros, for D. Region entries leave out the
			// digit, so the current culture's default applies.
			switch (value)
			{
				// Currency	
				case NumericFormatEnum.CurrencyRegion	: return "C";
				case NumericFormatEnum.Currency0		: return "C0";
				case NumericFormatEnum.Currency1		: return "C1";
				case NumericFormatEnum.Currency2		: return "C2";
				case NumericFormatEnum.Currency3		: return "C3";
				case NumericFormatEnum.Currency4		: return "C4";

				// Integer
				case NumericFormatEnum.IntegerRegion	: return "D";
				case NumericFormatEnum.Integer1			: return "D1";
				case NumericFormatEnum.Integer2			: return "D2";
				case NumericFormatEnum.Integer3			: return "D3";
				case NumericFormatEnum.Integer4			: return "D4";
				case NumericFormatEnum.Integer5			: return "D5";
				case NumericFormatEnum.Integer6			: return "D6";
				case NumericFormatEnum.Integer7			: return "D7";
				case NumericFormatEnum.Integer8			: return "D8";
				case NumericFormatEnum.Integer9			: return "D9";

				// Number	
				case NumericFormatEnum.NumberRegion		: return "N";
				case NumericFormatEnum.Number0			: return "N0";
				case NumericFormatEnum.Number1			: return "N1";
				case NumericFormatEnum.Number2			: return "N2";
				case NumericFormatEnum.Number3			: return "N3";
				case NumericFormatEnum.Number4			: return "N4";
				
				// Percent
				case NumericFormatEnum.PercentRegion	: return "P";
				case NumericFormatEnum.Percent0			: return "P0";
				case NumericFormatEnum.Percent1			: return "P1";
				case NumericFormatEnum.Percent2			: return "P2";
				case NumericFormatEnum.Percent3			: return "P3";
				case NumericFormatEnum.Percent4			: return "P4";
			}
			// Returned for None and any other value without a case; GetExample never formats with
			// it.
			return string.Empty;
		}
	}
}

/*
 * Increments the counter at the end of a code string and converts between integers and letter
 * strings. The counter is a trailing run of digits, or else a trailing run of letters read as base
 * 26. In that base A or a is 0, Z is 25 and AA is 26. IncrementNumberOrBase26FromEnd uses
 * GetNumberStringFromEnd and PadWithZeroes for digits, and GetLettersFromEnd, TryConvertFromBase26
 * and ConvertToBase26 for letters.
 */
using System;
using System.Linq;
using System.Text;

namespace Dravidor.Business
{
	public static class NumberHelper
	{
		/// <summary>
		/// Only the trailing run changes and the prefix is kept, so "INV009" gives "INV010" and
		/// "AZ" gives "BA". The result is empty when neither case applies, including for an empty
		/// value.
		/// </summary>
		public static string IncrementNumberOrBase26FromEnd(string value)
		{
			// First try numbers from end.
			string numberString = GetNumberStringFromEnd(value);
			if (numberString != string.Empty)
			{
				// Increment.
				int number = Convert.ToInt32(numberString) + 1;
				// Padding to the old length keeps leading zeros, while a carry widens the result:
				// "099" and "99" both become "100". A digit run beyond the int range makes
				// Convert.ToInt32 throw.
				string numberStringIncremented = PadWithZeroes(number, numberString.Length);
				string prefix = value.Substring(0, value.Length - numberString.Length);

				return prefix + numberStringIncremented;
			}

			// Then try base26 from end.
			string lettersString = GetLettersFromEnd(value);
			if (lettersString != string.Empty)
			{
				int lettersStringValue;
				// This fails, and the method falls through to the empty result, when any letter
				// lies outside the A-Z or a-z range set by the first letter's case, as in "Az".
				if (TryConvertFromBase26(lettersString, out lettersStringValue))
				{
					// Increment.
					lettersStringValue++;
					// The case of the first letter decides the case of the output.
					string lettersStringIncremented = ConvertToBase26(lettersStringValue, char.IsUpper(lettersString[0]));
					string prefix = value.Substring(0, value.Length - lettersString.Length);

					return prefix + lettersStringIncremented;
				}
			}

			// We can't find numbers or letters at the end to increment, so return an empty string.
			return string.Empty;
		}

		public static string GetNumberStringFromEnd(string value)
		{
			// The loop stops one before the digit run, so Substring(i + 1) is the run itself. It
			// is empty when the last character is not a digit or the value is empty.
			int i = value.Length - 1;
			for (; i >= 0; i--) if (!char.IsDigit(value[i])) break;
			return value.Substring(i + 1);
		}

		private static string GetLettersFromEnd(string value)
		{
			int i = value.Length - 1;
			for (; i >= 0; i--) if (!char.IsLetter(value[i])) break;
			return value.Substring(i + 1);
		}

		public static string ConvertToBase26(int number, bool upperCase)
		{
			int numberBase = 26;
			char baseChar = upperCase ? 'A' : 'a';

			bool sign = number < 0;
			StringBuilder sb = new StringBuilder();
			if (sign) number = Math.Abs(number);

			// Values 0 to 25 map straight to a single letter.
			if (number <= numberBase - 1)
			{
				sb.Append((char)(baseChar + number));
			}
			else
			{
				// Each pass takes one off before splitting off a digit, so places other than the
				// last count from one. For 52: it becomes 53, the first pass takes 52 and gives
				// 'A' with quotient 2, the next takes 1 and gives 'B', and at -1 the loop ends
				// with "BA".
				number++;
				while ((number -= 1) >= 0)
				{
					int remainder = number % numberBase;
					number /= numberBase;
					sb.Insert(0, (char)(baseChar + remainder));
				}
			}

			if (sign) sb.Insert(0, "-");
			return sb.ToString();
		}

		public static int ConvertFromBase26(string value)
		{
			// Null, empty and a lone "-" all give 0.
			if (string.IsNullOrEmpty(value)) return 0;

			// Look for negative sign at the beginning (even though we should not start with this).
			bool sign = value[0] == '-';
			if (sign) value = value.Substring(1);
			if (value == string.Empty) return 0;

			// Figure out case-ness.
			bool upperCase = char.IsUpper(value[0]);
			char baseChar = upperCase ? 'A' : 'a';
			char topChar = upperCase ? 'Z' : 'z';

			value = value.Reverse();
			double numberBase = 26;
			int number = 0;

			char[] chars = value.ToCharArray();
			// After the reversal, characters are read least significant first. For "BA", 'A' adds
			// 0 and 'B' adds (1 + 1) * 26, giving 52, the inverse of ConvertToBase26.
			for (int i = 0; i < chars.Length; i++)
			{
				// The range comes from the first character's case, so a mixed-case string such as
				// "Ab" throws.
				if (chars[i] < baseChar || chars[i] > topChar)
					throw new ArgumentException("Not a valid base 26 string.", value);

				int additionalValue = chars[i] - baseChar;

				// If we are not the last digit, then we are effectively base 27.  So up our value by one.
				if (i > 0) additionalValue++;

				// Add the value for this series
				number += (int)(Math.Pow(numberBase, i) * additionalValue);
			}

			if (sign) number = -number;

			return number;
		}

		public static bool TryConvertFromBase26(string value, out int number)
		{
			// number stays 0 when conversion throws, and any exception counts as failure.
			number = 0;
			try
			{
				number = ConvertFromBase26(value);
			}
			catch { return false; }

			return true;
		}

		public static int CalculateZeroPadding(string number)
		{
			int l = number.Length;
			// A width is reported only for a multi-digit sample with a leading zero. "007" gives
			// 3, while "7", "0" and "70" give 0.
			if (l > 1 && number[0] == '0') return l;
			return 0;
		}

		public static string PadWithZeroes(int number, int totalWidth)
		{
			// The D format sets a minimum digit count and never truncates. (7, 3) gives "007" and
			// (1234, 3) gives "1234".
			return number.ToString("D" + totalWidth.ToString());
		}

		public static string GetZeroToTenFriendlyName(int number)
		{
			// Numbers 0 to 10 return StringsBiz text; any other number falls back to its plain
			// digits.
			switch (number)
			{
				case 0: return StringsBiz.NumberZero;
				case 1: return StringsBiz.NumberOne;
				case 2: return StringsBiz.NumberTwo;
				case 3: return StringsBiz.NumberThree;
				case 4: return StringsBiz.NumberFour;
				case 5: return StringsBiz.NumberFive;
				case 6: return StringsBiz.NumberSix;
				case 7: return StringsBiz.NumberSeven;
				case 8: return StringsBiz.NumberEight;
				case 9: return StringsBiz.NumberNine;
				case 10: return StringsBiz.NumberTen;
				default: return number.ToString();
			}
		}
	}
}

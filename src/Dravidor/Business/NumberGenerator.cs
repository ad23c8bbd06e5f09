using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravidor.Business
{
	/// <summary>
	/// Generates successive numbers from a seed such as "INV007": the prefix is kept and the
	/// trailing digits are counted up, keeping leading zeros.
	/// </summary>
	public class NumberGenerator
	{
		public bool IsValid { get; private set; }

		public string GetNextNumber()
		{
			// An invalid seed (trailing digits that overflow int) yields null rather than a
			// number.
			if (!IsValid) return null;
			m_number++;

			// Padding is only set when the seed's digits began with a zero, so "INV007" gives
			// "INV008" while "INV7" gives "INV8".
			string num = (m_zeroPadding > 0) ?
				NumberHelper.PadWithZeroes(m_number, m_zeroPadding) :
				m_number.ToString();

			return m_prefix + num;
		}

		public NumberGenerator(string firstNumber)
		{
			// Get numbers from the end.
			string nums = string.Empty;
			for (int i = firstNumber.Length - 1; i >= 0; i--)
			{
				char c = firstNumber[i];
				if (!char.IsDigit(c)) break;
				nums = c.ToString() + nums;
			}

			// A seed with no trailing digits, such as "ABC", produces "ABC1", "ABC2" and so on,
			// without padding.
			if (nums == string.Empty)
			{
				// There are no numbers at the end, so counting starts from zero.
				m_prefix = firstNumber;
				m_number = 0;
			}
			else
			{
				int lastNumeric;
				// More trailing digits than fit in an int fail here, and the instance stays
				// invalid.
				if (!int.TryParse(nums, out lastNumeric))
				{
					// Too many digits probably.
					IsValid = false; return;
				}

				m_prefix = firstNumber.Substring(0, firstNumber.Length - nums.Length);
				m_number = lastNumeric;
				m_zeroPadding = NumberHelper.CalculateZeroPadding(nums);
			}

			IsValid = true;
		}

		private string m_prefix;
		private int m_number;
		private int m_zeroPadding;

		/// <summary>
		/// Returns the next number unique to numbers.
		/// </summary>
		public static string GetNextNumber(string lastNumber, IEnumerable<string> numbers)
		{
			return GetNextNumber(lastNumber, numbers, null);
		}

		/// <summary>
		/// Returns the next number unique to numbers.
		/// </summary>
		public static string GetNextNumber(string lastNumber, IEnumerable<string> numbers, char[] lettersToOmit)
		{
			if (string.IsNullOrEmpty(lastNumber)) return string.Empty;
			
			// Find number at end of string.
			string numberStringFromEnd = NumberHelper.GetNumberStringFromEnd(lastNumber);
			if (numberStringFromEnd != string.Empty)
			{
				// Convert.ToInt64 throws on more than 19 digits; a long holds more digits than the
				// int used by the instance constructor.
				long number = Convert.ToInt64(numberStringFromEnd) + 1;
				string nextNumber = string.Empty;
				string prefix = lastNumber.Substring(0, lastNumber.Length - numberStringFromEnd.Length);

				while (true)
				{
					// PadLeft keeps the width of the old digits but never truncates, so "A099" is
					// followed by "A100" and "A999" by "A1000".
					nextNumber = prefix + number.ToString().PadLeft(numberStringFromEnd.Length, '0');
					// Keeps counting until the candidate is not already taken; numbers is
					// enumerated once per candidate.
					if (!numbers.Contains(nextNumber)) break;
					number++;
				}

				return nextNumber;
			}

			// There is no numeric portion, just text, so increment through letters.

			char c = lastNumber[lastNumber.Length - 1];
			bool contains = true;

			// A final 'z' or 'Z' cannot be stepped further, so it goes straight to the carry logic
			// below.
			if (c != 'z' && c != 'Z')
			{
				c = IncrementChar(c, lettersToOmit);

				string nextNumber = string.Empty;
				string start = string.Empty;
				// For a single letter there is nothing before it, and the candidate is just the
				// next letter.
				if (lastNumber.Length != 1) start = lastNumber.Substring(0, lastNumber.Length - 1);
				
				while (true)
				{
					nextNumber = start + c.ToString();
					contains = numbers.Contains(nextNumber);
					if (!contains) break;

					// Check we've reached 'z'.
					if (c == 'z' || c == 'Z') break;

					c = IncrementChar(c, lettersToOmit);
				}

				if (!contains) return nextNumber;
			}


			// We've reached 'z'.  So now we'll search for the next number in the string, and the 
			// first letter.

			c = char.IsUpper(c) ? 'A' : 'a';

			// Looks for digits just before the last letter, e.g. "12" in "A12z", so the digits can
			// be incremented and the letter restarted at 'a'.
			string mid = NumberHelper.GetNumberStringFromEnd(lastNumber.Substring(0, lastNumber.Length - 1));
			if (mid != string.Empty)
			{
				long number = Convert.ToInt64(mid) + 1;
				string nextNumber = string.Empty;
				string prefix = lastNumber.Substring(0, lastNumber.Length - mid.Length - 1);

				while (number < long.MaxValue)
				{
					while (true)
					{
						nextNumber = prefix + number.ToString().PadLeft(mid.Length, '0') + c.ToString();

						if (!numbers.Contains(nextNumber)) return nextNumber;

						// Check we've reached 'z'.
						if (c == 'z' || c == 'Z') break;
						
						// Runs through the letters at this number before the number is
						// incremented.
						c = IncrementChar(c, lettersToOmit);
					}

					number++;
					// The next number starts again at the first letter.
					c = char.IsUpper(c) ? 'A' : 'a';
				}

				return nextNumber;
			}

			// Text with no trailing digits and no digits before the last letter gives an empty
			// string.
			return string.Empty;
		}

		private static char IncrementChar(char c, char[] lettersToOmit)
		{
			// Letters in lettersToOmit are stepped over, e.g. omitting 'I' and 'O' turns 'H' into
			// 'J'.
			c++;
			if (lettersToOmit != null && lettersToOmit.Length > 0)
				while (lettersToOmit.Contains(c))
					c++;

			return c;
		}
	}
}

using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace System
{
	/// <summary>
	/// Extension methods for strings.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/> appended with a new line.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="line">The value to append.</param>
		/// <returns></returns>
		public static string AppendLine(this string value, string line)
		{
			return value + line + Environment.NewLine;
		}

		/// <summary>
		/// Reverses this string.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static string Reverse(this string value)
		{
			char[] charArray = value.ToCharArray();
			Array.Reverse(charArray);
			return new string(charArray);
		}

		/// <summary>
		/// Returns the substring of this string starting after the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="splitValue">The value to find.</param>
		/// <returns></returns>
		/// <remarks>
		/// If this string contains the specified value at the end (e.g. "hello.", "." ) it returns the string sans value, e.g. "hello". 
		/// If this string contains the specified value in the middle (e.g. "foo.bar", "." ) it returns the string after the value, e.g. "bar".
		/// If this string does not contain the specified value (e.g. "foo", "." ) it returns the string unchanged, e.g. "foo".
		/// </remarks>
		public static string Substring(this string value, string splitValue)
		{
			// Only the first occurrence is used, and the whole of splitValue is skipped.
			int i = value.IndexOf(splitValue);
			if (i >= 0)
			{
				// A match that ends the string returns everything before it, because there is
				// nothing after it to return.
				if (i == value.Length - splitValue.Length)
					// We found splitValue at the end of the string...
					return value.Substring(0, i);
				return value.Substring(i + splitValue.Length);
			}
			return value;
		}

		/// <summary>
		/// Returns the substring of this string.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="length">The maximum length.</param>
		/// <returns></returns>
		/// <remarks>
		/// If actual string is longer than actual length, returns substring of actual string.
		/// Otherwise returns source string unchanged: e.g. 
		/// "Hello".SubstringIfLonger(3) sets lstrTest to "Hel" 
		/// "Hello".SubstringIfLonger(20) sets lstrTest to "Hello"
		/// </remarks>
		public static string SubstringIfLonger(this string value, int length)
		{
			if (value.Length > length)
				return value.Substring(0, length);
			return value;
		}

		/// <summary>
		/// Returns the substring of this string.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="totalWidth">The total width.</param>
		/// <returns></returns>
		/// <remarks>
		/// If actual string is longer than actual length, returns substring of actual string.
		/// Otherwise returns source string unchanged: e.g. 
		/// "Hello".SubstringIfLonger(3) sets lstrTest to "Hel" 
		/// "Hello".SubstringIfLonger(20) sets lstrTest to "Hello"
		/// </remarks>
		public static string SubstringIfLongerAndPadRight(this string value, int totalWidth)
		{
			// The value is cut first and then padded, so the result is always exactly totalWidth
			// characters long.
			return value.SubstringIfLonger(totalWidth).PadRight(totalWidth);
		}

		/// <summary>
		/// Replaces the last chars with the specified string.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		/// <returns></returns>
		public static string ReplaceLast(this string instance, string oldValue, string newValue)
		{
			int i = instance.LastIndexOf(oldValue);
			if (i < 0)
				return instance;
			// Everything from the last match onward is rebuilt, so only the final occurrence of
			// oldValue is replaced.
			string result = instance.Substring(0, i) + newValue;
			i += oldValue.Length;
			// The remainder is appended only when the match did not end the string.
			if (i < instance.Length)
				result += instance.Substring(i);
			return result;
		}

		/// <summary>
		/// Returns the string with all commas removed.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static string RemoveCommas(this string value)
		{
			return value.Replace(",", string.Empty);
		}

		/// <summary>
		/// Returns the string with any extra whitespace (Unicode) removed, e.g. "He  Is " becomes "He Is".
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static string RemoveAnyExtraWhiteSpace(this string value)
		{
			// Trimming first means the loop only has to collapse inner runs; each run keeps its
			// first whitespace character, which may be a tab or newline rather than a space.
			value = value.Trim();

			StringBuilder builder = new StringBuilder();
			bool lastWasWhiteSpace = false;
			foreach (char c in value)
			{
				if (char.IsWhiteSpace(c))
				{
					if (lastWasWhiteSpace)
					{
						continue;
					}
					lastWasWhiteSpace = true;
				}
				else
				{
					lastWasWhiteSpace = false;
				}
				builder.Append(c);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Returns a string with any whitespace removed.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static string TrimAnyWhiteSpace(this string value)
		{
			return Regex.Replace(value, @"\s+", string.Empty);
		}

		/// <summary>
		/// Determines whether the specified value is null (Nothing) or empty.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// 	<c>true</c> if [is null or white space] [the specified value]; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsNullOrWhiteSpace(this string value)
		{
			if (value == null)
				return true;
			return value.Trim() == string.Empty;
		}

		/// <summary>
		/// Wrap the text by inserting new lines at the specified maximum length.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="maxWidth">Maximum width of the text.</param>
		/// <returns></returns>
		public static string WrapText(this string value, int maxWidth)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < value.Length; i++)
			{
				// A newline is inserted before every maxWidth-th character regardless of word
				// boundaries; for example, width 3 turns "abcdefg" into "abc", "def", "g". A
				// maxWidth of zero throws on the modulo.
				if (i > 0 && i % maxWidth == 0)
					result.AppendLine();
				result.Append(value[i]);
			}
			return result.ToString();
		}

		/// <summary>
		/// Returns the string in sentence case. In sentence case, the first letter of each sentence is capitalized.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static string ToSentenceCase(this string value)
		{
			// Lower-casing everything first means acronyms and proper nouns lose their capitals.
			value = value.ToLower();

			var result = new StringBuilder();

			// Starting as true capitalises the first letter or digit of the string.
			bool foundLetter = true;

			foreach (char c in value)
			{
				var currentChar = c;
				if (foundLetter)
				{
					if (char.IsLetterOrDigit(currentChar))
					{
						currentChar = char.ToUpper(currentChar);
						foundLetter = false;
					}
				}
				else
				{
					// A colon and line breaks also start a new sentence, as well as the usual end
					// punctuation.
					switch (currentChar)
					{
						case '.':
						case '?':
						case '!':
						case ':':
						case '\r':
						case '\n':
							foundLetter = true;
							break;
					}
				}
				result.Append(currentChar);
			}
			return result.ToString();
		}

		/// <summary>
		/// Returns the string in title case. In title case, every word is capitalized.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static string ToTitleCase(this string value)
		{
			// The input is lower-cased first because TextInfo.ToTitleCase leaves all-capital words
			// unchanged.
			return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower());
		}

		/// <summary>
		/// Returns the string in the specified case.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="changeCase">The to case.</param>
		/// <returns></returns>
		public static string ChangeCase(this string value, ChangeCaseEnum changeCase)
		{
			// Blank or whitespace-only input is returned untouched; a null value throws here.
			if (value.Trim() == string.Empty)
				return value;

			switch (changeCase)
			{
				case ChangeCaseEnum.Lower:
					return value.ToLower();
				case ChangeCaseEnum.Upper:
					return value.ToUpper();
				case ChangeCaseEnum.Sentence:
					return value.ToSentenceCase();
				case ChangeCaseEnum.Title:
					return value.ToTitleCase();
			}
			return value;
		}

		/// <summary>
		/// Converts an array of strings to a single string.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <param name="separator">The separator.</param>
		/// <returns></returns>
		public static string ToString(this string[] array, string separator)
		{
			return string.Join(separator, array);
		}

		/// <summary>
		/// Converts an array of strings to a single string separated by multiline.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <returns></returns>
		public static string ToStringMultiline(this string[] array)
		{
			return ToString(array, Environment.NewLine);
		}

		/// <summary>
		/// Converts an array of exceptions to a single string separated by multiline.
		/// </summary>
		/// <param name="exceptions">The exceptions.</param>
		/// <returns></returns>
		public static string ToStringMultilineMessages(this Exception[] exceptions)
		{
			StringBuilder result = new StringBuilder();
			foreach (Exception ex in exceptions)
			{
				// Messages are joined with newlines, with none before the first message or after
				// the last.
				if (result.Length > 0)
					result.Append(Environment.NewLine);
				result.Append(ex.Message);
			}
			return result.ToString();
		}
	}
}

using System;
using System.Text;

namespace System.Text
{
	/// <summary>
	/// Extension methods for StringBuilder.
	/// </summary>
	public static class StringBuilderExtensions
	{
		/// <summary>
		/// Appends the specified value to this StringBuilder only if the StringBuilder is not empty.
		/// </summary>
		/// <param name="builder">The builder.</param>
		/// <param name="valueToAppendIfStringBuilderIsNotEmpty">The value to append if string builder is not empty.</param>
		/// <param name="value">The value.</param>
		public static void Append(this StringBuilder builder, string valueToAppendIfStringBuilderIsNotEmpty, string value)
		{
			// The separator goes in only between items, never before the first one.
			if (builder.Length != 0)
				builder.Append(valueToAppendIfStringBuilderIsNotEmpty);
			builder.Append(value);
		}

		/// <summary>
		/// Appends to this StringBuilder only if the value to append is not null or empty.
		/// </summary>
		/// <param name="builder">The builder.</param>
		/// <param name="value">The value.</param>
		public static void AppendIfNotEmpty(this StringBuilder builder, string value)
		{
			if (string.IsNullOrEmpty(value))
				return;
			builder.Append(value);
		}

		/// <summary>
		/// Appends a line to this StringBuilder only if the value to append is not null or empty.
		/// </summary>
		/// <param name="builder">The builder.</param>
		/// <param name="value">The value.</param>
		public static void AppendLineIfNotEmpty(this StringBuilder builder, string value)
		{
			if (string.IsNullOrEmpty(value))
				return;
			builder.AppendLine(value);
		}

		/// <summary>
		/// Appends a new line to this StringBuilder only if the StringBuilder is not empty.
		/// </summary>
		/// <param name="builder">The builder.</param>
		public static void AppendLineIfStringBuilderIsNotEmpty(this StringBuilder builder)
		{
			if (builder.Length != 0)
				builder.AppendLine();
		}

		/// <summary>
		/// Appends to a new line if this StringBuilder only if the StringBuilder is not empty and the specified value is not null or empty.
		/// </summary>
		/// <param name="builder">The builder.</param>
		/// <param name="value">The value.</param>
		public static void AppendLineIfStringBuilderIsNotEmptyAndValueIfNotEmpty(this StringBuilder builder, string value)
		{
			if (string.IsNullOrEmpty(value))
				return;
			// This relies on the two-argument Append above, so the newline is skipped when the
			// builder is still empty.
			builder.Append(Environment.NewLine, value);
		}

		/// <summary>
		/// Appends a space if this StringBuilder is not empty, then the specified value.
		/// </summary>
		/// <param name="builder">The builder.</param>
		/// <param name="value">The value.</param>
		public static void AppendSpaceIfStringBuilderIsNotEmptyAndValue(this StringBuilder builder, string value)
		{
			// This method does not skip empty values; an empty or null value still adds the
			// separator when the builder is not empty.
			builder.Append(" ", value);
		}

		/// <summary>
		/// Appends the specified comma space if a StringBuilder is not empty and a value is specified.
		/// </summary>
		/// <param name="builder">The builder.</param>
		/// <param name="value">The value.</param>
		public static void AppendCommaSpaceIfStringBuilderIsNotEmptyAndValue(this StringBuilder builder, string value)
		{
			if (string.IsNullOrEmpty(value))
				return;
			builder.Append(", ", value);
		}

		/// <summary>
		/// Appends an em-dash if a StringBuilder is not empty and a value is specified.
		/// </summary>
		/// <param name="builder">The builder.</param>
		/// <param name="value">The value.</param>
		public static void AppendEmDashIfStringBuilderIsNotEmptyAndValue(this StringBuilder builder, string value)
		{
			if (string.IsNullOrEmpty(value))
				return;
			builder.Append("—", value);
		}

		/// <summary>
		/// Appends a hyphen with spaces if a StringBuilder is not empty and a value is specified.
		/// </summary>
		/// <param name="builder">The builder.</param>
		/// <param name="value">The value.</param>
		public static void AppendSpaceDashSpaceIfStringBuilderIsNotEmptyAndValue(this StringBuilder builder, string value)
		{
			if (string.IsNullOrEmpty(value))
				return;
			builder.Append(" - ", value);
		}
	}
}

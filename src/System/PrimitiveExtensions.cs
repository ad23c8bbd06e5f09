using System;
using Dravidor.Business;

namespace System
{
	/// <summary>
	/// Extension methods for primitive types, such as int (Int32), DateTime, Guid, etc.
	/// </summary>
	public static class PrimitiveExtensions
	{
		#region Private Constants

		/// <summary>
		/// Doubles whose magnitude is at or below this are treated as zero, so tiny rounding
		/// leftovers such as 1e-12 are blanked or nulled as well.
		/// </summary>
		private const double TOLERANCE = 0.0000000001;

		#endregion

		#region Public Methods

		#region Integers

		/// <summary>
		/// Converts an Int32 to string; If the value is 0, returns an empty string.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static string ToStringSuppressZero(this int value)
		{
			if (value == 0)
				return string.Empty;
			return value.ToString();
		}

		/// <summary>
		/// Converts an Int32 to an object (for use with DB); If the value is 0, returns null.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static object SuppressIfZero(this int value)
		{
			// Zero maps to null so an unset integer can be written as a database null.
			if (value == 0)
				return null;
			return value;
		}

		#endregion

		#region Doubles

		/// <summary>
		/// Converts a Double to string; If the value is 0 (+/- 0.0000000001), returns an empty string.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static string ToStringSuppressZero(this double value)
		{
			// Values within the tolerance either side of zero, including negative zero, give an
			// empty string rather than "0".
			if (Math.Abs(value) <= TOLERANCE)
				return string.Empty;
			return value.ToString();
		}

		/// <summary>
		/// Converts a Double to an object (for use with DB); If the value is 0 (+/- 0.0000000001), returns null.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static object SuppressIfZero(this double value)
		{
			// A null return lets a zero be stored as a database null instead of 0.
			if (Math.Abs(value) <= TOLERANCE)
				return null;
			return value;
		}

		#endregion

		#region GUIDs

		/// <summary>
		/// Converts a GUID to a nullable GUID; if the value is empty, returns null.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static Guid? ToNullableGuid(this Guid value)
		{
			// Guid.Empty maps to null, so the empty GUID and null are treated as the same "no
			// value".
			if (value.IsEmpty())
				return null;
			return new Guid?(value);
		}

		/// <summary>
		/// Converts a nullable GUID to a non-nullable GUID; if the value is null, returns Guid.Empty.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static Guid ToGuid(this Guid? value)
		{
			if (value.HasValue)
				return value.Value;
			return Guid.Empty;
		}

		/// <summary>
		/// Determines whether this GUID is empty.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// 	<c>true</c> if this value is empty; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsEmpty(this Guid value)
		{
			return value == Guid.Empty;
		}

		/// <summary>
		/// Determines whether this value is NOT empty.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// 	<c>true</c> if this value is not empty; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsNotEmpty(this Guid value)
		{
			return ! value.IsEmpty();
		}

		#endregion

		#region Booleans

		/// <summary>
		/// Converts a Boolean to a Yes or No equivalent.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static string ToYesOrNo(this bool value)
		{
			return value ? StringsBiz.Yes : StringsBiz.No;
		}

		#endregion

		#region Enums

		/// <summary>
		/// Determines whether the specified enum has the specified flag, e.g. FooEnum.O1 & FooEnum.Option01
		/// </summary>
		/// <typeparam name="T">The enum type.</typeparam>
		/// <param name="enumValue">The enum value.</param>
		/// <param name="flagToCheck">The flag to check.</param>
		/// <returns>
		/// 	<c>true</c> if the flag is set, <c>false</c> otherwise.
		/// </returns>
		public static bool IsFlagged<T>(this T enumValue, T flagToCheck) where T : struct, IConvertible
		{
			// Both values are widened to UInt64 so any underlying enum size can be masked; the
			// result is true if any bit is shared, not only if every bit of the flag is set, and a
			// zero flag always gives false.
			return (Convert.ToUInt64(enumValue) & Convert.ToUInt64(flagToCheck)) != 0;
		}

		#endregion

		#region Dates/Times

		/// <summary>
		/// Converts DateTime? to DateTime, returning DateTime.Now.ToUniversalTime() if the value is null.
		/// </summary>
		/// <param name="dateTimeUtc">The UTC datetime.</param>
		/// <returns></returns>
		public static DateTime ToDateTimeOrNowUtc(this DateTime? dateTimeUtc)
		{
			if (dateTimeUtc.HasValue)
				return dateTimeUtc.Value;
			// Only the null case is converted; a value that is present is returned as-is and is
			// assumed to be UTC already.
			return DateTime.Now.ToUniversalTime();
		}

		/// <summary>
		/// Converts DateTime? to DateTime, returning DateTime.Today if the value is null.
		/// </summary>
		/// <param name="dateTime">The datetime.</param>
		/// <returns></returns>
		public static DateTime ToDateTimeOrToday(this DateTime? dateTime)
		{
			if (dateTime.HasValue)
				return dateTime.Value;
			return DateTime.Today;
		}

		/// <summary>
		/// Converts DateTime? to DateTime, returning DateTime.Today.ToUniversalTime() if the value is null.
		/// </summary>
		/// <param name="dateTimeUtc">The UTC datetime.</param>
		/// <returns></returns>
		public static DateTime ToDateTimeOrTodayUtc(this DateTime? dateTimeUtc)
		{
			if (dateTimeUtc.HasValue)
				return dateTimeUtc.Value;
			// This is local midnight converted to UTC, so on a machine east or west of UTC the
			// result is not midnight.
			return DateTime.Today.ToUniversalTime();
		}

		/// <summary>
		/// Converts DateTime? to Local DateTime, returning DateTime.Today if the value is null.
		/// </summary>
		/// <param name="dateTimeUtc">The UTC datetime.</param>
		/// <returns></returns>
		public static DateTime ToLocalTimeOrToday(this DateTime? dateTimeUtc)
		{
			// A value that is present is converted from UTC to local time, but the null fallback
			// is already local, so it is not converted.
			if (dateTimeUtc.HasValue)
				return dateTimeUtc.Value.ToLocalTime();
			return DateTime.Today;
		}

		/// <summary>
		/// Converts DateTime? UTC to DateTime? Local.
		/// </summary>
		/// <param name="dateTimeUtc">The UTC datetime.</param>
		/// <returns></returns>
		public static DateTime? ToNullableLocalTime(this DateTime? dateTimeUtc)
		{
			if (dateTimeUtc.HasValue)
				return dateTimeUtc.Value.ToLocalTime();
			return null;
		}

		/// <summary>
		/// Converts DateTime? to DateTime (UTC).
		/// </summary>
		/// <param name="dateTimeLocal">The dateTimeLocal.</param>
		/// <returns></returns>
		public static DateTime? ToNullableUniversalTime(this DateTime? dateTimeLocal)
		{
			if (dateTimeLocal.HasValue)
				return dateTimeLocal.Value.ToUniversalTime();
			return null;
		}

		/// <summary>
		/// Converts DateTime to DateTime? (UTC).
		/// </summary>
		/// <param name="dateTimeLocal">The dateTimeLocal.</param>
		/// <param name="hasValue">If true assume DateTime has value. If false, return null.</param>
		/// <returns></returns>
		public static DateTime? ToNullableUniversalTime(this DateTime dateTimeLocal, bool hasValue)
		{
			if (hasValue)
				return dateTimeLocal.ToUniversalTime();
			return null;
		}

		/// <summary>
		/// Converts DateTime to DateTime? (UTC). Sets time portion to 0.
		/// </summary>
		/// <param name="dateTimeLocal">The dateTimeLocal.</param>
		/// <param name="hasValue">If true assume DateTime has value. If false, return null.</param>
		/// <returns></returns>
		public static DateTime? ToNullableUniversalDateOnly(this DateTime dateTimeLocal, bool hasValue)
		{
			if (hasValue)
				return dateTimeLocal.Date.ToUniversalTime();
			return null;
		}

		/// <summary>
		/// Converts DateTime to DateTime?, either passing DateTime.Value or null depending on HasValue.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="hasValue">If true assume DateTime has value. If false, return null.</param>
		/// <returns></returns>
		public static DateTime? ToNullableDateTime(this DateTime value, bool hasValue)
		{
			if (hasValue)
				return value;
			return null;
		}

		/// <summary>
		/// Truncates a datetime value to the specified timespan.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="timeSpan">The timespan.</param>
		/// <returns></returns>
		public static DateTime Truncate(this DateTime value, TimeSpan timeSpan)
		{
			// A zero span is returned early because the modulo below would divide by zero.
			if (timeSpan == TimeSpan.Zero) return value;
			// Removing the remainder of the ticks rounds down; for example 10:15:42 truncated to
			// one minute gives 10:15:00. The Kind of the value is kept.
			return value.AddTicks(-(value.Ticks % timeSpan.Ticks));
		}

		/// <summary>
		/// Truncates to milliseconds.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static DateTime TruncateToMilliseconds(this DateTime value)
		{
			return value.Truncate(TimeSpan.FromMilliseconds(1));
		}

		/// <summary>
		/// Truncates to seconds.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static DateTime TruncateToSeconds(this DateTime value)
		{
			return value.Truncate(TimeSpan.FromSeconds(1));
		}

		/// <summary>
		/// Truncates to minutes.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static DateTime TruncateToMinutes(this DateTime value)
		{
			return value.Truncate(TimeSpan.FromMinutes(1));
		}

		/// <summary>
		/// Returns friendly string for datetime, e.g. "Today, 9:15 AM" or "Yesterday" or "14/03/15"
		/// </summary>
		/// <param name="value"></param>
		/// <param name="useLowerCase">Use lower case for left part</param>
		/// <returns></returns>
		public static string ToFriendlyDateTime(this DateTime value, bool useLowerCase = false)
		{
			// Truncating first means a time such as 00:00:30 counts as midnight and shows no time
			// part.
			DateTime truncatedValue = value.TruncateToMinutes();
			DateTime dateOnly = truncatedValue.Date;
			DateTime today = DateTime.Today;
			DateTime yesterday = today.AddDays(-1);

			string left = string.Empty;
			string separatorPadRight = string.Empty;
			string main = string.Empty;

			// Only today and yesterday get a word; every other date, including future ones, falls
			// back to the short date.
			if (dateOnly == today)
				left = StringsBiz.Today;
			else if (dateOnly == yesterday)
				left = StringsBiz.Yesterday;

			if (useLowerCase)
				left = left.ToLower();

			// A time part is added only when the truncated time is not exactly midnight, so
			// date-only values show no time.
			if (truncatedValue.TimeOfDay.TotalMinutes > 0)
			{
				// After a word label the separator is ", ", as in "Today, 9:15 AM"; after a date
				// it is a single space.
				if (left != string.Empty)
					separatorPadRight = ", ";
				else
					separatorPadRight = " ";
				separatorPadRight += truncatedValue.ToShortTimeString();
			}

			if (left != string.Empty)
				main = left;
			else
				main = dateOnly.ToShortDateString();

			main += separatorPadRight;

			return main;
		}

		#endregion

		#endregion
	}
}

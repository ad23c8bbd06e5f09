/*
 * Pins down the library's conversions between zero, empty or default values and null, along with
 * friendly text for booleans and dates and the flag helpers for enums. Doubles whose magnitude is
 * within a small tolerance of zero count as zero, so tiny and negative-zero values are suppressed
 * like 0. The date helpers replace a null date with today or now, and a false flag makes the
 * nullable forms return null. The flags dictionaries list each non-zero enum value by its
 * underlying number and record the values passed as exclusive, and the Access, Size and Shift
 * enums exist only to give those helpers int-backed, byte-backed and negative-valued cases.
 */
using System;
using System.Linq;
using Dravidor.Business.Dal;
using Xunit;

namespace Dravidor.Business.Tests
{
    /// <summary>
    /// Flag bits, so values can be combined and tested by shared bits.
    /// </summary>
    [Flags]
    public enum Access
    {
        None = 0,
        Read = 1,
        Write = 2,
        Execute = 4,
    }

    /// <summary>
    /// Byte-backed, so the byte dictionary can read its values without a cast error.
    /// </summary>
    public enum Size : byte
    {
        None = 0,
        Small = 1,
        Large = 2,
    }

    public enum Shift
    {
        None = 0,
        Early = 1,
        Late = 2,
        /// <summary>
        /// A negative member, so the tests can check that it sorts first among the keys.
        /// </summary>
        Any = -1,
    }

    public class PrimitiveTests
    {
        [Fact]
        public void MapsZeroAndEmptyToNullAndBack()
        {
            // Zero becomes empty text or null, and null converts back to the default value, so a
            // round trip gives back 0, Guid.Empty or false.
            Assert.Equal(string.Empty, 0.ToStringSuppressZero());
            Assert.Equal("5", 5.ToStringSuppressZero());
            Assert.Null(0.SuppressIfZero());
            Assert.Equal(5, 5.SuppressIfZero());
            Assert.Null(Guid.Empty.ToNullableGuid());
            Assert.Equal(Guid.Empty, ((Guid?)null).ToGuid());
            Guid id = Guid.NewGuid();
            Assert.Equal(id, id.ToNullableGuid().ToGuid());
            Assert.True(Guid.Empty.IsEmpty());
            Assert.True(id.IsNotEmpty());

            Assert.Null(0.ToNullableInteger());
            Assert.Equal(0, ((int?)null).ToInteger());
            Assert.Null(false.ToNullableBool());
            Assert.False(((bool?)null).ToBool());
            Assert.Null(((byte)0).ToNullableByte());
            Assert.Equal(0.0, ((double?)null).ToDouble());
            Assert.Null(string.Empty.ToNullableString());
            Assert.Equal(string.Empty, ((string)null).ToStringEmpty());
        }

        [Fact]
        public void DoublesWithinToleranceOfZeroAreZero()
        {
            // Magnitudes up to 5e-11 count as zero while 1e-9 does not, so the tolerance lies
            // between the two.
            Assert.Equal(string.Empty, 1e-12.ToStringSuppressZero());
            Assert.Equal(string.Empty, (-0.0).ToStringSuppressZero());
            Assert.Null((-1e-11).SuppressIfZero());
            Assert.Equal(0.001, 0.001.SuppressIfZero());
            Assert.Null(5e-11.ToNullableDouble());
            Assert.Equal(1e-9, 1e-9.ToNullableDouble());
            // Only the empty string becomes null. Whitespace is kept as it is.
            Assert.Equal(" ", " ".ToNullableString());
            string value = null;
            // The ref form replaces a null variable with the empty string in place.
            DalHelper.ToStringEmpty(ref value);
            Assert.Equal(string.Empty, value);
        }

        [Fact]
        public void ShowsYesNoAndFriendlyDates()
        {
            Assert.Equal("Yes", true.ToYesOrNo());
            Assert.Equal("No", false.ToYesOrNo());

            DateTime morning = DateTime.Today.AddHours(9).AddMinutes(15).AddSeconds(42);
            Assert.Equal("Today, " + morning.ToShortTimeString(), morning.ToFriendlyDateTime());
            Assert.Equal("yesterday", DateTime.Today.AddDays(-1).ToFriendlyDateTime(true));

            DateTime value = new DateTime(2015, 3, 14, 10, 15, 42, 123);
            Assert.Equal(new DateTime(2015, 3, 14, 10, 15, 0), value.TruncateToMinutes());
            Assert.Equal(new DateTime(2015, 3, 14, 10, 15, 42), value.TruncateToSeconds());
            // Five ticks are below a millisecond, so truncating removes them and returns the
            // original value.
            Assert.Equal(value, value.AddTicks(5).TruncateToMilliseconds());
        }

        [Fact]
        public void FriendlyDateOfOtherDaysIsTheShortDateWithTimeOnlyIfNotMidnight()
        {
            DateTime date = new DateTime(2015, 3, 14);
            // Thirty seconds past midnight still counts as midnight, so only the short date is
            // shown. At 18:00 the short time is added after a space.
            Assert.Equal(date.ToShortDateString(), date.AddSeconds(30).ToFriendlyDateTime());
            DateTime evening = date.AddHours(18);
            Assert.Equal(date.ToShortDateString() + " " + evening.ToShortTimeString(), evening.ToFriendlyDateTime());
            // A zero span leaves the value unchanged.
            Assert.Equal(evening, evening.Truncate(TimeSpan.Zero));
        }

        [Fact]
        public void ConvertsNullableDates()
        {
            DateTime? none = null;
            DateTime local = new DateTime(2015, 3, 14, 10, 0, 0, DateTimeKind.Local);
            DateTime utc = local.ToUniversalTime();

            Assert.Equal(DateTime.Today, none.ToDateTimeOrToday());
            Assert.Equal(DateTime.Today, none.ToLocalTimeOrToday());
            Assert.Equal(DateTime.Today.ToUniversalTime(), none.ToDateTimeOrTodayUtc());
            Assert.True(Math.Abs((none.ToDateTimeOrNowUtc() - DateTime.UtcNow).TotalSeconds) < 5);
            Assert.Null(none.ToNullableLocalTime());
            Assert.Null(none.ToNullableUniversalTime());
            // When the flag is false these forms return null even for a real date.
            Assert.Null(local.ToNullableUniversalTime(false));
            Assert.Null(local.ToNullableDateTime(false));
            Assert.Null(local.ToNullableUniversalDateOnly(false));

            Assert.Equal(utc, ((DateTime?)utc).ToDateTimeOrNowUtc());
            Assert.Equal(local, ((DateTime?)utc).ToLocalTimeOrToday());
            Assert.Equal(local, ((DateTime?)utc).ToNullableLocalTime());
            Assert.Equal(utc, ((DateTime?)local).ToNullableUniversalTime());
            Assert.Equal(utc, local.ToNullableUniversalTime(true));
            // The local date is taken first and its midnight is then converted to UTC.
            Assert.Equal(local.Date.ToUniversalTime(), local.ToNullableUniversalDateOnly(true));
            Assert.Equal(local, local.ToNullableDateTime(true));
        }

        [Fact]
        public void ChecksEnumFlags()
        {
            Access access = Access.Read | Access.Write;
            Assert.True(access.IsFlagged(Access.Write));
            Assert.False(access.IsFlagged(Access.Execute));

            IntFlagsDictionary flags = FlagsDictionaryFactory.NewIntFlagsDictionary<Access>(a => a.ToString(), Access.Execute);
            // Keys are the enum's underlying values in ascending order, each mapped through the
            // given name function. The values passed after the function become ExclusiveFlags.
            Assert.Equal(new[] { 1, 2, 4 }, flags.Keys.ToArray());
            Assert.Equal("Execute", flags[4]);
            Assert.Equal(new[] { 4 }, flags.ExclusiveFlags);
            Assert.IsAssignableFrom<IFlagsDictionary>(flags);
        }

        [Fact]
        public void FlagRulesAnySharedBitZeroSkippedAndKeyTypeMustMatch()
        {
            Assert.True((Access.Read | Access.Write).IsFlagged(Access.Write | Access.Execute));
            // None has no bits, so it is never reported as flagged.
            Assert.False(Access.Read.IsFlagged(Access.None));

            ByteFlagsDictionary sizes = FlagsDictionaryFactory.NewByteFlagsDictionary<Size>(s => s.ToString());
            // The zero member is left out of the keys.
            Assert.Equal(new byte[] { 1, 2 }, sizes.Keys.ToArray());
            Assert.Empty(sizes.ExclusiveFlags);

            // Access is backed by int, so the byte dictionary rejects it with
            // InvalidCastException.
            Assert.Throws<InvalidCastException>(() => FlagsDictionaryFactory.NewByteFlagsDictionary<Access>(a => a.ToString()));

            IntFlagsDictionary shifts = FlagsDictionaryFactory.NewIntFlagsDictionary<Shift>(s => s.ToString(), Shift.Any);
            // The negative Any sorts before the positive keys and is the only exclusive flag.
            Assert.Equal(new[] { -1, 1, 2 }, shifts.Keys.ToArray());
            Assert.Equal(new[] { -1 }, shifts.ExclusiveFlags);
        }
    }
}

/*
 * Pins down how the library derives the next code in a sequence, converts between integers and its
 * letter-based base 26, and orders text naturally. NumberGenerator holds a seed and advances it on
 * each call, while its static GetNextNumber steps past values that are already taken or whose
 * letters are omitted. When a trailing letter runs past its last value it carries into the digits
 * before it, and widening digits keep their zero padding. The sorting half checks that embedded
 * numbers compare by value, that equal sort values are split by their text, and that
 * MultiValueSortItem orders by its text and then its numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Dravidor.Business.Tests
{
    public class NumberTests
    {
        [Fact]
        public void GeneratesNumberSequences()
        {
            // The generator keeps its own state, so each call continues from the last result and
            // keeps the seed's three-digit width: INV007 gives INV008, then INV009.
            NumberGenerator generator = new NumberGenerator("INV007");
            Assert.Equal("INV008", generator.GetNextNumber());
            Assert.Equal("INV009", generator.GetNextNumber());

            // A010 follows A009 but is in the taken list, so the search moves on to A011.
            Assert.Equal("A011", NumberGenerator.GetNextNumber("A009", new[] { "A010" }));
            // The digit run is incremented with its width kept, so 09 becomes 10. When the end is
            // a letter it counts in base 26 instead, and Z wraps to A with a carry, so AZ gives
            // BA.
            Assert.Equal("A10", NumberHelper.IncrementNumberOrBase26FromEnd("A09"));
            Assert.Equal("BA", NumberHelper.IncrementNumberOrBase26FromEnd("AZ"));
            Assert.Equal("AB", NumberHelper.ConvertToBase26(27, true));
            Assert.Equal(27, NumberHelper.ConvertFromBase26("ab"));
            // The number is left-padded with zeroes to the given width, so 5 at width 3 becomes
            // 005.
            Assert.Equal("005", NumberHelper.PadWithZeroes(5, 3));
            Assert.Equal("Three", NumberHelper.GetZeroToTenFriendlyName(3));
        }

        [Fact]
        public void LettersCarryIntoTheNumberBeforeThem()
        {
            // Every lower-case letter after A2 is taken, which forces the carry at the next line.
            IEnumerable<string> takenAt2 = Enumerable.Range('a', 26).Select(c => "A2" + (char)c).ToArray();
            // A1z cannot step its letter, so it carries to A2a. Because A2a to A2z are all taken,
            // it carries again and gives A3a.
            Assert.Equal("A3a", NumberGenerator.GetNextNumber("A1z", takenAt2));
            // A2a is taken and the letter b is omitted, so the first free value is A2c.
            Assert.Equal("A2c", NumberGenerator.GetNextNumber("A1z", new[] { "A2a" }, new[] { 'b' }));
            // Z wraps to A and carries into 09, which becomes 10 with the width of two kept.
            Assert.Equal("B10A", NumberGenerator.GetNextNumber("B09Z", new string[0]));
            // With no digits before the letter there is nothing to carry into, and the result is
            // empty.
            Assert.Equal(string.Empty, NumberGenerator.GetNextNumber("Az", new string[0]));
        }

        [Fact]
        public void LettersStepOverTakenAndOmittedOnes()
        {
            Assert.Equal("Ad", NumberGenerator.GetNextNumber("Ab", new[] { "Ac" }));
            Assert.Equal("J", NumberGenerator.GetNextNumber("H", new string[0], new[] { 'I', 'O' }));
            // Padding only holds the width, so 999 widens to 1000 instead of wrapping.
            Assert.Equal("A1000", NumberGenerator.GetNextNumber("A999", new string[0]));
            Assert.Equal(string.Empty, NumberGenerator.GetNextNumber(string.Empty, new string[0]));
        }

        [Fact]
        public void GeneratorSeedsWithoutPaddingOrDigits()
        {
            Assert.Equal("INV8", new NumberGenerator("INV7").GetNextNumber());
            Assert.Equal("ABC1", new NumberGenerator("ABC").GetNextNumber());
            // A seed with eleven digits is reported as not valid, and GetNextNumber then returns
            // null rather than a code.
            NumberGenerator tooLong = new NumberGenerator("X99999999999");
            Assert.False(tooLong.IsValid);
            Assert.Null(tooLong.GetNextNumber());
        }

        [Fact]
        public void Base26RulesAndFriendlyNames()
        {
            Assert.Equal("Z", NumberHelper.ConvertToBase26(25, true));
            Assert.Equal("aa", NumberHelper.ConvertToBase26(26, false));
            // A negative value is written as a minus sign followed by its magnitude, so -1 becomes
            // -B, and ConvertFromBase26 reverses this at the next line.
            Assert.Equal("-B", NumberHelper.ConvertToBase26(-1, true));
            Assert.Equal(-1, NumberHelper.ConvertFromBase26("-B"));
            Assert.Equal(0, NumberHelper.ConvertFromBase26(string.Empty));

            int number;
            Assert.False(NumberHelper.TryConvertFromBase26("Ab", out number));
            // A trailing character that is neither a digit nor a letter cannot be incremented, so
            // the result is empty.
            Assert.Equal(string.Empty, NumberHelper.IncrementNumberOrBase26FromEnd("x-"));
            // The width counts only when the text starts with a zero: 007 gives 3, while 70 gives
            // 0 because it needs no padding.
            Assert.Equal(3, NumberHelper.CalculateZeroPadding("007"));
            Assert.Equal(0, NumberHelper.CalculateZeroPadding("70"));
            Assert.Equal("Zero", NumberHelper.GetZeroToTenFriendlyName(0));
            Assert.Equal("Ten", NumberHelper.GetZeroToTenFriendlyName(10));
            Assert.Equal("11", NumberHelper.GetZeroToTenFriendlyName(11));
        }

        [Fact]
        public void SortsNaturally()
        {
            Assert.Equal(new[] { "Item1", "Item2", "Item10" }, SortValueItem.Sort(new[] { "Item10", "Item2", "Item1" }));
            // Each digit run is padded to ten digits so that plain string comparison orders
            // numbers by value, and the dot stays as it is.
            Assert.Equal("v0000000002.0000000010", StringNumberSortValueParser.GetSortValue("v2.10"));

            SortValueItems items = new SortValueItems(true);
            items.AddRange(new[] { "b", "a10", "a9" });
            Assert.Equal(new[] { "", "a9", "a10", "b" }, items.GetSortedValues());
            Assert.Equal(new[] { "x2", "x11" }, SortValueItemsHelper.GetSortedValues(new[] { "x11", "x2" }));

            MultiValueSortItem[] people = { new MultiValueSortItem("Smith", 2), new MultiValueSortItem("Jones", 5), new MultiValueSortItem("Smith", 1) };
            Array.Sort(people);
            // People are ordered by text first and then by number, and ValueAndSortItems joins the
            // text and its numbers with a space.
            Assert.Equal(new[] { "Jones 5", "Smith 1", "Smith 2" }, people.Select(p => p.ValueAndSortItems));
        }

        [Fact]
        public void NaturalSortKeepsDistinctValuesAndBreaksTiesByText()
        {
            SortValueItems items = new SortValueItems();
            SortValueItemBase<string> first = items.Add("a1");
            // Adding a value that is already present returns the existing item instead of a second
            // one.
            Assert.Same(first, items.Add("a1"));
            items.Add("a01");
            // a01 and a1 have the same sort value, so both are kept and their text breaks the tie.
            Assert.Equal(new[] { "a01", "a1" }, items.GetSortedValues());
            // Equality goes by sort value, so a01 and a1 count as equal.
            Assert.True(items[0].Equals(items[1]));

            // When the shared numbers match, the item with more numbers ranks later.
            Assert.True(new MultiValueSortItem("x", 1, 2).CompareTo(new MultiValueSortItem("x", 1)) > 0);
            Assert.True(new MultiValueSortItem("x", 1).CompareTo(new MultiValueSortItem("x", 1, 2)) < 0);
            Assert.Equal(0, new MultiValueSortItem("x", 1).CompareTo(new MultiValueSortItem("x", 1)));
            // Equals compares only the text, so differing numbers do not matter.
            Assert.True(new MultiValueSortItem("x", 1).Equals(new MultiValueSortItem("x", 2)));
        }
    }
}

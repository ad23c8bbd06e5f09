/*
 * Pins down the library's string helpers: cutting around a separator, trimming and collapsing
 * whitespace, wrapping, reversing, case changes and joining. Sentence case capitalises after end
 * punctuation, a colon or a line break and lowers everything else. The StringBuilder helpers write
 * a separator only once the builder already holds text, so a joined list never starts with one.
 * Most of them also skip empty values, although the space form still appends its space.
 */
using System;
using System.Text;
using Xunit;

namespace Dravidor.Business.Tests
{
    public class StringTests
    {
        /// <summary>
        /// Expected results are built with the platform's line break, because the helpers use it.
        /// </summary>
        private static readonly string NL = Environment.NewLine;

        [Fact]
        public void CutsAndCleansText()
        {
            Assert.Equal("bar", "foo.bar".Substring("."));
            Assert.Equal("Hel", "Hello".SubstringIfLonger(3));
            // Text shorter than the width is padded on the right with spaces, so Hello at width 8
            // gains three spaces.
            Assert.Equal("Hello   ", "Hello".SubstringIfLongerAndPadRight(8));
            Assert.Equal("a.b-c", "a.b.c".ReplaceLast(".", "-"));
            Assert.Equal("1000000", "1,000,000".RemoveCommas());
            Assert.Equal("He Is", "  He   Is ".RemoveAnyExtraWhiteSpace());
            // Unlike the collapsing helper, this one removes every whitespace character, including
            // tabs and line breaks.
            Assert.Equal("abc", " a b\tc\n".TrimAnyWhiteSpace());
            Assert.True(" \t".IsNullOrWhiteSpace());
            // The text is cut into lines of the given width, joined by line breaks and with none
            // after the last line.
            Assert.Equal("abc" + NL + "def" + NL + "g", "abcdefg".WrapText(3));
            Assert.Equal("cba", "abc".Reverse());
            Assert.Equal("a" + "b" + NL, "a".AppendLine("b"));
        }

        [Theory]
        [InlineData("foo::bar", "::", "bar")]
        [InlineData("hello::", "::", "hello")]
        [InlineData("hello.", ".", "hello")]
        [InlineData("a.b.c", ".", "b.c")]
        [InlineData("foo", "::", "foo")]
        public void SubstringSkipsTheWholeSplitValue(string value, string splitValue, string expected)
        {
            Assert.Equal(expected, value.Substring(splitValue));
        }

        [Fact]
        public void ReplaceLastAndWhiteSpaceEdges()
        {
            Assert.Equal("abc", "abc".ReplaceLast("x", "y"));
            // Only the last occurrence is replaced, and a missing one leaves the text unchanged.
            Assert.Equal("a-b+", "a-b-".ReplaceLast("-", "+"));
            Assert.True(((string)null).IsNullOrWhiteSpace());
            Assert.False(" a ".IsNullOrWhiteSpace());
            Assert.Equal("a\tb", "a\t \tb".RemoveAnyExtraWhiteSpace());
        }

        [Fact]
        public void ChangesCase()
        {
            Assert.Equal("hello world", "Hello WORLD".ChangeCase(ChangeCaseEnum.Lower));
            Assert.Equal("HELLO WORLD", "Hello world".ChangeCase(ChangeCaseEnum.Upper));
            Assert.Equal("Hello world. How are you", "hELLO WORLD. how ARE you".ChangeCase(ChangeCaseEnum.Sentence));
            Assert.Equal("Hello World", "hELLO wORLD".ChangeCase(ChangeCaseEnum.Title));
        }

        [Fact]
        public void SentenceCaseStartsAfterEndPunctuationColonAndLineBreaks()
        {
            // Each word after ?, ! or a colon, and each line start, gets a capital, and the rest
            // is lowered, so 6TH becomes 6th.
            Assert.Equal("One? Two! Three: Four" + "\n" + "Five 6th", "one? two! three: FOUR\nfive 6TH".ToSentenceCase());
            // Leading punctuation is skipped, so the first letter is the one capitalised.
            Assert.Equal("...Hi", "...hi".ToSentenceCase());
            Assert.Equal("Acme Inc", "ACME INC".ToTitleCase());
            // Whitespace-only text comes back unchanged.
            Assert.Equal("  ", "  ".ChangeCase(ChangeCaseEnum.Upper));
        }

        [Fact]
        public void JoinsTextsWithSeparators()
        {
            Assert.Equal("a, b, c", new[] { "a", "b", "c" }.ToString(", "));
            Assert.Equal("a" + NL + "b", new[] { "a", "b" }.ToStringMultiline());
            Assert.Equal("one" + NL + "two", new[] { new Exception("one"), new Exception("two") }.ToStringMultilineMessages());

            StringBuilder builder = new StringBuilder();
            builder.AppendCommaSpaceIfStringBuilderIsNotEmptyAndValue("a");
            builder.AppendCommaSpaceIfStringBuilderIsNotEmptyAndValue("b");
            builder.AppendSpaceDashSpaceIfStringBuilderIsNotEmptyAndValue("c");
            builder.AppendEmDashIfStringBuilderIsNotEmptyAndValue("d");
            // Separators go only between values: comma-space, then space-dash-space, then an em
            // dash with no spaces.
            Assert.Equal("a, b - c—d", builder.ToString());
        }

        [Fact]
        public void StringBuilderSkipsEmptyValuesAndLeadingSeparators()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLineIfStringBuilderIsNotEmpty();
            builder.AppendIfNotEmpty(null);
            builder.AppendLineIfNotEmpty("");
            builder.AppendLineIfStringBuilderIsNotEmptyAndValueIfNotEmpty("");
            // Nothing is written for an empty builder or an empty or null value.
            Assert.Equal(0, builder.Length);

            builder.AppendLineIfStringBuilderIsNotEmptyAndValueIfNotEmpty("first");
            builder.AppendLineIfStringBuilderIsNotEmptyAndValueIfNotEmpty("second");
            builder.AppendSpaceIfStringBuilderIsNotEmptyAndValue("");
            // The space helper writes its space even for an empty value, which leaves a trailing
            // space.
            Assert.Equal("first" + NL + "second ", builder.ToString());
        }
    }
}

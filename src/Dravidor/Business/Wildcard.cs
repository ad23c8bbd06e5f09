/*
 * A Regex whose pattern is a file-style wildcard. WildcardToRegex escapes the text, maps * to .*
 * and ? to ., and anchors both ends, so "*.txt" becomes "^.*\.txt$".
 */
using System;
using System.Text.RegularExpressions;

namespace Dravidor.Business
{
    public class Wildcard : Regex
    {
        public Wildcard(String pattern)
            : base(WildcardToRegex(pattern))
        {
        }

        public Wildcard(String pattern, RegexOptions options)
            : base(WildcardToRegex(pattern), options)
        {
        }

        public static String WildcardToRegex(String pattern)
        {
            return "^" + Regex.Escape(pattern).
                Replace("\\*", ".*").
                Replace("\\?", ".") + "$";
        }
    }
}

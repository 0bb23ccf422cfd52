/*
 * Cuts a prefix, compared ordinally, from the start of a string. Null, an empty prefix or a string
 * without the prefix comes back unchanged, so "abc".TrimPrefix("ab") gives "c".
 */
using System;

namespace DorbeNor.Utils.ExtensionMethods
{
    public static class StringExtensions
    {
        public static string TrimPrefix(this string s, string prefix)
        {
            if (s == null || string.IsNullOrEmpty(prefix) || !s.StartsWith(prefix, StringComparison.Ordinal))
            {
                return s;
            }

            return s.Substring(prefix.Length);
        }
    }
}

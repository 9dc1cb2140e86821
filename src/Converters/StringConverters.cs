/*
 * Shortens a commit SHA to its first 10 characters; null becomes empty, and shorter strings pass
 * through unchanged.
 */
using Avalonia.Data.Converters;

namespace TalvaLio.Converters
{
    public static class StringConverters
    {
        public static readonly FuncValueConverter<string, string> ToShortSHA =
            new(v => v == null ? string.Empty : (v.Length > 10 ? v.Substring(0, 10) : v));
    }
}

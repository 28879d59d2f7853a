namespace Groundwork.Extensions
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>Safe lookup helpers that return true/false instead of throwing when an element is absent.</summary>
    public static class TryGet
    {
        /// <summary>Attempts to find an element in an Array matching the provided value.</summary>
        /// <typeparam name="T">Element type implementing IComparable.</typeparam>
        /// <param name="value">Array to search.</param>
        /// <param name="find">Value to find.</param>
        /// <param name="found">Found value (default if not found).</param>
        /// <returns>True if found; otherwise false.</returns>
        public static bool TryGetValue<T>(this Array value, T find, out T found)
            where T : IComparable<T>
        {
            // found is reset so it holds default(T) whenever false is returned.
            found = default(T);
            for (int i = 0; i < value.Length; i++)
            {
                // Matching uses Equals, not CompareTo, and returns the first match; a null element
                // throws NullReferenceException.
                if (value.GetValue(i).Equals(find))
                {
                    found = (T)value.GetValue(i);
                    return true;
                }
            }
            return false;
        }
        /// <summary>Attempts to find an element in an ObservableCollection matching the provided value.</summary>
        /// <typeparam name="T">Element type implementing IComparable.</typeparam>
        /// <param name="value">Collection to search.</param>
        /// <param name="find">Value to find.</param>
        /// <param name="found">Found value (default if not found).</param>
        /// <returns>True if found; otherwise false.</returns>
        public static bool TryGetValue<T>(this ObservableCollection<T> value, T find, out T found)
            where T : IComparable<T>
        {
            found = default(T);
            for (int i = 0; i < value.Count; i++)
            {
                // First match wins; later duplicates are ignored. A null element throws
                // NullReferenceException.
                if (value[i].Equals(find))
                {
                    found = value[i];
                    return true;
                }
            }
            return false;
        }
        /// <summary>Attempts to find a string within a string array (case-sensitive comparison as written; generic constraint unused).</summary>
        /// <typeparam name="T">Placeholder generic (unused).</typeparam>
        /// <param name="value">Array containing values.</param>
        /// <param name="find">Value to find.</param>
        /// <param name="found">Found value (null if not found).</param>
        /// <returns>True if found; otherwise false.</returns>
        public static bool TryGetValue<T>(this string[] value, string find, out string found)
         where T : IComparable<T>
        {
            // T appears in no parameter, so it cannot be inferred and callers must name it, e.g.
            // TryGetValue<string>(...).
            found = null;
            for (int i = 0; i < value.Length; i++)
            {
                // string.Equals is ordinal and case-sensitive: "A" does not match "a".
                if (value[i].Equals(find))
                {
                    found = value[i];
                    return true;
                }
            }
            return false;
        }
    }
}

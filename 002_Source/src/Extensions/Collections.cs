namespace Groundwork.Extensions
{
    using Groundwork.Core;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Extension methods for various collection and string enumeration scenarios.
    /// Includes helpers for add-if-missing semantics, splitting lists into chunks,
    /// intersection checks, conversions to observable collections and enumeration helpers.
    /// </summary>
    public static class Collections
    {
        /// <summary>Adds a key/value pair to a dictionary only if the key does not already exist.</summary>
        /// <typeparam name="K">Type of the dictionary keys.</typeparam>
        /// <typeparam name="V">Type of the dictionary values.</typeparam>
        /// <param name="dict">Target dictionary.</param>
        /// <param name="key">Key to add.</param>
        /// <param name="value">Value associated with the key.</param>
        public static void AddIfNotExists<K, V>(this IDictionary<K, V> dict, K key, V value)
        {
            // Uses the dictionary's own key comparer; an existing key keeps its old value.
            if (!dict.ContainsKey(key))
            {
                dict.Add(key, value);
            }
        }
        /// <summary>Adds an element to an IList only if it is not already present.</summary>
        /// <typeparam name="T">Element type.</typeparam>
        /// <param name="list">Target list.</param>
        /// <param name="value">Element to add.</param>
        public static void AddIfNotExists<T>(this IList<T> list, T value)
        {
            if (!list.Contains(value))
            {
                list.Add(value);
            }
        }
        /// <summary>Adds an element to an ICollection only if it is not already present.</summary>
        /// <typeparam name="T">Element type.</typeparam>
        /// <param name="list">Target collection.</param>
        /// <param name="value">Element to add.</param>
        public static void AddIfNotExists<T>(this ICollection<T> list, T value)
        {
            if (!list.Contains(value))
            {
                list.Add(value);
            }
        }
        /// <summary>
        /// Adds a value to an object[] only if it is not already present.
        /// </summary>
        /// <param name="list">Target object array.</param>
        /// <param name="value">Value to add.</param>
        /// <returns>The array grown by one with the value last, or the same array when it already holds the value.</returns>
        public static object[] AddIfNotExists(this object[] list, object value)
        {
            // Linq Contains with default equality, so a boxed 1 matches another boxed 1.
            if (!list.Contains(value))
            {
                // Array.Resize allocates a new array and updates only the local. The caller's
                // variable keeps the old array unless it takes the return value.
                Array.Resize(ref list, list.Length + 1);
                list.SetValue(value, list.Length - 1);
            }
            return list;
        }

        /// <summary>Splits a List into sub‑Lists of a specified maximum size.</summary>
        /// <typeparam name="T">Element type.</typeparam>
        /// <param name="list">Source list.</param>
        /// <param name="chunking">Maximum size of each resulting list.</param>
        /// <returns>List of chunked sub‑lists.</returns>
        public static List<List<T>> Split<T>(this List<T> list, int chunking)
        {
            // A zero step would never advance i, so values below 1 are rejected.
            if (chunking <= 0)
            {
                throw new ArgumentException("chunkSize must be greater than 0.");
            }
            List<List<T>> newList = new List<List<T>>();
            for (int i = 0; i < list.Count; i += chunking)
            {
                // The last chunk holds the remainder: 10 items with chunking 4 give 4, 4 and 2. An
                // empty list yields an empty result, and each chunk is a copy.
                int chunks = list.Count - i > chunking ? chunking : list.Count - i;
                newList.Add(list.GetRange(i, chunks));
            }
            return newList;
        }

        /// <summary>Determines whether a List has at least one of the items from another List.</summary>
        /// <typeparam name="T">Element type.</typeparam>
        /// <param name="values">List to search within.</param>
        /// <param name="toFind">Elements to find.</param>
        /// <returns>True if any of the elements exist; otherwise false.</returns>
        public static bool ContainsAny<T>(this List<T> values, List<T> toFind)
        {
            // Intersect uses default equality and drops duplicates. An empty toFind gives false,
            // and a null on either side throws ArgumentNullException.
            var foundItems = values.Intersect(toFind);
            if (foundItems.Count() > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>Determines whether a collection has at least one of the items from another collection.</summary>
        /// <typeparam name="T">Element type.</typeparam>
        /// <param name="values">Collection to search within.</param>
        /// <param name="toFind">Elements to find.</param>
        /// <returns>True if any of the elements exist; otherwise false.</returns>
        public static bool ContainsAny<T>(this ICollection<T> values, ICollection<T> toFind)
        {
            var foundItems = values.Intersect(toFind);
            if (foundItems.Count() > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>Determines whether a string array contains at least one item from another string array.</summary>
        /// <typeparam name="T">Placeholder generic type (unused in implementation).</typeparam>
        /// <param name="values">The array to search within.</param>
        /// <param name="toFind">Items to find.</param>
        /// <returns>True if any of the items exist; otherwise false.</returns>
        public static bool ContainsAny<T>(this string[] values, string[] toFind)
        {
            // Default string equality is ordinal and case-sensitive, unlike Strings.Contains,
            // which ignores case. T cannot be inferred from the arguments, so callers must name
            // it.
            var foundItems = values.Intersect<string>(toFind);
            if (foundItems.Count() > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>Converts a List into an ObservableCollection of the same type.</summary>
        /// <typeparam name="T">Element type.</typeparam>
        /// <param name="value">Source list.</param>
        /// <returns>ObservableCollection containing the same elements.</returns>
        public static ObservableCollection<T> ToObservable<T>(this List<T> value)
        {
            ObservableCollection<T> newCollection = new ObservableCollection<T>();
            // The result is a copy, so later changes to the list are not reflected. value.ForEach
            // resolves to List<T>.ForEach here, since instance methods win over extensions.
            value.ForEach(i => newCollection.Add(i));
            return newCollection;
        }
        /// <summary>
        /// Converts a List of one convertible type into an ObservableCollection of another convertible type.
        /// </summary>
        /// <typeparam name="TSource">Source element type.</typeparam>
        /// <typeparam name="TConvert">Destination element type.</typeparam>
        /// <param name="value">Source list.</param>
        /// <returns>ObservableCollection containing converted elements.</returns>
        /// <remarks>Conversion performed using System.Convert.ChangeType; ensure all source elements are valid for target type.</remarks>
        public static ObservableCollection<TConvert> ToObservable<TSource, TConvert>(this List<TSource> value)
            where TSource : System.IConvertible
            where TConvert : System.IConvertible
        {
            ObservableCollection<TConvert> newCollection = new ObservableCollection<TConvert>();
            // Conversion uses the current culture. The first element that fails throws, and no
            // collection is returned.
            value.ForEach(i => newCollection.Add((TConvert)Convert.ChangeType(i, typeof(TConvert))));
            return newCollection;
        }
        /// <summary>Enumerates a string and performs an action against each character.</summary>
        /// <param name="value">The string containing characters to process.</param>
        /// <param name="operation">Action executed for each character.</param>
        /// <param name="onError">Optional error handler; if provided, exceptions are supplied here; otherwise rethrown.</param>
        /// <exception cref="System.ArgumentNullException">Thrown (explicitly) if value is null/empty via ThrowIf extension.</exception>
        public static void ForEach(this string value, Action<char> operation, Action<Exception> onError = null)
        {
            value.ThrowIfNullOrEmpty();
            for (int i = 0; i < value.Length; i++)
            {
                try
                {
                    // With onError set, a failing character is reported and the loop moves on.
                    // Without it, the first exception stops the loop, with its stack trace kept by
                    // throw.
                    operation.Invoke(value[i]);
                }
                catch (Exception ex)
                {
                    if (onError != null)
                    {
                        onError.Invoke(ex);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }
        /// <summary>Enumerates a List and performs an action for each item.</summary>
        /// <typeparam name="T">List element type.</typeparam>
        /// <param name="list">List to enumerate.</param>
        /// <param name="operation">Action per item.</param>
        /// <param name="onError">Optional error handler (supply null to rethrow).</param>
        public static void ForEach<T>(this IList<T> list, Action<T> operation, Action<Exception> onError = null)
        {
            // Changing a List<T> during the loop makes its enumerator throw in MoveNext, outside
            // the try, so onError never sees that exception.
            foreach (var item in list)
            {
                try
                {
                    operation.Invoke(item);
                }
                catch (Exception ex)
                {
                    if (onError != null)
                    {
                        onError.Invoke(ex);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }
        /// <summary>Enumerates an ICollection and performs an action for each item.</summary>
        /// <typeparam name="T">Reference type constrained.</typeparam>
        /// <param name="collection">Collection to enumerate.</param>
        /// <param name="operation">Action per item.</param>
        /// <param name="onError">Optional error handler (supply null to rethrow).</param>
        public static void ForEach<T>(this ICollection<T> collection, Action<T> operation, Action<Exception> onError = null)
            where T : class
        {
            foreach (var item in collection)
            {
                try
                {
                    operation.Invoke(item);
                }
                catch (Exception ex)
                {
                    if (onError != null)
                    {
                        onError.Invoke(ex);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }
        /// <summary>Enumerates an Array and performs an action for each non-null item, converting to T.</summary>
        /// <typeparam name="T">Target type implementing IConvertible.</typeparam>
        /// <param name="array">Source array.</param>
        /// <param name="operation">Action per converted item.</param>
        /// <param name="onError">Optional error handler.</param>
        public static void ForEach<T>(this Array array, Action<T> operation, Action<Exception> onError = null)
            where T : IConvertible
        {
            for (int i = 0; i < array.Length; i++)
            {
                // Null elements are skipped without calling operation: object[] { "1", null, 2 }
                // with T int calls operation with 1 and then 2.
                if (array.GetValue(i) != null)
                {
                    try
                    {
                        // Conversion sits inside the try, so a value that cannot convert goes to
                        // onError like a failing operation.
                        operation.Invoke((T)Convert.ChangeType(array.GetValue(i), typeof(T)));
                    }
                    catch (Exception ex)
                    {
                        if (onError != null)
                        {
                            onError.Invoke(ex);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
        }
    }
}

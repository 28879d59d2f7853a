namespace Groundwork.Extensions
{
    using Groundwork.Core;
    using System;
    using System.Collections.Generic;

    /// <summary>Utility extension methods for general object inspection, casting and dynamic key/value dispatching.</summary>
    public static class Objects
    {
        /// <summary>Determines whether the object is one of the primitive numeric types.</summary>
        /// <param name="value">Object to test.</param>
        /// <returns>True if the object is a numeric type of the CLR.</returns>
        public static bool IsNumber(this object value)
        {
            // Only the listed boxed types count: char, bool and BigInteger return false, and so
            // does null.
            return value is sbyte
                || value is byte
                || value is short
                || value is ushort
                || value is int
                || value is uint
                || value is long
                || value is ulong
                || value is float
                || value is double
                || value is decimal;
        }
        /// <summary>Returns <paramref name="value"/> as type <typeparamref name="T"/> or <paramref name="defaultValue"/> when null.</summary>
        /// <typeparam name="T">Target reference type.</typeparam>
        /// <param name="value">Source object.</param>
        /// <param name="defaultValue">Fallback value when source is null.</param>
        /// <returns>The cast object (null if not convertible) or the fallback when the source is null.</returns>
        public static T Default<T>(this object value, T defaultValue)
            where T : class, new()
        {
            // Works on a null receiver because extension methods are static calls.
            if (value.IsNull())
            {
                return defaultValue;
            }
            // A non-null value that is not a T yields null, not defaultValue; the fallback applies
            // only to null input.
            return value as T;
        }
        /// <summary>Determines whether the object reference is null.</summary>
        /// <param name="value">Object to test.</param>
        /// <returns>True if the reference is null; otherwise false.</returns>
        public static bool IsNull(this object value)
        {
            if (value == null)
            {
                return true;
            }
            return false;
        }
        /// <summary>Attempts to convert a value to type <typeparamref name="T"/> without throwing.</summary>
        /// <typeparam name="T">Target type implementing IConvertible.</typeparam>
        /// <param name="value">Source value.</param>
        /// <param name="outputValue">The converted value if conversion succeeded; otherwise default.</param>
        /// <returns>True if conversion succeeded; otherwise false.</returns>
        public static bool TryConvert<T>(object value, out T outputValue)
             where T : IConvertible
        {
            // Reset first so a failed conversion leaves default(T) in outputValue.
            outputValue = default(T);
            try
            {
                outputValue = StaticUtility.ConvertTo<T>(value);
            }
            catch
            {
                // Any exception from ConvertTo, of any type, becomes false.
                return false;
            }
            return true;
        }

        /// <summary>Provides a simple switch-like dispatch keyed by TKey performing an action without returning a value.</summary>
        /// <typeparam name="TKey">Key type.</typeparam>
        /// <param name="value">Key to look up.</param>
        /// <param name="processing">Dictionary mapping keys to functions to invoke.</param>
        /// <param name="inputArg">Parameters passed to the action.</param>
        public static void Switch<TKey>(this TKey value, Dictionary<TKey, Action<object[]>> processing, params object[] inputArg)
        {
            // A missing key does nothing. A null key makes ContainsKey throw
            // ArgumentNullException, and a null dictionary throws NullReferenceException.
            if (processing.ContainsKey(value))
            {
                // With no extra arguments, inputArg is an empty array, not null.
                processing[value].Invoke(inputArg);
            }
        }
        /// <summary>Provides a simple switch-like dispatch keyed by TKey performing an action returning TOutput.</summary>
        /// <typeparam name="TKey">Key type.</typeparam>
        /// <typeparam name="TOutput">Output type produced by the mapped function.</typeparam>
        /// <param name="value">Key to look up.</param>
        /// <param name="processing">Dictionary mapping keys to functions returning TOutput.</param>
        /// <param name="inputArg">Parameters passed to the function.</param>
        /// <returns>The result of the invoked function or default(TOutput) if key not present.</returns>
        public static TOutput Switch<TKey, TOutput>(this TKey value, Dictionary<TKey, Func<object[], TOutput>> processing, params object[] inputArg)
        {
            if (processing.ContainsKey(value))
            {
                return processing[value].Invoke(inputArg);
            }
            // A missing key returns default(TOutput), which cannot be told apart from a mapped
            // function that returns the same value.
            return default(TOutput);
        }
    }
}

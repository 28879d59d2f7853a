namespace Groundwork.Extensions
{
    using System;

    /// <summary>Numeric range comparison helpers.</summary>
    public static class Numerics
    {
        /// <summary>Determines whether the value is greater than or equal to the specified maximum number.</summary>
        /// <typeparam name="T">Comparable numeric type.</typeparam>
        /// <param name="value">Value to test.</param>
        /// <param name="maxValue">Maximum value to compare against.</param>
        /// <returns>True if value is a number and greater than or equal to maxValue.</returns>
        public static bool IsGreaterOrEqual<T>(this T value, T maxValue)
            where T : System.IComparable
        {
            // Non-numeric IComparable values such as strings or DateTime always return false, e.g.
            // "b".IsGreaterOrEqual("a") is false.
            if (value.IsNumber())
            {
                // Inclusive: 5.IsGreaterOrEqual(5) is true.
                if (value.CompareTo(maxValue) >= 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>Determines whether the value is less than or equal to the specified minimum number.</summary>
        /// <typeparam name="T">Comparable numeric type.</typeparam>
        /// <param name="value">Value to test.</param>
        /// <param name="minValue">Minimum value to compare against.</param>
        /// <returns>True if value is a number and less than or equal to minValue.</returns>
        public static bool IsLessOrEqual<T>(this T value, T minValue)
            where T : System.IComparable
        {
            if (value.IsNumber())
            {
                // Inclusive: 5.IsLessOrEqual(5) is true; 6.IsLessOrEqual(5) is false.
                if (value.CompareTo(minValue) <= 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>Determines whether the value is between the specified minimum and maximum boundaries (inclusive).</summary>
        /// <typeparam name="T">Comparable numeric type.</typeparam>
        /// <param name="value">Value to test.</param>
        /// <param name="minValue">Inclusive lower bound.</param>
        /// <param name="maxValue">Inclusive upper bound.</param>
        /// <returns>True if value lies within the range.</returns>
        public static bool IsBetween<T>(this T value, T minValue, T maxValue)
            where T : System.IComparable
        {
            // No number check here, so strings and dates work too. Both bounds are inclusive
            // (3.IsBetween(1, 3) is true), and when minValue exceeds maxValue the result is always
            // false. A null value throws NullReferenceException.
            if (value.CompareTo(minValue) >= 0 && value.CompareTo(maxValue) <= 0)
            {
                return true;
            }
            return false;
        }
    }
}

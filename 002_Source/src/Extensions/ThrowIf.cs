namespace Groundwork.Extensions
{
    using Groundwork.Core;
    using System;

    /// <summary>Argument validation helpers used to centralize parameter checking and exception creation.</summary>
    public static class ThrowIf
    {
        /// <summary>Throws an ArgumentException if the object reference is null.</summary>
        /// <param name="value">Object reference to test.</param>
        /// <param name="argument">Optional argument name message.</param>
        public static void ThrowIfNull(this object value, string argument = "")
        {
            // Null is reported as a plain ArgumentException rather than ArgumentNullException, so
            // a catch for ArgumentNullException will not see it.
            if (value == null)
            {
                // The argument text becomes the exception message, not ParamName.
                throw new ArgumentException(argument);
            }
        }
        /// <summary>Throws an ArgumentNullException if the string is null or empty.</summary>
        /// <param name="value">String to test.</param>
        /// <param name="message">Custom message.</param>
        /// <param name="context">Context identifier for logging.</param>
        public static void ThrowIfNullOrEmpty(this string value, string message = "", string context = "")
        {
            // An empty string is rejected the same way as null.
            if (string.IsNullOrEmpty(value))
            {
                // ParamName is always "value" whatever the caller passed. With the default
                // arguments the message reads "context: , message: ".
                throw new ArgumentNullException("value", string.Format("context: {0}, message: {1}", context, message));
            }
        }
        /// <summary>Throws an ArgumentNullException if the array reference is null or empty.</summary>
        /// <param name="values">Array instance.</param>
        /// <param name="message">Custom message.</param>
        /// <param name="context">Context identifier.</param>
        public static void ThrowIfNullOrEmpty(this string[] values, string message = "", string context = "")
        {
            // A non-null array with no elements fails like null; elements that are null or empty
            // are not checked.
            if (values == null || values.Length == 0)
            {
                throw new ArgumentNullException("value", string.Format("context: {0}, message: {1}", context, message));
            }
        }
        /// <summary>Throws an ArgumentOutOfRangeException if string length exceeds boundary (inclusive upper bound). Throws ArgumentNullException if value is null.</summary>
        /// <param name="value">String to evaluate.</param>
        /// <param name="boundary">Maximum allowed length.</param>
        public static void ThrowIfGreaterThan(this string value, int boundary)
        {
            if (value != null)
            {
                // The bound is inclusive: "abc" passes with boundary 3 and throws with boundary 2.
                if (value.Length > boundary)
                {
                    // The reported actual value is the length, not the string itself.
                    throw new ArgumentOutOfRangeException("value", value.Length, string.Empty);
                }
            }
            else
            {
                // Null is rejected rather than counted as length zero.
                throw new ArgumentNullException("value");
            }
        }
        /// <summary>Throws an ArgumentOutOfRangeException if string length is less than boundary. Throws ArgumentNullException if value is null.</summary>
        /// <param name="value">String to evaluate.</param>
        /// <param name="boundary">Minimum allowed length.</param>
        public static void ThrowIfLessThan(this string value, int boundary)
        {
            if (value != null)
            {
                // "abc" passes with boundary 3 and throws with boundary 4.
                if (value.Length < boundary)
                {
                    throw new ArgumentOutOfRangeException("value", value.Length, string.Format("value was less that the value range"));
                }
            }
            else
            {
                throw new ArgumentNullException("value");
            }
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException if the length of value is not between lowerBoundary and upperBoundary (inclusive).
        /// Throws ArgumentNullException if value is null.
        /// </summary>
        /// <param name="value">String to evaluate.</param>
        /// <param name="lowerBoundary">Minimum allowed length.</param>
        /// <param name="upperBoundary">Maximum allowed length.</param>
        public static void ThrowIfNotInRange(this string value, int lowerBoundary, int upperBoundary)
        {
            if (value != null)
            {
                // Both ends are inclusive, so "abc" passes with (3, 3). If lowerBoundary exceeds
                // upperBoundary, every non-null string throws.
                if (value.Length < lowerBoundary || value.Length > upperBoundary)
                {
                    // Unlike the single-bound checks, this exception carries no actual value.
                    throw new ArgumentOutOfRangeException("value", string.Format("Value was not between {0} and {1}", lowerBoundary, upperBoundary));
                }
            }
            else
            {
                throw new ArgumentNullException("value");
            }
        }
    }
}

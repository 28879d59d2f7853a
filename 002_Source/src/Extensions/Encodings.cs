namespace Groundwork.Extensions
{
    using System;

    /// <summary>
    /// Extension methods for Base64 encoding / decoding of UTF-8 strings.
    /// </summary>
    public static class Encodings
    {
        /// <summary>
        /// Decodes a Base64-encoded string into its original UTF-8 text.
        /// </summary>
        /// <param name="dataToDecode">Base64 string to decode (must not be null/empty).</param>
        /// <returns>Decoded UTF-8 text.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if input is null/empty.</exception>
        /// <remarks>Invalid Base64 input will result in a FormatException from Convert.FromBase64String.</remarks>
        public static string DecodeFromBase64(this string dataToDecode)
        {
            // Null or empty input is rejected before any decoding.
            dataToDecode.ThrowIfNullOrEmpty();
            // Invalid length or characters throw FormatException; "aGk=" decodes to the bytes 0x68
            // 0x69.
            byte[] bytes = Convert.FromBase64String(dataToDecode);
            // The bytes are read as UTF-8, so "aGk=" yields "hi"; bytes that are not valid UTF-8
            // become replacement characters.
            return System.Text.Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Encodes a UTF-8 string into its Base64 representation.
        /// </summary>
        /// <param name="datatoEncode">String to encode (must not be null/empty).</param>
        /// <returns>Base64 encoded representation.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if input is null/empty.</exception>
        public static string EncodeToBase64(this string datatoEncode)
        {
            datatoEncode.ThrowIfNullOrEmpty();
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(datatoEncode);
            // Output is padded with '=' to a multiple of 4 characters, e.g. "hi" (2 bytes) becomes
            // "aGk=".
            return Convert.ToBase64String(bytes);
        }
    }
}

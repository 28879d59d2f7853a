namespace Groundwork.Extensions
{
    /// <summary>
    /// Defines extension methods that handle byte/string/Stream conversions and protection.
    /// </summary>
    public static class Bytes
    {
        /// <summary>
        /// Converts a string to its UTF-8 byte representation.
        /// </summary>
        /// <param name="value">The string to convert to bytes.</param>
        /// <returns>A byte array containing the UTF-8 encoded bytes of the string.</returns>
        public static byte[] ToByteArray(this string value)
        {
            // Encoding.UTF8 emits no byte-order mark here, and a null string throws
            // ArgumentNullException from GetBytes.
            return System.Text.Encoding.UTF8.GetBytes(value);
        }

        /// <summary>
        /// Converts a byte array to a UTF-8 string representation.
        /// </summary>
        /// <param name="value">The byte array to convert to a string.</param>
        /// <returns>A string representation of the byte array using UTF-8 encoding.</returns>
        public static string AsString(this byte[] value)
        {
            // Invalid UTF-8 sequences decode to the U+FFFD replacement character instead of
            // throwing, so arbitrary binary data does not round-trip through this method.
            return System.Text.Encoding.UTF8.GetString(value);
        }

        /// <summary>
        /// Converts a byte array into a memory stream.
        /// </summary>
        /// <param name="value">The byte array to wrap in a MemoryStream.</param>
        /// <returns>A System.IO.Stream backed by a MemoryStream containing the provided bytes.</returns>
        public static System.IO.Stream AsStream(this byte[] value)
        {
            // The stream starts at position 0 and is not resizable; writing past the array's
            // length throws NotSupportedException.
            System.IO.MemoryStream memStream = new System.IO.MemoryStream(value);
            return memStream;
        }

        /// <summary>
        /// Protects the supplied byte array using the Windows Data Protection API (DPAPI).
        /// This operation encrypts the data with a user or machine-specific key and optional entropy.
        /// </summary>
        /// <param name="value">The plain text bytes to protect.</param>
        /// <param name="entropy">Optional entropy (additional secret) used to strengthen protection. Defaults to an empty string (no entropy).</param>
        /// <param name="scope">Scope for DPAPI protection (CurrentUser or LocalMachine). Defaults to CurrentUser.</param>
        /// <returns>The protected (encrypted) bytes. Store these securely; they can only be decrypted by the same user/machine.</returns>
        /// <remarks>
        /// This method may throw:
        /// - CryptographicException: if protection fails (e.g. invalid entropy or incompatible key).
        /// - NotSupportedException: if DPAPI is not available on the current platform.
        /// - OutOfMemoryException: if protection cannot be completed due to memory pressure.
        /// <para>Only rethrow operation-specific exceptions rather than wrapping them.</para>
        /// </remarks>
        public static byte[] AsProtected(this byte[] value, string entropy = "", System.Security.Cryptography.DataProtectionScope scope = System.Security.Cryptography.DataProtectionScope.CurrentUser)
        {
            // Every catch below rethrows with a bare throw, keeping the original stack trace; they
            // only list the failures callers should expect.
            try
            {
                // The entropy string is UTF-8 encoded, so UnProtect must be given the identical
                // string and scope to recover the data; a null entropy throws before DPAPI is
                // reached.
                byte[] protectedBytes = System.Security.Cryptography.ProtectedData.Protect(value, entropy.ToByteArray(), scope);
                return protectedBytes;
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                // Preserve cryptographic failure details for caller handling / logging.
                throw;
            }
            catch (System.NotSupportedException)
            {
                // Platform does not support DPAPI or requested scope not supported.
                throw;
            }
            catch (System.OutOfMemoryException)
            {
                // System ran out of memory while performing protection; let it propagate appropriately.
                throw;
            }
           
        }
    }
}

namespace Groundwork.Extensions
{
    using System;
    using System.Security.Cryptography;

    /// <summary>
    /// Extension methods for string/byte array protection and hashing.
    /// Provides DPAPI protection/unprotection plus common one-way hashes (SHA1, MD5, SHA256).
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// Protects (encrypts) the provided plain text using the Data Protection API (DPAPI).
        /// </summary>
        /// <param name="value">Plain text to protect (must not be null/empty).</param>
        /// <param name="entropy">Optional entropy to increase protection (can be empty).</param>
        /// <param name="scope">Protection scope.</param>
        /// <returns>Encrypted (protected) bytes usable by <c>Unprotect</c>.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if value is null/empty (via ThrowIf extension).</exception>
        public static byte[] Protect(this string value, string entropy = "", DataProtectionScope scope = DataProtectionScope.CurrentUser)
        {
            // Only value is guarded; a null entropy throws from ToByteArray.
            value.ThrowIfNullOrEmpty("Cannot protect nulls");
            // The UTF-8 bytes of value and entropy are protected; UnProtect needs the same entropy
            // string, and CurrentUser data can only be recovered by the same user.
            return ProtectedData.Protect(value.ToByteArray(), entropy.ToByteArray(), scope);
        }
        /// <summary>
        /// Unprotects (decrypts) previously protected bytes.
        /// </summary>
        /// <param name="value">Protected (encrypted) bytes.</param>
        /// <param name="entropy">Entropy used during protection (must match).</param>
        /// <param name="scope">Protection scope used when original data was protected.</param>
        /// <returns>Decrypted UTF-8 string.</returns>
        /// <exception cref="System.Security.Cryptography.CryptographicException">Thrown on decryption failure.</exception>
        public static string UnProtect(this byte[] value, string entropy = "", DataProtectionScope scope = System.Security.Cryptography.DataProtectionScope.CurrentUser)
        {
            try
            {
                byte[] protectedBytes = ProtectedData.Unprotect(value, entropy.ToByteArray(), scope);
                // Decoded as UTF-8 to match Protect; bytes from AsProtected that were not UTF-8
                // text decode to replacement characters.
                return protectedBytes.AsString();
            }
            catch (System.Security.Cryptography.CryptographicException ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Computes the SHA1 hash of the UTF-8 encoded string and returns the uppercase hex representation without dashes.
        /// </summary>
        /// <param name="value">String to hash.</param>
        /// <returns>40-character SHA1 hex string.</returns>
        public static string ToSha1(this string value)
        {
            SHA1 sha1 = new SHA1CryptoServiceProvider();
            // Hashes the UTF-8 bytes of value, so a null value throws ArgumentNullException.
            byte[] hash = sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(value));
            // BitConverter gives uppercase pairs joined by dashes ("0A-1B"); removing the dashes
            // leaves two characters per byte, so SHA1's 20 bytes give 40 characters. Compare
            // against lowercase hex case-insensitively.
            string result = BitConverter.ToString(hash).Replace("-", string.Empty);
            return result;
        }
        /// <summary>
        /// Computes the MD5 hash of the UTF-8 encoded string and returns the uppercase hex representation without dashes.
        /// </summary>
        /// <param name="value">String to hash.</param>
        /// <returns>32-character MD5 hex string.</returns>
        public static string ToMd5(this string value)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(value));
            // MD5's 16 bytes give 32 characters.
            string result = BitConverter.ToString(hash).Replace("-", string.Empty);
            return result;
        }

        /// <summary>
        /// Computes the SHA256 hash of the UTF-8 encoded string and returns the uppercase hex representation without dashes.
        /// </summary>
        /// <param name="value">String to hash.</param>
        /// <returns>64-character SHA256 hex string.</returns>
        public static string ToSha256(this string value)
        {
            SHA256 sha256 = new SHA256CryptoServiceProvider();
            byte[] hash = sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(value));
            // SHA256's 32 bytes give 64 characters.
            string result = BitConverter.ToString(hash).Replace("-", string.Empty);
            return result;
        }
    }
}

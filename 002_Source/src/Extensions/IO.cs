namespace Groundwork.Extensions
{
    using Groundwork.Core;
    using System;
    using System.IO;
    using System.Security;
    using System.Security.Permissions;
    using System.Xml.Linq;

    /// <summary>
    /// Provides file and path helper operations including safe file writing and XML loading.
    /// </summary>
    public static class IO
    {
        /// <summary>Saves the string content to a file (overwrite not allowed) within the specified path after ensuring directories exist.</summary>
        /// <param name="value">Content to write.</param>
        /// <param name="path">Directory path (relative or absolute).</param>
        /// <param name="fileName">Target file name (e.g. <c>data.txt</c>).</param>
        public static void SaveToFile(this string value, string path, string fileName)
        {
            // Only null is rejected here; empty strings pass through to path building.
            path.ThrowIfNull();
            fileName.ThrowIfNull();
            string filePath = Groundwork.Core.StaticUtility.BuildPath(path);
            var fullpath = System.IO.Path.Combine(filePath, fileName);
            // An existing file is never overwritten; it raises IOException whose message is the
            // full path.
            if (!File.Exists(fullpath))
            {
                try
                {
                    // Any failure in the demand or the write, including ordinary I/O errors, is
                    // replaced by SecurityException naming the full path, and the original
                    // exception is dropped.
                    var securityPermission = new FileIOPermission(FileIOPermissionAccess.Write, Path.GetFullPath(path));
                    securityPermission.Demand();
                    File.WriteAllText(fullpath, value);
                }
                catch
                {
                    throw new SecurityException(string.Format("Unable to gain access to {0}", fullpath));
                }
            }
            else
            {
                throw new System.IO.IOException(fullpath);
            }
        }
        /// <summary>Ensures the supplied path (and its directories) exists, creating them if needed.</summary>
        /// <param name="path">Relative or absolute path.</param>
        /// <returns>Absolute path suitable for subsequent file operations.</returns>
        public static string BuildPath(this string path)
        {
            try
            {
                // The catch rethrows unchanged, so exceptions from StaticUtility.BuildPath reach
                // the caller with their stack trace.
                return StaticUtility.BuildPath(path);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>Loads an XML file into an XDocument.</summary>
        /// <param name="path">Full or relative path to the XML file.</param>
        /// <returns>XDocument representation of the file contents.</returns>
        public static XDocument XDocumentFromFile(this string path)
        {
            path.ThrowIfNullOrEmpty();
            // ReadFile returns an empty string for a missing file, so the following guard is what
            // turns a missing or empty file into an exception.
            string strXml = ReadFile(path);
            strXml.ThrowIfNullOrEmpty();
            XDocument xmlDoc = XDocument.Parse(strXml);
            return xmlDoc;
        }
        /// <summary>Loads an XML file into an XmlDocument.</summary>
        /// <param name="path">Full or relative path to the XML file.</param>
        /// <returns>XmlDocument containing the file contents.</returns>
        public static System.Xml.XmlDocument XmlDocumentFromFile(this string path)
        {
            path.ThrowIfNullOrEmpty();
            string strXml = ReadFile(path);
            strXml.ThrowIfNullOrEmpty();
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // file.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(strXml);
            return xmlDoc;
        }
        /// <summary>Reads all text from a file after security demand for read permission.</summary>
        /// <param name="path">File path.</param>
        /// <returns>The textual content of the file or empty string if the file does not exist.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="path"/> is null/empty.</exception>
        internal static string ReadFile(string path)
        {
            path.ThrowIfNullOrEmpty();
            string fileData = string.Empty;
            // A missing file is not an error here; the empty string is returned.
            if (File.Exists(path))
            {
                try
                {
                    var securityPermission = new FileIOPermission(FileIOPermissionAccess.Read, Path.GetFullPath(path));
                    securityPermission.Demand();
                    fileData = File.ReadAllText(path);
                }
                catch (SecurityException)
                {
                    // Only a denied permission is mapped to FileNotFoundException; I/O errors from
                    // ReadAllText propagate as they are.
                    throw new System.IO.FileNotFoundException(path);
                }
            }
            return fileData;
        }
    }
}

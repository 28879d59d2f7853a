namespace Groundwork.Extensions
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    /// <summary>Extension methods for XML parsing and serialization of objects to/from XML strings.</summary>
    public static class Xml
    {
        /// <summary>Parses a string into an XDocument.</summary>
        /// <param name="value">XML text (must not be null/empty).</param>
        /// <returns>XDocument instance.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if value is null/empty.</exception>
        public static XDocument ToXDocument(this string value)
        {
            value.ThrowIfNullOrEmpty();
            try
            {
                // Malformed input throws XmlException, rethrown unchanged.
                XDocument xDoc = XDocument.Parse(value);
                return xDoc;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>Parses a string into an XmlDocument.</summary>
        /// <param name="value">XML text (must not be null/empty).</param>
        /// <returns>XmlDocument instance.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if value is null/empty.</exception>
        public static XmlDocument ToXmlDocument(this string value)
        {
            value.ThrowIfNullOrEmpty();
            try
            {
                XmlDocument xml = new XmlDocument();
                // No resolver: external DTDs and entities are not fetched during LoadXml.
                xml.XmlResolver = null;
                xml.LoadXml(value);
                return xml;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>Serializes an object to XML string using the provided encoding (defaults to UTF8).</summary>
        /// <typeparam name="T">Type of the object to serialize.</typeparam>
        /// <param name="value">Object instance.</param>
        /// <param name="encoding">Text encoding to declare (optional).</param>
        /// <returns>Serialized XML string.</returns>
        public static string XmlSerialize<T>(this T value, Encoding encoding = null) where T : class, new()
        {
            value.ThrowIfNull();
            // A null encoding means UTF-8.
            var txtEncoding = encoding == null ? Encoding.UTF8 : encoding;
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            try
            {
                // StringWriter reports UTF-16, so the serializer's declaration says
                // encoding="utf-16"; reloading into an XmlDocument lets CorrectEncoding rewrite
                // it.
                using (StringWriter writer = new StringWriter())
                {
                    serializer.Serialize(writer, value);
                    string xmlData = writer.ToString();
                    XmlDocument xmlDoc = new XmlDocument();
                    try
                    {
                        xmlDoc.LoadXml(xmlData);
                    }
                    catch
                    {
                        throw;
                    }
                    // BodyName is the lowercase name, e.g. "utf-8" for Encoding.UTF8.
                    CorrectEncoding(ref xmlDoc, txtEncoding.BodyName);
                    // Only the declared name changes; the returned value is still a .NET string,
                    // not bytes in that encoding.
                    return xmlDoc.OuterXml;
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>Deserializes XML string into an object instance of the specified type.</summary>
        /// <typeparam name="T">Target type.</typeparam>
        /// <param name="value">XML string to deserialize.</param>
        /// <returns>Instance of <typeparamref name="T"/> or default if parsing fails (exception swallowed).</returns>
        /// <remarks>Deserialization errors are swallowed (returns default).</remarks>
        public static T XmlDeserialize<T>(this string value)
            where T : class, new()
        {
            // Null is rejected, but malformed XML or a root that does not match T returns null, so
            // a failure looks the same as no data.
            value.ThrowIfNull();
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(value))
            {
                try
                {
                    return (T)serializer.Deserialize(reader);
                }
                catch
                {
                    return default(T);
                }
            }
        }

        /// <summary>
        /// Rewrites the encoding attribute of the document's declaration in place.
        /// </summary>
        private static void CorrectEncoding(ref XmlDocument obj, string encoding)
        {
            // XmlSerializer writes the declaration as the first node, so FirstChild is the
            // declaration when called from XmlSerialize; any other node type would make the cast
            // throw.
            XmlDeclaration xmldecl = (XmlDeclaration)obj.FirstChild;
            if (xmldecl != null)
            {
                xmldecl.Encoding = encoding;
            }
        }
    }
}

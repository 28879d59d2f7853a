namespace Groundwork.Extensions
{
    using Groundwork.Core;
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>Common string and serialization related extension methods.</summary>
    public static class Strings
    {
        /// <summary>Builds random Lorem Ipsum text using embedded data.</summary>
        /// <param name="value">Not used.</param>
        /// <param name="minimumWords">Minimum words per sentence.</param>
        /// <param name="maximumWords">Maximum words per sentence.</param>
        /// <param name="minimumSentences">Minimum sentences per paragraph.</param>
        /// <param name="maximumSentences">Maximum sentences per paragraph.</param>
        /// <param name="numberOfParagraphs">Number of paragraphs to produce.</param>
        /// <returns>Generated lorem ipsum text.</returns>
        public static string LorumIpsum(this string value, int minimumWords, int maximumWords, int minimumSentences, int maximumSentences, int numberOfParagraphs)
        {
            // A missing resource gives an empty string, which splits into one empty word, so the
            // output is only spaces and dots.
            string loremText = StaticUtility.GetEmbeddedData("LorumIpsum.txt", "Data");
            var rnd = new Random();
            // Counts are drawn once and reused for every sentence and paragraph. With bounds 3 and
            // 5, Next(3) + 3 gives 3 to 5. A maximum below minimum - 1 makes Next throw
            // ArgumentOutOfRangeException.
            int numberOfSentences = rnd.Next(maximumSentences - minimumSentences + 1) + minimumSentences;
            int numberOfWords = rnd.Next(maximumWords - minimumWords + 1) + minimumWords;
            string[] loremWords = loremText.Split(new char[] { ';' });
            System.Text.StringBuilder generatedText = new System.Text.StringBuilder();
            for (int p = 0; p < numberOfParagraphs; p++)
            {
                for (int s = 0; s < numberOfSentences; s++)
                {
                    for (int w = 0; w < numberOfWords; w++)
                    {
                        generatedText.Append((loremWords[rnd.Next(loremWords.Length)] + " "));
                    }
                    generatedText.Append(". ");
                }
                generatedText.Append(Environment.NewLine + Environment.NewLine);
            }
            return generatedText.ToString();
        }
        /// <summary>Determines whether the string array contains a string (case-insensitive compare).</summary>
        /// <param name="value">Array to search (assumed non-null).</param>
        /// <param name="valueToFind">Value to match.</param>
        /// <returns>True if found; otherwise false.</returns>
        public static bool Contains(this string[] value, string valueToFind)
        {
            // Lowercasing follows the current culture, unlike IsSame. A null element or null
            // valueToFind throws. Where this class is in scope, a string[] receiver with a string
            // argument binds here rather than to Enumerable.Contains, being the exact type match.
            bool matchFound = false;
            foreach (var str in value)
            {
                matchFound = str.ToLower() == valueToFind.ToLower();
                if (matchFound)
                {
                    break;
                }
            }
            return matchFound;
        }
        /// <summary>Converts a string array into a List&lt;string&gt;.</summary>
        /// <param name="value">Source array.</param>
        /// <returns>List containing the same elements.</returns>
        public static List<string> ToList(this string[] value)
        {
            // The cast below selects the IList<T> ForEach overload, since a bare string[] also
            // matches the Array and ICollection<T> overloads.
            List<string> tmpList = new List<string>();
            ((IList<string>)value).ForEach<string>(t => tmpList.Add(t));
            return tmpList;
        }
        /// <summary>Builds a single string delimited by the specified itemDelimiter for each item in the list.</summary>
        /// <param name="value">List of strings to aggregate.</param>
        /// <param name="itemDelimiter">Delimiter inserted after each item.</param>
        /// <returns>Concatenated delimited string.</returns>
        public static string ToDelimitedString(this List<string> value, string itemDelimiter)
        {
            ThrowIf.ThrowIfNull(itemDelimiter, "itemDelimiter");
            System.Text.StringBuilder buildString = new System.Text.StringBuilder();
            // The delimiter follows every item, the last included: "a" and "b" with "," give
            // "a,b,". An empty list gives "". List<T>.ForEach runs here, not the extension.
            value.ForEach(o => buildString.Append(o + itemDelimiter));
            return buildString.ToString();
        }
        /// <summary>Formats a string using <see cref="string.Format(string, object[])"/>, returning it unchanged when no arguments are supplied.</summary>
        /// <param name="format">Format string or already formatted string.</param>
        /// <param name="args">Arguments for formatting.</param>
        /// <returns>Formatted or original string.</returns>
        public static string Format(this string format, params object[] args)
        {
            if (args.IsNull())
            {
                return format;
            }
            try
            {
                // "{0}-{1}" with 1 and 2 gives "1-2". A placeholder past the last argument, or
                // unbalanced braces, throws FormatException.
                return string.Format(format, args);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>Determines whether the string is null or empty.</summary>
        /// <param name="value">String to test.</param>
        /// <returns>True if null or empty.</returns>
        public static bool IsNullOrEmpty(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }
            return false;
        }
        /// <summary>Case-insensitive comparison helper.</summary>
        /// <param name="value">Source string.</param>
        /// <param name="match">String to compare with.</param>
        /// <returns>True if equal ignoring case.</returns>
        public static bool IsSame(this string value, string match)
        {
            // Invariant lowercasing keeps the result independent of culture. A null on either side
            // throws NullReferenceException.
            if (value.ToLowerInvariant() == match.ToLowerInvariant())
            {
                return true;
            }
            return false;
        }
        /// <summary>Parses a delimited key/value string into a Dictionary using specified key/value and item delimiters.</summary>
        /// <typeparam name="T">Key type (implements IConvertible).</typeparam>
        /// <typeparam name="R">Value type (implements IConvertible).</typeparam>
        /// <param name="value">Source string (e.g. "k1=v1;k2=v2").</param>
        /// <param name="keyValueDelimiter">Delimiter between key and value.</param>
        /// <param name="itemDelimiter">Delimiter between each key/value pair.</param>
        /// <returns>Populated dictionary instance.</returns>
        public static Dictionary<T, R> ToDictionary<T, R>(this string value, char keyValueDelimiter, char itemDelimiter)
        where T : IConvertible
        where R : IConvertible
        {
            Dictionary<T, R> returnDictionary = new Dictionary<T, R>();
            // Empty items are dropped: "a=1;;b=2" with '=' and ';' yields two pairs. An item
            // without keyValueDelimiter gets a null value, and "a=1=2" keeps only "1". A repeated
            // key makes Add throw ArgumentException.
            var keyValueArray = value.Split(new char[] { itemDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var keyValue in keyValueArray)
            {
                var keyValuePair = keyValue.Split(new char[] { keyValueDelimiter });
                var key = keyValuePair[0];
                var val = keyValuePair.Length > 1 ? keyValuePair[1] : null;
                if (keyValuePair[0] != null)
                {
                    key = keyValuePair[0];
                }
                if (keyValuePair.Length > 1 && keyValuePair[1] != null)
                {
                    val = keyValuePair[1];
                }

                T returnKey = default(T);
                R returnValue = default(R);
                Objects.TryConvert<T>(key, out returnKey);
                Objects.TryConvert<R>(val, out returnValue);
                returnDictionary.Add(returnKey, returnValue);
            }
            return returnDictionary;
        }
        /// <summary>Splits a delimited string into a list of converted items.</summary>
        /// <typeparam name="T">Target item type (implements IConvertible).</typeparam>
        /// <param name="value">Source string.</param>
        /// <param name="itemDelimiter">Delimiter character.</param>
        /// <returns>List containing converted items.</returns>
        public static List<T> ToList<T>(this string value, char itemDelimiter)
            where T : IConvertible
        {
            List<T> tempList = new List<T>();
            // Empty segments are skipped, so "1,,2" with ',' yields two items.
            string[] valueArray = value.Split(new char[] { itemDelimiter });
            ((IList<string>)valueArray).ForEach<string>(i => { if (!string.IsNullOrEmpty(i)) { T newValue = default(T); Objects.TryConvert<T>(i, out newValue); tempList.Add(newValue); } });
            return tempList;
        }
        /// <summary>Converts a string to a MemoryStream containing its UTF-8 bytes.</summary>
        /// <param name="value">Source string.</param>
        /// <returns>Stream with encoded content.</returns>
        public static Stream ToStream(this string value)
        {
            Stream stream = new MemoryStream();
            byte[] input = System.Text.Encoding.UTF8.GetBytes(value);
            stream.Write(input, 0, input.Length);
            // The stream is rewound so the caller reads from the start; the caller owns and
            // disposes it. GetBytes writes no byte order mark.
            stream.Position = 0;
            return stream;
        }
        /// <summary>Reads all bytes from a stream without closing it.</summary>
        /// <param name="stream">Stream to read (position restored afterwards).</param>
        /// <returns>Byte array of stream contents.</returns>
        public static byte[] ReadToEnd(System.IO.Stream stream)
        {
            long originalPosition = stream.Position;
            // The stream must be seekable. Reading always starts at 0, and the finally restores
            // the old position even when a read throws.
            stream.Position = 0;

            try
            {
                byte[] readBuffer = new byte[4096];

                int totalBytesRead = 0;
                int bytesRead;

                while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
                {
                    totalBytesRead += bytesRead;

                    // A full buffer may or may not be the end, so one byte is probed. With 5000
                    // bytes, 4096 are read, the probe moves byte 4097 into an 8192 buffer, and the
                    // last 903 follow. At exactly 4096 bytes the probe returns -1 and the next
                    // Read asks for 0 bytes, ending the loop.
                    if (totalBytesRead == readBuffer.Length)
                    {
                        int lastByte = stream.ReadByte();
                        if (lastByte != -1)
                        {
                            byte[] temp = new byte[readBuffer.Length * 2];
                            Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
                            Buffer.SetByte(temp, totalBytesRead, (byte)lastByte);
                            readBuffer = temp;
                            totalBytesRead++;
                        }
                    }
                }

                byte[] buffer = readBuffer;
                // The result is trimmed to the bytes read, so an empty stream gives a zero-length
                // array.
                if (readBuffer.Length != totalBytesRead)
                {
                    buffer = new byte[totalBytesRead];
                    Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
                }
                return buffer;
            }
            finally
            {
                stream.Position = originalPosition;
            }
        }
    }
}

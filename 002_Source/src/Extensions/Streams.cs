namespace Groundwork.Extensions
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>Stream conversion helpers.</summary>
    public static class Streams
    {
        /// <summary>Reads all bytes from a stream without closing it and returns its UTF-8 string representation, restoring position afterward.</summary>
        /// <param name="stream">The stream to read (position will be restored to original).</param>
        /// <returns>UTF-8 decoded string representation.</returns>
        public static string ToString(this Stream stream)
        {
            // Object.ToString() wins over this extension for a call with no arguments, so it must
            // be invoked as Streams.ToString(stream).
            byte[] result = ReadStream(stream);
            return Encoding.UTF8.GetString(result);
        }
        /// <summary>
        /// Reads the entire stream into a byte array, restoring the original stream position afterwards.
        /// </summary>
        /// <param name="stream">Seekable stream to read (position will be temporarily modified).</param>
        /// <returns>Byte array containing the content.</returns>
        private static byte[] ReadStream(Stream stream)
        {
            // The stream must be seekable; reading always starts at position 0 regardless of where
            // it stood.
            long pos = stream.Position;
            stream.Position = 0;
            try
            {
                byte[] temp = new byte[4096];
                int numRead = 0;
                int n;

                while ((n = stream.Read(temp, numRead, temp.Length - numRead)) > 0)
                {
                    numRead += n;
                    // Buffer full: probe one byte to tell end of stream from more data, so a
                    // stream of exactly 4096 bytes is never reallocated.
                    if (numRead == temp.Length)
                    {
                        int nextByte = stream.ReadByte();
                        if (nextByte != -1)
                        {
                            // Double the capacity, e.g. 4096 to 8192, and store the probed byte at
                            // index numRead.
                            var newTemp = new byte[temp.Length * 2];
                            Buffer.BlockCopy(temp, 0, newTemp, 0, temp.Length);
                            Buffer.SetByte(newTemp, numRead, (byte)nextByte);
                            temp = newTemp;
                            ++numRead;
                        }
                    }
                }

                byte[] toReturn = temp;
                // Trim the buffer to the bytes actually read.
                if (temp.Length != numRead)
                {
                    toReturn = new byte[numRead];
                    Buffer.BlockCopy(temp, 0, toReturn, 0, numRead);
                }
                return toReturn;
            }
            finally
            {
                // Restored even when a read throws.
                stream.Position = pos;
            }
        }
    }
}

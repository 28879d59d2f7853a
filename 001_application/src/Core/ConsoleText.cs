/*
 * Attaches the process to a console through Win32 calls when constructed, points Console output at
 * that console's standard output so Write reaches it, and detaches with FreeConsole when disposed.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Groundwork.Core
{
    public class ConsoleText : IDisposable
    {
        [DllImport("Kernel32.dll")]
        private static extern Boolean AttachConsole(Int32 ProcessId);

        [DllImport("kernel32.dll", SetLastError = true, ExactSpelling = true)]
        private static extern Boolean FreeConsole();

        public ConsoleText()
        {
            this.AttatchToConsole();
        }

        /// <summary>
        /// Writes to console the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Write(string message)
        {
            System.Console.WriteLine(message);
        }

        /// <summary>
        /// Attatches to console.
        /// </summary>
        /// <param name="processId">The process identifier.</param>
        public void AttatchToConsole(int processId = -1)
        {
            // The default of -1 is the Win32 value for attaching to the parent process's console.
            AttachConsole(processId);

            // Console.Out is rebound to a new auto-flushing writer over standard output, so lines
            // written after attaching appear at once instead of waiting in a buffer.
            var standardOutput = new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true };
            System.Console.SetOut(standardOutput);
        }

        /// <summary>
        /// Releases the console.
        /// </summary>
        public void ReleaseConsole()
        {
            FreeConsole();
        }

        public void Dispose()
        {
            ReleaseConsole();
        }
    }
}

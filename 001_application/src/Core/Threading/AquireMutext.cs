using System;
using System.Threading;

namespace Groundwork.Core.Threading
{
    public class AquireMutext : IDisposable
    {
        /// <summary>
        /// One unnamed mutex shared by every instance, so all callers in this process wait on the
        /// same lock whatever the method name.
        /// </summary>
        private static Mutex mutextLock = new Mutex(false);

        private string methodName = string.Empty;

        private bool released;

        /// <summary>
        /// Initializes a new instance of the <see cref="AquireMutext" /> class.
        /// </summary>
        /// <param name="method">The method.</param>
        public AquireMutext(string method)
        {
            TimeSpan expiry = TimeSpan.FromSeconds(30);
            methodName = method;

            if (!string.IsNullOrEmpty(methodName)) Console.WriteLine("Lock Aquired on {0}", method);
            // Waits up to 30 seconds; a timeout throws from the constructor, so no instance exists
            // and Dispose never runs.
            if (!mutextLock.WaitOne(expiry)) throw new TimeoutException(string.Format("Lock not aquired on {0}", method));

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AquireMutext" /> class.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="expiry">The expiry.</param>
        public AquireMutext(string method, TimeSpan expiry)
        {
            methodName = method;

            if (!string.IsNullOrEmpty(methodName)) Console.WriteLine("Lock Aquired on {0}", methodName);
            if (!mutextLock.WaitOne(expiry)) throw new TimeoutException(string.Format("Lock not aquired on {0}", methodName));
        }

        /// <summary>
        /// Releases the mutext lock.
        /// </summary>
        public void Release()
        {
            Console.WriteLine("Lock Released manually on {0}", methodName);
            // A mutex belongs to the thread that acquired it, so Release and Dispose must run on
            // that thread.
            mutextLock.ReleaseMutex();
            released = true;
        }

        public void Dispose()
        {
            if (!string.IsNullOrEmpty(methodName)) Console.WriteLine("Lock Released on {0}", methodName);
            // Skipped after Release so the mutex is not released twice.
            if (!released) mutextLock.ReleaseMutex();
        }
    }
}

using System;
using System.Threading;

namespace Groundwork.Core.Threading
{
    public class ThreadLocking : IDisposable
    {
        /// <summary>
        /// Starts signalled so the first caller passes; each successful wait resets it, letting one
        /// holder in at a time across all instances.
        /// </summary>
        private static AutoResetEvent resetEvent = new AutoResetEvent(true);

        private string methodName = string.Empty;

        private bool released;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadLocking" /> class.
        /// </summary>
        /// <param name="method">The method.</param>
        public ThreadLocking(string method)
        {
            TimeSpan expiry = TimeSpan.FromSeconds(30);
            methodName = method;

            Console.WriteLine("AutoResetEvent set on {0}", methodName);
            // A timeout throws here, so no instance exists and the event is not set on its behalf.
            if (!resetEvent.WaitOne(expiry)) throw new TimeoutException(string.Format("AutoResetEvent not set on {0}", methodName));

        }

        /// <summary>
        /// Releases the lock.
        /// </summary>
        public void Release()
        {
            Console.WriteLine("AutoResetEvent released manually on {0}", methodName);
            resetEvent.Set();
            released = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadLocking" /> class.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="expiry">The expiry time</param>
        public ThreadLocking(string method, TimeSpan expiry)
        {

            methodName = method;

            Console.WriteLine("AutoResetEvent set on {0}", methodName);
            if (!resetEvent.WaitOne(expiry)) throw new TimeoutException(string.Format("AutoResetEvent not set on {0}", methodName));
        }

        public void Dispose()
        {
            Console.WriteLine("AutoResetEvent released on {0}", methodName);
            // Skipped after Release: a second Set would admit another waiter while one already
            // holds the event.
            if (!released) resetEvent.Set();
        }
    }
}

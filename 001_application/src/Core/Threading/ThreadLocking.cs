using System;
using System.Threading;

namespace Groundwork.Core.Threading
{
    public class ThreadLocking : IDisposable
    {
        private static AutoResetEvent resetEvent = new AutoResetEvent(true);

        private string methodName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadLocking" /> class.
        /// </summary>
        /// <param name="method">The method.</param>
        public ThreadLocking(string method)
        {
            TimeSpan expiry = TimeSpan.FromSeconds(30);
            methodName = method;

            Console.WriteLine("AutoResetEvent set on {0}", methodName);
            resetEvent.WaitOne(expiry);

        }

        /// <summary>
        /// Releases the lock.
        /// </summary>
        public void Release()
        {
            Console.WriteLine("AutoResetEvent released manually on {0}", methodName);
            resetEvent.Set();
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
            resetEvent.WaitOne(expiry);
        }

        public void Dispose()
        {
            Console.WriteLine("AutoResetEvent released on {0}", methodName);
            resetEvent.Set();
        }
    }
}

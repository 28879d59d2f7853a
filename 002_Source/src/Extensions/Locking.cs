namespace Groundwork.Extensions
{
    using Groundwork.Core;
    using Groundwork.Core.Threading;
    using System;

    /// <summary>Extensions providing locking primitives (Monitor, MutexLock, ThreadBlock wrappers).</summary>
    public static class Locking
    {
        /// <summary>Executes an operation inside a monitor lock on the target object.</summary>
        /// <typeparam name="T">Target type.</typeparam>
        /// <param name="value">Object to lock on.</param>
        /// <param name="operation">Operation executed within the lock.</param>
        public static void Lock<T>(this T value, Action<T> operation)
        {
            // Only a reference-type value gives mutual exclusion: a value-type T is boxed into a
            // new object on every call, so no two callers share the lock. A null operation throws
            // inside the lock, which is still released.
            value.ThrowIfNull("value");
            bool gotLock = false;
            object syncObject = null;
            try
            {
                // Enter sets gotLock atomically with taking the lock, so the finally calls Exit
                // only when the lock was really acquired; syncObject holds the exact object that
                // was locked.
                System.Threading.Monitor.Enter(syncObject = value, ref gotLock);
                try
                {
                    operation.Invoke(value);
                }
                catch
                {
                    throw;
                }
            }
            finally
            {
                if (gotLock)
                {
                    // Exit must get the same object passed to Enter and run on the owning thread.
                    System.Threading.Monitor.Exit(syncObject);
                }
            }
        }
        /// <summary>Executes an operation guarded by a named mutex (default lifetime).</summary>
        /// <typeparam name="T">Target type.</typeparam>
        /// <param name="value">Object whose Monitor will also be locked.</param>
        /// <param name="operation">Operation to execute.</param>
        public static void MutextLock<T>(this T value, Action<T> operation)
        {
            value.ThrowIfNull("value");
            // The mutex is created before the Monitor is entered. On the way out the order is
            // Release, then Monitor.Exit, then Dispose at the end of the using block.
            using (AquireMutext mutext = new AquireMutext("MutexLock"))
            {
                bool gotLock = false;
                object syncObject = null;
                try
                {
                    System.Threading.Monitor.Enter(syncObject = value, ref gotLock);
                    try
                    {
                        operation.Invoke(value);
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        // Runs even when operation throws, so the mutex is released before the
                        // Monitor.
                        mutext.Release();
                    }
                }
                finally
                {
                    if (gotLock)
                    {
                        System.Threading.Monitor.Exit(syncObject);
                    }
                }
            }
        }
        /// <summary>Executes an operation guarded by a named mutex with a custom expiry TimeSpan.</summary>
        /// <typeparam name="T">Target type.</typeparam>
        /// <param name="value">Object whose Monitor will also be locked.</param>
        /// <param name="expiry">Mutex lifetime.</param>
        /// <param name="operation">Operation executed while mutex held.</param>
        public static void MutextLock<T>(this T value, TimeSpan expiry, Action<T> operation)
        {
            value.ThrowIfNull("value");
            operation.ThrowIfNull("operation");
            // Same acquire and release order as the overload above; expiry is handed to
            // AquireMutext unchanged.
            using (AquireMutext mutext = new AquireMutext("MutextLock", expiry))
            {
                bool gotLock = false;
                object syncObject = null;
                try
                {
                    System.Threading.Monitor.Enter(syncObject = value, ref gotLock);
                    try
                    {
                        operation.Invoke(value);
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        mutext.Release();
                    }
                }
                finally
                {
                    if (gotLock)
                    {
                        System.Threading.Monitor.Exit(syncObject);
                    }
                }
            }
        }
        /// <summary>Executes an operation using a named thread lock with the default expiry.</summary>
        /// <typeparam name="T">Target type.</typeparam>
        /// <param name="value">Object whose Monitor will also be locked.</param>
        /// <param name="operation">Operation executed while thread lock held.</param>
        public static void ThreadBlock<T>(this T value, Action<T> operation)
        {
            value.ThrowIfNull("value");
            operation.ThrowIfNull("operation");
            // Same ordering as MutextLock: the ThreadLocking object is created first, Release runs
            // in the inner finally before Monitor.Exit, and disposal comes last.
            using (ThreadLocking thread = new ThreadLocking("ThreadLock"))
            {
                bool gotLock = false;
                object syncObject = null;
                try
                {
                    System.Threading.Monitor.Enter(syncObject = value, ref gotLock);
                    try
                    {
                        operation.Invoke(value);
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        // Runs whether operation succeeds or throws.
                        thread.Release();
                    }
                }
                finally
                {
                    if (gotLock)
                    {
                        System.Threading.Monitor.Exit(syncObject);
                    }
                }
            }
        }
        /// <summary>Executes an operation using a named thread lock with custom expiry.</summary>
        /// <typeparam name="T">Target type.</typeparam>
        /// <param name="value">Object whose Monitor will also be locked.</param>
        /// <param name="expiry">Thread lock maximum time.</param>
        /// <param name="operation">Operation executed while thread lock held.</param>
        public static void ThreadBlock<T>(this T value, TimeSpan expiry, Action<T> operation)
        {
            value.ThrowIfNull("value");
            operation.ThrowIfNull("operation");
            // expiry is handed to ThreadLocking unchanged; everything else matches the overload
            // above.
            using (ThreadLocking thread = new ThreadLocking("ThreadLock", expiry))
            {
                bool gotLock = false;
                object syncObject = null;
                try
                {
                    System.Threading.Monitor.Enter(syncObject = value, ref gotLock);
                    try
                    {
                        operation.Invoke(value);
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        thread.Release();
                    }
                }
                finally
                {
                    if (gotLock)
                    {
                        System.Threading.Monitor.Exit(syncObject);
                    }
                }
            }
        }
    }
}

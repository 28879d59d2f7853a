using System;
using System.Collections.Generic;
using System.Threading;

namespace Groundwork.Core
{
    public class GenericUtility
    {
        /// <summary>
        /// Keeps each pending timer referenced until its callback runs, so an unreferenced
        /// System.Threading.Timer cannot be collected before it fires. The list is also the lock
        /// object.
        /// </summary>
        private static readonly List<Timer> pendingTimers = new List<Timer>();

        /// <summary>
        /// Executes the operations in the list of actions supplied, one after another.
        /// </summary>
        /// <param name="args">The actions.</param>
        public void ExecuteInSequence(params Action[] args)
        {
            if (null != args)
            {
                try
                {
                    for (var index = 0; index < args.Length; index++)
                    {
                        // An action that throws stops the rest, and the exception reaches the
                        // caller unchanged. Null args does nothing.
                        args[index].Invoke();
                    }
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Converts input value to the target defualt type.This perfoms well for value type conversions and simple conversions in objects overloading implicit conversions, for deep conversions we need to use reflection.
        /// </summary>
        /// <typeparam name="T">The target type for conversion.</typeparam>
        /// <param name="inputValue">The input value.</param>
        /// <param name="defaultValue">The default value incase the input value is null.</param>
        /// <returns>The conversion from input value to target type.</returns>
        public static T DefaultIfNull<T>(object inputValue, T defaultValue)
        {
            try
            {
                // Parsing follows the current thread culture. Any conversion failure surfaces as
                // InvalidOperationException.
                return inputValue != null ? (T)Convert.ChangeType(inputValue, typeof(T), System.Threading.Thread.CurrentThread.CurrentCulture) : defaultValue;
            }
            catch
            {
                throw new InvalidOperationException("Unable to perform default operation");
            }
        }

        /// <summary>
        /// Selects a value from the input parameters if it is not null.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="args">The arguments.</param>
        /// <returns>First non null value.</returns>
        public static T FirstNoneNull<T>(params object[] args) where T : IConvertible
        {
            if (null != args)
            {
                for (var index = 0; index < args.Length; index++)
                {
                    if (null != args[index])
                    {
                        return (T)Convert.ChangeType(args[index], typeof(T));
                    }
                }
            }

            return default(T);
        }
        /// <summary>
        /// Executes the provided operation under threading timer supplied in seconds.
        /// </summary>
        /// <param name="seconds">The seconds.</param>
        /// <param name="operation">The operation.</param>
        public static void DelayedExecute(int seconds, Action operation)
        {
            Timer timer = null;
            lock (pendingTimers)
            {
                // The timer is created inside the lock, so a callback due at once blocks until Add
                // below finishes and its Remove finds the entry. Negative seconds clamp to 0. A
                // value of 3 gives a 3000 ms due time, fired once.
                timer = new Timer(o => { lock (pendingTimers) pendingTimers.Remove(timer); operation(); }, null, Math.Max(0L, (long)TimeSpan.FromSeconds(seconds).TotalMilliseconds), Timeout.Infinite);
                pendingTimers.Add(timer);
            }
        }
    }
}

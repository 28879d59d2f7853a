/*
 * Xunit tests for the locking extensions, the generic and static helpers, program settings, the
 * observable dictionary, the singleton holder and the console writer. The locking tests hold a
 * lock on a second thread with a pair of ManualResetEvent objects, then try it from the test
 * thread with a short timeout, so the refusal is checked without a race. Their finally blocks
 * always release the holder, so a failed assertion cannot leave a thread blocked for later tests.
 */
using Groundwork.Core;
using Groundwork.Core.Threading;
using Groundwork.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;
using Settings = Groundwork.Utility.Configuration.Configuration;

namespace Groundwork.Tests
{
    public class LockingTests
    {
        [Fact]
        public void LockRunsTheOperation()
        {
            var list = new List<int>();
            list.Lock(v => v.Add(1));
            Assert.Equal(new[] { 1 }, list);
        }

        /// <summary>
        /// The second call can only succeed if the first released the lock; a lock still held would
        /// end the two-second wait in a TimeoutException.
        /// </summary>
        [Fact]
        public void MutextLockReleasesOnceWithAndWithoutExpiry()
        {
            var list = new List<int>();
            list.MutextLock(v => v.Add(1));
            list.MutextLock(TimeSpan.FromSeconds(2), v => v.Add(2));
            Assert.Equal(new[] { 1, 2 }, list);
        }

        [Fact]
        public void ThreadBlockStartsFree()
        {
            var list = new List<int>();
            var watch = Stopwatch.StartNew();
            list.ThreadBlock(v => v.Add(1));
            list.ThreadBlock(TimeSpan.FromSeconds(2), v => v.Add(2));
            Assert.Equal(new[] { 1, 2 }, list);
            // Ten seconds is a loose ceiling: both calls should enter at once, so the bound only
            // catches a first block that was never freed and had to be waited out.
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), watch.Elapsed.ToString());
        }

        [Fact]
        public void MutextLockRefusesWhileAnotherThreadHoldsIt()
        {
            using (var entered = new ManualResetEvent(false))
            using (var gate = new ManualResetEvent(false))
            {
                // The holder signals once it is inside the lock, then blocks on the gate so the
                // lock stays held.
                var holder = new Thread(() => new List<int>().MutextLock(v => { entered.Set(); gate.WaitOne(); }));
                holder.Start();
                // Waiting here makes sure the lock is taken before the test thread tries it;
                // otherwise the attempt below could win.
                entered.WaitOne();
                var ran = false;
                try
                {
                    // A different list is locked here, so the test expects the lock to be shared
                    // rather than tied to one instance.
                    Assert.Throws<TimeoutException>(() => new List<int>().MutextLock(TimeSpan.FromMilliseconds(100), v => ran = true));
                }
                finally
                {
                    // Opening the gate lets the holder finish, and Join waits for it, so the lock
                    // is free again even when the assertion failed.
                    gate.Set();
                    holder.Join();
                }
                Assert.False(ran);
            }
        }

        [Fact]
        public void ThreadBlockAdmitsOneHolderAfterReleaseAndDispose()
        {
            var first = new ThreadLocking("first");
            ThreadLocking second = null;
            // Constructing the second ThreadLocking on another thread is expected to wait until
            // the first is released.
            var waiter = new Thread(() => second = new ThreadLocking("second"));
            waiter.Start();
            first.Release();
            // Join returns only once the second holder has been admitted.
            waiter.Join();
            first.Dispose();
            var ran = false;
            // With the second holder still open, another entry times out, so disposing the first
            // did not free the block.
            Assert.Throws<TimeoutException>(() => new List<int>().ThreadBlock(TimeSpan.FromMilliseconds(100), v => ran = true));
            // Disposing the second holder leaves the block free for other tests.
            second.Dispose();
            Assert.False(ran);
        }
    }

    public class CoreTests
    {
        [Fact]
        public void GenericHelpers()
        {
            var order = new List<int>();
            new GenericUtility().ExecuteInSequence(() => order.Add(1), () => order.Add(2));
            Assert.Equal(new[] { 1, 2 }, order);

            // DefaultIfNull converts the text, falls back only on null, and throws
            // InvalidOperationException for text that cannot be converted.
            Assert.Equal(5, GenericUtility.DefaultIfNull<int>("5", 1));
            Assert.Equal(1, GenericUtility.DefaultIfNull<int>(null, 1));
            Assert.Throws<InvalidOperationException>(() => GenericUtility.DefaultIfNull<int>("x", 1));
            Assert.Equal(7, GenericUtility.FirstNoneNull<int>(null, "7", 8));
            // When every argument is null, FirstNoneNull gives default(int), 0, rather than
            // throwing.
            Assert.Equal(0, GenericUtility.FirstNoneNull<int>(null, null));

            using (var done = new ManualResetEvent(false))
            {
                GenericUtility.DelayedExecute(0, () => done.Set());
                // The wait is bounded, so a callback that never runs fails the test instead of
                // hanging it.
                Assert.True(done.WaitOne(TimeSpan.FromSeconds(10)));
            }
        }

        [Fact]
        public void SettingsFromTheProgramsConfig()
        {
            // These values come from the test program's configuration file; a missing key or
            // section gives the supplied default.
            Assert.Equal("hello", Settings.GetSetting("Greeting", "none"));
            Assert.Equal(5, Settings.GetSetting("Missing", 5));
            Assert.Equal(109, Settings.GetSetting("SomeSection", "MaxConnection", 100));
            Assert.Equal(100, Settings.GetSetting("SomeSection", "Missing", 100));
            Assert.Equal(100, Settings.GetSetting("NoSection", "MaxConnection", 100));
            // Empty names throw ArgumentNullException instead of falling back to the default.
            Assert.Throws<ArgumentNullException>(() => Settings.GetSetting("", 1));
            Assert.Throws<ArgumentNullException>(() => Settings.GetSetting("SomeSection", "", 1));
        }

        [Fact]
        public void ObservableDictionaryRaisesEvents()
        {
            var dictionary = new ObservableDictionary<string, int>();
            var actions = new List<NotifyCollectionChangedAction>();
            var counts = 0;
            dictionary.CollectionChanged += (s, e) => actions.Add(e.Action);
            dictionary.PropertyChanged += (s, e) => { if (e.PropertyName == "Count") counts++; };

            dictionary.Add("a", 1);
            dictionary.Add("a", 2);
            dictionary["a"] = 3;
            dictionary["b"] = 4;
            Assert.True(dictionary.Remove("b"));
            Assert.False(dictionary.Remove("b"));
            dictionary.Clear();

            // Seven calls raise five events: the two writes to the existing key "a" give one
            // Replace between them, and the failed second Remove raises nothing.
            Assert.Equal("Add,Replace,Add,Remove,Reset", string.Join(",", actions));
            // Count is reported only for the four calls that change it: adding "a", adding "b",
            // removing "b" and clearing.
            Assert.Equal(4, counts);
            Assert.Empty(dictionary);
        }

        [Fact]
        public void SingletonGivesOneInstance()
        {
            Assert.Same(Singleton<List<int>>.GetInstance, Singleton<List<int>>.GetInstance);
        }

        [Fact]
        public void ConsoleTextWritesThroughStandardOutput()
        {
            var original = Console.Out;
            try
            {
                using (var console = new ConsoleText())
                {
                    console.Write("ConsoleText line");
                }
                // ConsoleText is expected to replace Console.Out and leave it replaced after
                // disposal, so the original writer is restored in finally to keep later tests
                // writing to real output.
                Assert.NotSame(original, Console.Out);
            }
            finally
            {
                Console.SetOut(original);
            }
        }

        [Fact]
        public void EmbeddedDataPathsAndConversion()
        {
            Assert.StartsWith("lorem;ipsum", StaticUtility.GetEmbeddedData("LorumIpsum.txt", "Data"));
            // A resource that is not found gives an empty string, while an empty name throws.
            Assert.Equal(string.Empty, StaticUtility.GetEmbeddedData("Missing.txt", "Data"));
            Assert.Throws<ArgumentNullException>(() => StaticUtility.GetEmbeddedData("", "Data"));

            // A fresh GUID folder keeps parallel runs apart; BuildPath creates the missing "a" and
            // "b" levels and returns the path with a trailing separator.
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var path = Path.Combine(root, "a", "b");
            Assert.Equal(path + Path.DirectorySeparatorChar, StaticUtility.BuildPath(path));
            Assert.True(Directory.Exists(path));
            Directory.Delete(root, true);

            Assert.Equal(3, StaticUtility.ConvertTo<int>("3"));
            // ConvertTo turns null into default(int), 0.
            Assert.Equal(0, StaticUtility.ConvertTo<int>(null));
        }
    }
}

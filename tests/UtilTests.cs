/*
 * Unit checks of the helper classes: settings defaults and persistence, entry order of an ordered
 * lock, string splitting, byte reading, reporting of exceptions thrown in background or
 * synchronous work and during disposal, and log item formatting.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using USSIMOview.IO;
using USSIMOview.Properties;
using USSIMOview.Util;
using Xunit;

// The start test redirects the console and ThreadPooling's event is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace USSIMOview.Tests
{
    public class UtilTests
    {
        [Fact]
        public void SettingsHoldTheirDefaultsAndReadBackASavedValue()
        {
            var settings = new Settings();
            Assert.Equal(65535L, settings.raw_y_max);
            Assert.Equal(400f, settings.cal_x_min);
            Assert.True(settings.cal_y_auto);

            // The saved value must be seen by a new Settings instance; Reset in finally restores
            // the defaults, and the last assertion expects the default 255 again.
            settings.raw_x_max = 1023;
            settings.Save();
            try
            {
                Assert.Equal(1023L, new Settings().raw_x_max);
            }
            finally
            {
                settings.Reset();
            }
            Assert.Equal(255L, new Settings().raw_x_max);
        }

        [Fact]
        public void OrderedLockLetsThreadsInOneAtATimeInOrderOfArrival()
        {
            var orderedLock = new OrderedLock();
            var order = new List<int>();
            int inside = 0, mostInside = 0;
            // The test thread holds the lock first, so all four threads queue behind it.
            orderedLock.Enter();
            var threads = Enumerable.Range(1, 4).Select(i => new Thread(() =>
            {
                orderedLock.Enter();
                // mostInside keeps the highest count of threads inside at once; it must stay 1.
                mostInside = Math.Max(mostInside, Interlocked.Increment(ref inside));
                Thread.Sleep(10);
                lock (order) order.Add(i);
                Interlocked.Decrement(ref inside);
                orderedLock.Exit();
            })).ToList();
            foreach (var thread in threads)
            {
                thread.Start();
                // The 100 ms gap makes the threads arrive at Enter in order 1 to 4, and the lock
                // must admit them in that order.
                Thread.Sleep(100);
            }
            Assert.Empty(order);
            orderedLock.Exit();
            foreach (var thread in threads)
                Assert.True(thread.Join(5000));
            Assert.Equal(new[] { 1, 2, 3, 4 }, order);
            Assert.Equal(1, mostInside);
        }

        [Fact]
        public void StringSplitterGivesTrimmedPartsThenThrows()
        {
            // Trace: "a , b,,c," gives "a", "b", "" and "c" with spaces trimmed; the trailing
            // comma adds no fifth part, so TryReadNext then fails and ReadNext throws.
            var splitter = new StringSplitter("a , b,,c,", ',');
            Assert.Equal(new[] { "a", "b", "", "c" }, new[] { splitter.ReadNext(), splitter.ReadNext(), splitter.ReadNext(), splitter.ReadNext() });
            string part;
            Assert.False(splitter.TryReadNext(out part));
            Assert.Throws<InvalidOperationException>(() => splitter.ReadNext());
        }

        [Fact]
        public void ByteReaderReadsEachCharacterThenThrowsAtEndOfStream()
        {
            var reader = new ByteReader(new MemoryStream(Encoding.ASCII.GetBytes("ok")));
            Assert.Equal('o', reader.ReadChar());
            Assert.Equal('k', reader.ReadChar());
            Assert.Throws<EndOfStreamException>(() => reader.ReadChar());
        }

        [Fact]
        public void WorkOffTheCallersThreadReportsItsExceptionsInsteadOfThrowing()
        {
            var caught = new BlockingCollection<Exception>();
            Action<Exception> handler = caught.Add;
            ThreadPooling.UnhandledThreadPoolException += handler;
            try
            {
                var queued = new Exception("queued");
                // An exception thrown in queued work must reach UnhandledThreadPoolException
                // instead of ending the process.
                ThreadPooling.QueueUserWorkItem(() => { throw queued; });
                Exception exc;
                Assert.True(caught.TryTake(out exc, 5000));
                Assert.Same(queued, exc);

                var wrapped = new Exception("wrapped");
                ThreadPooling.ExecuteSynchronously(() => { throw wrapped; });
                // Take has no timeout, so the report must already have been made when
                // ExecuteSynchronously returned.
                Assert.Same(wrapped, caught.Take());
            }
            finally
            {
                // The event is static, so the handler is removed even when an assertion fails.
                ThreadPooling.UnhandledThreadPoolException -= handler;
            }

            // Passes only if SafelyCall does not let the exception out.
            Statics.SafelyCall(() => { throw new Exception("dropped"); });
            // Disposing the writer flushes into a stream that can't grow, which throws.
            var failing = new StreamWriter(new MemoryStream(new byte[0]));
            failing.Write("x");
            var after = new MemoryStream();
            // The null is skipped and the throw from disposing failing must not stop after from
            // being disposed, which leaves after unreadable.
            Statics.SafelyDispose(null, failing, after);
            Assert.False(after.CanRead);
        }

        [Fact]
        public void LogItemPrependsParentsAndLinesUpItsColumns()
        {
            var item = new LogItem { Timestamp = new DateTime(2026, 1, 2, 3, 4, 5, 678), Category = "Cat", Message = "text" };
            item.AddParent("Port");
            item.AddParent("Stream");
            // Each added parent goes in front, so "Port" then "Stream" gives "Stream.Port".
            Assert.Equal("Stream.Port", item.SourcePath);
            // The source path is padded to 35 characters, then the quoted category and the message
            // follow.
            Assert.Equal("03:04:05.678 " + "Stream.Port".PadRight(35) + " \"Cat\" text", item.ToString());
        }
    }
}

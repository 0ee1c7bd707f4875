/*
 * Runs the communication links end to end against real peers: a pseudo-terminal pair made by socat
 * for the serial stream, and loopback TCP listeners for the TCP stream, the line transport and the
 * program's entry point. Each test plays the device side itself, writing raw ASCII with Send and
 * reading what the link sent with ReadLine. Lines raised by the transport collect in a
 * BlockingCollection and are taken with Take, so a missing line fails after five seconds instead
 * of hanging. Logging is checked by subscribing a collection to Logging and matching on category,
 * error flag, exception and source.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using USSIMOview.IO;
using USSIMOview.Util;
using Xunit;

namespace USSIMOview.Tests
{
    /// <summary>
    /// The serial tests need socat, and the command run through stubs/serial-line.sh.
    /// </summary>
    public class LinkTests
    {
        [Fact]
        public void SerialLinkFlushesStaleBytesThenCarriesLinesThroughPausesUntilClosed()
        {
            // A fresh random directory per run gives the two pty links their own names, and the
            // finally block deletes it with its contents.
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // socat joins two raw pseudo-terminals with echo off, linked as port and peer in dir,
            // so bytes written on one side are read on the other with CR and LF unchanged.
            var socat = Process.Start("socat", string.Format("PTY,link={0}/port,raw,echo=0 PTY,link={0}/peer,raw,echo=0", dir));
            try
            {
                // socat creates the links in the background, so this polls every 50 ms for at most
                // 100 tries; if peer never appears, opening it below throws.
                for (int i = 0; i < 100 && !File.Exists(dir + "/peer"); i++)
                    Thread.Sleep(50);
                // A buffer size of 1 sends each write straight to the pty instead of holding it in
                // the FileStream.
                using (var peer = new FileStream(dir + "/peer", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
                {
                    // These bytes are sent before the port is opened; if they reached the
                    // transport, the first Take would return "stale" and the check for "first"
                    // would fail.
                    Send(peer, "stale\r\n");
                    Thread.Sleep(200);
                    var stream = new SerialStream(dir + "/port");
                    stream.Open();
                    var transport = new UssimoTransport(stream);
                    var lines = new BlockingCollection<string>();
                    var closed = 0;
                    // The handlers may run on another thread, so they hand over through
                    // BlockingCollection and Interlocked for the test thread to wait on.
                    transport.LineArrived += (time, line) => lines.Add(line);
                    transport.Closed += exc => Interlocked.Increment(ref closed);
                    transport.Start();

                    transport.WriteLine("STATUS");
                    Assert.Equal("STATUS\r\n", ReadLine(peer));
                    Send(peer, "first\r\n");
                    Assert.Equal("first", Take(lines));
                    // A 400 ms silence must neither close the link nor stop reading: the next line
                    // still arrives and closed stays 0.
                    Thread.Sleep(400);
                    Send(peer, "after a pause\r\n");
                    Assert.Equal("after a pause", Take(lines));
                    Assert.Equal(0, closed);

                    // Dispose must raise Closed exactly once and leave no line behind.
                    transport.Dispose();
                    Assert.Equal(1, closed);
                    Assert.Empty(lines);
                }
            }
            finally
            {
                socat.Kill();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SerialPortThatCannotOpenIsLoggedAndThrown()
        {
            var stream = new SerialStream("/dev/no-such-port");
            var items = new List<LogItem>();
            stream.Logging += items.Add;
            // Find returns null if nothing was logged under PortOpenFailure, and the next line
            // then fails the test; the logged item must hold the very exception that Open threw.
            var thrown = Assert.ThrowsAny<Exception>(() => stream.Open());
            var failure = items.Find(item => item.Category == "PortOpenFailure");
            Assert.True(failure.Error);
            Assert.Same(thrown, failure.Exception);
        }

        [Fact]
        public void TcpLinkConnectsReadsWritesClosesAndLogsAFailedConnect()
        {
            // Port 0 lets the system pick a free port, read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var stream = new TcpStream("127.0.0.1", port);
            var items = new List<LogItem>();
            stream.Logging += items.Add;
            stream.Open();
            using (var peer = new NetworkStream(listener.AcceptSocket(), true))
            {
                Send(stream, "ping\n");
                Assert.Equal("ping\n", ReadLine(peer));
                Send(peer, "pong\n");
                Assert.Equal("pong\n", ReadLine(stream));
                stream.Close();
                // A read of 0 bytes means the peer saw an orderly close.
                Assert.Equal(0, peer.Read(new byte[1], 0, 1));
            }
            // With the listener stopped nothing accepts on port, so the second connect is refused.
            listener.Stop();
            Assert.Contains(items, item => item.Category == "Closed" && item.Source == stream);

            var refused = new TcpStream("127.0.0.1", port);
            refused.Logging += items.Add;
            var thrown = Assert.Throws<SocketException>(() => refused.Open());
            var failure = items.Find(item => item.Category == "TcpConnectFailure");
            Assert.True(failure.Error);
            Assert.Same(thrown, failure.Exception);

            // A host whose address is IPv6 connects too.
            var listener6 = new TcpListener(IPAddress.IPv6Loopback, 0);
            listener6.Start();
            var ipv6 = new TcpStream("::1", ((IPEndPoint)listener6.LocalEndpoint).Port);
            ipv6.Open();
            listener6.AcceptSocket().Close();
            ipv6.Close();
            listener6.Stop();
        }

        [Fact]
        public void TransportSplitsLinesKeepsBracesSendsCrLfAndClosesOnce()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var stream = new TcpStream("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            stream.Open();
            var peer = new NetworkStream(listener.AcceptSocket(), true);
            listener.Stop();
            var transport = new UssimoTransport(stream);
            var lines = new BlockingCollection<string>();
            var logged = new BlockingCollection<LogItem>();
            var closed = new BlockingCollection<Exception>();
            // Taken before Start, so every line's timestamp must fall between it and the moment
            // its handler runs.
            var before = DateTime.Now;
            transport.LineArrived += (time, line) => { Assert.InRange(time, before, DateTime.Now); lines.Add(line); };
            transport.Logging += logged.Add;
            transport.Closed += closed.Add;
            transport.Start();

            // The braces must go out unchanged, not read as a format item.
            transport.WriteLine("SET {0}");
            Assert.Equal("SET {0}\r\n", ReadLine(peer));
            // Lines written in quick succession arrive whole and in order.
            var data = new string('0', 4000);
            // 100 lines of about 4000 bytes each, written back to back; reading each back whole
            // and in order shows the writes are neither cut nor interleaved.
            for (int i = 0; i < 100; i++)
                transport.WriteLine(i + data);
            peer.ReadTimeout = 5000;
            var reader = new StreamReader(peer);
            for (int i = 0; i < 100; i++)
                Assert.Equal(i + data, reader.ReadLine());
            // Trace: "a\r" and "\n" join into CRLF ending "a"; the lone "\n" ends an empty line
            // that is not raised, since the next Take gets "b{0}"; "b{" and "0}\r\n" join;
            // "partial" has no line end and is never raised.
            foreach (var part in new[] { "a\r", "\n\nb{", "0}\r\n", "partial" })
            {
                Send(peer, part);
                // The pauses make the parts likely to arrive in separate reads, so the joining is
                // done by the transport.
                Thread.Sleep(50);
            }
            Assert.Equal("a", Take(lines));
            Assert.Equal("b{0}", Take(lines));
            // Closing the peer ends the stream: Closed must come within five seconds with a null
            // exception.
            peer.Close();
            Exception exc;
            Assert.True(closed.TryTake(out exc, 5000));
            Assert.Null(exc);
            // Disposing after the link has already closed must not raise Closed again, and
            // "partial" is still not delivered.
            transport.Dispose();
            Assert.Empty(lines);
            Assert.Empty(closed);
            Assert.Contains(logged, item => item.Category == "LineArrived" && item.Message == "b{0}" && item.Fine && item.Source == transport);
        }

        [Fact]
        public void StartPrintsTheReplyToStatusAndClosesOnEnter()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var output = new StringWriter();
            // Console writes lock this writer, so the test reads the output under the same lock.
            var screen = TextWriter.Synchronized(output);
            // Reads under the same lock as the synchronized writer, so a console write in progress
            // on Main's thread is not read half done.
            Func<string> printed = () => { lock (screen) return output.ToString(); };
            var enter = new Keyboard();
            var stdout = Console.Out;
            var stdin = Console.In;
            Console.SetOut(screen);
            Console.SetIn(enter);
            try
            {
                // Main gets host and port as arguments and runs on its own thread, because it
                // blocks until Enter.
                var main = new Thread(() => Test.Main(new[] { "127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port.ToString() }));
                main.Start();
                using (var peer = new NetworkStream(listener.AcceptSocket(), true))
                {
                    Assert.Equal("STATUS\r\n", ReadLine(peer));
                    Send(peer, "ECHO STATUS\r\n");
                    for (int i = 0; i < 100 && !printed().Contains(" ECHO STATUS"); i++)
                        Thread.Sleep(50);
                    enter.Pressed.Set();
                    // After Enter, Main must return within five seconds and the peer must then see
                    // the connection closed.
                    Assert.True(main.Join(5000));
                    Assert.Equal(0, peer.Read(new byte[1], 0, 1));
                }
            }
            finally
            {
                // The console is restored even when an assertion fails, so later tests write to
                // the real console.
                Console.SetOut(stdout);
                Console.SetIn(stdin);
                listener.Stop();
            }
            Assert.Matches(@"\d\d:\d\d:\d\d\.\d{3} ECHO STATUS", printed());
            Assert.Matches("TcpStream +\"Connected\"", printed());
            Assert.Matches("TcpStream +\"Closed\"", printed());
        }

        /// <summary>
        /// ReadLine blocks until Pressed is set and then returns an empty line, as pressing Enter
        /// would; no other read is overridden.
        /// </summary>
        class Keyboard : TextReader
        {
            public ManualResetEvent Pressed = new ManualResetEvent(false);

            public override string ReadLine()
            {
                Pressed.WaitOne();
                return "";
            }
        }

        static void Send(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
            // Flush pushes out anything the stream buffers.
            stream.Flush();
        }

        /// <summary>
        /// Reads up to and including LF, failing after five seconds.
        /// </summary>
        static string ReadLine(Stream stream)
        {
            // The read runs on a task so a peer that never answers fails the test after five
            // seconds instead of blocking it.
            var read = Task.Run(() =>
            {
                var line = new StringBuilder();
                var one = new byte[1];
                // One byte at a time, so no byte after the LF is taken from the stream; a later
                // StreamReader or ReadLine still sees it. A read of 0 bytes ends the loop and
                // returns what came so far.
                while (!line.ToString().EndsWith("\n") && stream.Read(one, 0, 1) == 1)
                    line.Append((char)one[0]);
                return line.ToString();
            });
            Assert.True(read.Wait(5000));
            return read.Result;
        }

        static string Take(BlockingCollection<string> lines)
        {
            string line;
            Assert.True(lines.TryTake(out line, 5000));
            return line;
        }
    }
}

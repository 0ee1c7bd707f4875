/*
 * Turns a stream into timestamped text lines and sends lines back. Start queues a read on the
 * thread pool. Each read splits its bytes into lines on CR or LF and raises LineArrived for every
 * non-empty line, then queues the next read, so one read is pending at a time. WriteLine encodes
 * each line as UTF-8 with CRLF and writes it from a pool job. End of stream, a read error or a
 * write error disposes the stream once and raises Closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using USSIMOview.Util;
using System.Text;

namespace USSIMOview.IO
{

    public class UssimoTransport : IDisposable
    {
        /// <summary>
        /// Subscriptions go to the internal logger, so handlers receive the entries this transport
        /// logs.
        /// </summary>
        public event LogHandler Logging
        {
            add { logger.Logging += value; }
            remove { logger.Logging -= value; }
        }
        protected Logger logger = new Logger();
        /// <summary>
        /// Set once by DoDispose under locker; DoRead checks it so no read is queued after closing.
        /// </summary>
        bool disposed;
        Stream stream;
        object locker = new object();

        public UssimoTransport( Stream stream )
        {
            logger.Source = this;
            this.stream = stream;
        }

        public event Action<DateTime, string> LineArrived;
        public event Action<Exception> Closed;

        /// <summary>
        /// Each finished read queues the next, so one call keeps reading until the transport
        /// closes.
        /// </summary>
        public void Start()
        {
            logger.Log( "Start" );
            DoRead();
        }

        byte[] buffer = new byte[65536];
        void DoRead()
        {
            // The lock covers only the disposed check and the queuing; the blocking Read runs
            // later on a pool thread outside it.
            lock ( locker )
            {
                if ( disposed )
                {
                    return;
                }

                Action readAction = () =>
                {
                    try
                    {
                        var bytesRead = stream.Read( buffer, 0, buffer.Length );
                        // At end of stream DoDispose sets disposed. ProcessBuffer then gets zero
                        // or less, so its loop does nothing and its DoRead returns at once.
                        if ( bytesRead <= 0 )
                            DoDispose( null );
                        ProcessBuffer( bytesRead );
                    }
                    catch ( Exception exc )
                    {
                        DoDispose( exc );
                    }
                };

                ThreadPooling.QueueUserWorkItem( readAction );
            }
        }

        /// <summary>
        /// Keeps a partial line between reads, so a line split across two reads is joined.
        /// </summary>
        StringBuilder sb = new StringBuilder();
        void ProcessBuffer( int bytesRead )
        {
            lock ( locker )
            {
                // For example, bytes "AB\r\nC" raise "AB" once. The LF after CR finds sb empty and
                // raises nothing, and "C" waits in sb for a later terminator.
                for ( var i = 0; i < bytesRead; i++ )
                {
                    var c = (char) buffer[i];

                    if ( c == '\r' || c == '\n' )
                    {
                        if ( sb.Length > 0 )
                        {
                            var msg = sb.ToString();
                            logger.LogFine( "LineArrived", msg );
                            if ( LineArrived != null )
                            {
                                // Handlers run on this read thread while locker is held, and the
                                // next read is queued only after they return. Their exceptions go
                                // to ThreadPooling's handler rather than ending the read loop.
                                ThreadPooling.ExecuteSynchronously( () => LineArrived( DateTime.Now, msg ) );
                            }
                            sb.Length = 0;
                        }
                    }
                    else
                    {
                        sb.Append( c );
                    }
                }
            }
            // Called after the lock is released; it queues the next read.
            DoRead();
        }

        Queue<string> lineQueue = new Queue<string>();
        object writeLocker = new object();
        /// <summary>
        /// Each call queues its own pool job, and pool jobs may run in any order or at the same
        /// time, so each job dequeues and writes under one lock, and strings are written whole and
        /// in order.
        /// </summary>
        public void WriteLine( String nextLine )
        {
            lock ( lineQueue )
            {
                lineQueue.Enqueue( nextLine );
            }
            ThreadPooling.QueueUserWorkItem( () =>
            {
                lock ( writeLocker )
                {
                    string line;
                    lock ( lineQueue ) { line = lineQueue.Dequeue(); }
                    logger.LogFine( "SendingLine", line );
                    // CRLF is appended before UTF-8 encoding, so each call sends one complete
                    // terminated line.
                    var send = Encoding.UTF8.GetBytes( line + "\r\n" );
                    try
                    {
                        stream.Write( send, 0, send.Length );
                    }
                    catch ( Exception exc )
                    {
                        // A failed write closes the transport the same way a failed read does.
                        DoDispose( exc );
                    }
                }
            } );
        }

        /// <summary>
        /// Runs at most once. It disposes the stream and raises Closed under locker, with null for
        /// end of stream or Dispose and with the exception for a failure.
        /// </summary>
        void DoDispose( Exception exc )
        {
            lock ( locker )
            {
                if ( disposed )
                    return;
                disposed = true;
                stream.Dispose();
                if ( Closed != null )
                    Closed( exc );
            }
        }

        public void Dispose()
        {
            DoDispose( null );
        }
    }
}

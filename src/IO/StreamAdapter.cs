using System;
using System.IO;

using Trace = System.Diagnostics.Trace;
using Debug = System.Diagnostics.Debug;
using USSIMOview.Util;

namespace USSIMOview.IO {
    // NOTE: This class is intentionally made non-virtual because there is no reason for methods to be 
    //       virtual and the client using the actual type to be able to call the methods without creating
    //       new delegates, etc. Since the class can be used to define custom implementations anyway,
    //       the compiler should be able to skip the unnecessary virtual method calls - making this 
    //       specific type more performant.

    public class StreamAdapter : Stream {

        private bool closed;

        public event LogHandler Logging {
            add { this.logger.Logging += value; }
            remove { this.logger.Logging -= value; }
        }
        protected Logger logger = new Logger();

        public StreamAdapter() {
            this.logger.Source = this;
        }

        object locker = new object();

        #region FX_OpenClose
        private Action open;
        private Action close;

        public Action OnOpen { get { return this.open; } set { this.open = value; } }
        /// <summary>
        /// Open calls the delegate directly, so OnOpen must be set before Open is called.
        /// </summary>
        public void Open() { this.open(); }

        #endregion

        #region FX_ReadWrite
        private Func<byte[], int, int, int> read;
        private Action<byte[], int, int> write;

        public Func<byte[], int, int, int> OnRead { get { return this.read; } set { this.read = value; } }
        public override int Read(byte[] buffer, int offset, int count)
        {
            try {
                return this.read(buffer, offset, count);
            } catch (Exception ex) {
                // Once the stream is closed, errors from reads in progress are not reported,
                // because a read failing during shutdown is expected.
                lock (locker) {
                    if (!this.closed) {
                        ThreadPooling.HandleExceptionOnBehalf(ex);
                        throw;
                    }
                }
                // A read failing after close returns 0, which callers of Stream read as end of
                // stream; one failing while open is thrown, so the caller sees the failure.
                return 0;
            }
        }

        public Action<byte[], int, int> OnWrite { get { return this.write; } set { this.write = value; } }
        public override void Write(byte[] buffer, int offset, int count) {
            try {
                this.write(buffer, offset, count);
            } catch (Exception ex) {
                // Like Read: a write failing while open is reported and thrown, so the caller
                // sees the failure; one failing after close is dropped.
                lock (locker) {
                    if (!this.closed) {
                        ThreadPooling.HandleExceptionOnBehalf(ex);
                        throw;
                    }
                }
            }
        }
        #endregion

        #region Not_Implmented
        public override bool CanRead { get { return true;} }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }

        private Action flush;
        public Action OnFlush { get { return this.flush; } set { this.flush = value; } }
        /// <summary>
        /// Flush does nothing when no handler is set.
        /// </summary>
        public override void Flush() { if (flush != null) this.flush(); }
        /// <summary>
        /// Length always reports 0, because a serial stream has no known length.
        /// </summary>
        public override long Length { get { return 0; } }

        public override long Position {
            get {
                throw new InvalidOperationException("Get_Position not supported.");
            }
            set {
                throw new InvalidOperationException("Set_Position not supported.");
            }
        }
        public override long Seek(long offset, SeekOrigin origin) {
            throw new InvalidOperationException("Seek not supported.");
        }
        public override void SetLength(long value) {
            throw new InvalidOperationException("SetLength not supported.");
        }
        #endregion

        public Action<int> OnReadTimeoutSet { get; set; }
        /// <summary>
        /// Only a setter is overridden; reading the timeout falls back to the base Stream getter.
        /// </summary>
        public override int ReadTimeout {
            set {
                var handler = this.OnReadTimeoutSet;
                if (handler != null) handler(value);
            }
        }

        public Action OnClose {
            get { return this.close; }
            set {
                this.close = value;
            }
        }
        public override void Close() {
            base.Close();
            // The closed flag is set before the close handler runs, so that read and write
            // failures caused by the close are not reported.
            lock (locker)
                this.closed = true;
            // Errors thrown by the close handler are routed through SafelyCall, so that Close
            // itself completes.
            Statics.SafelyCall(() => { this.close(); });
            this.logger.Log("Closed");
        }
    }

}

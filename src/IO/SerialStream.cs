using System;
using System.Linq;
using System.IO;
using System.IO.Ports;
using USSIMOview.Util;
namespace USSIMOview.IO
{
    public class SerialStream : StreamAdapter
    {
        public static readonly int DefaultBaudRate = 115200;
        public static readonly Parity DefaultParity = Parity.None;
        public static readonly int DefaultDataBits = 8;
        public static readonly StopBits DefaultStopBits = StopBits.One;
        public static readonly Handshake DefaultHandshake = Handshake.None;

        /// <summary>
        /// The bytes 0x0D 0x0A are CR LF.
        /// </summary>
        private static readonly byte[] CrLn = { 0x0D, 0x0A };

        private string location;
        public string Location { get { return location; } }

        private Win32SerialPort serialPort;

        public SerialStream(string location)
        {

            this.logger.Source = this;
            this.location = location;

            // Tell the stream adapter what to do when a Open/Read/Write/Close events are handled.
            OnOpen = () => DoOpen();
            // Closing a stream that was never opened calls Close on a null port.
            OnClose = () => serialPort.Close();

            OnRead = (buffer, pos, len) => DoRead(buffer, pos, len);
            OnWrite = (buffer, pos, len) => DoWrite(buffer, pos, len);
           
            OnFlush = null;

            // The timeout is forwarded to the port, so it must be set only after Open has created
            // the port.
            OnReadTimeoutSet = value => serialPort.SetReadTimeout(value);
        }

        private void DoOpen()
        {
            try
            {

            logger.Log("OpeningPort", "PortName:\"{0}\"", location);
            serialPort = new Win32SerialPort(this.location);
            serialPort.Logging += new LogHandler(SerialPort_Logging);
            serialPort.Open();
            logger.Log("FlushingBuffers");

            // Flushing the buffors
            long totalFlushed = 0;
            // Draining stale bytes takes up to four rounds of about 100 ms, and a round ends early
            // once a read returns nothing.
            for (int i=0; i<4; i++) {
                try {
                    int beginTick = Environment.TickCount;
                    while (Environment.TickCount - beginTick < 100) {
                        serialPort.BlockUntilBytesAvailable(50);
                        byte[] dummyBuffer = new byte[16];
                        uint count;
                        serialPort.Read(dummyBuffer, (uint)dummyBuffer.Length, out count);
                        if (count == 0) break;
                        totalFlushed += count;
                    }
                }
                catch (Exception) { }
            }
            logger.Log("BuffersFlushed", "BytesFlushed={0}", totalFlushed);

                logger.Log("PortOpened");

            }
            catch (Exception ex)
            {
                logger.LogError("PortOpenFailure", ex);
                // The port is closed before rethrowing, so that a failed open does not leave it
                // held.
                if (serialPort != null) serialPort.Close();
                throw;
            }
        }

        void SerialPort_Logging(LogItem logItem)
        {
            logItem.AddParent("Win32SerialPort");
            logger.Log(logItem);
        }

        private void DoWrite(byte[] buffer, int pos, int len)
        {
            // Create a new array for the data to be sent. If we use write(byte[], int, int) on the SerialPort,
            // it will _copy_ the data to another buffer inside that method.
            byte[] sendBuffer = new byte[len];
            Array.Copy(buffer, pos, sendBuffer, 0, len);
            bool success = serialPort.Write(sendBuffer, (uint)len);
            logger.LogFine("WriteComplete", "success={0}, buffer.length={1}, pos={2}, len={3}", success, buffer.Length, pos, len);
            if (!success) throw new IOException("Write operation failed.");
        }

        private int DoRead(byte[] buffer, int pos, int len)
        {
            // This waits in 50 ms steps until at least one byte has come, since a zero-byte read
            // means end of stream, and then reads only what is available, so it can return fewer
            // bytes than len. A closed port throws, which ends the wait.
            int available = serialPort.BlockUntilBytesAvailable(50);
            while (available == 0)
                available = serialPort.BlockUntilBytesAvailable(50);
            int toRead = Math.Min(available, len);
            byte[] recvBuffer = new byte[toRead]; // default-initialized to \0
            uint bytesRead;

            bool success = serialPort.Read(recvBuffer, (uint)toRead, out bytesRead);
            logger.LogFine("ReadComplete", "success={0}, buffer.length={1}, toRead={2}, bytesRead={3}", success, buffer.Length, toRead, bytesRead);
            if (!success) throw new IOException("Read operation failed.");
            // The copy is limited to bytesRead, since the port may deliver fewer bytes than
            // requested.
            Array.Copy(recvBuffer, 0, buffer, pos, bytesRead);
            return (int)bytesRead;
        }


    }

}

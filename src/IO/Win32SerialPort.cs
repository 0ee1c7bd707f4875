using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using USSIMOview.Util;

namespace USSIMOview.IO
{
    /// <summary>
    /// The port under SerialStream, over the framework's SerialPort with SerialStream's default line
    /// settings. A read does not wait until SetReadTimeout is called.
    /// </summary>
    public class Win32SerialPort
    {
        public event LogHandler Logging
        {
            add { logger.Logging += value; }
            remove { logger.Logging -= value; }
        }
        protected Logger logger = new Logger();

        private SerialPort port;

        public Win32SerialPort(string portName)
        {
            logger.Source = this;
            port = new SerialPort(portName, SerialStream.DefaultBaudRate, SerialStream.DefaultParity,
                SerialStream.DefaultDataBits, SerialStream.DefaultStopBits);
            port.Handshake = SerialStream.DefaultHandshake;
            port.ReadTimeout = 0;
        }

        public void Open()
        {
            port.Open();
            logger.Log("Opened", "PortName:\"{0}\", BaudRate={1}", port.PortName, port.BaudRate);
        }

        public void Close()
        {
            port.Close();
            logger.Log("Closed");
        }

        /// <summary>
        /// Waits up to ms for input and returns the count available, 0 when none came; a closed port
        /// throws.
        /// </summary>
        public int BlockUntilBytesAvailable(int ms)
        {
            int beginTick = Environment.TickCount;
            while (port.BytesToRead == 0 && Environment.TickCount - beginTick < ms)
                Thread.Sleep(1);
            return port.BytesToRead;
        }

        /// <summary>
        /// A read that times out is a success with no bytes.
        /// </summary>
        public bool Read(byte[] buffer, uint count, out uint bytesRead)
        {
            bytesRead = 0;
            try
            {
                bytesRead = (uint)port.Read(buffer, 0, (int)count);
            }
            catch (TimeoutException) { }
            catch (IOException ex)
            {
                logger.LogError("ReadFailure", ex);
                return false;
            }
            return true;
        }

        public bool Write(byte[] buffer, uint count)
        {
            try
            {
                port.Write(buffer, 0, (int)count);
            }
            catch (IOException ex)
            {
                logger.LogError("WriteFailure", ex);
                return false;
            }
            return true;
        }

        public void SetReadTimeout(int ms)
        {
            port.ReadTimeout = ms;
        }
    }
}

using System;
using System.IO.Ports;
using USSIMOview.IO;
using USSIMOview.Util;

namespace USSIMOview {
    class Test {

        /// <summary>
        /// No argument opens serial port COM4, one opens the serial port it names, and two open a
        /// TCP link to that host and port. Runs until Enter is pressed.
        /// </summary>
        public static void Main(string[] args) {

            Action<Exception> printException = exc => Console.WriteLine("{0:HH:mm:ss.fff} {1}", DateTime.Now, exc);
            ThreadPooling.UnhandledThreadPoolException += printException;

            // The port is opened before ReadTimeout is set, because the timeout handler calls into
            // the port created by Open.
            StreamAdapter stream = args.Length == 2 ? (StreamAdapter)new TcpStream(args[0], int.Parse(args[1]))
                : new SerialStream(args.Length == 1 ? args[0] : "COM4");
            stream.Logging += logItem => PrintLog(stream.GetType().Name, logItem);
            stream.Open();
            stream.ReadTimeout = 5000;

            UssimoTransport transport = new UssimoTransport(stream);
            transport.Logging += logItem => PrintLog("UssimoTransport", logItem);
            transport.LineArrived += new Action<DateTime, string>(transport_LineArrived);
            // The LineArrived handler is attached before Start so that the first lines received
            // are not missed.
            transport.Start();
            transport.WriteLine("STATUS");

            Console.ReadLine();
            transport.Dispose();
            // A read still ending on the pool is aborted when the process exits; that is no fault.
            ThreadPooling.UnhandledThreadPoolException -= printException;
        }

        static void transport_LineArrived(DateTime timestamp, string data) {
            Console.WriteLine("{0:HH:mm:ss.fff} {1}", timestamp, data);
        }

        static void PrintLog(string part, LogItem logItem) {
            logItem.AddParent(part);
            Console.WriteLine(logItem);
        }

    }
}

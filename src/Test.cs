using System;
using System.IO.Ports;
using USSIMOview.IO;

namespace USSIMOview {
    class Test {

        public static void main() {

            // The port is opened before ReadTimeout is set, because the timeout handler calls into
            // the port created by Open.
            SerialStream stream = new SerialStream("COM4");
            stream.Open();
            stream.ReadTimeout = 5000;

            UssimoTransport transport = new UssimoTransport(stream);
            transport.LineArrived += new Action<DateTime, string>(transport_LineArrived);
            // The LineArrived handler is attached before Start so that the first lines received
            // are not missed.
            transport.Start();
            transport.WriteLine("STATUS");

        }

        static void transport_LineArrived(DateTime timestamp, string data) {
        }

    }
}

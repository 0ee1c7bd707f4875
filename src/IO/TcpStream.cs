/*
 * Fills the StreamAdapter hooks with TCP socket calls. OnOpen resolves the host and connects.
 * OnRead and OnWrite pass straight through to the socket's Receive and Send. OnClose closes the
 * socket, and OnFlush is left null. Connecting tries only the first address that DNS returns. Any
 * failure is logged, the socket is disposed, and the exception is rethrown.
 */
using System;
using System.Net;
using System.Net.Sockets;
using USSIMOview.Util;

namespace USSIMOview.IO
{
    class TcpStream : StreamAdapter
    {
        string host;
        int port;

        Socket socket;

        public TcpStream( string host, int port )
            : base()
        {
            this.port = port;
            this.host = host;
            OnOpen = () =>
            {
                ResolveAndConnect();
            };
            OnClose = () =>
            {
                // The socket is created only in ResolveAndConnect, so this relies on OnOpen having
                // run first.
                socket.Close();
            };
            OnRead = ( buffer, pos, len ) =>
            {
                        // Receive may return fewer than len bytes, and returns zero once the peer
                        // has closed the connection.
                        return socket.Receive( buffer, pos, len, SocketFlags.None );
            };
            OnWrite = ( buffer, pos, len ) =>
            {
                socket.Send( buffer, pos, len, SocketFlags.None );
            };
            OnFlush = null;
        }

        void ResolveAndConnect()
        {
            try
            {
                var possibleAddresses = Dns.GetHostAddresses( host );

                // A null or empty lookup result becomes an IOException, so the catch below logs
                // and rethrows it like any other failure.
                if ( Statics.IsNullOrEmpty( possibleAddresses ) )
                {
                    throw new System.IO.IOException( "Could not resolve host - '" + host + "'" );
                }

                // The first resolved address sets the family, so the socket is either IPv4 or IPv6
                // to match it.
                socket = new Socket( possibleAddresses[0].AddressFamily, SocketType.Stream, ProtocolType.Tcp );
                // Binds to any local address of the same family, on a port the system picks, before
                // connecting.
                socket.Bind( new IPEndPoint( socket.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0 ) );
                logger.Log( "Connecting", "Address:\"{0}\"", possibleAddresses[0] );
                socket.Connect( new IPEndPoint( possibleAddresses[0], port ) );
                logger.Log( "Connected" );
            }
            catch ( Exception exc )
            {
                logger.LogError( "TcpConnectFailure", exc );
                // SafelyDispose skips a null socket, so a DNS failure before the socket exists
                // still reaches the rethrow.
                Statics.SafelyDispose( socket );
                throw;
            }
        }

    }
}

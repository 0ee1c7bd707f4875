/*
 * Names the four states a connection passes through.
 */
namespace USSIMOview
{
    public enum ConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
    }
}

/*
 * Declares the callback signature that receives each logged LogItem.
 */
namespace USSIMOview.Util
{
    public delegate void LogHandler( LogItem logItem );
}

using System;
using System.Threading;

namespace USSIMOview.Util
{
    /// <summary>
    /// Routes exceptions thrown by queued or wrapped actions to one static event instead of letting
    /// them escape a pool thread and end the process.
    /// </summary>
    public class ThreadPooling
    {
        public static event Action<Exception> UnhandledThreadPoolException;

        // External code should call this handler rather
        // than the event itself. That way we can
        // plug in our own handling if we need to.
        public static void HandleExceptionOnBehalf( Exception exc )
        {
            // With no subscriber the exception is silently dropped.
            var handler = UnhandledThreadPoolException;
            if ( handler != null )
                handler( exc );
        }

        /// <summary>
        /// Runs on the caller's thread; an exception goes to the event, not to the caller.
        /// </summary>
        public static void ExecuteSynchronously( Action a )
        {
            try
            {
                a();
            }
            catch ( Exception exc )
            {
                HandleExceptionOnBehalf( exc );
            }
        }

        /// <summary>
        /// The catch sits inside the pool callback, so a failing action never reaches the runtime's
        /// unhandled-exception path.
        /// </summary>
        public static void QueueUserWorkItem( Action a )
        {
            ThreadPool.QueueUserWorkItem( q =>
            {
                try
                {
                    a();
                }
                catch ( Exception exc )
                {
                    HandleExceptionOnBehalf( exc );
                }
            } );
        }
    }
}

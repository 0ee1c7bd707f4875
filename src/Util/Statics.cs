/*
 * Static helpers: a null-or-empty array test, and wrappers that dispose objects or run an action
 * while discarding any exception.
 */
using System;

namespace USSIMOview.Util
{
    class Statics
    {
        public static bool IsNullOrEmpty( Array array )
        {
            // GetLength(0) checks only the first dimension, so a 0-by-5 array counts as empty.
            return array == null || array.GetLength( 0 ) == 0;
        }

        // Simple helper method to dispose heterogenous
        // disposable objects in a safe way. Use as follows:
        //
        // SafelyDispose( objX, objY, ... );
        //
        public static void SafelyDispose( params IDisposable[] objs )
        {
            // A failing Dispose does not stop the rest, and null entries are skipped.
            foreach ( var obj in objs )
            {
                if ( obj != null )
                {
                    try
                    {
                        obj.Dispose();
                    }
                    catch ( Exception )
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Any exception from action is discarded, so callers cannot tell whether it finished.
        /// </summary>
        public static void SafelyCall( Action action )
        {
            try
            {
                action();
            }
            catch ( Exception )
            {
            }
        }

    }
}

/*
 * A plain exception type with an optional message and no added data.
 */
using System;

namespace USSIMOview.IO
{
    public class UnexpectedResponseException : Exception
    {
        public UnexpectedResponseException()
        {
        }

        public UnexpectedResponseException( string msg )
            : base( msg )
        {
        }
    }
}

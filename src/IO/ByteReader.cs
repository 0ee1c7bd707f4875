/*
 * Returns a stream's bytes one at a time as chars, refilling a 64 KiB buffer when it runs out and
 * throwing EndOfStreamException once a read returns nothing.
 */
using System.IO;

namespace USSIMOview.IO
{
    class ByteReader
    {
        public ByteReader( Stream stream )
        {
            this.stream = stream;
        }

        Stream stream;
        int readPtr, bytesIn;
        byte[] buffer = new byte[65536];

        public char ReadChar()
        {
            if ( readPtr >= bytesIn )
            {
                int bytes = stream.Read( buffer, 0, buffer.Length );
                if ( bytes <= 0 )
                    throw new EndOfStreamException();
                bytesIn = bytes;
                readPtr = 0;
            }

            // Each byte becomes the char with the same code, 0 to 255, with no text decoding.
            return (char) buffer[readPtr++];
        }
    }
}

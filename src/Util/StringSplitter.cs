/*
 * Splits a string into trimmed parts at a single delimiter character, one part per call. It keeps
 * a read position and reuses one StringBuilder between calls.
 */
using System;
using System.Linq;
using System.Text;

namespace USSIMOview.Util
{
    class StringSplitter
    {
        string str;
        char delimiter;
        StringBuilder sb = new StringBuilder();

        internal StringSplitter(string str, char delimiter)
        {
            this.str = str;
            this.delimiter = delimiter;
        }

        internal string ReadNext()
        {
            string result;
            if (TryReadNext(out result))
                return result;
            throw new InvalidOperationException("Another part is not available");
        }

        int readPtr;
        /// <summary>
        /// For "a, b," with ',' this returns "a", then "b", then false, so a trailing delimiter
        /// adds no empty part. For ",x" it returns "" first and then "x".
        /// </summary>
        internal bool TryReadNext(out string part)
        {
            if (readPtr >= str.Length)
            {
                part = null;
                return false;
            }
            sb.Length = 0;
            while (true)
            {
                if (readPtr >= str.Length)
                    break;
                char c = str[readPtr++];
                if (c == delimiter) break;
                sb.Append(c);
            }
            part = sb.ToString().Trim();
            return true;
        }
    }
}

using System;

namespace USSIMOview.Util {
    /// <summary>
    /// Builds a LogItem for each call and raises it on Logging; with no subscriber nothing happens.
    /// </summary>
    public class Logger {
        public Object Source { get; set; }

        public event LogHandler Logging;

        public void Log(string category) {
            Raise(category, null, false, null);
        }

        public void Log(string category, string format, params object[] args) {
            Raise(category, Format(format, args), false, null);
        }

        public void LogFine(string category, string format, params object[] args) {
            Raise(category, Format(format, args), true, null);
        }

        public void LogError(string category, Exception exc) {
            Raise(category, exc.Message, false, exc);
        }

        public void Log(LogItem item) {
            var handler = this.Logging;
            if (handler != null) handler(item);
        }

        void Raise(string category, string message, bool fine, Exception exc) {
            Log(new LogItem {
                Source = this.Source, Timestamp = DateTime.Now, Category = category, Message = message,
                Fine = fine, Error = exc != null, Exception = exc
            });
        }

        /// <summary>
        /// Text with no arguments is taken as it is, so a received line holding braces is not
        /// read as a format.
        /// </summary>
        static string Format(string format, object[] args) {
            return args.Length == 0 ? format : string.Format(format, args);
        }
    }
}

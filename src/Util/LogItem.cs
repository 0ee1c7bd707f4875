/*
 * Carries one log entry: its source, category, message, timestamp, fine and error flags, and any
 * exception. Its dotted source path is built outward as each caller prefixes a parent name.
 */
using System;

namespace USSIMOview.Util {
    public class LogItem {
        public Object Source { get; set; }
        public string SourcePath { get; set; }
        public DateTime Timestamp { get; set; }

        public bool Fine { get; set; }
        public bool Error { get; set; }

        public Exception Exception { get; set; }
        public string Category { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Prefixes the name to the path: an empty or null path becomes "A", then adding "B" gives
        /// "B.A".
        /// </summary>
        public void AddParent(string name) {
            if (string.IsNullOrEmpty(this.SourcePath)) {
                this.SourcePath = name;
                return;
            }
            this.SourcePath = string.Format("{0}.{1}", name, this.SourcePath);
        }

        public override string ToString() {
            return string.Format("{0:HH:mm:ss.fff} {1,-35} \"{2}\" {3}", this.Timestamp, this.SourcePath, this.Category, this.Message);
        }
    }
}

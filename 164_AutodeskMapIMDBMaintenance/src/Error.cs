/*
 * Builds an error message from an exception and logs it.
 */
using System;
using log4net;

namespace Autodesk.Map.IM.DBMaintenance {
    public class Error: Message {
        public Error(System.Exception ex): this(ex, null) {
        }

        /// <summary>
        /// Uses the inner exception's message when there is one, and an affected object becomes a
        /// prefix, e.g. "Table A: timeout".
        /// </summary>
        public Error(System.Exception ex, object affectedObject): base(ex.Message, Status.Error) {
            if (ex.InnerException != null) {
                Text = ex.InnerException.Message;
            }
            if (affectedObject != null) {
                Text = string.Format("{0}: {1}", affectedObject, Text);
            }

            var log = LogManager.GetLogger(GetType());
            log.Error(Text);
        }
    }
}

/*
 * Holds the performance logger name and format templates for begin/end operation and ID messages.
 * It also holds a lazily cached switch that turns stack-trace logging on from the process command
 * line. The templates are public mutable fields, so callers read whatever value they currently
 * hold.
 */
namespace Autodesk.Map.IM.Logging
{
    using System;

    public static class PerformanceStrings
    {
        public static string PerformanceLoggerName = "Autodesk.Map.IM.Performance.Log";
        /// <summary>
        /// Takes two arguments, as in string.Format(BeginOperation, name, detail).
        /// </summary>
        public static string BeginOperation = "Begin {0}: {1}";
        public static string IDArray = "IDs: {0}";
        public static string 
            EndOperation = "End {0}";
        public static string FRBInsertUpdate = "FR Before Insert/Update";
        public static string FRAInsertUpdate = "FR After Insert Update";
        public static string FRBDelete = "FR Before Delete";
        public static string FRADelete = "FR After Delete";

        private static bool? logStackTrace = null;
        public static bool LogStackTrace
        {
            get
            {
                if (!logStackTrace.HasValue)
                {
                    // The check is a case-insensitive substring search over the whole command
                    // line, so any argument containing the text, such as -logstacktrace=1, turns
                    // it on. The result is cached after the first read.
                    logStackTrace = Environment.CommandLine.ToLowerInvariant().Contains("LogStackTrace".ToLowerInvariant());
                }
                return logStackTrace.HasValue && logStackTrace.Value;
            }
        }

        public static string StackTraceOutput = "StackTrace: {0}";

    }
}

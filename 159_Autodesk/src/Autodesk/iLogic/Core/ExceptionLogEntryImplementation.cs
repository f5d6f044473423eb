using System;
using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Core
{
    /// <summary>
    /// One error of a rule in the rule exceptions log: what was thrown, when (compiling, running,
    /// run by an event), in which document and rule, and at which line of the rule (0 when not
    /// known).
    /// </summary>
    [Serializable]
    internal class ExceptionLogEntryImplementation
    {
        internal ExceptionLogEntryImplementation(string exceptionType, ExceptionContext context, string exceptionString,
            string documentPath, string message, string ruleName, int lineNumber)
        {
            ExceptionType = exceptionType;
            Context = context;
            ExceptionString = exceptionString;
            DocumentPath = documentPath;
            Message = message;
            RuleName = ruleName;
            LineNumber = lineNumber;
        }

        public string ExceptionType { get; }

        public ExceptionContext Context { get; }

        public string ExceptionString { get; }

        public string DocumentPath { get; }

        public string Message { get; }

        public string RuleName { get; }

        public int LineNumber { get; }
    }
}

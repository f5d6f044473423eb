/*
 * Immutable event argument types that carry the document and rule for rule outcomes: runtime
 * errors (optionally with mapped line numbers), success, compile errors and compile results.
 * RuleResultVisibilityOverride is the one exception, since its listeners can write back a
 * decision. Each constructor is internal, so only this assembly can create these arguments, while
 * handlers elsewhere can read the public getters.
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Interfaces;
using iLogic;
using Inventor;

namespace Autodesk.iLogic.Core.RuleProcessing
{
    internal class RuleErrorEventArgs : EventArgs
    {
        public ExceptionContext ExceptionContext { get; }
        public Exception Exception { get; }
        public Document Document { get; }
        public ILmiRule Rule { get; }

        internal RuleErrorEventArgs(ExceptionContext context, Exception ex, Document doc, ILmiRule rule)
        {
            ExceptionContext = context;
            Exception = ex;
            Document = doc;
            Rule = rule;
        }
    }

    /// <summary>
    /// Adds the rule source line mapping to the base error data. Because it derives from
    /// RuleErrorEventArgs, a handler declared for the base type can receive it and test for this
    /// type to reach LineInfo.
    /// </summary>
    internal class RuleErrorWithLineNumbersEventArgs : RuleErrorEventArgs
    {
        public RuntimeExceptionLineInfo LineInfo { get; }

        internal RuleErrorWithLineNumbersEventArgs(ExceptionContext context, Exception ex, Document doc, ILmiRule rule,
                                                 RuntimeExceptionLineInfo lineInfo)
            : base(context, ex, doc, rule)
        {
            LineInfo = lineInfo;
        }
    }

    internal class RuleSuccessEventArgs : EventArgs
    {
        public Document Document { get; }
        public ILmiRule Rule { get; }

        internal RuleSuccessEventArgs(Document doc, ILmiRule rule)
        {
            Document = doc;
            Rule = rule;
        }
    }

    internal class RuleCompileErrorsEventArgs : EventArgs
    {
        public Document Document { get; }
        public ILmiRule Rule { get; }
        /// <summary>
        /// Holds the list instance passed to the constructor rather than a copy, so later changes
        /// to that list show through here.
        /// </summary>
        public IList<string> Errors { get; }

        internal RuleCompileErrorsEventArgs(Document doc, ILmiRule rule, IList<string> errors)
        {
            Document = doc;
            Rule = rule;
            Errors = errors;
        }
    }

    internal class RuleCompileResultEventArgs : EventArgs
    {
        public Document Document { get; }
        public ILmiRule Rule { get; }
        public int Status { get; }
        public RuleEvalErrorList ErrorList { get; }

        internal RuleCompileResultEventArgs(Document doc, ILmiRule rule, int status, RuleEvalErrorList errorList)
        {
            Document = doc;
            Rule = rule;
            Status = status;
            ErrorList = errorList;
        }
    }

    /// <summary>
    /// This is the EventArg type for a "RuleResultVisibilityOverride" event. The event
    /// is raised after rule execution and before results or errors are shown and
    /// workspace changes are committed. A listener can set "DoShow" to false to block the
    /// commit and the display.
    /// </summary>
    internal class RuleResultVisibilityOverride : EventArgs
    {
        public Document Document { get; }
        public ILmiRule Rule { get; }
        /// <summary>
        /// Starts as true, so results are shown unless a listener sets it to false. Every listener
        /// gets the same instance, so a later listener can also set it back to true.
        /// </summary>
        public bool DoShow { get; set; } = true;

        internal RuleResultVisibilityOverride(Document document, ILmiRule rule)
        {
            Document = document;
            Rule = rule;
        }
    }
}

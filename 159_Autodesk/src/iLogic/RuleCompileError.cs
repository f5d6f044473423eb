using Autodesk.iLogic.Interfaces;
using iLogic.RuleStorage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace iLogic
{
    /// <summary>
    /// One compile error or warning, tagged with the source it came from so it can be traced back
    /// to the right rule.
    /// </summary>
    public class RuleCompileError
    {
        public RuleSourceType sourceType;
        public string sourceName;

        public int lineNum;
        public int columnNum;
        /// <summary>
        /// True marks a warning, which is reported alongside errors but does not by itself mean the
        /// compile failed.
        /// </summary>
        public bool isWarning; // Could be error=false but a warning message
        public string errorNum;
        public string message;

        /// <summary>
        /// Filled by the first GetRule call and returned as is afterwards, even if later calls pass
        /// other arguments.
        /// </summary>
        ILmiRule m_rule; // to cache a result of GetRule

        // Get the rule associated with this error message.
        // 'mainRule' is the rule that has been (or is currently) parsed; it is
        // returned unless the error came from an external rule or a document rule.
        internal ILmiRule GetRule(ILmiRule mainRule, Autodesk.iLogic.Core.iLogicCentral iLogicCentral, Inventor.Document doc)
        {
            // The cache is keyed on nothing; a null result from an earlier lookup is not cached,
            // so that lookup runs again.
            if (m_rule != null)
                return m_rule;

            // Default for Self and any other source type; overwritten below for external and
            // document sources.
            m_rule = mainRule;

            // An external rule is found or added by name, so this branch returns a rule object
            // even for a name not seen before.
            if (sourceType == RuleSourceType.External)
                m_rule = iLogicCentral.ExternalRules.FindOrAddRule(sourceName);
            else if (sourceType == RuleSourceType.Document)
            {
                // A fresh list is built from the document on each lookup; GetRuleByName may give
                // null if the name is not present.
                DocumentRuleList docRules = new DocumentRuleList(doc);

                m_rule = docRules.GetRuleByName(sourceName);
            }

            return m_rule;
        }

    }

    /// <summary>
    /// Represents a compile error message as typically returned to plug-in client code.
    /// </summary>
    public class SimplifiedRuleCompileError
    {
        /// <summary>
        /// Gets the identity of the rule where this error was found.
        /// </summary>
        public string SourceName { get; private set; }

        /// <summary>
        /// Gets the line number in the rule where the error was found.
        /// </summary>
        public int LineNumber { get; private set; }

        /// <summary>
        /// Gets the error String error number.
        /// </summary>
        public string ErrorNum { get; private set; }

        /// <summary>
        /// Gets the text of the error message
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Initalizes a SimplifiedRuleCompileError with its sourceName, lineNum, errorNum and its message
        /// </summary>
        /// <param name="error"></param>
        public SimplifiedRuleCompileError(RuleCompileError error)
        {
            this.SourceName = error.sourceName;
            this.LineNumber = error.lineNum;
            this.ErrorNum = error.errorNum;
            this.Message = error.message;
        }
    }

    /// <summary>
    /// Contains the list of errors returned from a compile attempt
    /// </summary>
    public class RuleEvalErrorList : IErrorList
    {
        /// <summary>
        /// The source stamped on each error added until SetSource is called again; starts as the
        /// rule itself with no name.
        /// </summary>
        RuleSourceType m_curType = RuleSourceType.Self;
        string m_curSource = String.Empty;

        public List<RuleCompileError> Errors
        {
            get { return m_errors; }
        }

        private List<RuleCompileError> m_errors = new List<RuleCompileError>();

        /// <summary>
        /// Must be called before adding errors from an included or external source, or they are
        /// attributed to the previous source.
        /// </summary>
        public void SetSource(RuleSourceType sourceType, string sourceName)
        {
            m_curType = sourceType;
            m_curSource = sourceName;
        }

        /// <summary>
        /// The error picks up whatever source is current at the time of the call.
        /// </summary>
        public void AddErrorMessage(int userLineNo, int execColumnNum, bool isWarning, string errorNum, string message)
        {
            RuleCompileError err = new RuleCompileError();

            err.sourceType = m_curType;
            err.sourceName = m_curSource;
            err.lineNum = userLineNo;
            err.columnNum = execColumnNum;
            err.isWarning = isWarning;
            err.errorNum = errorNum;
            err.message = message;

            m_errors.Add(err);
        }
        public void Clear()
        {
            m_errors.Clear();
        }
        public bool IsEmpty()
        {
            return m_errors.Count == 0;
        }
        /// <summary>
        /// True if at least one entry is a warning; an empty list gives false.
        /// </summary>
        public bool HasWarnings()
        {
            foreach (RuleCompileError err in m_errors)
            {
                if (err.isWarning)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the List of simplified errors
        /// </summary>
        public List<SimplifiedRuleCompileError> SimplifiedErrors
        {
            get
            {
                // Builds a new list on every read, so callers get a snapshot that later
                // AddErrorMessage calls do not change.
                return m_errors.Select(e => new SimplifiedRuleCompileError(e)).ToList();
            }
        }

    }

    /// <summary>
    /// Represents a compile status as typically returned to plug-in client code.
    /// It is the same except that its errors are simplified
    /// </summary>
    public class SimplifiedCompileStatus
    {
        /// <summary>
        /// Gets the Status value
        /// </summary>
        public int Status { get; private set; }

        /// <summary>
        /// Gets the simplified List of errors
        /// </summary>
        public List<SimplifiedRuleCompileError> Errors { get; private set; }

        /// <summary>
        /// Initializes a <see cref="SimplifiedCompileStatus">SimplifiedCompileStatus</see> with a status and a <see cref="RuleEvalErrorList">RuleEvalErrorList</see>
        /// </summary>
        /// <param name="status"></param>
        /// <param name="errorList"></param>
        public SimplifiedCompileStatus(int status, RuleEvalErrorList errorList)
        {
            this.Status = status;
            // The errors are copied out at construction; later changes to errorList are not seen
            // here.
            this.Errors = errorList.SimplifiedErrors;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using Autodesk.iLogic.Interfaces;
using iLogic;
using Autodesk.iLogic.Core.RuleProcessing;

namespace Autodesk.iLogic.Core
{
    /// A list of rule exceptions, each with its document, rule and line number.

    [Serializable]
    internal class RuleExceptionsLog
    {
        private List<ExceptionLogEntryImplementation> exceptions = new List<ExceptionLogEntryImplementation>();

        /// <summary>
        /// Upper bound before the oldest entries are dropped; see the trim in Add.
        /// </summary>
        private readonly int MaximumCount = 200000;

        internal void Clear()
        {
            exceptions.Clear();
        }

        internal IList<ExceptionLogEntryImplementation> Exceptions { get { return exceptions; } }

        internal int Count { get { return exceptions.Count; } }

        internal void Add(Exception ex, ExceptionContext context, Inventor.Document doc, string ruleName, RuntimeExceptionLineInfo lineInfo = null)
        {
            // Stays empty when no document is given, so the entry is still logged without a path.
            string docPath = string.Empty;
            if (doc != null)
            {
                if (!string.IsNullOrEmpty(doc.FullDocumentName))
                {
                    docPath = doc.FullDocumentName;
                }
                else
                {
                    // An unsaved document has no full name, so the display name is used.
                    docPath = doc.DisplayName;

                }
            }

            // If something is notifying us pretty often, we don't need to queue all that data up, or keep it for later,
            // just the most recent
            if (exceptions.Count > MaximumCount)
            {
                // Trimming only begins once the list passes 200000 entries; dropping a quarter
                // (50000) of the oldest leaves 150001, so trimming runs again only after about
                // 50000 more adds.
                exceptions.RemoveRange(0, MaximumCount / 4);
            }

            int lineNum = 0;
            string exString = null;
            if (lineInfo != null)
            {
                // Without line info the entry keeps line 0, which FormatTitle treats as "no line
                // number".
                lineNum = lineInfo.TopUserLineNumber;
                exString = lineInfo.AdjustedExceptionToString;
            }
            // The adjusted text is used when present; an empty one falls back to the full
            // exception text.
            if (string.IsNullOrEmpty(exString))
            {
                exString = ex.ToString();
            }

            ExceptionLogEntryImplementation newEx = new ExceptionLogEntryImplementation(
                ex.GetType().ToString(),
                context,
                exString,
                docPath,
                ex.Message,
                ruleName,
                lineNum); // Line number defaults to zero
            exceptions.Add(newEx);
        }
    }
}

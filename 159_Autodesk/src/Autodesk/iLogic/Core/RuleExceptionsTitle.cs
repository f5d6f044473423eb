/*
 * Builds a localized title for a rule exception by choosing a resource format string from the
 * exception context, and for runtime errors from whether a positive line number is known, then
 * filling it with the rule name and document name. If the document-name lookup throws, an
 * unknown-document title is used instead.
 */
using System.Globalization;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core.Resources;
using iLogic;

namespace Autodesk.iLogic.Core
{
    internal class RuleExceptionsTitle
    {
        /// <summary>
        /// A convenience function to format a title based on the parameters and available resource strings
        /// </summary>
        internal static string FormatTitle(ExceptionContext context, Inventor.Document doc, string ruleName, int lineNumber)
        {
            // This initial value covers any context that the switch does not list.
            string formatString = ExceptionMsgs.RuleRuntimeError;
            switch (context)
            {
                case ExceptionContext.Compile:
                    formatString = Titles.CompileErrors;
                    break;
                case ExceptionContext.Runtime:
                    // A line number of zero or less means no usable line, so the runtime format
                    // without a line number is chosen.
                    if (lineNumber <= 0)
                    {
                        formatString = ExceptionMsgs.RuleRuntimeError;
                    }
                    else
                    {
                        formatString = ExceptionMsgs.RuleRuntimeErrorWithLineNumber;
                    }
                    break;
                case ExceptionContext.EventDrivenRule:
                    formatString = Titles.EventDrivenRule;
                    break;
                case ExceptionContext.PreRuleProcessing:
                    formatString = ExceptionMsgs.ErrorInRulesMigration;
                    break;
                default:
                    // Already defaulted to RuleRuntimeError
                    break;
            }
            string fileName = GetDocumentName(doc);
            if (context == ExceptionContext.PreRuleProcessing)
            {
                return string.Format(CultureInfo.CurrentCulture, formatString, fileName);
            }
            else
            {
                if (context == ExceptionContext.Runtime && lineNumber > 0)
                {
                    return string.Format(CultureInfo.CurrentCulture, formatString, lineNumber, ruleName, fileName);
                }
                else
                {
                    return string.Format(CultureInfo.CurrentCulture, formatString, ruleName, fileName);
                }
            }
        }
        /// <summary>
        /// Tries to get the document name.
        /// </summary>
        internal static string GetDocumentName(Inventor.Document doc)
        {
            string docName = Titles.UnknownDocument;
            // Any exception from the lookup is caught, so the unknown-document title is returned.
            try
            {
                docName = global::iLogic.CadDocUtil.DisplayNameExt(doc);
            }
            catch
            {
            }

            return docName;

        }
    }
}

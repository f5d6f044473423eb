using System;
using System.Collections.Generic;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Resources;
using LogWrapper = Autodesk.iLogic.Core.LogWrapper;
using Inventor;

namespace iLogic
{
    internal class ExternalRuleNotFoundHandler
    {
        /// <summary>
        /// The extended message is shown again for the same rule name only after this many minutes
        /// have passed.
        /// </summary>
        private const double ShowAgainAfter = 120; // [min]            

        /// <summary>
        /// Static, with no lock, and never cleared; keys ignore case, so "Rule1" and "RULE1" share
        /// one timer.
        /// </summary>
        private static Dictionary<string, DateTime> _timeShown 
            = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Throws an exception; on the desktop the message is extended, at most once per rule within the show-again interval.
        /// </summary>
        internal static void HandleRuleNotFound(string ruleName, Document doc, bool isDesktop)
        {
            // Assemble a descriptive message about the path is used and what are the default search directories
            // ex: "RunExternalRule: Cannot find rule file 'MyRule' from 'Sample.ipj\Release\Assembly1.iam'."
            //              
            string message
                = ExternalRuleManager.CannotFindRuleFileFromDocumentMessage(
                    "RunExternalRule", ruleName, doc);

            // Not desktop. Just throw the exception.
            if (!isDesktop)
            {
                // One simple answer "cannot find R1 in prj1" is enough.
                throw new ArgumentException(message);
            }

            bool show = true;

            // Find the last time a message was shown for this rule file name
            DateTime now = DateTime.Now;
            // The timer starts when the extended message is thrown, not each time the rule is
            // missed.
            if (_timeShown.TryGetValue(ruleName, out DateTime lastTime))
            {
                // Check the difference time between now to last time message was shown                   
                if ((now - lastTime).TotalMinutes < ShowAgainAfter)
                {
                    // Last time we showed the message is not enough time ago.
                    // Do not display the extended message about that same rule until later.
                    show = false;
                }
            }

            // Always display to the log.
            LogWrapper.LoggerFactory.Logger.Error(message);

            // Within the interval the method returns normally after logging and throws nothing;
            // outside it, it throws.
            if (show)
            {
                _timeShown[ruleName] = now;

                // Make the hidden message more visible. 'transparent'.
                string extendedMessage
                    = string.Format(ExceptionMsgs.RunExternalRuleCannotFindTheRuleFileFromDocumentExtended, ShowAgainAfter);

                throw new ArgumentException(message + Environment.NewLine + Environment.NewLine + extendedMessage);
            }
        }      
    }
}

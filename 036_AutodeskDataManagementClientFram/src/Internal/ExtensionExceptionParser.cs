/*
 * Turns an ExtensionException, thrown directly or wrapped as the inner exception of a
 * TargetInvocationException, into display text and restriction entries for the exception parser
 * framework. GetMessage and GetRestrictions unwrap in the same way, so both read the same
 * exception. The title and error code are fixed, and every exception given to it is reported as
 * expected.
 */
using Autodesk.Connectivity.Extensibility.Framework;
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    internal class ExtensionExceptionParser : IExceptionParserProvider
    {
        #region IErrorMessageParser Members

        public Type ExceptionType
        {
            get { return typeof(ExtensionException); }
        }

        public string GetMessage(Exception ex)
        {
            ExtensionException extException;
            // Extension code invoked through reflection arrives wrapped in a
            // TargetInvocationException, so one level is unwrapped; if the inner exception is not
            // an ExtensionException, extException stays null and an empty string is returned.
            if (ex is TargetInvocationException && ex.InnerException != null)
                extException = ex.InnerException as ExtensionException;
            else
                extException = ex as ExtensionException;

            string retStr = string.Empty;
            if (extException == null)
                return retStr;

            // Only the first restriction is used, because the loop returns on its first pass,
            // giving for example "Source : Object : Message"; an empty Restrictions list falls
            // through to the exception's own message.
            foreach (ExtensionRestriction restriction in extException.Restrictions)
            {
                return string.Format("{0} : {1} : {2}", restriction.Source, restriction.ObjectName, restriction.Message);
            }

            // Fallback to the original message if restrictions aren't set
            // (required for AddInErrorHandlingProxy ex)
            return extException.Message; 
        }

        public string GetErrorCode(Exception ex)
        {
            return string.Empty;
        }

        public string GetTitle(Exception ex)
        {
            return Resource.GeneralExceptionDialogTitle;
        }

        public bool IsExpected(Exception ex)
        {
            return true;
        }

        public IList<ExceptionRestriction> GetRestrictions(Exception ex)
        {
            ExtensionException extException;
            if (ex is TargetInvocationException && ex.InnerException != null)
                extException = ex.InnerException as ExtensionException;
            else
                extException = ex as ExtensionException;

            List<ExceptionRestriction> verboseRestrictions = new List<ExceptionRestriction>();
            if (extException != null)
            {
                foreach (ExtensionRestriction restriction in extException.Restrictions)
                {
                    List<string> parameters = new List<string>();
                    parameters.Add(restriction.ObjectName);
                    parameters.Add(string.Format("{0} : {1}", restriction.Source, restriction.Message));
                    // Each restriction becomes code 9999 with parameters [ObjectName, "Source :
                    // Message"]; unlike GetMessage, every restriction is kept, and an exception
                    // that is not an ExtensionException yields an empty list.
                    verboseRestrictions.Add(new ExceptionRestriction(9999, parameters));
                }
            }
            return verboseRestrictions;
        }

        #endregion
    }
}

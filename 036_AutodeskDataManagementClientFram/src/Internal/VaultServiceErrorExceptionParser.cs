/*
 * Maps a VaultServiceErrorException to user-facing text through an ErrorCodeDescriptions table
 * that is built on first use and shared by all instances, looked up by the exception's numeric
 * error code. GetMessage falls back to the exception's own Message when the code is negative or
 * the table returns null. GetTitle embeds the code obtained from GetErrorCode, IsExpected asks the
 * table whether the code is listed as expected, and GetRestrictions copies the service
 * restrictions into framework ExceptionRestriction objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Connectivity.Shared.Utilities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <summary>
    /// IErrorMessageParser to parse a VaultServiceErrorException 
    /// returned from VDF
    /// </summary>
    /// <remarks>Provided to display clean messages to users rather
    /// than using UnknownExceptionParser which lacks error code
    /// specific handling.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class VaultServiceErrorExceptionParser : IExceptionParserProvider
    {
        private static readonly object m_lock = new object();
        private static ErrorCodeDescriptions m_errorCodeDescs = null;
        private static ErrorCodeDescriptions ErrorCodeDescriptions
        {
            get
            {
                // The lock ensures the table is created once even when several threads reach it at
                // the same time; every later read also takes the lock.
                lock (m_lock)
                {
                    // Built from a named resource on first access and reused after that.
                    if (m_errorCodeDescs == null)
                        m_errorCodeDescs = new ErrorCodeDescriptions("Autodesk.DataManagement.Client.Framework.Vault.Error_Code_Descriptions");
                    return m_errorCodeDescs;
                }
            }
        }

        #region IErrorMessageParser Members

        public Type ExceptionType
        {
            get { return typeof(VaultServiceErrorException); }
        }

        public string GetMessage(Exception ex)
        {
            if (ex == null)
                throw new ArgumentNullException("ex");

            // An exception of any other type skips the table and returns its own Message.
            VaultServiceErrorException vaultEx = ex as VaultServiceErrorException;
            if (vaultEx != null)
            {
                string message = getMessage(vaultEx);
                if (message != null)
                {
                    return message;
                }
            }

            return ex.Message;
        }

        public string GetErrorCode(Exception ex)
        {
            VaultServiceErrorException vaultEx = ex as VaultServiceErrorException;
            if (vaultEx == null)
                return string.Empty;

            // A code of 42 gives "42", so GetTitle formats the title-with-code resource; any other
            // exception type gets an empty code and therefore the plain title.
            return vaultEx.ErrorCode.ToString();
        }

        public string GetTitle(Exception ex)
        {
            string title = string.Empty;
            string errorCode = GetErrorCode(ex);
            if (!string.IsNullOrEmpty(errorCode))
            {
                title = string.Format(Resource.GeneralExceptionWithErrorCodeDialogTitle, errorCode);
            }
            else
            {
                title = Resource.GeneralExceptionDialogTitle;
            }

            return title;
        }

        public bool IsExpected(Exception ex)
        {
            VaultServiceErrorException vaultEx = ex as VaultServiceErrorException;
            // Other exception types count as unexpected here, unlike in the other parsers, which
            // always return true.
            return vaultEx != null && ErrorCodeDescriptions.IsExpectedErrorCode(vaultEx.ErrorCode);
        }

        public IList<ExceptionRestriction> GetRestrictions(Exception ex)
        {
            List<ExceptionRestriction> restrictions = new List<ExceptionRestriction>();
            VaultServiceErrorException vaultEx = ex as VaultServiceErrorException;
            if (vaultEx != null)
            {
                // Each service restriction keeps its code, and its parameters are copied into a
                // new list.
                restrictions = vaultEx.Restrictions
                .Select(r => new ExceptionRestriction(r.Code, r.Parameters.ToList()))
                .ToList();
            }

            return restrictions;
        }

        #endregion

        /// <summary>
        /// Looks up a code without an exception, passing null as the parameters.
        /// </summary>
        public string GetMessage(int errorCode)
        {
            return ErrorCodeDescriptions.GetMessage(errorCode, null);
        }

        #region Private Methods

        private string getMessage(VaultServiceErrorException ex)
        {
            // Negative codes return null so that GetMessage uses the exception's Message instead
            // of a table lookup.
            if (ex.ErrorCode < 0)
            {
                return null;
            }

            return ErrorCodeDescriptions.GetMessage(ex.ErrorCode, ex.Parameters);
        }


        #endregion
    }
}

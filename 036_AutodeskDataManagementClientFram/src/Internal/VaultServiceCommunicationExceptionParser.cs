using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Connectivity.Shared.Utilities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <summary>
    /// IErrorMessageParser to parse a VaultServiceCommunicationException 
    /// returned from VDF
    /// </summary>
    internal sealed class VaultServiceCommunicationExceptionParser : IExceptionParserProvider
    {
        #region IErrorMessageParser Members

        public Type ExceptionType
        {
            get { return typeof(VaultServiceCommunicationException); }
        }

        public string GetMessage(Exception ex)
        {
            VaultServiceCommunicationException vaultEx = ex as VaultServiceCommunicationException;
            if (vaultEx != null)
            {
                // An invalid session is reported as "not logged in"; every other reason uses the
                // exception's own message.
                if (vaultEx.Reason == VaultServiceCommunicationException.ReasonEnum.InvalidSession)
                {
                    // As of data management 16, we get a com ex for the "not logged in" case
                    // And it makes more sense to say "not logged in" either way.
                    return Resource.notLoggedIn;
                }
            }

            return ex.Message;
        }

        public string GetTitle(Exception ex)
        {
            return Resource.GeneralExceptionDialogTitle;
        }

        public string GetErrorCode(Exception ex)
        {
            return string.Empty;
        }

        public IList<ExceptionRestriction> GetRestrictions(Exception ex)
        {
            return new List<ExceptionRestriction>();
        }

        public bool IsExpected(Exception ex)
        {
            // Communication failures are always treated as expected errors.
            return true;
        }


        #endregion
    }

}

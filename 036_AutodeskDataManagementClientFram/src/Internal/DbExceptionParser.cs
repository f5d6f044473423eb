using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <summary>
    /// Determine the actual message being returned from the DbException
    /// This class will be used if the DbException cannot be cast to a 
    /// a more specific database exception (SqlException, MySqlException, etc).
    /// </summary>
    internal sealed class DbExceptionParser : IExceptionParserProvider
    {
        #region IExceptionParserProvider Members

        public Type ExceptionType
        {
            get { return typeof(DbException); }
        }

        /// <summary>
        /// No provider-specific handling; the database message is shown as it stands.
        /// </summary>
        public string GetMessage(Exception ex)
        {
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
            // Database failures are always treated as expected errors.
            return true;
        }

        #endregion

    }
}

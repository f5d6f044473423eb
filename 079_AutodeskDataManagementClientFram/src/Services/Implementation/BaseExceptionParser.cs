/*
 * Fallback exception parser registered for System.Exception, so any exception type without a
 * closer parser resolves to it. It reports the raw message, a generic resource title, an empty
 * error code, not expected, and no restrictions.
 */
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.DataManagement.Client.Framework.Internal;
using System;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Services.Implementation
{
    internal class BaseExceptionParser : IExceptionParserProvider
    {
        #region IExceptionParserProvider Members
        public Type ExceptionType
        {
            get { return typeof(Exception); }
        }

        public string GetMessage(Exception ex)
        {
            if (ex == null) throw new ArgumentNullException("ex");
            return ex.Message;
        }

        public string GetTitle(Exception ex)
        {
            return Resource.GenericExceptionDialogTitle;
        }

        public string GetErrorCode(Exception ex)
        {
            return String.Empty;
        }

        public bool IsExpected(Exception ex)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Returns a new empty list on each call, so a caller can add to it without affecting any
        /// other caller.
        /// </summary>
        public IList<ExceptionRestriction> GetRestrictions(Exception ex)
        {
            return new List<ExceptionRestriction>();
        }
    }
}

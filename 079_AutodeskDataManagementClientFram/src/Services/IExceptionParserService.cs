using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Services
{
    /// <summary>
    /// Interface for an exception parser service
    /// </summary>
    public interface IExceptionParserService
    {
        /// <summary>
        /// Gets the message associated with the given exception.
        /// </summary>
        /// <param name="ex">The exception to be parsed.</param>
        /// <returns>
        /// A user-friendly message.
        /// </returns>
        string GetMessage(Exception ex);
        /// <summary>
        /// Gets the title associated with the given exception.
        /// </summary>
        /// <param name="ex">The exception to be parsed.</param>
        /// <returns>
        /// A user-friendly message.
        /// </returns>
        string GetTitle(Exception ex);

        /// <summary>
        /// Gets the message associated with the given exception.
        /// </summary>
        /// <param name="ex">The exception to be parsed.</param>
        /// <returns>
        /// A user-friendly error code.
        /// </returns>
        string GetErrorCode(Exception ex);

        /// <summary>
        /// Gets the Restrictions associated with the given exception.
        /// </summary>
        /// <param name="ex">The exception to be parsed.</param>
        /// <returns>
        /// A list of exception restrictions.
        /// </returns>
        IList<ExceptionRestriction> GetRestrictions(Exception ex);

        /// <summary>
        /// Determines if given exception was expected in normal operation.
        /// </summary>
        /// <param name="ex">The exception to be examined.</param>
        /// <returns>
        /// <b>True</b> if the exception is an expected exception type; otherwise <b>false</b>.
        /// </returns>
        bool IsExpected(Exception ex);
    }
}

using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Interfaces
{
    /// <summary>
    /// Interface for exception parser providers.
    /// </summary>
    public interface IExceptionParserProvider
    {
        /// <summary>
        /// The exception type associated with the parser provider.
        /// </summary>
        System.Type ExceptionType { get; }


        /// <summary>
        /// Each member takes the exception to be read; the provider is chosen by matching
        /// ExceptionType.
        /// </summary>
        string GetMessage(Exception ex);
        string GetTitle(Exception ex);
        
        string GetErrorCode(Exception ex);
        IList<ExceptionRestriction> GetRestrictions(Exception ex);

        /// <summary>
        /// Expected means the exception occurs in normal operation, as opposed to a fault.
        /// </summary>
        bool IsExpected(Exception ex);
    }
}

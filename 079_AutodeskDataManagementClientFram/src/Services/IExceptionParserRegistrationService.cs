using System;
using Autodesk.DataManagement.Client.Framework.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Services
{
    /// <summary>
    /// Interface for exception parser registration services.
    /// </summary>
    public interface IExceptionParserRegistrationService
    {
        /// <summary>
        /// Registers an Exception Parser provider
        /// </summary>
        /// <param name="parser">The parser provider to register</param>
        void RegisterParser(IExceptionParserProvider parser);

        /// <summary>
        /// Returns an Exception Parser provider based on the given exception
        /// </summary>
        /// <param name="ex">The exception</param>
        /// <returns>an IExceptionParserProvider for the given exception</returns>
        IExceptionParserProvider GetParser(Exception ex);
    }
}

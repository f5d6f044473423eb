using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using System;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
  /// <summary>
  /// This is an implementation of the exception parser without any special knowledge of ClientException.
  /// </summary>
  internal sealed class ClientExceptionParser : IExceptionParserProvider
  {
    #region IExceptionParserProvider Members

    /// <summary>
    /// Description of the type of exceptions that this provider will handle.
    /// </summary>
    /// <returns>typeof(ClientException).</returns>
    public Type ExceptionType { get { return typeof(ClientException); } }

    /// <summary>
    /// Creates an error message based on the input exception. This can delegate to GetMessage(ClientException).
    /// </summary>
    /// <param name="ex">The exception to process.  Must not be null.</param>
    /// <returns>The combined user presentable message.</returns>
    public string GetMessage(Exception ex)
    {
      if (ex == null)
      {
        throw new ArgumentNullException("ex");
      }

      // A non-ClientException becomes null here, so the overload below throws
      // ArgumentNullException for it.
      ClientException cex = ex as ClientException;

      return GetMessage(cex);
    }

    /// <summary>
    /// Creates an error message based on the input exception.
    /// </summary>
    /// <param name="ex">The exception to process.  Must not be null.</param>
    /// <returns>The combined user presentable message.</returns>
    public string GetMessage(ClientException ex)
    {
      if (ex == null)
      {
        throw new ArgumentNullException("ex");
      }

      return ex.Message;
    }

    /// <summary>
    /// Returns the title of the Message Popup
    /// </summary>
    /// <param name="ex">Exception, can be accessed to title the Message Popup</param>
    /// <returns>Title of Message Popup</returns>
    public string GetTitle(Exception ex)
    {
      // The title is the same generic one whatever exception is passed.
      return Resource.GenericExceptionDialogTitle;
    }
    
    /// <summary>
    /// Returns the Erorr code accociated with this exception. Returns String.empty.
    /// </summary>
    /// <param name="ex">The exception to parse. Unused parameter.</param>
    /// <returns>String.empty.</returns>
    public string GetErrorCode(Exception ex)
    {
      // No error code is extracted, so callers always receive an empty string.
      return String.Empty;
    }

    /// <summary>
    /// Returns true if the exception is expected. Always Returns true.
    /// </summary>
    /// <param name="ex">The exception to parse. Unused parameter.</param>
    /// <returns>true</returns>
    public bool IsExpected(Exception ex)
    {
      // Treat these all as expected.
      return true;
    }

    /// <summary>
    /// A list of additional restrictions about the exception. Returns empty list for now.
    /// </summary>
    /// <param name="ex">The exception triggering this call. Unused.</param>
    /// <returns></returns>
    public IList<ExceptionRestriction> GetRestrictions(Exception ex)
    {
      // A new empty list is returned on every call, so callers may modify it without affecting
      // others.
      return new List<ExceptionRestriction>();
    }
    #endregion   
  }
}

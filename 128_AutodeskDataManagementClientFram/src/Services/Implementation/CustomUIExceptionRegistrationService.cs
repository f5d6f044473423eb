/*
 * Maps an exception type plus an error code to a custom UI provider. Registration and lookup build
 * the same key: the type's full name, an underscore and the error code, with the code for a thrown
 * exception taken from the library's exception parser. Lookup matches the exact runtime type only,
 * so a subclass of a registered type finds no provider.
 */
namespace Autodesk.DataManagement.Client.Framework.Forms.Services.Implementation
{
    using System;
    using System.Collections.Generic;
    using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;

    internal class CustomUIExceptionRegistrationService : ICustomUIExceptionRegistrationService
    {
        #region Service Methods

        public void RegisterProvider(Type exceptionType, string error, ICustomUIExceptionProvider handler)
        {
            string key = getCustomUIExceptionHandlerKey(exceptionType, error);
            // Registering the same type and code again replaces the earlier provider.
            m_customExceptions[key] = handler;
        }

        public ICustomUIExceptionProvider GetProvider(Exception ex)
        {
            ICustomUIExceptionProvider handler = null;
            if (ex != null)
            {
                string key = getCustomUIExceptionHandlerKey(ex);
                if (m_customExceptions.ContainsKey(key))
                {
                    handler = m_customExceptions[key];
                }
            }
            return handler;
        }

        #endregion Service Methods

        #region Helper Functions

        private string getCustomUIExceptionHandlerKey(Exception ex)
        {
            return getCustomUIExceptionHandlerKey(ex.GetType(), Framework.Library.ExceptionParser.GetErrorCode(ex));
        }

        private string getCustomUIExceptionHandlerKey(Type exceptionType, string error)
        {
            // A null type yields the empty key, so every null-type registration shares one slot.
            if (exceptionType == null)
                return string.Empty;
            return exceptionType.ToString() + "_" + error;
        }

        #endregion Helper Functions

        private Dictionary<String, ICustomUIExceptionProvider> m_customExceptions = new Dictionary<string, ICustomUIExceptionProvider>();
    }
}

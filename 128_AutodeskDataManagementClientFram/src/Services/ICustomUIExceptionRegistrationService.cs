/*
 * Registers UI exception providers by exception type and error code, and looks up a provider for a
 * given exception.
 */
using System;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Forms.Services {
	public interface ICustomUIExceptionRegistrationService {
		void RegisterProvider( Type exceptionType, string errorCode, ICustomUIExceptionProvider provider );
		ICustomUIExceptionProvider GetProvider( Exception ex );
	}
}

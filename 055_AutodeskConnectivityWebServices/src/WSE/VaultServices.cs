/*
 * Supplies the WSE-specific details behind IVaultServices. It holds a lazily built factory for
 * service proxies and derives a folder name from the SOAP binding namespace declared on the
 * _SecurityService proxy. It also reads message limits from the WSE messaging configuration and
 * recognizes WSE's response-processing and security-fault exceptions. Nothing here holds state
 * beyond the factory instance.
 */
namespace Autodesk.Connectivity.WebServices.WSE
{
	using System;
	using Autodesk.Connectivity.WebServices.WSE;
	using System.Web.Services;
	using Microsoft.Web.Services3;
	using Microsoft.Web.Services3.Configuration;
	using Microsoft.Web.Services3.Security.Tokens;
	using System.Xml.Serialization;

	internal class VaultServices : IVaultServices
	{
		public IVaultWebServiceCreator VaultWebServiceCreator
		{
			get
			{
				return this.m_vaultWebServiceCreator.Value;
			}
		}

		/// <summary>
		/// The factory is built on the first read of VaultWebServiceCreator and the same instance
		/// is returned afterwards; Lazy's default mode creates it only once even if threads race.
		/// </summary>
		private readonly Lazy<VaultWebServiceCreator> m_vaultWebServiceCreator = new Lazy<VaultWebServiceCreator>(() => new VaultWebServiceCreator());

		public string GetServerNamespace()
		{
			string folder = string.Empty;

			// Inherited attributes are excluded, so only a binding declared directly on
			// _SecurityService counts; without one, the empty string is returned.
			object[] attributes = typeof(_SecurityService).GetCustomAttributes(typeof(WebServiceBindingAttribute), false);

			if (attributes != null && attributes.Length > 0)
			{
				folder = (attributes[0] as WebServiceBindingAttribute).Namespace;
				folder = folder.Replace("http://", string.Empty);
				folder = folder.Replace("https://", string.Empty);
				folder = folder.Replace("AutodeskDM", string.Empty);
				folder = folder.Replace("Autodesk", string.Empty);
				folder = Autodesk.Connectivity.WebServicesTools.WebServiceManager.Internal.FixFolderName(folder);
				folder = folder.Trim("_".ToCharArray());
			}

			return folder;
		}

		public int MaxMessageLengthInBytes()
		{
			return WebServicesConfiguration.MessagingConfiguration.MaxMessageLengthInBytes;
		}

		public int GetMtomMaxMimeParts()
		{
			return WebServicesConfiguration.MessagingConfiguration.MtomMaxMimeParts;
		}

		public Type GetResponseProcessingExceptionType()
		{
			return typeof(ResponseProcessingException);
		}

		public Exception GetResponseProcessingExceptionMostInnerException(Exception ex)
		{
			// Null means the exception is not a WSE ResponseProcessingException, so callers can
			// test the result instead of the type.
			if (!(ex is ResponseProcessingException))
			{
				return null;
			}
			// The loop goes to the deepest inner exception, which usually carries the real cause;
			// if there is no inner exception, ex itself is returned.
			while (ex.InnerException != null)
			{
				ex = ex.InnerException;
			}
			return ex;
		}

		public bool IsSecurityFaultException(Exception ex)
		{
			// Only Microsoft.Web.Services3.Security.SecurityFault and its subclasses match; other
			// SOAP faults return false.
			return ex is Microsoft.Web.Services3.Security.SecurityFault;
		}
	}
}

using System;
using System.Web.Services.Protocols;
namespace Autodesk.Connectivity.Explorer.Extensibility
{
	/// <summary>
	/// Provides the connection context
	/// for using a Vault Web Service.
	/// </summary>
	/// <remarks>
	/// A VaultContext can be passed to the <see cref="Autodesk.Connectivity.WebServicesTools.WebServiceManager"/>.
	/// </remarks>
	[Serializable]
	public sealed class VaultContext
	{
		private long m_userId;
		private string m_ticket;
		private System.Uri m_remoteBaseUrl;
		private string m_vaultName;
		/// <summary>
		/// Initializes a new instance of the <see cref="VaultContext"/> class.
		/// </summary>
		/// <param name="vaultName">The name of the Vault.</param>
		/// <param name="userId">The id of the user.</param>
		/// <param name="ticket">The ticket for the user, extracted from the ADMS Service.</param>
		/// <param name="remoteBaseUrl">The base URL to use when connecting to the remote server.</param>
		public VaultContext(string vaultName, long userId, string ticket, System.Uri remoteBaseUrl)
		{
			// Values are stored as given with no checks, so any of them may be null.
			m_vaultName = vaultName;
			m_userId = userId;
			m_ticket = ticket;
			m_remoteBaseUrl = remoteBaseUrl;
		}
		/// <summary>
		/// Returns the name of the Vault
		/// </summary>
		public string VaultName
		{
			get
			{
				return m_vaultName;
			}
		}
		/// <summary>
		/// Returns the id of the user
		/// </summary>
		public long UserId
		{
			get
			{
				return m_userId;
			}
		}
		/// <summary>
		/// Returns the ticket for the user, extracted from the ADMS Service.
		/// </summary>
		public string Ticket
		{
			get
			{
				return m_ticket;
			}
		}
		/// <summary>
		/// Returns the base URL to use when connecting to the remote server.
		/// Represents a URI for the remote data.
		/// </summary>
		public System.Uri RemoteBaseUrl
		{
			get
			{
				return m_remoteBaseUrl;
			}
		}
		/// <summary>
		/// Adjust a service's URI to be based on the Vault context's <see cref="RemoteBaseUrl"/> property.
		/// </summary>
		/// <param name="service">The service whose URI is to be adjust</param>
		/// <returns>The adjusted URI for the service</returns>
		/// <remarks>
		/// <para>The adjusted URI is based on the RemoteBaseUrl property, but retains the final path segment from the previous URI.</para>
		/// </remarks>
		public System.Uri AdjustUrl(SoapHttpClientProtocol service)
		{
			// A null service throws here; a null service.Url would instead fail on Substring.
			if (service == null)
			{
				throw new ArgumentNullException("service");
			}
			string oldUrl = service.Url;
			// Everything after the last slash is kept; with no slash LastIndexOf gives -1, so the
			// whole URL is kept. A URL ending in a slash yields an empty final part.
			string finalPart = oldUrl.Substring(oldUrl.LastIndexOf("/") + 1);
			return (new System.Uri(this.RemoteBaseUrl, finalPart));
		}
	}
}

/*
 * Forwards the four IWinAuthService sign-in calls to a wrapped IWinAuthServiceWebService, with
 * each public virtual method calling a protected underscore twin that calls ForwardTo. Every call
 * returns void, so any state a sign-in produces stays with the wrapped object.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
	public abstract class WinAuthService_ServiceForwardingBase : ServiceForwardingBase<IWinAuthServiceWebService>, IWinAuthService
	{
		protected WinAuthService_ServiceForwardingBase(IWinAuthServiceWebService forwardTo) : base(forwardTo)
		{
		}

		protected void SignIn_(String dataServer, String knowledgeVault)
		{
			ForwardTo.SignIn(dataServer, knowledgeVault);
		}

		/// <summary>
		/// Takes only the data server, unlike SignIn_, which also passes a vault name.
		/// </summary>
		protected void SignIn2_(String dataServer)
		{
			ForwardTo.SignIn2(dataServer);
		}

		/// <summary>
		/// The XmlElement attribute with DataType base64Binary tells XmlSerializer to write p as
		/// base64 text; it appears on this signature and on the public one.
		/// </summary>
		protected void SignInAltLicense_(String dataServer, String knowledgeVault, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] Byte[] p)
		{
			ForwardTo.SignInAltLicense(dataServer, knowledgeVault, p);
		}

		protected void SignInReadOnly_(String dataServer, String knowledgeVault)
		{
			ForwardTo.SignInReadOnly(dataServer, knowledgeVault);
		}

		public virtual void SignIn(String dataServer, String knowledgeVault)
		{
			this.SignIn_(dataServer, knowledgeVault);
		}

		public virtual void SignIn2(String dataServer)
		{
			this.SignIn2_(dataServer);
		}

		public virtual void SignInAltLicense(String dataServer, String knowledgeVault, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] Byte[] p)
		{
			this.SignInAltLicense_(dataServer, knowledgeVault, p);
		}

		public virtual void SignInReadOnly(String dataServer, String knowledgeVault)
		{
			this.SignInReadOnly_(dataServer, knowledgeVault);
		}
	}
}

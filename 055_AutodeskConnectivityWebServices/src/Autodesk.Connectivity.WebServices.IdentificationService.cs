/*
 * Wraps an IIdentificationServiceWebService and forwards its single call, GetServerIdentities,
 * through a protected underscore method to ForwardTo. A subclass can override the public method
 * and still reach the wrapped service.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
	public abstract class IdentificationService_ServiceForwardingBase : ServiceForwardingBase<IIdentificationServiceWebService>, IIdentificationServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IIdentificationService
	{
		protected IdentificationService_ServiceForwardingBase(IIdentificationServiceWebService forwardTo) : base(forwardTo) {}
		protected ServerIdentities GetServerIdentities_()
		{
			return ForwardTo.GetServerIdentities();
		}
		public virtual ServerIdentities GetServerIdentities()
		{
			return GetServerIdentities_();
		}
	}
}

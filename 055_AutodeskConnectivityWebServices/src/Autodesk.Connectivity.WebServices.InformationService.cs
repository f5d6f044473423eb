/*
 * Wraps an IInformationServiceWebService and forwards the server name, facility and product
 * queries to it unchanged. Each public virtual method calls a protected underscore twin that calls
 * ForwardTo. Overriding the public method intercepts the call, while the twin still reaches the
 * wrapped service.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
	public abstract class InformationService_ServiceForwardingBase : ServiceForwardingBase<IInformationServiceWebService>, IInformationServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IInformationService
	{
		protected InformationService_ServiceForwardingBase(IInformationServiceWebService forwardTo) : base(forwardTo) {}
		protected string GetServerName_()
		{
			return ForwardTo.GetServerName();
		}
		protected Facility[] GetSupportedFacilities_()
		{
			return ForwardTo.GetSupportedFacilities();
		}
		protected Product[] GetSupportedProducts_()
		{
			return ForwardTo.GetSupportedProducts();
		}
		/// <summary>
		/// The System and Supported queries are separate calls on the wrapped service; this class
		/// does not merge or compare their results.
		/// </summary>
		protected Facility[] GetSystemFacilities_()
		{
			return ForwardTo.GetSystemFacilities();
		}
		protected Product[] GetSystemProducts_()
		{
			return ForwardTo.GetSystemProducts();
		}
		public virtual string GetServerName()
		{
			return GetServerName_();
		}
		public virtual Facility[] GetSupportedFacilities()
		{
			return GetSupportedFacilities_();
		}
		public virtual Product[] GetSupportedProducts()
		{
			return GetSupportedProducts_();
		}
		public virtual Facility[] GetSystemFacilities()
		{
			return GetSystemFacilities_();
		}
		public virtual Product[] GetSystemProducts()
		{
			return GetSystemProducts_();
		}
	}
}

/*
 * Offers virtual public queries for the server name and for the supported and system facility and
 * product lists. Each public method calls a protected twin with a trailing underscore. That twin
 * forwards straight to the inherited Service member and returns its result unchanged. A subclass
 * can override a public method and still reach the plain forwarding call.
 */
namespace Autodesk.Connectivity.WebServices
{
    public abstract class InformationServiceBase : ServiceBase<IInformationService>,
            IInformationServiceWebService
    {
        /// <summary>
        /// This path ends in .asmx, unlike the .svc path of the identification service.
        /// </summary>
        internal const string RelativeUrl = "/AutodeskDM/Services/InformationService.asmx";

        /// <summary>
        /// One wrapped object serves as both base constructor arguments.
        /// </summary>
        protected InformationServiceBase(
            IInformationServiceWebServiceInternal service)
            :
            base(service, service) {}

        /// <exclude />
        protected string GetServerName_() {
            return Service.GetServerName();
        }

        /// <exclude />
        protected Facility[] GetSupportedFacilities_() {
            return Service.GetSupportedFacilities();
        }

        /// <exclude />
        protected Product[] GetSupportedProducts_() {
            return Service.GetSupportedProducts();
        }

        /// <exclude />
        protected Facility[] GetSystemFacilities_() {
            return Service.GetSystemFacilities();
        }

        /// <exclude />
        protected Product[] GetSystemProducts_() {
            return Service.GetSystemProducts();
        }

        /// <exclude />
        public virtual string GetServerName() {
            return GetServerName_();
        }

        /// <exclude />
        public virtual Facility[] GetSupportedFacilities() {
            return GetSupportedFacilities_();
        }

        /// <exclude />
        public virtual Product[] GetSupportedProducts() {
            return GetSupportedProducts_();
        }

        /// <exclude />
        public virtual Facility[] GetSystemFacilities() {
            return GetSystemFacilities_();
        }

        /// <exclude />
        public virtual Product[] GetSystemProducts() {
            return GetSystemProducts_();
        }

    }
}

/*
 * Exposes the server-identities query as a virtual public method that forwards, through a
 * protected helper, to the service object given to the constructor.
 */
namespace Autodesk.Connectivity.WebServices
{
    public abstract class IdentificationServiceBase : ServiceBase<IIdentificationService>,
            IIdentificationServiceWebService
    {
        internal const string RelativeUrl = "/AutodeskDM/Services/Filestore/v31/IdentificationService.svc";

        /// <summary>
        /// The same object is passed for both base constructor parameters.
        /// </summary>
        protected IdentificationServiceBase(IIdentificationServiceWebServiceInternal service)
            :
            base(service, service) {}
        /// <exclude />

        protected ServerIdentities GetServerIdentities_()
        {
            return Service.GetServerIdentities();
        }
        /// <exclude />
        public virtual ServerIdentities GetServerIdentities () {
            return GetServerIdentities_();
        }

    }
}

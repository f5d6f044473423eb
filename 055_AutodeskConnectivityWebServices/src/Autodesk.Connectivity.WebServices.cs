namespace Autodesk.Connectivity.WebServices {
    
    
    /// <summary>
    /// Identification service that returns identities of installed DM servers.
    /// </summary>
    public abstract class IdentificationServiceBase : ServiceBase<IIdentificationService>, IIdentificationServiceWebService, IWebService, IIdentificationService {
        
        /// <summary>
        /// Endpoint path, starting with a slash. This service uses a versioned .svc path, while the
        /// information service uses an .asmx path.
        /// </summary>
        internal const string RelativeUrl = "/AutodeskDM/Services/Filestore/v32/IdentificationService.svc";
        
        #region Constructor
        
        /// <summary>
        /// Constructs an instance of the object that implements <see cref="IIdentificationServiceWebService"/> interface.
        /// </summary>
        protected IdentificationServiceBase(IIdentificationServiceWebServiceInternal service) : base(service, service) {
        }
        #endregion
        
        #region Operations
        
        /// <summary>
        /// Returns server identities (ServerName &amp; ServerVersion corresponding codes)
        /// </summary>
        protected ServerIdentities GetServerIdentities_() {
            // Passes straight to the channel with no caching, checks or error handling, so any
            // exception from the call reaches the caller unchanged.
            return Service.GetServerIdentities();
        }
        
        /// <summary>
        /// Returns server identities (ServerName &amp; ServerVersion corresponding codes)
        /// </summary>
        public virtual ServerIdentities GetServerIdentities() {
            // Overrides can call GetServerIdentities_ to reach the channel directly; that method
            // is not virtual, so it never dispatches back into an override.
            return GetServerIdentities_();
        }
        #endregion
    }
    
    /// <summary>
    /// Information service.
    /// </summary>
    public abstract class InformationServiceBase : ServiceBase<IInformationService>, IInformationServiceWebService, IWebService, IInformationService {
        
        /// <summary>
        /// Internal, so only code in this assembly can read this path.
        /// </summary>
        internal const string RelativeUrl = "/AutodeskDM/Services/InformationService.asmx";
        
        #region Constructor
        
        /// <summary>
        /// Constructs an instance of the object that implements <see cref="IInformationService"/> interface.
        /// </summary>
        protected InformationServiceBase(IInformationServiceWebServiceInternal service) : base(service, service) {
        }
        #endregion
        
        #region Operations
        
        /// <summary>
        /// Gets a name of this server.
        /// </summary>
        protected string GetServerName_() {
            return Service.GetServerName();
        }
        
        /// <summary>
        /// Gets supported facilities.
        /// </summary>
        protected Facility[] GetSupportedFacilities_() {
            // The channel's array is returned without copying or checking for null or empty.
            return Service.GetSupportedFacilities();
        }
        
        /// <summary>
        /// Gets supported products.
        /// </summary>
        protected Product[] GetSupportedProducts_() {
            return Service.GetSupportedProducts();
        }
        
        /// <summary>
        /// Gets facilities supported by system.
        /// </summary>
        protected Facility[] GetSystemFacilities_() {
            return Service.GetSystemFacilities();
        }
        
        /// <summary>
        /// Gets products supported by system.
        /// </summary>
        protected Product[] GetSystemProducts_() {
            return Service.GetSystemProducts();
        }
        
        /// <summary>
        /// Gets a name of this server.
        /// </summary>
        public virtual string GetServerName() {
            // The virtual wrapper delegates to the non-virtual underscore method, so overrides can
            // add behaviour and still reach the plain channel call.
            return GetServerName_();
        }
        
        /// <summary>
        /// Gets supported facilities.
        /// </summary>
        public virtual Facility[] GetSupportedFacilities() {
            return GetSupportedFacilities_();
        }
        
        /// <summary>
        /// Gets supported products.
        /// </summary>
        public virtual Product[] GetSupportedProducts() {
            return GetSupportedProducts_();
        }
        
        /// <summary>
        /// Gets facilities supported by system.
        /// </summary>
        public virtual Facility[] GetSystemFacilities() {
            return GetSystemFacilities_();
        }
        
        /// <summary>
        /// Gets products supported by system.
        /// </summary>
        public virtual Product[] GetSystemProducts() {
            return GetSystemProducts_();
        }
        #endregion
    }
}

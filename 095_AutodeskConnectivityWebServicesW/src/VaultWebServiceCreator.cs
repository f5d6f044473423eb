/*
 * Builds the SOAP clients of the vault services from one set of creation settings. Each Create
 * method pairs a new binding from CreateBinding with an address from CreateAddress, and Setup
 * applies the settings to the client. Most methods hand a client wrapper a factory lambda, so the
 * client is built only when the wrapper invokes it, and again on each invocation. The rest build
 * the client at once and return it as its internal interface. The class keeps no state between
 * calls, so two calls with the same settings give independent clients.
 */
namespace Autodesk.Connectivity.WebServices.WCF
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Creates the client of each service for the server the settings name: a SOAP client over HTTP
    /// (HTTPS where the host address says so) at the service's path under /AutodeskDM/Services, held
    /// by its client wrapper where the service has one. Each call creates a new client.
    /// </summary>
    internal sealed class VaultWebServiceCreator : IVaultWebServiceCreator
    {
        /// <summary>
        /// The leading and trailing slashes matter: CreateAddress strips trailing slashes from the
        /// host before appending this, so every address has single slashes only while the service
        /// paths below carry no leading slash.
        /// </summary>
        private const string ServicesPath = "/AutodeskDM/Services/";

        public IAdminServiceWebServiceInternal CreateAdminService(VaultWebServiceCreationSettings settings)
        {
            // The lambda captures settings, so later changes to that object's properties show up
            // in clients the wrapper builds afterwards. Setup does not run here, only inside the
            // lambda.
            return new AdminSvc.AdminServiceClientWrapper(() => Setup(new AdminSvc.AdminServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/AdminService.svc")), settings));
        }

        public IAuthServiceWebServiceInternal CreateAuthService(VaultWebServiceCreationSettings settings)
        {
            return new AuthSvc.AuthServiceClientWrapper(() => Setup(new AuthSvc.AuthServiceClient(CreateBinding(settings), CreateAddress(settings, "Filestore/v31/AuthService.svc")), settings));
        }

        public IAutodeskAuthServiceWebServiceInternal CreateAutodeskAuthService(VaultWebServiceCreationSettings settings)
        {
            // Returned directly with no wrapper: the client is built and ApplySettings runs before
            // this method returns.
            return Setup(new AutodeskAuthSvc.AutodeskAuthServiceClient(CreateBinding(settings), CreateAddress(settings, "Filestore/v31/AutodeskAuthService.svc")), settings);
        }

        public IAnalyticsServiceWebServiceInternal CreateAnalyticsService(VaultWebServiceCreationSettings settings)
        {
            return Setup(new AnalyticsSvc.AnalyticsServiceClient(CreateBinding(settings), CreateAddress(settings, "Filestore/v31/AnalyticsService.svc")), settings);
        }

        public IBehaviorServiceWebServiceInternal CreateBehaviorService(VaultWebServiceCreationSettings settings)
        {
            return new BehaviorSvc.BehaviorServiceClientWrapper(() => Setup(new BehaviorSvc.BehaviorServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/BehaviorService.svc")), settings));
        }

        public ICategoryServiceWebServiceInternal CreateCategoryService(VaultWebServiceCreationSettings settings)
        {
            return new CategorySvc.CategoryServiceClientWrapper(() => Setup(new CategorySvc.CategoryServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/CategoryService.svc")), settings));
        }

        public IChangeOrderServiceWebServiceInternal CreateChangeOrderService(VaultWebServiceCreationSettings settings)
        {
            return new ChangeOrderSvc.ChangeOrderServiceClientWrapper(() => Setup(new ChangeOrderSvc.ChangeOrderServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/ChangeOrderService.svc")), settings));
        }

        public IContentServiceWebServiceInternal CreateContentService(VaultWebServiceCreationSettings settings)
        {
            return Setup(new ContentSvc.ContentServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/ContentService.svc")), settings);
        }

        public ICustomEntityServiceWebServiceInternal CreateCustomEntityService(VaultWebServiceCreationSettings settings)
        {
            return new CustomEntitySvc.CustomEntityServiceClientWrapper(() => Setup(new CustomEntitySvc.CustomEntityServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/CustomEntityService.svc")), settings));
        }

        public IDocumentServiceExtensionsWebServiceInternal CreateDocumentExService(VaultWebServiceCreationSettings settings)
        {
            return new DocumentExSvc.DocumentServiceExtensionsClientWrapper(() => Setup(new DocumentExSvc.DocumentServiceExtensionsClient(CreateBinding(settings), CreateAddress(settings, "v31/DocumentServiceExtensions.svc")), settings));
        }

        public IDocumentServiceWebServiceInternal CreateDocumentService(VaultWebServiceCreationSettings settings)
        {
            return new DocumentSvc.DocumentServiceClientWrapper(() => Setup(new DocumentSvc.DocumentServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/DocumentService.svc")), settings));
        }

        public IExternalSyncServiceWebServiceInternal CreateExternalSyncService(VaultWebServiceCreationSettings settings)
        {
            // Uses v32 where most services under the services path use v31; each path string must
            // match the server's layout exactly.
            return Setup(new ExternalSyncSvc.ExternalSyncServiceClient(CreateBinding(settings), CreateAddress(settings, "v32/ExternalSyncService.svc")), settings);
        }

        public IFilestoreServiceWebServiceInternal CreateFilestoreService(VaultWebServiceCreationSettings settings)
        {
            return new FilestoreSvc.FilestoreServiceClientWrapper(() => Setup(new FilestoreSvc.FilestoreServiceClient(CreateBinding(settings), CreateAddress(settings, "Filestore/v31/FilestoreService.svc")), settings));
        }

        public IFilestoreVaultServiceWebServiceInternal CreateFilestoreVaultService(VaultWebServiceCreationSettings settings)
        {
            return new FilestoreVaultSvc.FilestoreVaultServiceClientWrapper(() => Setup(new FilestoreVaultSvc.FilestoreVaultServiceClient(CreateBinding(settings), CreateAddress(settings, "Filestore/v31/FilestoreVaultService.svc")), settings));
        }

        public IForumServiceWebServiceInternal CreateForumService(VaultWebServiceCreationSettings settings)
        {
            return new ForumSvc.ForumServiceClientWrapper(() => Setup(new ForumSvc.ForumServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/ForumService.svc")), settings));
        }

        public IIdentificationServiceWebServiceInternal CreateIdentificationService(VaultWebServiceCreationSettings settings)
        {
            // Lies under Filestore/v32, unlike the other Filestore services, which use v31.
            return new IdentificationSvc.IdentificationServiceClientWrapper(() => Setup(new IdentificationSvc.IdentificationServiceClient(CreateBinding(settings), CreateAddress(settings, "Filestore/v32/IdentificationService.svc")), settings));
        }

        public IInformationServiceWebServiceInternal CreateInformationService(VaultWebServiceCreationSettings settings)
        {
            // An .asmx path directly under the services path, with no version folder, but with the
            // same binding as the .svc services.
            return new InformationSvc.InformationServiceClientWrapper(() => Setup(new InformationSvc.InformationServiceClient(CreateBinding(settings), CreateAddress(settings, "InformationService.asmx")), settings));
        }

        public IItemServiceWebServiceInternal CreateItemService(VaultWebServiceCreationSettings settings)
        {
            return new ItemSvc.ItemServiceClientWrapper(() => Setup(new ItemSvc.ItemServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/ItemService.svc")), settings));
        }

        public IJobServiceWebServiceInternal CreateJobService(VaultWebServiceCreationSettings settings)
        {
            return new JobSvc.JobServiceClientWrapper(() => Setup(new JobSvc.JobServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/JobService.svc")), settings));
        }

        public IKnowledgeLibraryServiceWebServiceInternal CreateKnowledgeLibraryService(VaultWebServiceCreationSettings settings)
        {
            return new KnowledgeLibrarySvc.KnowledgeLibraryServiceClientWrapper(() => Setup(new KnowledgeLibrarySvc.KnowledgeLibraryServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/KnowledgeLibraryService.svc")), settings));
        }

        public IKnowledgeVaultServiceWebServiceInternal CreateKnowledgeVaultService(VaultWebServiceCreationSettings settings)
        {
            return new KnowledgeVaultSvc.KnowledgeVaultServiceClientWrapper(() => Setup(new KnowledgeVaultSvc.KnowledgeVaultServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/KnowledgeVaultService.svc")), settings));
        }

        public ILifeCycleServiceWebServiceInternal CreateLifeCycleService(VaultWebServiceCreationSettings settings)
        {
            return new LifeCycleSvc.LifeCycleServiceClientWrapper(() => Setup(new LifeCycleSvc.LifeCycleServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/LifeCycleService.svc")), settings));
        }

        public INumberingServiceWebServiceInternal CreateNumberingService(VaultWebServiceCreationSettings settings)
        {
            return new NumberingSvc.NumberingServiceClientWrapper(() => Setup(new NumberingSvc.NumberingServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/NumberingService.svc")), settings));
        }

        public IPackageServiceWebServiceInternal CreatePackageService(VaultWebServiceCreationSettings settings)
        {
            return new PackageSvc.PackageServiceClientWrapper(() => Setup(new PackageSvc.PackageServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/PackageService.svc")), settings));
        }

        public IPropertyServiceWebServiceInternal CreatePropertyService(VaultWebServiceCreationSettings settings)
        {
            return new PropertySvc.PropertyServiceClientWrapper(() => Setup(new PropertySvc.PropertyServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/PropertyService.svc")), settings));
        }

        public IReplicationServiceWebServiceInternal CreateReplicationService(VaultWebServiceCreationSettings settings)
        {
            return new ReplicationSvc.ReplicationServiceClientWrapper(() => Setup(new ReplicationSvc.ReplicationServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/ReplicationService.svc")), settings));
        }

        public IRevisionServiceWebServiceInternal CreateRevisionService(VaultWebServiceCreationSettings settings)
        {
            return new RevisionSvc.RevisionServiceClientWrapper(() => Setup(new RevisionSvc.RevisionServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/RevisionService.svc")), settings));
        }

        public ISecurityServiceWebServiceInternal CreateSecurityService(VaultWebServiceCreationSettings settings)
        {
            return Setup(new SecuritySvc.SecurityServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/SecurityService.svc")), settings);
        }

        public ISharePointServiceWebServiceInternal CreateSharePointService(VaultWebServiceCreationSettings settings)
        {
            return Setup(new SharePointSvc.SharePointServiceClient(CreateBinding(settings), CreateAddress(settings, "v31/SharePointService.svc")), settings);
        }

        public IWinAuthServiceWebServiceInternal CreateWinAuthService(VaultWebServiceCreationSettings settings)
        {
            // One folder deeper than the other Filestore services, under WinAuth.
            return Setup(new WinAuthSvc.WinAuthServiceClient(CreateBinding(settings), CreateAddress(settings, "Filestore/v31/WinAuth/WinAuthService.svc")), settings);
        }

        /// <summary>
        /// The address of a service: the host of the settings (http:// where it names no scheme), the
        /// services path and the service's own path.
        /// </summary>
        internal static EndpointAddress CreateAddress(VaultWebServiceCreationSettings settings, string servicePath)
        {
            // TrimEnd removes every trailing slash. For example, "server//" becomes "server", so
            // joining it with ServicesPath never yields a double slash. A null HostUrl throws
            // here.
            string host = settings.HostUrl.TrimEnd('/');
            if (host.IndexOf("://", StringComparison.Ordinal) < 0)
                host = "http://" + host;
            return new EndpointAddress(host + ServicesPath + servicePath);
        }

        internal static Binding CreateBinding(VaultWebServiceCreationSettings settings)
        {
            var binding = new BasicHttpBinding(settings.HostUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
            // Raises the received-message limit from WCF's default of 65536 bytes, so large
            // responses are not rejected.
            binding.MaxReceivedMessageSize = int.MaxValue;
            // In the basic binding's default buffered mode, WCF requires MaxBufferSize to equal
            // MaxReceivedMessageSize, so both are set to the same value.
            binding.MaxBufferSize = int.MaxValue;
            // The reader quotas cap arrays, strings and bytes per read in each message; left at
            // their defaults, large id arrays or long strings would fail to deserialize.
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
            // Copies the basic binding's elements into a CustomBinding so that one more element
            // can be added to its stack.
            var custom = new CustomBinding(binding);
            // Index 0 puts the element above every element taken from the basic binding. Appending
            // would place it after the transport, which WCF requires to stay last.
            custom.Elements.Insert(0, new FaultConverterBindingElement());
            return custom;
        }

        /// <summary>
        /// Returns the same instance it was given, so the Create methods can build, configure and
        /// return a client in one expression. The constraint lets any client type that implements
        /// IWebServiceClientSettings pass through.
        /// </summary>
        private static T Setup<T>(T client, VaultWebServiceCreationSettings settings) where T : IWebServiceClientSettings
        {
            client.ApplySettings(settings);
            return client;
        }
    }
}

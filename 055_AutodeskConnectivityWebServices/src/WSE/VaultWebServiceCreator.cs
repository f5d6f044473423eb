/*
 * Builds the WSE proxy for each Vault web service behind the IVaultWebServiceCreator interface.
 * Each Create method returns a new proxy on every call and keeps no cache, so proxies never share
 * URL, timeout or credential settings. Proxy constructors point at a localhost default address, as
 * the SharePoint and WinAuth proxies show. Callers must therefore set the Url and credentials
 * through IWebService before making any request. VaultServices exposes one shared instance of this
 * factory.
 */
namespace Autodesk.Connectivity.WebServices.WSE
{
	using System.Web.Services;
	using Microsoft.Web.Services3;
	using Microsoft.Web.Services3.Design;
	using Microsoft.Web.Services3.Configuration;
	using Autodesk.Connectivity.WebServices.WSE;

	internal class VaultWebServiceCreator : IVaultWebServiceCreator
	{
		public IAdminServiceWebService CreateAdminService()
		{
			return new _AdminService();
		}

		public IAuthServiceWebService CreateAuthService()
		{
			return new _AuthService();
		}

		public IBehaviorServiceWebService CreateBehaviorService()
		{
			return new _BehaviorService();
		}

		public ICategoryServiceWebService CreateCategoryService()
		{
			return new _CategoryService();
		}

		public IChangeOrderServiceWebService CreateChangeOrderService()
		{
			return new _ChangeOrderService();
		}

		public IContentServiceWebService CreateContentService()
		{
			return new _ContentService();
		}

		public ICustomEntityServiceWebService CreateCustomEntityService()
		{
			return new _CustomEntityService();
		}

		/// <summary>
		/// The interface method is named DocumentEx but returns the _DocumentServiceExtensions
		/// proxy.
		/// </summary>
		public IDocumentServiceExtensionsWebService CreateDocumentExService()
		{
			return new _DocumentServiceExtensions();
		}

		public IDocumentServiceWebService CreateDocumentService()
		{
			return new _DocumentService();
		}

		public IFilestoreServiceWebService CreateFilestoreService()
		{
			return new _FilestoreService();
		}

		public IFilestoreVaultServiceWebService CreateFilestoreVaultService()
		{
			return new _FilestoreVaultService();
		}

		public IForumServiceWebService CreateForumService()
		{
			return new _ForumService();
		}

		public IIdentificationServiceWebService CreateIdentificationService()
		{
			return new _IdentificationService();
		}

		public IInformationServiceWebService CreateInformationService()
		{
			return new _InformationService();
		}

		public IItemServiceWebService CreateItemService()
		{
			return new _ItemService();
		}

		public IJobServiceWebService CreateJobService()
		{
			return new _JobService();
		}

		public IKnowledgeLibraryServiceWebService CreateKnowledgeLibraryService()
		{
			return new _KnowledgeLibraryService();
		}

		public IKnowledgeVaultServiceWebService CreateKnowledgeVaultService()
		{
			return new _KnowledgeVaultService();
		}

		public ILifeCycleServiceWebService CreateLifeCycleService()
		{
			return new _LifeCycleService();
		}

		public IPackageServiceWebService CreatePackageService()
		{
			return new _PackageService();
		}

		public IPropertyServiceWebService CreatePropertyService()
		{
			return new _PropertyService();
		}

		public IReplicationServiceWebService CreateReplicationService()
		{
			return new _ReplicationService();
		}

		public IRevisionServiceWebService CreateRevisionService()
		{
			return new _RevisionService();
		}

		public ISecurityServiceWebService CreateSecurityService()
		{
			// GetServerNamespace reads this proxy type's WebServiceBinding namespace, so that
			// type's binding also decides the folder name.
			return new _SecurityService();
		}

		/// <summary>
		/// The proxy sends SecurityHeaderValue as a SOAP header on each call; the server does not
		/// write it back.
		/// </summary>
		public ISharePointServiceWebService CreateSharePointService()
		{
			return new _SharePointService();
		}

		/// <summary>
		/// WinAuth's sign-in calls mark SecurityHeaderValue as InOut. The header the server returns
		/// is therefore copied back into this proxy's SecurityHeaderValue, and the caller can reuse
		/// it on later service proxies.
		/// </summary>
		public IWinAuthServiceWebService CreateWinAuthService()
		{
			return new _WinAuthService();
		}
	}
}

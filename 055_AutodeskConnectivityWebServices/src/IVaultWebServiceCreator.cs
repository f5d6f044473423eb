/*
 * Factory with one method per vault service, each taking a VaultWebServiceCreationSettings object
 * and returning that service's internal ...WebServiceInternal interface rather than its public
 * one. The interface has no default implementations, so adding a service here means every creator
 * class has to implement the new method before it compiles.
 */
namespace Autodesk.Connectivity.WebServices
{
  public interface IVaultWebServiceCreator
  {
    IAdminServiceWebServiceInternal CreateAdminService(VaultWebServiceCreationSettings settings);

    /// <summary>
    /// Three sign-in services are created separately (this one, CreateAutodeskAuthService and
    /// CreateWinAuthService), each returning its own interface.
    /// </summary>
    IAuthServiceWebServiceInternal CreateAuthService(VaultWebServiceCreationSettings settings);

    IAutodeskAuthServiceWebServiceInternal CreateAutodeskAuthService(VaultWebServiceCreationSettings settings);

    IAnalyticsServiceWebServiceInternal CreateAnalyticsService(VaultWebServiceCreationSettings settings);

    IBehaviorServiceWebServiceInternal CreateBehaviorService(VaultWebServiceCreationSettings settings);

    ICategoryServiceWebServiceInternal CreateCategoryService(VaultWebServiceCreationSettings settings);

    IChangeOrderServiceWebServiceInternal CreateChangeOrderService(VaultWebServiceCreationSettings settings);

    IContentServiceWebServiceInternal CreateContentService(VaultWebServiceCreationSettings settings);

    ICustomEntityServiceWebServiceInternal CreateCustomEntityService(VaultWebServiceCreationSettings settings);

    /// <summary>
    /// The document service has two creators: this one returns the extensions interface under the
    /// shorter DocumentEx name, and CreateDocumentService below returns the base one.
    /// </summary>
    IDocumentServiceExtensionsWebServiceInternal CreateDocumentExService(VaultWebServiceCreationSettings settings);

    IDocumentServiceWebServiceInternal CreateDocumentService(VaultWebServiceCreationSettings settings);

    IExternalSyncServiceWebServiceInternal CreateExternalSyncService(VaultWebServiceCreationSettings settings);

    /// <summary>
    /// Filestore and FilestoreVault are distinct services with distinct interfaces, so each needs
    /// its own creation call.
    /// </summary>
    IFilestoreServiceWebServiceInternal CreateFilestoreService(VaultWebServiceCreationSettings settings);

    IFilestoreVaultServiceWebServiceInternal CreateFilestoreVaultService(VaultWebServiceCreationSettings settings);

    IForumServiceWebServiceInternal CreateForumService(VaultWebServiceCreationSettings settings);

    IIdentificationServiceWebServiceInternal CreateIdentificationService(VaultWebServiceCreationSettings settings);

    IInformationServiceWebServiceInternal CreateInformationService(VaultWebServiceCreationSettings settings);

    IItemServiceWebServiceInternal CreateItemService(VaultWebServiceCreationSettings settings);

    IJobServiceWebServiceInternal CreateJobService(VaultWebServiceCreationSettings settings);

    /// <summary>
    /// Knowledge library and knowledge vault services come from separate methods, in line with the
    /// separate IKnowledgeLibraryService and IKnowledgeVaultService contracts.
    /// </summary>
    IKnowledgeLibraryServiceWebServiceInternal CreateKnowledgeLibraryService(VaultWebServiceCreationSettings settings);

    IKnowledgeVaultServiceWebServiceInternal CreateKnowledgeVaultService(VaultWebServiceCreationSettings settings);

    ILifeCycleServiceWebServiceInternal CreateLifeCycleService(VaultWebServiceCreationSettings settings);

    INumberingServiceWebServiceInternal CreateNumberingService(VaultWebServiceCreationSettings settings);

    IPackageServiceWebServiceInternal CreatePackageService(VaultWebServiceCreationSettings settings);

    IPropertyServiceWebServiceInternal CreatePropertyService(VaultWebServiceCreationSettings settings);

    IReplicationServiceWebServiceInternal CreateReplicationService(VaultWebServiceCreationSettings settings);

    IRevisionServiceWebServiceInternal CreateRevisionService(VaultWebServiceCreationSettings settings);

    ISecurityServiceWebServiceInternal CreateSecurityService(VaultWebServiceCreationSettings settings);

    ISharePointServiceWebServiceInternal CreateSharePointService(VaultWebServiceCreationSettings settings);

    IWinAuthServiceWebServiceInternal CreateWinAuthService(VaultWebServiceCreationSettings settings);
  }
}

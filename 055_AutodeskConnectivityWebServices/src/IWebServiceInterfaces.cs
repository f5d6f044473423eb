/*
 * Pairs each service contract with one of two marker contracts: the public variant combines it
 * with IWebService, and the internal variant combines it with IWebServiceInternal. None of the
 * pairs adds members, so a type implementing one must implement every member of both parents, and
 * the pair serves as one type naming that combination. The service base classes use the pairs in a
 * fixed way. Their constructor takes the internal variant while the class itself implements the
 * public variant, so one object given as the internal variant can fill both base roles.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Being empty, this interface is met only by a type that names it in its base list. C# does
    /// not match interfaces by shape, so a type implementing IAdminService and IWebService
    /// separately is not an IAdminServiceWebService.
    /// </summary>
    public interface IAdminServiceWebService : IAdminService, IWebService
    {
    }

    /// <summary>
    /// The internal variant shares the service contract with the public one above, so code holding
    /// either can call the same service methods; only the marker parent differs.
    /// </summary>
    public interface IAdminServiceWebServiceInternal : IAdminService, IWebServiceInternal
    {
    }

    public interface IAuthServiceWebService : IAuthService, IWebService
    {
    }

    public interface IAuthServiceWebServiceInternal : IAuthService, IWebServiceInternal
    {
    }

    public interface IAutodeskAuthServiceWebService : IAutodeskAuthService, IWebService
    {
    }

    public interface IAutodeskAuthServiceWebServiceInternal : IAutodeskAuthService, IWebServiceInternal
    {
    }

    public interface IAnalyticsServiceWebService : IAnalyticsService, IWebService
    {
    }

    public interface IAnalyticsServiceWebServiceInternal : IAnalyticsService, IWebServiceInternal
    {
    }

    public interface IBehaviorServiceWebService : IBehaviorService, IWebService
    {
    }

    public interface IBehaviorServiceWebServiceInternal : IBehaviorService, IWebServiceInternal
    {
    }

    public interface ICategoryServiceWebService : ICategoryService, IWebService
    {
    }

    public interface ICategoryServiceWebServiceInternal : ICategoryService, IWebServiceInternal
    {
    }

    public interface IChangeOrderServiceWebService : IChangeOrderService, IWebService
    {
    }

    public interface IChangeOrderServiceWebServiceInternal : IChangeOrderService, IWebServiceInternal
    {
    }

    public interface IContentServiceWebService : IContentService, IWebService
    {
    }

    public interface IContentServiceWebServiceInternal : IContentService, IWebServiceInternal
    {
    }

    public interface ICustomEntityServiceWebService : ICustomEntityService, IWebService
    {
    }

    public interface ICustomEntityServiceWebServiceInternal : ICustomEntityService, IWebServiceInternal
    {
    }

    /// <summary>
    /// Wraps the contract declared in IDocumentServiceExtensions, which carries the folder, file,
    /// markup and lifecycle update operations.
    /// </summary>
    public interface IDocumentServiceExtensionsWebService : IDocumentServiceExtensions, IWebService
    {
    }

    public interface IDocumentServiceExtensionsWebServiceInternal : IDocumentServiceExtensions, IWebServiceInternal
    {
    }

    public interface IDocumentServiceWebService : IDocumentService, IWebService
    {
    }

    public interface IDocumentServiceWebServiceInternal : IDocumentService, IWebServiceInternal
    {
    }

    public interface IFilestoreServiceWebService : IFilestoreService, IWebService
    {
    }

    /// <summary>
    /// Joins IFilestoreService, whose download methods return System.IO.Stream, to the internal
    /// marker.
    /// </summary>
    public interface IFilestoreServiceWebServiceInternal : IFilestoreService, IWebServiceInternal
    {
    }

    public interface IFilestoreVaultServiceWebService : IFilestoreVaultService, IWebService
    {
    }

    public interface IFilestoreVaultServiceWebServiceInternal : IFilestoreVaultService, IWebServiceInternal
    {
    }

    public interface IForumServiceWebService : IForumService, IWebService
    {
    }

    public interface IForumServiceWebServiceInternal : IForumService, IWebServiceInternal
    {
    }

    public interface IIdentificationServiceWebService : IIdentificationService, IWebService
    {
    }

    public interface IIdentificationServiceWebServiceInternal : IIdentificationService, IWebServiceInternal
    {
    }

    public interface IInformationServiceWebService : IInformationService, IWebService
    {
    }

    public interface IInformationServiceWebServiceInternal : IInformationService, IWebServiceInternal
    {
    }

    public interface IItemServiceWebService : IItemService, IWebService
    {
    }

    public interface IItemServiceWebServiceInternal : IItemService, IWebServiceInternal
    {
    }

    public interface IJobServiceWebService : IJobService, IWebService
    {
    }

    public interface IJobServiceWebServiceInternal : IJobService, IWebServiceInternal
    {
    }

    public interface IKnowledgeLibraryServiceWebService : IKnowledgeLibraryService, IWebService
    {
    }

    public interface IKnowledgeLibraryServiceWebServiceInternal : IKnowledgeLibraryService, IWebServiceInternal
    {
    }

    /// <summary>
    /// KnowledgeVaultServiceBase implements this public variant and also names IWebService and
    /// IKnowledgeVaultService again in its base list.
    /// </summary>
    public interface IKnowledgeVaultServiceWebService : IKnowledgeVaultService, IWebService
    {
    }

    /// <summary>
    /// KnowledgeVaultServiceBase takes this internal variant in its constructor and passes the one
    /// instance to its base for both parameters.
    /// </summary>
    public interface IKnowledgeVaultServiceWebServiceInternal : IKnowledgeVaultService, IWebServiceInternal
    {
    }

    /// <summary>
    /// LifeCycleServiceBase implements this public variant, as KnowledgeVaultServiceBase does for
    /// the vault pair.
    /// </summary>
    public interface ILifeCycleServiceWebService : ILifeCycleService, IWebService
    {
    }

    /// <summary>
    /// LifeCycleServiceBase takes this internal variant in its constructor and gives the same
    /// instance to both base parameters.
    /// </summary>
    public interface ILifeCycleServiceWebServiceInternal : ILifeCycleService, IWebServiceInternal
    {
    }

    public interface INumberingServiceWebService : INumberingService, IWebService
    {
    }

    public interface INumberingServiceWebServiceInternal : INumberingService, IWebServiceInternal
    {
    }

    public interface IPackageServiceWebService : IPackageService, IWebService
    {
    }

    public interface IPackageServiceWebServiceInternal : IPackageService, IWebServiceInternal
    {
    }

    public interface IPropertyServiceWebService : IPropertyService, IWebService
    {
    }

    public interface IPropertyServiceWebServiceInternal : IPropertyService, IWebServiceInternal
    {
    }

    public interface IReplicationServiceWebService : IReplicationService, IWebService
    {
    }

    public interface IReplicationServiceWebServiceInternal : IReplicationService, IWebServiceInternal
    {
    }

    public interface IRevisionServiceWebService : IRevisionService, IWebService
    {
    }

    public interface IRevisionServiceWebServiceInternal : IRevisionService, IWebServiceInternal
    {
    }

    public interface ISecurityServiceWebService : ISecurityService, IWebService
    {
    }

    public interface ISecurityServiceWebServiceInternal : ISecurityService, IWebServiceInternal
    {
    }

    public interface ISharePointServiceWebService : ISharePointService, IWebService
    {
    }

    public interface ISharePointServiceWebServiceInternal : ISharePointService, IWebServiceInternal
    {
    }

    public interface IWinAuthServiceWebService : IWinAuthService, IWebService
    {
    }

    public interface IWinAuthServiceWebServiceInternal : IWinAuthService, IWebServiceInternal
    {
    }

    public interface IExternalSyncServiceWebService : IExternalSyncService, IWebService
    {
    }

    /// <summary>
    /// The last pair follows the same pattern. A base class built the way the two shown ones are
    /// needs both variants of its contract declared here: it takes the internal one and implements
    /// the public one.
    /// </summary>
    public interface IExternalSyncServiceWebServiceInternal : IExternalSyncService, IWebServiceInternal
    {
    }
}

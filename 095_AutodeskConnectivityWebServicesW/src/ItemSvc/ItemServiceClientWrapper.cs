/*
 * Forwards item service operations one to one. Each public method creates an operation object with
 * WebServiceClientOperationWrapper.Create, calls the same-named method on the inherited Service
 * member with its arguments unchanged, and returns that call's result. The using block disposes
 * the operation object when the call completes or throws, and no exception is caught here. The
 * class has no fields, so values that link calls, such as the promote timestamp or the search
 * bookmark, must be held by the caller.
 */
using System;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServices.WCF.ItemSvc
{
  /// <summary>
  /// The class is sealed and internal, so code outside the assembly reaches it only through the
  /// interfaces it implements. The generic arguments bind the base class and every Create call
  /// below to ItemServiceClient and ItemService.
  /// </summary>
  internal sealed class ItemServiceClientWrapper : WebServiceClientWrapper<ItemServiceClient, ItemService>, IItemServiceWebServiceInternal, IWebServiceInternal, IDisposable, IItemService
  {
    /// <summary>
    /// The factory only goes to the base constructor; nothing in this class invokes it.
    /// </summary>
    public ItemServiceClientWrapper(Func<ItemServiceClient> serviceCreator)
      : base(serviceCreator)
    {
    }

    /// <summary>
    /// compIds, assignAll and autoAssignDuplicates reach Service with no null or length checks
    /// here. Any failure raised by the Service call passes out through the using block, which still
    /// disposes the operation object first.
    /// </summary>
    public void AddComponentsToPromote(long[] compIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.AddComponentsToPromote(compIds, assignAll, autoAssignDuplicates);
    }

    /// <summary>
    /// This is the same shape as AddComponentsToPromote but takes file ids. The two methods differ
    /// only in which Service method they call.
    /// </summary>
    public void AddFilesToPromote(long[] fileIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.AddFilesToPromote(fileIds, assignAll, autoAssignDuplicates);
    }

    /// <summary>
    /// restrictions is an out parameter assigned by the Service call; if that call throws, the
    /// exception leaves this method before the caller can read it. The three input arrays go
    /// through as given, with nothing here checking that their lengths match.
    /// </summary>
    public ItemNum[] AddItemNumbers(long[] itemMasterIds, long[] numberingSchemeIds, StringArray[] fieldInputs, out ProductRestric[] restrictions)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.AddItemNumbers(itemMasterIds, numberingSchemeIds, fieldInputs, out restrictions);
    }

    /// <summary>
    /// The returned Item is evaluated before the using block ends, so the operation object is
    /// disposed after Service.AddItemRevision has produced its value and before the caller receives
    /// it.
    /// </summary>
    public Item AddItemRevision(long categoryId)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.AddItemRevision(categoryId);
    }

    /// <summary>
    /// This differs from AddItemRevision only in passing numberingSchemeId as well, to a separate
    /// Service method.
    /// </summary>
    public Item AddItemRevisionWithScheme(long categoryId, long numberingSchemeId)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.AddItemRevisionWithScheme(categoryId, numberingSchemeId);
    }

    /// <summary>
    /// conversion is a double passed through untouched, with no zero or range check made here.
    /// baseUofMID is forwarded as the last argument.
    /// </summary>
    public UnitOfMeasure AddUnitOfMeasure(string unitName, string abbreviation, double conversion, long baseUofMID)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.AddUnitOfMeasure(unitName, abbreviation, conversion, baseUofMID);
    }

    /// <summary>
    /// itemRevId comes first and compId second; both are long, so swapping them at a call site
    /// compiles without complaint.
    /// </summary>
    public Item AssignComponentToItem(long itemRevId, long compId)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.AssignComponentToItem(itemRevId, compId);
    }

    /// <summary>
    /// The argument order is the same as in AssignComponentToItem: the item revision id comes
    /// before the file id, and both are long.
    /// </summary>
    public Item AssignFileToItem(long itemRevId, long fileId)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.AssignFileToItem(itemRevId, fileId);
    }

    /// <summary>
    /// The bool array from Service is returned as is. This wrapper does not check that it holds one
    /// entry per name in svcMethods.
    /// </summary>
    public bool[] CheckRolePermissions(string[] svcMethods)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.CheckRolePermissions(svcMethods);
    }

    /// <summary>
    /// itemMasterIds and itemNumbers are two arrays passed side by side. Nothing here pairs them up
    /// or checks that their lengths agree.
    /// </summary>
    public void CommitItemNumbers(long[] itemMasterIds, string[] itemNumbers)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.CommitItemNumbers(itemMasterIds, itemNumbers);
    }

    /// <summary>
    /// Eight arguments are forwarded by position. The primary and secondary values share types (two
    /// longs, two DateTimes, two BOMTyp), so exchanging them compiles but changes which side of the
    /// comparison each one lands on.
    /// </summary>
    public ItemBOMAndDiff CompareItemBOMs(long primaryItemID, long secondaryItemID, DateTime primaryDate, DateTime secondaryDate, BOMTyp primaryType, BOMTyp secondaryType, BOMViewEditOptions options, long[] propertyDefIDs)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.CompareItemBOMs(primaryItemID, secondaryItemID, primaryDate, secondaryDate, primaryType, secondaryType, options, propertyDefIDs);
    }

    /// <summary>
    /// DeleteItems takes the same argument as DeleteItemsUnconditional below. Here the two differ
    /// only in the Service method they call.
    /// </summary>
    public void DeleteItems(long[] itemMasterIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.DeleteItems(itemMasterIds);
    }

    public void DeleteItemsUnconditional(long[] itemMasterIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.DeleteItemsUnconditional(itemMasterIds);
    }

    /// <summary>
    /// The single-id form and the array form below call separate Service methods. The array form
    /// returns Service's ItemDelStatus array without reshaping it.
    /// </summary>
    public ItemDelStatus DeleteItemVersionsByMasterItemId(long itemMasterId)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.DeleteItemVersionsByMasterItemId(itemMasterId);
    }

    public ItemDelStatus[] DeleteItemVersionsByMasterItemIds(long[] itemMasterIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.DeleteItemVersionsByMasterItemIds(itemMasterIds);
    }

    /// <summary>
    /// allMyLogins is passed straight through as a plain flag. This method returns nothing, so only
    /// an exception from Service reports a failure.
    /// </summary>
    public void DeleteUncommittedItems(bool allMyLogins)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.DeleteUncommittedItems(allMyLogins);
    }

    public void DeleteUnitOfMeasure(long uomID)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.DeleteUnitOfMeasure(uomID);
    }

    public void DeleteUnusedItemNumbers(long[] itemMasterIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.DeleteUnusedItemNumbers(itemMasterIds);
    }

    public Item[] EditItems(long[] itemRevisionIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.EditItems(itemRevisionIds);
    }

    /// <summary>
    /// bookmark is passed by ref, so whatever Service writes into it reaches the caller, and
    /// searchstatus is set by Service as an out value. This class keeps no bookmark, so searching
    /// across several calls depends on the caller passing the returned bookmark back in.
    /// </summary>
    public Item[] FindItemRevisionsBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, bool bRequestLatestOnly, ref string bookmark, out SrchStatus searchstatus)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.FindItemRevisionsBySearchConditions(searchConditions, sortConditions, bRequestLatestOnly, ref bookmark, out searchstatus);
    }

    /// <summary>
    /// compIds goes to Service as given. The long array it returns is handed back without matching
    /// it to the input order here.
    /// </summary>
    public long[] FindLatestItemRevisionIdsByComponentIds(long[] compIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.FindLatestItemRevisionIdsByComponentIds(compIds);
    }

    /// <summary>
    /// This method and GetAllUnitsOfMeasure below take no arguments and call different Service
    /// methods. Each returns Service's array unchanged.
    /// </summary>
    public UnitOfMeasure[] GetAllBaseUnitsOfMeasure()
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetAllBaseUnitsOfMeasure();
    }

    public UnitOfMeasure[] GetAllUnitsOfMeasure()
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetAllUnitsOfMeasure();
    }

    public Wmark[] GetAllWatermarks()
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetAllWatermarks();
    }

    public ItemAttmt[] GetAttachmentsByItemIds(long[] itemIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetAttachmentsByItemIds(itemIds);
    }

    public CompProp[] GetComponentProperties(long itemId, long ctntSrcId)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetComponentProperties(itemId, ctntSrcId);
    }

    /// <summary>
    /// The two bools follow fileMasterId by position, with isReferenceDesignator before
    /// getResultsForNoBomFile. Swapping them compiles silently.
    /// </summary>
    public CtntSrcPropDef[] GetContentSourcePropertyDefinitionsByFileMasterId(long fileMasterId, bool isReferenceDesignator, bool getResultsForNoBomFile)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetContentSourcePropertyDefinitionsByFileMasterId(fileMasterId, isReferenceDesignator, getResultsForNoBomFile);
    }

    /// <summary>
    /// The configuration getters here and the matching setters further down each call their own
    /// Service method. Nothing is cached in this class, so every get reaches Service and every set
    /// is sent at once.
    /// </summary>
    public EnablementConfig GetEnablementConfiguration()
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetEnablementConfiguration();
    }

    public bool GetEnableWatermarking()
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetEnableWatermarking();
    }

    public ItemAssignBhv GetItemAssignmentBehavior()
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemAssignmentBehavior();
    }

    public ItemAssignRestric GetItemAssignmentRestrictions()
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemAssignmentRestrictions();
    }

    public ItemAutogroupBhv GetItemAutogroupBehavior()
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemAutogroupBehavior();
    }

    public bool GetItemAutounlinkEnabled()
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemAutounlinkEnabled();
    }

    /// <summary>
    /// itemAssocIds and propertyDefIds are both long arrays. Passing them in the wrong order
    /// compiles without error.
    /// </summary>
    public ItemAssocProp[] GetItemBOMAssociationProperties(long[] itemAssocIds, long[] propertyDefIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemBOMAssociationProperties(itemAssocIds, propertyDefIds);
    }

    /// <summary>
    /// recurse is forwarded unchanged; this wrapper does not walk the associations itself.
    /// </summary>
    public ItemAssoc[] GetItemBOMAssociationsByItemIds(long[] itemIds, bool recurse)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemBOMAssociationsByItemIds(itemIds, recurse);
    }

    /// <summary>
    /// dateOfInterest is a DateTime passed through with no time zone or Kind conversion here. type
    /// and options follow it.
    /// </summary>
    public ItemBOM GetItemBOMByItemIdAndDate(long itemIterationId, DateTime dateOfInterest, BOMTyp type, BOMViewEditOptions options)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemBOMByItemIdAndDate(itemIterationId, dateOfInterest, type, options);
    }

    /// <summary>
    /// Unlike GetItemBOMByItemIdAndDate, the BOM type comes before the date here. The two
    /// signatures therefore do not line up by position.
    /// </summary>
    public ItemBOMFileAssoc[] GetItemBOMFileAssociationsByDate(long parentItemIterationId, BOMTyp bomType, DateTime dateOfInterest, bool includeAttachments)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemBOMFileAssociationsByDate(parentItemIterationId, bomType, dateOfInterest, includeAttachments);
    }

    /// <summary>
    /// Both strings go to Service as given, with no trimming or null check here.
    /// </summary>
    public Item GetItemByItemNumberAndRevisionNumber(string itemNumber, string revisionNumber)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemByItemNumberAndRevisionNumber(itemNumber, revisionNumber);
    }

    public ProductRestric[] GetItemDeleteRestrictionsByIds(long[] itemIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemDeleteRestrictionsByIds(itemIds);
    }

    /// <summary>
    /// linkTypeOptions is forwarded unchanged. It is the same ItemFileLnkTypOpt type that
    /// GetItemsByFileIdAndLinkTypeOptions takes.
    /// </summary>
    public ItemFileAssoc[] GetItemFileAssociationsByItemIds(long[] itemIds, ItemFileLnkTypOpt linkTypeOptions)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemFileAssociationsByItemIds(itemIds, linkTypeOptions);
    }

    public Item[] GetItemHistoryByItemMasterId(long itemMasterId, ItemHistoryTyp historyTyp)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemHistoryByItemMasterId(itemMasterId, historyTyp);
    }

    public Item[] GetItemsByAttachmentFileId(long fileId)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemsByAttachmentFileId(fileId);
    }

    public Item[] GetItemsByFileId(long fileId)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemsByFileId(fileId);
    }

    public Item[] GetItemsByFileIdAndLinkTypeOptions(long fileId, ItemFileLnkTypOpt linkTypeOptions)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemsByFileIdAndLinkTypeOptions(fileId, linkTypeOptions);
    }

    public Item[] GetItemsByIds(long[] itemIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemsByIds(itemIds);
    }

    /// <summary>
    /// committedOnly is forwarded with the revision ids. The Item array from Service is returned as
    /// is.
    /// </summary>
    public Item[] GetItemsByRevisionIds(long[] itemRevisionIds, bool committedOnly)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetItemsByRevisionIds(itemRevisionIds, committedOnly);
    }

    public Item GetLatestItemByItemMasterId(long itemMasterId)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetLatestItemByItemMasterId(itemMasterId);
    }

    public Item GetLatestItemByItemNumber(string itemNumber)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetLatestItemByItemNumber(itemNumber);
    }

    /// <summary>
    /// This is the array form of GetLatestItemByItemMasterId above. It calls its own Service method
    /// rather than looping over the single-id call.
    /// </summary>
    public Item[] GetLatestItemsByItemMasterIds(long[] itemMasterIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetLatestItemsByItemMasterIds(itemMasterIds);
    }

    public Item GetLifecycleRollbackTargetItem(long itemMasterId)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetLifecycleRollbackTargetItem(itemMasterId);
    }

    public BOMComp[] GetPrimaryComponentsByItemIds(long[] itemIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetPrimaryComponentsByItemIds(itemIds);
    }

    /// <summary>
    /// timestamp is an out value set by Service. PromoteComponents and GetPromoteComponentsResults
    /// below also take a DateTime timestamp, and because this class stores nothing, the caller must
    /// carry this value to those calls.
    /// </summary>
    public GetPromoteOrderResults GetPromoteComponentOrder(out DateTime timestamp)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetPromoteComponentOrder(out timestamp);
    }

    /// <summary>
    /// timestamp goes straight to Service. Nothing here checks it against an earlier
    /// GetPromoteComponentOrder result.
    /// </summary>
    public ItemsAndFiles GetPromoteComponentsResults(DateTime timestamp)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetPromoteComponentsResults(timestamp);
    }

    public PropConstrFailure[] GetPropertyConstraintFailuresByItemMasterIds(long[] masterIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetPropertyConstraintFailuresByItemMasterIds(masterIds);
    }

    public PropInst[] GetReferenceDesignatorProperties(long[] itemRefDesIds, long[] propertyDefIDs)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetReferenceDesignatorProperties(itemRefDesIds, propertyDefIDs);
    }

    public RestrictLifecycleChange GetRestrictLifeCycleStateChangeToChangeOrder()
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetRestrictLifeCycleStateChangeToChangeOrder();
    }

    public ItemSubComponentLinkType GetSubComponentLinkTypeForAssignItem()
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetSubComponentLinkTypeForAssignItem();
    }

    public UnitOfMeasure GetUnitOfMeasureById(long uomID)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetUnitOfMeasureById(uomID);
    }

    public UnitOfMeasure[] GetUnitOfMeasureFamilyByUnitOfMeasureId(long uomID)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetUnitOfMeasureFamilyByUnitOfMeasureId(uomID);
    }

    public Wmark GetWatermarkByItemIdAndFileId(long itemId, long fileId)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.GetWatermarkByItemIdAndFileId(itemId, fileId);
    }

    /// <summary>
    /// itemIterationId is forwarded, and the Item returned by Service is passed back unchanged.
    /// </summary>
    public Item ItemRollbackLifeCycleState(long itemIterationId)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.ItemRollbackLifeCycleState(itemIterationId);
    }

    public void PromoteComponentLinks(long[] compIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.PromoteComponentLinks(compIds);
    }

    /// <summary>
    /// Here the timestamp comes before compIds, the reverse of the many methods in this class where
    /// ids lead.
    /// </summary>
    public void PromoteComponents(DateTime timestamp, long[] compIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.PromoteComponents(timestamp, compIds);
    }

    /// <summary>
    /// sourceItemIds and destIds are two long arrays forwarded unchecked, so their order at the
    /// call site matters and is not caught by the compiler.
    /// </summary>
    public Item[] ReassignComponentsToDifferentItems(long[] sourceItemIds, long[] destIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.ReassignComponentsToDifferentItems(sourceItemIds, destIds);
    }

    /// <summary>
    /// The EnablementConfig object is passed through whole; nothing here reads or alters its
    /// contents.
    /// </summary>
    public void SetEnablementConfiguration(EnablementConfig enableConfig)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.SetEnablementConfiguration(enableConfig);
    }

    public void SetEnableWatermarking(bool enabled)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.SetEnableWatermarking(enabled);
    }

    public void SetItemAssignmentBehavior(ItemAssignBhv assignBhv)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.SetItemAssignmentBehavior(assignBhv);
    }

    public void SetItemAssignmentRestrictions(ItemAssignRestric assignRestric)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.SetItemAssignmentRestrictions(assignRestric);
    }

    public void SetItemAutogroupBehavior(ItemAutogroupBhv autogroupBhv)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.SetItemAutogroupBehavior(autogroupBhv);
    }

    public void SetItemAutounlinkEnabled(bool unlinkEnabled)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.SetItemAutounlinkEnabled(unlinkEnabled);
    }

    public void SetRestrictLifeCycleStateChangeToChangeOrder(RestrictLifecycleChange restrictToChangeOrder)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.SetRestrictLifeCycleStateChangeToChangeOrder(restrictToChangeOrder);
    }

    public void SetSubComponentLinkTypeForAssignItem(ItemSubComponentLinkType linkType)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.SetSubComponentLinkTypeForAssignItem(linkType);
    }

    /// <summary>
    /// itemIds is forwarded unchanged to Service.UndoEditItems, and no result comes back except a
    /// possible exception.
    /// </summary>
    public void UndoEditItems(long[] itemIds)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.UndoEditItems(itemIds);
    }

    /// <summary>
    /// This method takes whole Item objects rather than ids and forwards the array unchanged.
    /// </summary>
    public void UpdateAndCommitItems(Item[] itemRevisions)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.UpdateAndCommitItems(itemRevisions);
    }

    public Item UpdateAttachments(long itemRevId, Attmt[] attachments)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.UpdateAttachments(itemRevId, attachments);
    }

    /// <summary>
    /// itemId, itemAssocIds and props are forwarded together. The wrapper does not check that each
    /// association id has a matching props entry.
    /// </summary>
    public void UpdateItemBOMAssociationProperties(long itemId, long[] itemAssocIds, ItemAssocPropArray[] props)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.UpdateItemBOMAssociationProperties(itemId, itemAssocIds, props);
    }

    /// <summary>
    /// The ItemBOM returned by Service is handed back as is, after the operation object has been
    /// disposed.
    /// </summary>
    public ItemBOM UpdateItemBOMAssociations(long parentItemId, ItemAssocParam[] assocParams, BOMViewEditOptions options)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.UpdateItemBOMAssociations(parentItemId, assocParams, options);
    }

    /// <summary>
    /// itemMasterIds and categoryIds are parallel arrays forwarded with the comment string, with no
    /// length check here.
    /// </summary>
    public Item[] UpdateItemCategories(long[] itemMasterIds, long[] categoryIds, string comment)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.UpdateItemCategories(itemMasterIds, categoryIds, comment);
    }

    /// <summary>
    /// There are seven positional arguments: the revision id, one primary id with its
    /// isPrimarySubComp flag, then four long arrays. Swapping any two arrays compiles without
    /// error.
    /// </summary>
    public Item UpdateItemFileAssociations(long itemRevId, long primary, bool isPrimarySubComp, long[] secondary, long[] stdComp, long[] secSubComp, long[] tertLinks)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.UpdateItemFileAssociations(itemRevId, primary, isPrimarySubComp, secondary, stdComp, secSubComp, tertLinks);
    }

    /// <summary>
    /// This takes three parallel long arrays plus a comment. Like the other lifecycle updates
    /// below, it forwards them to Service without validation.
    /// </summary>
    public Item[] UpdateItemLifeCycleDefinitions(long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.UpdateItemLifeCycleDefinitions(itemMasterIds, toLCDefIds, toStateIds, comment);
    }

    /// <summary>
    /// Compared with UpdateItemLifeCycleDefinitions, this drops the definition ids and sends only
    /// target state ids.
    /// </summary>
    public Item[] UpdateItemLifeCycleStates(long[] itemMasterIds, long[] toStateIds, string comment)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.UpdateItemLifeCycleStates(itemMasterIds, toStateIds, comment);
    }

    /// <summary>
    /// This adds a string array of revision numbers to the state update. It lines up positionally
    /// with itemMasterIds and toStateIds only by the caller's convention, not by any check here.
    /// </summary>
    public Item[] UpdateItemLifeCycleStatesAndRevisions(long[] itemMasterIds, long[] toStateIds, string[] revNumbers, string comment)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.UpdateItemLifeCycleStatesAndRevisions(itemMasterIds, toStateIds, revNumbers, comment);
    }

    /// <summary>
    /// propValues holds one PropInstParamArray per position, alongside itemRevIds. Both arrays are
    /// passed through unchanged.
    /// </summary>
    public Item[] UpdateItemProperties(long[] itemRevIds, PropInstParamArray[] propValues)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.UpdateItemProperties(itemRevIds, propValues);
    }

    /// <summary>
    /// addedPropDefIds and removedPropDefIds are both long arrays, so exchanging them at a call
    /// site compiles but reverses the update.
    /// </summary>
    public Item[] UpdateItemPropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.UpdateItemPropertyDefinitions(masterIds, addedPropDefIds, removedPropDefIds, comment);
    }

    /// <summary>
    /// itemIds and revNumbers are forwarded with the comment string. The Item array returned by
    /// Service goes back unchanged.
    /// </summary>
    public Item[] UpdateItemRevisionNumbers(long[] itemIds, string[] revNumbers, string comment)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.UpdateItemRevisionNumbers(itemIds, revNumbers, comment);
    }

    /// <summary>
    /// This has the same parameter shape as AddComponentsToPromote, but the first array holds item
    /// revision ids rather than component ids.
    /// </summary>
    public void UpdatePromoteComponents(long[] itemRevIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.UpdatePromoteComponents(itemRevIds, assignAll, autoAssignDuplicates);
    }

    /// <summary>
    /// This extends UpdateItemRevisionNumbers with revDefIds. All three arrays and the comment are
    /// passed in this order.
    /// </summary>
    public Item[] UpdateRevisionDefinitionAndNumbers(long[] itemIds, long[] revDefIds, string[] revNumbers, string comment)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        return Service.UpdateRevisionDefinitionAndNumbers(itemIds, revDefIds, revNumbers, comment);
    }

    /// <summary>
    /// The UnitOfMeasure object is forwarded whole. Any change to it is made by Service, not by
    /// this wrapper.
    /// </summary>
    public void UpdateUnitOfMeasure(UnitOfMeasure UofM)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.UpdateUnitOfMeasure(UofM);
    }

    /// <summary>
    /// The full array of watermark definitions is sent to Service in a single call.
    /// </summary>
    public void UpdateWatermarkDefinitions(Wmark[] watermarkDefinitions)
    {
      using (WebServiceClientOperationWrapper.Create<ItemServiceClient, ItemService>(this))
        Service.UpdateWatermarkDefinitions(watermarkDefinitions);
    }
  }
}

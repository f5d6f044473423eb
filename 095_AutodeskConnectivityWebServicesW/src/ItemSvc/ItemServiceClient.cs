/*
 * Implements the item service contract by forwarding each call to the Channel inherited from
 * WebServiceBaseWCF. Almost every method passes its arguments through and returns the channel's
 * result, including ref and out parameters. AddItemNumbers is the one operation that uses a
 * message class: its public overload builds the request, calls the explicit interface method
 * through a cast of this, and splits the reply into a return value and an out parameter. Void
 * methods return nothing, so a failure reaches the caller only as an exception from the channel.
 */
namespace Autodesk.Connectivity.WebServices.WCF.ItemSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the ItemService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class ItemServiceClient : WebServiceBaseWCF<ItemService>, ItemService
    {
        /// <summary>
        /// Uses the base class's parameterless constructor for its binding and address.
        /// </summary>
        public ItemServiceClient()
        {
        }

        /// <summary>
        /// Hands the binding and endpoint address to the base class.
        /// </summary>
        public ItemServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        /// <summary>
        /// Void call: success means only that the channel returned without throwing.
        /// </summary>
        public void UpdateAndCommitItems(Item[] itemRevisions)
        {
            Channel.UpdateAndCommitItems(itemRevisions);
        }

        /// <summary>
        /// All seven arguments go through in order. The four id arrays are sent as given, nulls
        /// included.
        /// </summary>
        public Item UpdateItemFileAssociations(long itemRevId, long primary, bool isPrimarySubComp, long[] secondary, long[] stdComp, long[] secSubComp, long[] tertLinks)
        {
            return Channel.UpdateItemFileAssociations(itemRevId, primary, isPrimarySubComp, secondary, stdComp, secSubComp, tertLinks);
        }

        public Item UpdateAttachments(long itemRevId, Attmt[] attachments)
        {
            return Channel.UpdateAttachments(itemRevId, attachments);
        }

        /// <summary>
        /// The source and destination id arrays are sent side by side. The client does not compare
        /// their lengths.
        /// </summary>
        public Item[] ReassignComponentsToDifferentItems(long[] sourceItemIds, long[] destIds)
        {
            return Channel.ReassignComponentsToDifferentItems(sourceItemIds, destIds);
        }

        /// <summary>
        /// DeleteItems and DeleteItemsUnconditional take the same argument but call separate
        /// operations.
        /// </summary>
        public void DeleteItems(long[] itemMasterIds)
        {
            Channel.DeleteItems(itemMasterIds);
        }

        public void DeleteItemsUnconditional(long[] itemMasterIds)
        {
            Channel.DeleteItemsUnconditional(itemMasterIds);
        }

        /// <summary>
        /// Returns the channel's restriction array unchanged.
        /// </summary>
        public ProductRestric[] GetItemDeleteRestrictionsByIds(long[] itemIds)
        {
            return Channel.GetItemDeleteRestrictionsByIds(itemIds);
        }

        public Item GetLatestItemByItemMasterId(long itemMasterId)
        {
            return Channel.GetLatestItemByItemMasterId(itemMasterId);
        }

        public Item[] GetLatestItemsByItemMasterIds(long[] itemMasterIds)
        {
            return Channel.GetLatestItemsByItemMasterIds(itemMasterIds);
        }

        /// <summary>
        /// committedOnly is passed through. Any filtering happens in the service.
        /// </summary>
        public Item[] GetItemsByRevisionIds(long[] itemRevisionIds, bool committedOnly)
        {
            return Channel.GetItemsByRevisionIds(itemRevisionIds, committedOnly);
        }

        public Item[] GetItemHistoryByItemMasterId(long itemMasterId, ItemHistoryTyp historyTyp)
        {
            return Channel.GetItemHistoryByItemMasterId(itemMasterId, historyTyp);
        }

        /// <summary>
        /// The eight arguments go through in declared order, pairing each primary value with its
        /// secondary.
        /// </summary>
        public ItemBOMAndDiff CompareItemBOMs(long primaryItemID, long secondaryItemID, System.DateTime primaryDate, System.DateTime secondaryDate, BOMTyp primaryType, BOMTyp secondaryType, BOMViewEditOptions options, long[] propertyDefIDs)
        {
            return Channel.CompareItemBOMs(primaryItemID, secondaryItemID, primaryDate, secondaryDate, primaryType, secondaryType, options, propertyDefIDs);
        }

        /// <summary>
        /// The DateTime is passed as given. The client does not convert its kind or time zone.
        /// </summary>
        public ItemBOM GetItemBOMByItemIdAndDate(long itemIterationId, System.DateTime dateOfInterest, BOMTyp type, BOMViewEditOptions options)
        {
            return Channel.GetItemBOMByItemIdAndDate(itemIterationId, dateOfInterest, type, options);
        }

        public ItemAssoc[] GetItemBOMAssociationsByItemIds(long[] itemIds, bool recurse)
        {
            return Channel.GetItemBOMAssociationsByItemIds(itemIds, recurse);
        }

        public ItemAssocProp[] GetItemBOMAssociationProperties(long[] itemAssocIds, long[] propertyDefIds)
        {
            return Channel.GetItemBOMAssociationProperties(itemAssocIds, propertyDefIds);
        }

        /// <summary>
        /// Returns the updated BOM object from the channel.
        /// </summary>
        public ItemBOM UpdateItemBOMAssociations(long parentItemId, ItemAssocParam[] assocParams, BOMViewEditOptions options)
        {
            return Channel.UpdateItemBOMAssociations(parentItemId, assocParams, options);
        }

        /// <summary>
        /// itemAssocIds and props are sent as given. Their lengths are not checked here.
        /// </summary>
        public void UpdateItemBOMAssociationProperties(long itemId, long[] itemAssocIds, ItemAssocPropArray[] props)
        {
            Channel.UpdateItemBOMAssociationProperties(itemId, itemAssocIds, props);
        }

        public BOMComp[] GetPrimaryComponentsByItemIds(long[] itemIds)
        {
            return Channel.GetPrimaryComponentsByItemIds(itemIds);
        }

        public long[] FindLatestItemRevisionIdsByComponentIds(long[] compIds)
        {
            return Channel.FindLatestItemRevisionIdsByComponentIds(compIds);
        }

        /// <summary>
        /// bookmark goes out by ref and comes back with whatever value the channel writes.
        /// searchstatus is assigned by the channel call. Passing the returned bookmark into the
        /// next call forwards the service's value unchanged.
        /// </summary>
        public Item[] FindItemRevisionsBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, bool bRequestLatestOnly, ref string bookmark, out SrchStatus searchstatus)
        {
            return Channel.FindItemRevisionsBySearchConditions(searchConditions, sortConditions, bRequestLatestOnly, ref bookmark, out searchstatus);
        }

        public PropInst[] GetReferenceDesignatorProperties(long[] itemRefDesIds, long[] propertyDefIDs)
        {
            return Channel.GetReferenceDesignatorProperties(itemRefDesIds, propertyDefIDs);
        }

        /// <summary>
        /// Void call. assignAll and autoAssignDuplicates pass straight through.
        /// </summary>
        public void AddFilesToPromote(long[] fileIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
        {
            Channel.AddFilesToPromote(fileIds, assignAll, autoAssignDuplicates);
        }

        public void AddComponentsToPromote(long[] compIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
        {
            Channel.AddComponentsToPromote(compIds, assignAll, autoAssignDuplicates);
        }

        public void UpdatePromoteComponents(long[] itemRevIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
        {
            Channel.UpdatePromoteComponents(itemRevIds, assignAll, autoAssignDuplicates);
        }

        /// <summary>
        /// Returns the results and sets timestamp through the out parameter. If the channel throws,
        /// the caller never receives a timestamp.
        /// </summary>
        public GetPromoteOrderResults GetPromoteComponentOrder(out System.DateTime timestamp)
        {
            return Channel.GetPromoteComponentOrder(out timestamp);
        }

        /// <summary>
        /// Takes a DateTime and component ids, both sent unchanged.
        /// </summary>
        public void PromoteComponents(System.DateTime timestamp, long[] compIds)
        {
            Channel.PromoteComponents(timestamp, compIds);
        }

        public void PromoteComponentLinks(long[] compIds)
        {
            Channel.PromoteComponentLinks(compIds);
        }

        /// <summary>
        /// The timestamp argument is sent as given, with no conversion.
        /// </summary>
        public ItemsAndFiles GetPromoteComponentsResults(System.DateTime timestamp)
        {
            return Channel.GetPromoteComponentsResults(timestamp);
        }

        /// <summary>
        /// Void call whose only argument is the bool flag.
        /// </summary>
        public void DeleteUncommittedItems(bool allMyLogins)
        {
            Channel.DeleteUncommittedItems(allMyLogins);
        }

        public void UndoEditItems(long[] itemIds)
        {
            Channel.UndoEditItems(itemIds);
        }

        /// <summary>
        /// Returns the item the channel creates for the category.
        /// </summary>
        public Item AddItemRevision(long categoryId)
        {
            return Channel.AddItemRevision(categoryId);
        }

        /// <summary>
        /// Like AddItemRevision, with a numbering scheme id added.
        /// </summary>
        public Item AddItemRevisionWithScheme(long categoryId, long numberingSchemeId)
        {
            return Channel.AddItemRevisionWithScheme(categoryId, numberingSchemeId);
        }

        /// <summary>
        /// Returns the channel's item array for the given revision ids.
        /// </summary>
        public Item[] EditItems(long[] itemRevisionIds)
        {
            return Channel.EditItems(itemRevisionIds);
        }

        public Item AssignComponentToItem(long itemRevId, long compId)
        {
            return Channel.AssignComponentToItem(itemRevId, compId);
        }

        public Item AssignFileToItem(long itemRevId, long fileId)
        {
            return Channel.AssignFileToItem(itemRevId, fileId);
        }

        public ItemAttmt[] GetAttachmentsByItemIds(long[] itemIds)
        {
            return Channel.GetAttachmentsByItemIds(itemIds);
        }

        /// <summary>
        /// linkTypeOptions passes through to the channel unchanged.
        /// </summary>
        public ItemFileAssoc[] GetItemFileAssociationsByItemIds(long[] itemIds, ItemFileLnkTypOpt linkTypeOptions)
        {
            return Channel.GetItemFileAssociationsByItemIds(itemIds, linkTypeOptions);
        }

        public Item[] GetItemsByIds(long[] itemIds)
        {
            return Channel.GetItemsByIds(itemIds);
        }

        public void DeleteUnitOfMeasure(long uomID)
        {
            Channel.DeleteUnitOfMeasure(uomID);
        }

        /// <summary>
        /// The conversion double goes through as given. Zero, negative and NaN values are not
        /// checked here.
        /// </summary>
        public UnitOfMeasure AddUnitOfMeasure(string unitName, string abbreviation, double conversion, long baseUofMID)
        {
            return Channel.AddUnitOfMeasure(unitName, abbreviation, conversion, baseUofMID);
        }

        public void UpdateUnitOfMeasure(UnitOfMeasure UofM)
        {
            Channel.UpdateUnitOfMeasure(UofM);
        }

        public UnitOfMeasure GetUnitOfMeasureById(long uomID)
        {
            return Channel.GetUnitOfMeasureById(uomID);
        }

        public UnitOfMeasure[] GetUnitOfMeasureFamilyByUnitOfMeasureId(long uomID)
        {
            return Channel.GetUnitOfMeasureFamilyByUnitOfMeasureId(uomID);
        }

        public UnitOfMeasure[] GetAllBaseUnitsOfMeasure()
        {
            return Channel.GetAllBaseUnitsOfMeasure();
        }

        public UnitOfMeasure[] GetAllUnitsOfMeasure()
        {
            return Channel.GetAllUnitsOfMeasure();
        }

        /// <summary>
        /// Explicit interface method that sends the wrapped request. It is reachable only through
        /// an ItemService reference.
        /// </summary>
        AddItemNumbersResponse ItemService.AddItemNumbers(AddItemNumbersRequest request)
        {
            return Channel.AddItemNumbers(request);
        }

        /// <summary>
        /// Packs the three arrays into one request. The reply's result is returned, and its
        /// restrictions go out through the out parameter.
        /// </summary>
        public ItemNum[] AddItemNumbers(long[] itemMasterIds, long[] numberingSchemeIds, StringArray[] fieldInputs, out ProductRestric[] restrictions)
        {
            AddItemNumbersRequest inValue = new AddItemNumbersRequest(itemMasterIds, numberingSchemeIds, fieldInputs);
            // The cast reaches the explicit interface method. No public overload takes an
            // AddItemNumbersRequest.
            AddItemNumbersResponse retVal = ((ItemService)this).AddItemNumbers(inValue);
            // Set only after the channel call returns. An exception leaves restrictions unassigned
            // for the caller.
            restrictions = retVal.restrictions;
            return retVal.AddItemNumbersResult;
        }

        /// <summary>
        /// itemMasterIds and itemNumbers are sent as two arrays. The client does not pair or count
        /// them.
        /// </summary>
        public void CommitItemNumbers(long[] itemMasterIds, string[] itemNumbers)
        {
            Channel.CommitItemNumbers(itemMasterIds, itemNumbers);
        }

        public void DeleteUnusedItemNumbers(long[] itemMasterIds)
        {
            Channel.DeleteUnusedItemNumbers(itemMasterIds);
        }

        /// <summary>
        /// Returns the single item the channel gives for the number, possibly null.
        /// </summary>
        public Item GetLatestItemByItemNumber(string itemNumber)
        {
            return Channel.GetLatestItemByItemNumber(itemNumber);
        }

        public Item[] GetItemsByFileId(long fileId)
        {
            return Channel.GetItemsByFileId(fileId);
        }

        /// <summary>
        /// Adds linkTypeOptions to the GetItemsByFileId query.
        /// </summary>
        public Item[] GetItemsByFileIdAndLinkTypeOptions(long fileId, ItemFileLnkTypOpt linkTypeOptions)
        {
            return Channel.GetItemsByFileIdAndLinkTypeOptions(fileId, linkTypeOptions);
        }

        public Item[] GetItemsByAttachmentFileId(long fileId)
        {
            return Channel.GetItemsByAttachmentFileId(fileId);
        }

        public Item GetLifecycleRollbackTargetItem(long itemMasterId)
        {
            return Channel.GetLifecycleRollbackTargetItem(itemMasterId);
        }

        /// <summary>
        /// Passes the iteration id and returns the resulting item.
        /// </summary>
        public Item ItemRollbackLifeCycleState(long itemIterationId)
        {
            return Channel.ItemRollbackLifeCycleState(itemIterationId);
        }

        public Wmark GetWatermarkByItemIdAndFileId(long itemId, long fileId)
        {
            return Channel.GetWatermarkByItemIdAndFileId(itemId, fileId);
        }

        /// <summary>
        /// The four arguments go through in order. The date is sent as given.
        /// </summary>
        public ItemBOMFileAssoc[] GetItemBOMFileAssociationsByDate(long parentItemIterationId, BOMTyp bomType, System.DateTime dateOfInterest, bool includeAttachments)
        {
            return Channel.GetItemBOMFileAssociationsByDate(parentItemIterationId, bomType, dateOfInterest, includeAttachments);
        }

        public void UpdateWatermarkDefinitions(Wmark[] watermarkDefinitions)
        {
            Channel.UpdateWatermarkDefinitions(watermarkDefinitions);
        }

        public Wmark[] GetAllWatermarks()
        {
            return Channel.GetAllWatermarks();
        }

        /// <summary>
        /// Getter matching SetEnableWatermarking.
        /// </summary>
        public bool GetEnableWatermarking()
        {
            return Channel.GetEnableWatermarking();
        }

        public void SetEnableWatermarking(bool enabled)
        {
            Channel.SetEnableWatermarking(enabled);
        }

        public PropConstrFailure[] GetPropertyConstraintFailuresByItemMasterIds(long[] masterIds)
        {
            return Channel.GetPropertyConstraintFailuresByItemMasterIds(masterIds);
        }

        public RestrictLifecycleChange GetRestrictLifeCycleStateChangeToChangeOrder()
        {
            return Channel.GetRestrictLifeCycleStateChangeToChangeOrder();
        }

        /// <summary>
        /// Setter matching GetRestrictLifeCycleStateChangeToChangeOrder, sending the value
        /// unchanged.
        /// </summary>
        public void SetRestrictLifeCycleStateChangeToChangeOrder(RestrictLifecycleChange restrictToChangeOrder)
        {
            Channel.SetRestrictLifeCycleStateChangeToChangeOrder(restrictToChangeOrder);
        }

        public ItemDelStatus DeleteItemVersionsByMasterItemId(long itemMasterId)
        {
            return Channel.DeleteItemVersionsByMasterItemId(itemMasterId);
        }

        /// <summary>
        /// Returns one status per element as the channel supplies them, with no reordering here.
        /// </summary>
        public ItemDelStatus[] DeleteItemVersionsByMasterItemIds(long[] itemMasterIds)
        {
            return Channel.DeleteItemVersionsByMasterItemIds(itemMasterIds);
        }

        /// <summary>
        /// Both bool flags go through unchanged.
        /// </summary>
        public CtntSrcPropDef[] GetContentSourcePropertyDefinitionsByFileMasterId(long fileMasterId, bool isReferenceDesignator, bool getResultsForNoBomFile)
        {
            return Channel.GetContentSourcePropertyDefinitionsByFileMasterId(fileMasterId, isReferenceDesignator, getResultsForNoBomFile);
        }

        /// <summary>
        /// itemIds and revNumbers are sent side by side with one comment string.
        /// </summary>
        public Item[] UpdateItemRevisionNumbers(long[] itemIds, string[] revNumbers, string comment)
        {
            return Channel.UpdateItemRevisionNumbers(itemIds, revNumbers, comment);
        }

        public EnablementConfig GetEnablementConfiguration()
        {
            return Channel.GetEnablementConfiguration();
        }

        public void SetEnablementConfiguration(EnablementConfig enableConfig)
        {
            Channel.SetEnablementConfiguration(enableConfig);
        }

        /// <summary>
        /// Three parallel arrays and a comment go through unchanged. Their lengths are not compared
        /// here.
        /// </summary>
        public Item[] UpdateRevisionDefinitionAndNumbers(long[] itemIds, long[] revDefIds, string[] revNumbers, string comment)
        {
            return Channel.UpdateRevisionDefinitionAndNumbers(itemIds, revDefIds, revNumbers, comment);
        }

        public Item GetItemByItemNumberAndRevisionNumber(string itemNumber, string revisionNumber)
        {
            return Channel.GetItemByItemNumberAndRevisionNumber(itemNumber, revisionNumber);
        }

        public Item[] UpdateItemPropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment)
        {
            return Channel.UpdateItemPropertyDefinitions(masterIds, addedPropDefIds, removedPropDefIds, comment);
        }

        /// <summary>
        /// propValues is sent as given, alongside itemRevIds.
        /// </summary>
        public Item[] UpdateItemProperties(long[] itemRevIds, PropInstParamArray[] propValues)
        {
            return Channel.UpdateItemProperties(itemRevIds, propValues);
        }

        public ItemAssignBhv GetItemAssignmentBehavior()
        {
            return Channel.GetItemAssignmentBehavior();
        }

        /// <summary>
        /// Setter matching GetItemAssignmentBehavior.
        /// </summary>
        public void SetItemAssignmentBehavior(ItemAssignBhv assignBhv)
        {
            Channel.SetItemAssignmentBehavior(assignBhv);
        }

        public ItemAssignRestric GetItemAssignmentRestrictions()
        {
            return Channel.GetItemAssignmentRestrictions();
        }

        /// <summary>
        /// Setter matching GetItemAssignmentRestrictions.
        /// </summary>
        public void SetItemAssignmentRestrictions(ItemAssignRestric assignRestric)
        {
            Channel.SetItemAssignmentRestrictions(assignRestric);
        }

        public bool GetItemAutounlinkEnabled()
        {
            return Channel.GetItemAutounlinkEnabled();
        }

        /// <summary>
        /// Setter matching GetItemAutounlinkEnabled.
        /// </summary>
        public void SetItemAutounlinkEnabled(bool unlinkEnabled)
        {
            Channel.SetItemAutounlinkEnabled(unlinkEnabled);
        }

        public ItemAutogroupBhv GetItemAutogroupBehavior()
        {
            return Channel.GetItemAutogroupBehavior();
        }

        /// <summary>
        /// Setter matching GetItemAutogroupBehavior.
        /// </summary>
        public void SetItemAutogroupBehavior(ItemAutogroupBhv autogroupBhv)
        {
            Channel.SetItemAutogroupBehavior(autogroupBhv);
        }

        public ItemSubComponentLinkType GetSubComponentLinkTypeForAssignItem()
        {
            return Channel.GetSubComponentLinkTypeForAssignItem();
        }

        /// <summary>
        /// Setter matching GetSubComponentLinkTypeForAssignItem.
        /// </summary>
        public void SetSubComponentLinkTypeForAssignItem(ItemSubComponentLinkType linkType)
        {
            Channel.SetSubComponentLinkTypeForAssignItem(linkType);
        }

        /// <summary>
        /// Both ids are passed through, and the channel's array is returned.
        /// </summary>
        public CompProp[] GetComponentProperties(long itemId, long ctntSrcId)
        {
            return Channel.GetComponentProperties(itemId, ctntSrcId);
        }

        /// <summary>
        /// Master ids and target state ids go as parallel arrays with one comment.
        /// </summary>
        public Item[] UpdateItemLifeCycleStates(long[] itemMasterIds, long[] toStateIds, string comment)
        {
            return Channel.UpdateItemLifeCycleStates(itemMasterIds, toStateIds, comment);
        }

        /// <summary>
        /// Adds a revNumbers array to the UpdateItemLifeCycleStates arguments.
        /// </summary>
        public Item[] UpdateItemLifeCycleStatesAndRevisions(long[] itemMasterIds, long[] toStateIds, string[] revNumbers, string comment)
        {
            return Channel.UpdateItemLifeCycleStatesAndRevisions(itemMasterIds, toStateIds, revNumbers, comment);
        }

        /// <summary>
        /// Three id arrays and a comment, passed through in order.
        /// </summary>
        public Item[] UpdateItemLifeCycleDefinitions(long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            return Channel.UpdateItemLifeCycleDefinitions(itemMasterIds, toLCDefIds, toStateIds, comment);
        }

        /// <summary>
        /// Master ids and category ids go as parallel arrays with one comment. The updated items
        /// are returned.
        /// </summary>
        public Item[] UpdateItemCategories(long[] itemMasterIds, long[] categoryIds, string comment)
        {
            return Channel.UpdateItemCategories(itemMasterIds, categoryIds, comment);
        }
    }
}

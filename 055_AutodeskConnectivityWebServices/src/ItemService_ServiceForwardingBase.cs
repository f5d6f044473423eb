/*
 * Implements the item-service web-service interface by passing each call on to another
 * implementation of that same interface, which is received in the constructor and reached through
 * the inherited ForwardTo member. Each public virtual interface method calls a protected,
 * non-virtual helper of the same name with a trailing underscore, and that helper makes exactly
 * one call on ForwardTo with its arguments in the same order. A subclass can override any single
 * public method to add its own work and still reach the default forwarding through the helper. No
 * state is kept between calls. Arguments, ref and out values, return values and exceptions pass
 * between caller and target without being checked, copied or caught here.
 */
using System;
using System.Xml.Serialization;

using System.Web.Services;

using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Messaging;


namespace Autodesk.Connectivity.WebServices
{
/// <summary>
/// The class is abstract, so it is created only through a subclass. That subclass gets working
/// forwarding for every method below and overrides only those whose behaviour it changes.
/// </summary>
public abstract class ItemService_ServiceForwardingBase : Autodesk.Connectivity.WebServices.ServiceForwardingBase<Autodesk.Connectivity.WebServices.IItemServiceWebService>,  Autodesk.Connectivity.WebServices.IItemServiceWebService
{

/// <summary>
/// Hands the target straight to the base constructor and does no check of its own. Whatever the
/// base keeps from it is what every helper below reaches through ForwardTo.
/// </summary>
protected ItemService_ServiceForwardingBase(Autodesk.Connectivity.WebServices.IItemServiceWebService forwardTo) : base(forwardTo) { }

    /// <summary>
    /// Helpers like this one are protected and non-virtual, so calling one always reaches
    /// ForwardTo, even when the public method of the same name is overridden. The returned array is
    /// the target's own reference, passed back uncopied, and is null whenever the target returns
    /// null.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.NumSchm[] ActivateNumberingSchemes_(long[] schemeIds)
    {
        return ForwardTo.ActivateNumberingSchemes(schemeIds);
    }

    /// <summary>
    /// The only effect is whatever the target does. assignAll is forwarded as is, even when it
    /// holds a value outside the enum's declared members, such as a cast integer, because C# does
    /// not range-check enums.
    /// </summary>
    protected void AddComponentsToPromote_(long[] compIds, Autodesk.Connectivity.WebServices.ItemAssignAll assignAll, bool autoAssignDuplicates)
    {
        ForwardTo.AddComponentsToPromote(compIds,assignAll,autoAssignDuplicates);
    }

    protected void AddFilesToPromote_(long[] fileIds, Autodesk.Connectivity.WebServices.ItemAssignAll assignAll, bool autoAssignDuplicates)
    {
        ForwardTo.AddFilesToPromote(fileIds,assignAll,autoAssignDuplicates);
    }

    /// <summary>
    /// restrictions is bound straight to the target's out argument, so after a normal return it
    /// holds exactly what the target assigned. If the target throws, the exception leaves this
    /// helper and nothing is assigned here. The attribute sets the XML element name for each array
    /// entry and marks entries as non-nullable for serialization.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.ItemNum[] AddItemNumbers_(long[] itemMasterIds, long[] numberingSchemeIds, Autodesk.Connectivity.WebServices.StringArray[] fieldInputs, [System.Xml.Serialization.XmlArrayItem("Restrics", IsNullable=false)]out Autodesk.Connectivity.WebServices.ProductRestric[] restrictions)
    {
        return ForwardTo.AddItemNumbers(itemMasterIds,numberingSchemeIds,fieldInputs, out restrictions);
    }

    protected Autodesk.Connectivity.WebServices.Item AddItemRevision_(long categoryId)
    {
        return ForwardTo.AddItemRevision(categoryId);
    }

    /// <summary>
    /// The NumSchm object is passed by reference without inspection. The object returned is
    /// whatever the target produces and may or may not be the same instance as nsd; this layer does
    /// not compare them.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.NumSchm AddNumberingScheme_(Autodesk.Connectivity.WebServices.NumSchm nsd)
    {
        return ForwardTo.AddNumberingScheme(nsd);
    }

    /// <summary>
    /// conversion is a double with no range check here, so zero, a negative value, NaN or infinity
    /// reach the target unchanged. The same holds for a baseUofMID that names no existing unit;
    /// this layer validates nothing.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.UnitOfMeasure AddUnitOfMeasure_(string unitName, string abbreviation, double conversion, long baseUofMID)
    {
        return ForwardTo.AddUnitOfMeasure(unitName,abbreviation,conversion,baseUofMID);
    }

    protected Autodesk.Connectivity.WebServices.Item AssignComponentToItem_(long itemRevId, long compId)
    {
        return ForwardTo.AssignComponentToItem(itemRevId,compId);
    }

    protected Autodesk.Connectivity.WebServices.Item AssignFileToItem_(long itemRevId, long fileId)
    {
        return ForwardTo.AssignFileToItem(itemRevId,fileId);
    }

    /// <summary>
    /// The two arrays are forwarded separately and their lengths are not compared here. For
    /// example, two master ids and three numbers reach the target exactly as given, and any pairing
    /// or rejection happens there.
    /// </summary>
    protected void CommitItemNumbers_(long[] itemMasterIds, string[] itemNumbers)
    {
        ForwardTo.CommitItemNumbers(itemMasterIds,itemNumbers);
    }

    /// <summary>
    /// All eight arguments keep their order. Each DateTime is a struct copied by value with its
    /// Kind intact, so no local-to-UTC conversion happens here. propertyDefIDs may be null or empty
    /// and is forwarded either way.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.ItemBOMAndDiff CompareItemBOMs_(long primaryItemID, long secondaryItemID, System.DateTime primaryDate, System.DateTime secondaryDate, Autodesk.Connectivity.WebServices.BOMTyp primaryType, Autodesk.Connectivity.WebServices.BOMTyp secondaryType, Autodesk.Connectivity.WebServices.BOMViewEditOptions options, long[] propertyDefIDs)
    {
        return ForwardTo.CompareItemBOMs(primaryItemID,secondaryItemID,primaryDate,secondaryDate,primaryType,secondaryType,options,propertyDefIDs);
    }

    protected Autodesk.Connectivity.WebServices.NumSchm[] DeactivateNumberingSchemes_(long[] schemeIds)
    {
        return ForwardTo.DeactivateNumberingSchemes(schemeIds);
    }

    /// <summary>
    /// DeleteItems_ and DeleteItemsUnconditional_ take the same argument and are handled
    /// identically at this layer; any difference between them exists only in the target.
    /// </summary>
    protected void DeleteItems_(long[] itemMasterIds)
    {
        ForwardTo.DeleteItems(itemMasterIds);
    }

    protected void DeleteItemsUnconditional_(long[] itemMasterIds)
    {
        ForwardTo.DeleteItemsUnconditional(itemMasterIds);
    }

    /// <summary>
    /// The single-id and multi-id delete helpers are independent. The array form is not built from
    /// repeated calls to the single form, so one call on ForwardTo is made in each case.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.ItemDelStatus DeleteItemVersionsByMasterItemId_(long itemMasterId)
    {
        return ForwardTo.DeleteItemVersionsByMasterItemId(itemMasterId);
    }

    protected Autodesk.Connectivity.WebServices.ItemDelStatus[] DeleteItemVersionsByMasterItemIds_(long[] itemMasterIds)
    {
        return ForwardTo.DeleteItemVersionsByMasterItemIds(itemMasterIds);
    }

    protected void DeleteNumberingScheme_(long schemeId)
    {
        ForwardTo.DeleteNumberingScheme(schemeId);
    }

    /// <summary>
    /// allMyLogins is forwarded as given; what each value selects is decided by the target.
    /// </summary>
    protected void DeleteUncommittedItems_(bool allMyLogins)
    {
        ForwardTo.DeleteUncommittedItems(allMyLogins);
    }

    protected void DeleteUnitOfMeasure_(long uomID)
    {
        ForwardTo.DeleteUnitOfMeasure(uomID);
    }

    protected void DeleteUnusedItemNumbers_(long[] itemMasterIds)
    {
        ForwardTo.DeleteUnusedItemNumbers(itemMasterIds);
    }

    protected Autodesk.Connectivity.WebServices.Item[] EditItems_(long[] itemRevisionIds)
    {
        return ForwardTo.EditItems(itemRevisionIds);
    }

    /// <summary>
    /// bookmark is passed by ref. The caller's string goes to the target, and whatever the target
    /// writes back replaces the caller's variable when the call returns, so a caller that repeats
    /// the search with the same variable sends the updated value. searchstatus is out and is set
    /// only by the target.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.Item[] FindItemRevisionsBySearchConditions_(Autodesk.Connectivity.WebServices.SrchCond[] searchConditions, Autodesk.Connectivity.WebServices.SrchSort[] sortConditions, bool bRequestLatestOnly, ref string bookmark, out Autodesk.Connectivity.WebServices.SrchStatus searchstatus)
    {
        return ForwardTo.FindItemRevisionsBySearchConditions(searchConditions,sortConditions,bRequestLatestOnly, ref bookmark, out searchstatus);
    }

    protected long[] FindLatestItemRevisionIdsByComponentIds_(long[] compIds)
    {
        return ForwardTo.FindLatestItemRevisionIdsByComponentIds(compIds);
    }

    /// <summary>
    /// Parameterless getters like this return the target's result directly. Nothing is cached, so
    /// two calls make two calls on ForwardTo and can return different data if the target's state
    /// changed in between.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.UnitOfMeasure[] GetAllBaseUnitsOfMeasure_()
    {
        return ForwardTo.GetAllBaseUnitsOfMeasure();
    }

    protected Autodesk.Connectivity.WebServices.UnitOfMeasure[] GetAllUnitsOfMeasure_()
    {
        return ForwardTo.GetAllUnitsOfMeasure();
    }

    protected Autodesk.Connectivity.WebServices.Wmark[] GetAllWatermarks_()
    {
        return ForwardTo.GetAllWatermarks();
    }

    protected Autodesk.Connectivity.WebServices.ItemAttmt[] GetAttachmentsByItemIds_(long[] itemIds)
    {
        return ForwardTo.GetAttachmentsByItemIds(itemIds);
    }

    protected Autodesk.Connectivity.WebServices.CompProp[] GetComponentProperties_(long itemId, long ctntSrcId)
    {
        return ForwardTo.GetComponentProperties(itemId,ctntSrcId);
    }

    protected Autodesk.Connectivity.WebServices.CtntSrcPropDef[] GetContentSourcePropertyDefinitionsByFileMasterId_(long fileMasterId, bool isReferenceDesignator, bool allowSync)
    {
        return ForwardTo.GetContentSourcePropertyDefinitionsByFileMasterId(fileMasterId,isReferenceDesignator,allowSync);
    }

    protected Autodesk.Connectivity.WebServices.EnablementConfig GetEnablementConfiguration_()
    {
        return ForwardTo.GetEnablementConfiguration();
    }

    /// <summary>
    /// The bool comes straight from the target. There is no fallback value here, so if the target
    /// throws, the caller gets the exception rather than false.
    /// </summary>
    protected bool GetEnableWatermarking_()
    {
        return ForwardTo.GetEnableWatermarking();
    }

    protected Autodesk.Connectivity.WebServices.ItemAssignBhv GetItemAssignmentBehavior_()
    {
        return ForwardTo.GetItemAssignmentBehavior();
    }

    protected Autodesk.Connectivity.WebServices.ItemAutogroupBhv GetItemAutogroupBehavior_()
    {
        return ForwardTo.GetItemAutogroupBehavior();
    }

    protected Autodesk.Connectivity.WebServices.ItemAssocProp[] GetItemBOMAssociationProperties_(long[] itemAssocIds, long[] propertyDefIds)
    {
        return ForwardTo.GetItemBOMAssociationProperties(itemAssocIds,propertyDefIds);
    }

    protected Autodesk.Connectivity.WebServices.ItemAssoc[] GetItemBOMAssociationsByItemIds_(long[] itemIds, bool recurse)
    {
        return ForwardTo.GetItemBOMAssociationsByItemIds(itemIds,recurse);
    }

    /// <summary>
    /// itemIterationId, the date, the BOM type and the options all pass through unchanged. A
    /// default DateTime is forwarded like any other date.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.ItemBOM GetItemBOMByItemIdAndDate_(long itemIterationId, System.DateTime dateOfInterest, Autodesk.Connectivity.WebServices.BOMTyp type, Autodesk.Connectivity.WebServices.BOMViewEditOptions options)
    {
        return ForwardTo.GetItemBOMByItemIdAndDate(itemIterationId,dateOfInterest,type,options);
    }

    protected Autodesk.Connectivity.WebServices.ItemBOMFileAssoc[] GetItemBOMFileAssociationsByDate_(long parentItemIterationId, Autodesk.Connectivity.WebServices.BOMTyp bomType, System.DateTime dateOfInterest, bool includeAttachments)
    {
        return ForwardTo.GetItemBOMFileAssociationsByDate(parentItemIterationId,bomType,dateOfInterest,includeAttachments);
    }

    /// <summary>
    /// Both strings are forwarded exactly as received. A null, empty or differently cased value is
    /// not trimmed, normalised or rejected here.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.Item GetItemByItemNumberAndRevisionNumber_(string itemNumber, string revisionNumber)
    {
        return ForwardTo.GetItemByItemNumberAndRevisionNumber(itemNumber,revisionNumber);
    }

    protected Autodesk.Connectivity.WebServices.ProductRestric[] GetItemDeleteRestrictionsByIds_(long[] itemIds)
    {
        return ForwardTo.GetItemDeleteRestrictionsByIds(itemIds);
    }

    protected Autodesk.Connectivity.WebServices.ItemFileAssoc[] GetItemFileAssociationsByItemIds_(long[] itemIds, Autodesk.Connectivity.WebServices.ItemFileLnkTypOpt linkTypeOptions)
    {
        return ForwardTo.GetItemFileAssociationsByItemIds(itemIds,linkTypeOptions);
    }

    /// <summary>
    /// historyTyp is an enum forwarded without validation; the shape of the returned array depends
    /// entirely on the target.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.Item[] GetItemHistoryByItemMasterId_(long itemMasterId, Autodesk.Connectivity.WebServices.ItemHistoryTyp historyTyp)
    {
        return ForwardTo.GetItemHistoryByItemMasterId(itemMasterId,historyTyp);
    }

    protected Autodesk.Connectivity.WebServices.Item[] GetItemsByAttachmentFileId_(long fileId)
    {
        return ForwardTo.GetItemsByAttachmentFileId(fileId);
    }

    protected Autodesk.Connectivity.WebServices.Item[] GetItemsByFileId_(long fileId)
    {
        return ForwardTo.GetItemsByFileId(fileId);
    }

    protected Autodesk.Connectivity.WebServices.Item[] GetItemsByFileIdAndLinkTypeOptions_(long fileId, Autodesk.Connectivity.WebServices.ItemFileLnkTypOpt linkTypeOptions)
    {
        return ForwardTo.GetItemsByFileIdAndLinkTypeOptions(fileId,linkTypeOptions);
    }

    protected Autodesk.Connectivity.WebServices.Item[] GetItemsByIds_(long[] itemIds)
    {
        return ForwardTo.GetItemsByIds(itemIds);
    }

    /// <summary>
    /// committedOnly is forwarded unchanged. The filtering it stands for, if any, is applied by the
    /// target, not by this layer.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.Item[] GetItemsByRevisionIds_(long[] itemRevisionIds, bool committedOnly)
    {
        return ForwardTo.GetItemsByRevisionIds(itemRevisionIds,committedOnly);
    }

    protected Autodesk.Connectivity.WebServices.Item GetLatestItemByItemMasterId_(long itemMasterId)
    {
        return ForwardTo.GetLatestItemByItemMasterId(itemMasterId);
    }

    protected Autodesk.Connectivity.WebServices.Item GetLatestItemByItemNumber_(string itemNumber)
    {
        return ForwardTo.GetLatestItemByItemNumber(itemNumber);
    }

    protected Autodesk.Connectivity.WebServices.Item[] GetLatestItemsByItemMasterIds_(long[] itemMasterIds)
    {
        return ForwardTo.GetLatestItemsByItemMasterIds(itemMasterIds);
    }

    /// <summary>
    /// This helper and ItemRollbackLifeCycleState_ are separate forwards with no link between them
    /// here. Calling one does not call or prepare the other.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.Item GetLifecycleRollbackTargetItem_(long itemMasterId)
    {
        return ForwardTo.GetLifecycleRollbackTargetItem(itemMasterId);
    }

    protected Autodesk.Connectivity.WebServices.NumSchm[] GetNumberingSchemesByType_(Autodesk.Connectivity.WebServices.NumSchmType sc)
    {
        return ForwardTo.GetNumberingSchemesByType(sc);
    }

    protected Autodesk.Connectivity.WebServices.BOMComp[] GetPrimaryComponentsByItemIds_(long[] itemIds)
    {
        return ForwardTo.GetPrimaryComponentsByItemIds(itemIds);
    }

    /// <summary>
    /// timestamp is out and receives the target's value. Nothing here stores it, so a caller that
    /// later passes a timestamp to PromoteComponents_ or GetPromoteComponentsResults_ must keep it
    /// itself.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.GetPromoteOrderResults GetPromoteComponentOrder_(out System.DateTime timestamp)
    {
        return ForwardTo.GetPromoteComponentOrder( out timestamp);
    }

    /// <summary>
    /// The timestamp is forwarded as given. It is not checked against an earlier
    /// GetPromoteComponentOrder_ result, and no order among the promote helpers is enforced here.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.ItemsAndFiles GetPromoteComponentsResults_(System.DateTime timestamp)
    {
        return ForwardTo.GetPromoteComponentsResults(timestamp);
    }

    protected Autodesk.Connectivity.WebServices.PropConstrFailure[] GetPropertyConstraintFailuresByItemMasterIds_(long[] masterIds)
    {
        return ForwardTo.GetPropertyConstraintFailuresByItemMasterIds(masterIds);
    }

    protected Autodesk.Connectivity.WebServices.PropInst[] GetReferenceDesignatorProperties_(long[] itemRefDesIds, long[] propertyDefIDs)
    {
        return ForwardTo.GetReferenceDesignatorProperties(itemRefDesIds,propertyDefIDs);
    }

    protected bool GetRestrictAssignDesignFiles_()
    {
        return ForwardTo.GetRestrictAssignDesignFiles();
    }

    protected Autodesk.Connectivity.WebServices.RestrictLifecycleChange GetRestrictLifeCycleStateChangeToChangeOrder_()
    {
        return ForwardTo.GetRestrictLifeCycleStateChangeToChangeOrder();
    }

    protected Autodesk.Connectivity.WebServices.ItemSubComponentLinkType GetSubComponentLinkTypeForAssignItem_()
    {
        return ForwardTo.GetSubComponentLinkTypeForAssignItem();
    }

    protected Autodesk.Connectivity.WebServices.UnitOfMeasure GetUnitOfMeasureById_(long uomID)
    {
        return ForwardTo.GetUnitOfMeasureById(uomID);
    }

    protected Autodesk.Connectivity.WebServices.UnitOfMeasure[] GetUnitOfMeasureFamilyByUnitOfMeasureId_(long uomID)
    {
        return ForwardTo.GetUnitOfMeasureFamilyByUnitOfMeasureId(uomID);
    }

    protected Autodesk.Connectivity.WebServices.Wmark GetWatermarkByItemIdAndFileId_(long itemId, long fileId)
    {
        return ForwardTo.GetWatermarkByItemIdAndFileId(itemId,fileId);
    }

    protected Autodesk.Connectivity.WebServices.Item ItemRollbackLifeCycleState_(long itemIterationId)
    {
        return ForwardTo.ItemRollbackLifeCycleState(itemIterationId);
    }

    protected void PromoteComponentLinks_(long[] compIds)
    {
        ForwardTo.PromoteComponentLinks(compIds);
    }

    /// <summary>
    /// timestamp comes first and compIds second, matching the target's signature. A null or empty
    /// compIds array is forwarded as is.
    /// </summary>
    protected void PromoteComponents_(System.DateTime timestamp, long[] compIds)
    {
        ForwardTo.PromoteComponents(timestamp,compIds);
    }

    /// <summary>
    /// sourceItemIds and destIds are both long[], so swapping them in this call would still compile
    /// while reversing the operation. Their lengths are not compared here.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.Item[] ReassignComponentsToDifferentItems_(long[] sourceItemIds, long[] destIds)
    {
        return ForwardTo.ReassignComponentsToDifferentItems(sourceItemIds,destIds);
    }

    protected void SetDefaultNumberingScheme_(long schemeId)
    {
        ForwardTo.SetDefaultNumberingScheme(schemeId);
    }

    protected void SetEnablementConfiguration_(Autodesk.Connectivity.WebServices.EnablementConfig enableConfig)
    {
        ForwardTo.SetEnablementConfiguration(enableConfig);
    }

    protected void SetEnableWatermarking_(bool enabled)
    {
        ForwardTo.SetEnableWatermarking(enabled);
    }

    protected void SetItemAssignmentBehavior_(Autodesk.Connectivity.WebServices.ItemAssignBhv assignBhv)
    {
        ForwardTo.SetItemAssignmentBehavior(assignBhv);
    }

    protected void SetItemAutogroupBehavior_(Autodesk.Connectivity.WebServices.ItemAutogroupBhv autogroupBhv)
    {
        ForwardTo.SetItemAutogroupBehavior(autogroupBhv);
    }

    protected void SetRestrictAssignDesignFiles_(bool restrictAssDesFiles)
    {
        ForwardTo.SetRestrictAssignDesignFiles(restrictAssDesFiles);
    }

    protected void SetRestrictLifeCycleStateChangeToChangeOrder_(Autodesk.Connectivity.WebServices.RestrictLifecycleChange restrictToChangeOrder)
    {
        ForwardTo.SetRestrictLifeCycleStateChangeToChangeOrder(restrictToChangeOrder);
    }

    protected void SetSubComponentLinkTypeForAssignItem_(Autodesk.Connectivity.WebServices.ItemSubComponentLinkType linkType)
    {
        ForwardTo.SetSubComponentLinkTypeForAssignItem(linkType);
    }

    protected void UndoEditItems_(long[] itemIds)
    {
        ForwardTo.UndoEditItems(itemIds);
    }

    protected void UpdateAndCommitItems_(Autodesk.Connectivity.WebServices.Item[] itemRevisions)
    {
        ForwardTo.UpdateAndCommitItems(itemRevisions);
    }

    /// <summary>
    /// The attachments array replaces nothing locally; it goes to the target as is, and the Item
    /// returned is the target's result for itemRevId.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.Item UpdateAttachments_(long itemRevId, Autodesk.Connectivity.WebServices.Attmt[] attachments)
    {
        return ForwardTo.UpdateAttachments(itemRevId,attachments);
    }

    protected void UpdateItemBOMAssociationProperties_(long itemId, long[] itemAssocIds, Autodesk.Connectivity.WebServices.ItemAssocPropArray[] props)
    {
        ForwardTo.UpdateItemBOMAssociationProperties(itemId,itemAssocIds,props);
    }

    protected Autodesk.Connectivity.WebServices.ItemBOM UpdateItemBOMAssociations_(long parentItemId, Autodesk.Connectivity.WebServices.ItemAssocParam[] assocParams, Autodesk.Connectivity.WebServices.BOMViewEditOptions options)
    {
        return ForwardTo.UpdateItemBOMAssociations(parentItemId,assocParams,options);
    }

    /// <summary>
    /// The comment string is forwarded unchanged, including null or empty. categoryIds is not
    /// matched in length against itemMasterIds at this layer.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.Item[] UpdateItemCategories_(long[] itemMasterIds, long[] categoryIds, string comment)
    {
        return ForwardTo.UpdateItemCategories(itemMasterIds,categoryIds,comment);
    }

    /// <summary>
    /// Seven arguments pass through in declared order. Four of them share the type long[], so a
    /// reordering mistake here would compile and silently swap link groups. A null array is
    /// forwarded as null and is not replaced with an empty one.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.Item UpdateItemFileAssociations_(long itemRevId, long primary, bool isPrimarySubComp, long[] secondary, long[] stdComp, long[] secSubComp, long[] tertLinks)
    {
        return ForwardTo.UpdateItemFileAssociations(itemRevId,primary,isPrimarySubComp,secondary,stdComp,secSubComp,tertLinks);
    }

    /// <summary>
    /// itemMasterIds, toLCDefIds and toStateIds are three long[] arguments of the same type, so
    /// their order in this call is the only thing keeping definitions and states apart.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.Item[] UpdateItemLifeCycleDefinitions_(long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
    {
        return ForwardTo.UpdateItemLifeCycleDefinitions(itemMasterIds,toLCDefIds,toStateIds,comment);
    }

    protected Autodesk.Connectivity.WebServices.Item[] UpdateItemLifeCycleStates_(long[] itemMasterIds, long[] toStateIds, string comment)
    {
        return ForwardTo.UpdateItemLifeCycleStates(itemMasterIds,toStateIds,comment);
    }

    protected Autodesk.Connectivity.WebServices.Item[] UpdateItemProperties_(long[] itemRevIds, Autodesk.Connectivity.WebServices.PropInstParamArray[] propValues)
    {
        return ForwardTo.UpdateItemProperties(itemRevIds,propValues);
    }

    protected Autodesk.Connectivity.WebServices.Item[] UpdateItemPropertyDefinitions_(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment)
    {
        return ForwardTo.UpdateItemPropertyDefinitions(masterIds,addedPropDefIds,removedPropDefIds,comment);
    }

    /// <summary>
    /// itemIds and revNumbers are forwarded with no length check. For example, three ids and one
    /// number reach the target exactly as given.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.Item[] UpdateItemRevisionNumbers_(long[] itemIds, string[] revNumbers, string comment)
    {
        return ForwardTo.UpdateItemRevisionNumbers(itemIds,revNumbers,comment);
    }

    protected void UpdateNumberingScheme_(Autodesk.Connectivity.WebServices.NumSchm nsd)
    {
        ForwardTo.UpdateNumberingScheme(nsd);
    }

    protected void UpdatePromoteComponents_(long[] itemRevIds, Autodesk.Connectivity.WebServices.ItemAssignAll assignAll, bool autoAssignDuplicates)
    {
        ForwardTo.UpdatePromoteComponents(itemRevIds,assignAll,autoAssignDuplicates);
    }

    /// <summary>
    /// revDefIds and revNumbers travel as separate arrays beside itemIds; any per-index
    /// correspondence is left to the target.
    /// </summary>
    protected Autodesk.Connectivity.WebServices.Item[] UpdateRevisionDefinitionAndNumbers_(long[] itemIds, long[] revDefIds, string[] revNumbers, string comment)
    {
        return ForwardTo.UpdateRevisionDefinitionAndNumbers(itemIds,revDefIds,revNumbers,comment);
    }

    protected void UpdateUnitOfMeasure_(Autodesk.Connectivity.WebServices.UnitOfMeasure UofM)
    {
        ForwardTo.UpdateUnitOfMeasure(UofM);
    }

    /// <summary>
    /// Last helper: the watermark definitions array, null or empty included, reaches the target
    /// unchanged.
    /// </summary>
    protected void UpdateWatermarkDefinitions_(Autodesk.Connectivity.WebServices.Wmark[] watermarkDefinitions)
    {
        ForwardTo.UpdateWatermarkDefinitions(watermarkDefinitions);
    }


    /// <summary>
    /// Each public member is virtual and calls only its own helper, so overriding one changes that
    /// operation alone. An override that keeps the default behaviour can call the helper before or
    /// after its own code.
    /// </summary>
    public virtual Autodesk.Connectivity.WebServices.NumSchm[] ActivateNumberingSchemes(long[] schemeIds) {
        return this.ActivateNumberingSchemes_(schemeIds);
    }

    public virtual void AddComponentsToPromote(long[] compIds, Autodesk.Connectivity.WebServices.ItemAssignAll assignAll, bool autoAssignDuplicates) {
        this.AddComponentsToPromote_(compIds,assignAll,autoAssignDuplicates);
    }

    public virtual void AddFilesToPromote(long[] fileIds, Autodesk.Connectivity.WebServices.ItemAssignAll assignAll, bool autoAssignDuplicates) {
        this.AddFilesToPromote_(fileIds,assignAll,autoAssignDuplicates);
    }

    /// <summary>
    /// The same XmlArrayItem attribute appears here as on the helper, so both signatures describe
    /// the array items identically. restrictions is filled through the chain of out arguments
    /// ending at the target.
    /// </summary>
    public virtual Autodesk.Connectivity.WebServices.ItemNum[] AddItemNumbers(long[] itemMasterIds, long[] numberingSchemeIds, Autodesk.Connectivity.WebServices.StringArray[] fieldInputs, [System.Xml.Serialization.XmlArrayItem("Restrics", IsNullable=false)] out Autodesk.Connectivity.WebServices.ProductRestric[] restrictions) {
        return this.AddItemNumbers_(itemMasterIds,numberingSchemeIds,fieldInputs,out restrictions);
    }

    public virtual Autodesk.Connectivity.WebServices.Item AddItemRevision(long categoryId) {
        return this.AddItemRevision_(categoryId);
    }

    public virtual Autodesk.Connectivity.WebServices.NumSchm AddNumberingScheme(Autodesk.Connectivity.WebServices.NumSchm nsd) {
        return this.AddNumberingScheme_(nsd);
    }

    public virtual Autodesk.Connectivity.WebServices.UnitOfMeasure AddUnitOfMeasure(string unitName, string abbreviation, double conversion, long baseUofMID) {
        return this.AddUnitOfMeasure_(unitName,abbreviation,conversion,baseUofMID);
    }

    public virtual Autodesk.Connectivity.WebServices.Item AssignComponentToItem(long itemRevId, long compId) {
        return this.AssignComponentToItem_(itemRevId,compId);
    }

    public virtual Autodesk.Connectivity.WebServices.Item AssignFileToItem(long itemRevId, long fileId) {
        return this.AssignFileToItem_(itemRevId,fileId);
    }

    /// <summary>
    /// An override here can inspect or adjust either array before calling CommitItemNumbers_.
    /// Without an override, both arrays reach the target as the caller passed them.
    /// </summary>
    public virtual void CommitItemNumbers(long[] itemMasterIds, string[] itemNumbers) {
        this.CommitItemNumbers_(itemMasterIds,itemNumbers);
    }

    public virtual Autodesk.Connectivity.WebServices.ItemBOMAndDiff CompareItemBOMs(long primaryItemID, long secondaryItemID, System.DateTime primaryDate, System.DateTime secondaryDate, Autodesk.Connectivity.WebServices.BOMTyp primaryType, Autodesk.Connectivity.WebServices.BOMTyp secondaryType, Autodesk.Connectivity.WebServices.BOMViewEditOptions options, long[] propertyDefIDs) {
        return this.CompareItemBOMs_(primaryItemID,secondaryItemID,primaryDate,secondaryDate,primaryType,secondaryType,options,propertyDefIDs);
    }

    public virtual Autodesk.Connectivity.WebServices.NumSchm[] DeactivateNumberingSchemes(long[] schemeIds) {
        return this.DeactivateNumberingSchemes_(schemeIds);
    }

    public virtual void DeleteItems(long[] itemMasterIds) {
        this.DeleteItems_(itemMasterIds);
    }

    public virtual void DeleteItemsUnconditional(long[] itemMasterIds) {
        this.DeleteItemsUnconditional_(itemMasterIds);
    }

    public virtual Autodesk.Connectivity.WebServices.ItemDelStatus DeleteItemVersionsByMasterItemId(long itemMasterId) {
        return this.DeleteItemVersionsByMasterItemId_(itemMasterId);
    }

    public virtual Autodesk.Connectivity.WebServices.ItemDelStatus[] DeleteItemVersionsByMasterItemIds(long[] itemMasterIds) {
        return this.DeleteItemVersionsByMasterItemIds_(itemMasterIds);
    }

    public virtual void DeleteNumberingScheme(long schemeId) {
        this.DeleteNumberingScheme_(schemeId);
    }

    public virtual void DeleteUncommittedItems(bool allMyLogins) {
        this.DeleteUncommittedItems_(allMyLogins);
    }

    public virtual void DeleteUnitOfMeasure(long uomID) {
        this.DeleteUnitOfMeasure_(uomID);
    }

    public virtual void DeleteUnusedItemNumbers(long[] itemMasterIds) {
        this.DeleteUnusedItemNumbers_(itemMasterIds);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] EditItems(long[] itemRevisionIds) {
        return this.EditItems_(itemRevisionIds);
    }

    /// <summary>
    /// ref and out are repeated on the call so the helper writes through to the caller's own
    /// variables. The compiler rejects a ref argument passed without ref, so the bookmark round
    /// trip cannot be dropped by accident.
    /// </summary>
    public virtual Autodesk.Connectivity.WebServices.Item[] FindItemRevisionsBySearchConditions(Autodesk.Connectivity.WebServices.SrchCond[] searchConditions, Autodesk.Connectivity.WebServices.SrchSort[] sortConditions, bool bRequestLatestOnly, ref string bookmark, out Autodesk.Connectivity.WebServices.SrchStatus searchstatus) {
        return this.FindItemRevisionsBySearchConditions_(searchConditions,sortConditions,bRequestLatestOnly,ref bookmark,out searchstatus);
    }

    public virtual long[] FindLatestItemRevisionIdsByComponentIds(long[] compIds) {
        return this.FindLatestItemRevisionIdsByComponentIds_(compIds);
    }

    /// <summary>
    /// The result array is returned as the target produced it; an override can filter it after
    /// calling the helper.
    /// </summary>
    public virtual Autodesk.Connectivity.WebServices.UnitOfMeasure[] GetAllBaseUnitsOfMeasure() {
        return this.GetAllBaseUnitsOfMeasure_();
    }

    public virtual Autodesk.Connectivity.WebServices.UnitOfMeasure[] GetAllUnitsOfMeasure() {
        return this.GetAllUnitsOfMeasure_();
    }

    public virtual Autodesk.Connectivity.WebServices.Wmark[] GetAllWatermarks() {
        return this.GetAllWatermarks_();
    }

    public virtual Autodesk.Connectivity.WebServices.ItemAttmt[] GetAttachmentsByItemIds(long[] itemIds) {
        return this.GetAttachmentsByItemIds_(itemIds);
    }

    public virtual Autodesk.Connectivity.WebServices.CompProp[] GetComponentProperties(long itemId, long ctntSrcId) {
        return this.GetComponentProperties_(itemId,ctntSrcId);
    }

    public virtual Autodesk.Connectivity.WebServices.CtntSrcPropDef[] GetContentSourcePropertyDefinitionsByFileMasterId(long fileMasterId, bool isReferenceDesignator, bool allowSync) {
        return this.GetContentSourcePropertyDefinitionsByFileMasterId_(fileMasterId,isReferenceDesignator,allowSync);
    }

    public virtual Autodesk.Connectivity.WebServices.EnablementConfig GetEnablementConfiguration() {
        return this.GetEnablementConfiguration_();
    }

    public virtual bool GetEnableWatermarking() {
        return this.GetEnableWatermarking_();
    }

    public virtual Autodesk.Connectivity.WebServices.ItemAssignBhv GetItemAssignmentBehavior() {
        return this.GetItemAssignmentBehavior_();
    }

    public virtual Autodesk.Connectivity.WebServices.ItemAutogroupBhv GetItemAutogroupBehavior() {
        return this.GetItemAutogroupBehavior_();
    }

    public virtual Autodesk.Connectivity.WebServices.ItemAssocProp[] GetItemBOMAssociationProperties(long[] itemAssocIds, long[] propertyDefIds) {
        return this.GetItemBOMAssociationProperties_(itemAssocIds,propertyDefIds);
    }

    public virtual Autodesk.Connectivity.WebServices.ItemAssoc[] GetItemBOMAssociationsByItemIds(long[] itemIds, bool recurse) {
        return this.GetItemBOMAssociationsByItemIds_(itemIds,recurse);
    }

    public virtual Autodesk.Connectivity.WebServices.ItemBOM GetItemBOMByItemIdAndDate(long itemIterationId, System.DateTime dateOfInterest, Autodesk.Connectivity.WebServices.BOMTyp type, Autodesk.Connectivity.WebServices.BOMViewEditOptions options) {
        return this.GetItemBOMByItemIdAndDate_(itemIterationId,dateOfInterest,type,options);
    }

    public virtual Autodesk.Connectivity.WebServices.ItemBOMFileAssoc[] GetItemBOMFileAssociationsByDate(long parentItemIterationId, Autodesk.Connectivity.WebServices.BOMTyp bomType, System.DateTime dateOfInterest, bool includeAttachments) {
        return this.GetItemBOMFileAssociationsByDate_(parentItemIterationId,bomType,dateOfInterest,includeAttachments);
    }

    public virtual Autodesk.Connectivity.WebServices.Item GetItemByItemNumberAndRevisionNumber(string itemNumber, string revisionNumber) {
        return this.GetItemByItemNumberAndRevisionNumber_(itemNumber,revisionNumber);
    }

    public virtual Autodesk.Connectivity.WebServices.ProductRestric[] GetItemDeleteRestrictionsByIds(long[] itemIds) {
        return this.GetItemDeleteRestrictionsByIds_(itemIds);
    }

    public virtual Autodesk.Connectivity.WebServices.ItemFileAssoc[] GetItemFileAssociationsByItemIds(long[] itemIds, Autodesk.Connectivity.WebServices.ItemFileLnkTypOpt linkTypeOptions) {
        return this.GetItemFileAssociationsByItemIds_(itemIds,linkTypeOptions);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] GetItemHistoryByItemMasterId(long itemMasterId, Autodesk.Connectivity.WebServices.ItemHistoryTyp historyTyp) {
        return this.GetItemHistoryByItemMasterId_(itemMasterId,historyTyp);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] GetItemsByAttachmentFileId(long fileId) {
        return this.GetItemsByAttachmentFileId_(fileId);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] GetItemsByFileId(long fileId) {
        return this.GetItemsByFileId_(fileId);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] GetItemsByFileIdAndLinkTypeOptions(long fileId, Autodesk.Connectivity.WebServices.ItemFileLnkTypOpt linkTypeOptions) {
        return this.GetItemsByFileIdAndLinkTypeOptions_(fileId,linkTypeOptions);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] GetItemsByIds(long[] itemIds) {
        return this.GetItemsByIds_(itemIds);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] GetItemsByRevisionIds(long[] itemRevisionIds, bool committedOnly) {
        return this.GetItemsByRevisionIds_(itemRevisionIds,committedOnly);
    }

    public virtual Autodesk.Connectivity.WebServices.Item GetLatestItemByItemMasterId(long itemMasterId) {
        return this.GetLatestItemByItemMasterId_(itemMasterId);
    }

    public virtual Autodesk.Connectivity.WebServices.Item GetLatestItemByItemNumber(string itemNumber) {
        return this.GetLatestItemByItemNumber_(itemNumber);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] GetLatestItemsByItemMasterIds(long[] itemMasterIds) {
        return this.GetLatestItemsByItemMasterIds_(itemMasterIds);
    }

    public virtual Autodesk.Connectivity.WebServices.Item GetLifecycleRollbackTargetItem(long itemMasterId) {
        return this.GetLifecycleRollbackTargetItem_(itemMasterId);
    }

    public virtual Autodesk.Connectivity.WebServices.NumSchm[] GetNumberingSchemesByType(Autodesk.Connectivity.WebServices.NumSchmType sc) {
        return this.GetNumberingSchemesByType_(sc);
    }

    public virtual Autodesk.Connectivity.WebServices.BOMComp[] GetPrimaryComponentsByItemIds(long[] itemIds) {
        return this.GetPrimaryComponentsByItemIds_(itemIds);
    }

    /// <summary>
    /// The out argument here is the caller's own variable, so the target's timestamp lands there
    /// directly, and this object keeps no copy.
    /// </summary>
    public virtual Autodesk.Connectivity.WebServices.GetPromoteOrderResults GetPromoteComponentOrder(out System.DateTime timestamp) {
        return this.GetPromoteComponentOrder_(out timestamp);
    }

    public virtual Autodesk.Connectivity.WebServices.ItemsAndFiles GetPromoteComponentsResults(System.DateTime timestamp) {
        return this.GetPromoteComponentsResults_(timestamp);
    }

    public virtual Autodesk.Connectivity.WebServices.PropConstrFailure[] GetPropertyConstraintFailuresByItemMasterIds(long[] masterIds) {
        return this.GetPropertyConstraintFailuresByItemMasterIds_(masterIds);
    }

    public virtual Autodesk.Connectivity.WebServices.PropInst[] GetReferenceDesignatorProperties(long[] itemRefDesIds, long[] propertyDefIDs) {
        return this.GetReferenceDesignatorProperties_(itemRefDesIds,propertyDefIDs);
    }

    public virtual bool GetRestrictAssignDesignFiles() {
        return this.GetRestrictAssignDesignFiles_();
    }

    public virtual Autodesk.Connectivity.WebServices.RestrictLifecycleChange GetRestrictLifeCycleStateChangeToChangeOrder() {
        return this.GetRestrictLifeCycleStateChangeToChangeOrder_();
    }

    public virtual Autodesk.Connectivity.WebServices.ItemSubComponentLinkType GetSubComponentLinkTypeForAssignItem() {
        return this.GetSubComponentLinkTypeForAssignItem_();
    }

    public virtual Autodesk.Connectivity.WebServices.UnitOfMeasure GetUnitOfMeasureById(long uomID) {
        return this.GetUnitOfMeasureById_(uomID);
    }

    public virtual Autodesk.Connectivity.WebServices.UnitOfMeasure[] GetUnitOfMeasureFamilyByUnitOfMeasureId(long uomID) {
        return this.GetUnitOfMeasureFamilyByUnitOfMeasureId_(uomID);
    }

    public virtual Autodesk.Connectivity.WebServices.Wmark GetWatermarkByItemIdAndFileId(long itemId, long fileId) {
        return this.GetWatermarkByItemIdAndFileId_(itemId,fileId);
    }

    public virtual Autodesk.Connectivity.WebServices.Item ItemRollbackLifeCycleState(long itemIterationId) {
        return this.ItemRollbackLifeCycleState_(itemIterationId);
    }

    public virtual void PromoteComponentLinks(long[] compIds) {
        this.PromoteComponentLinks_(compIds);
    }

    /// <summary>
    /// An override of this method sees both the timestamp and compIds before anything is forwarded,
    /// and can replace either when calling PromoteComponents_.
    /// </summary>
    public virtual void PromoteComponents(System.DateTime timestamp, long[] compIds) {
        this.PromoteComponents_(timestamp,compIds);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] ReassignComponentsToDifferentItems(long[] sourceItemIds, long[] destIds) {
        return this.ReassignComponentsToDifferentItems_(sourceItemIds,destIds);
    }

    public virtual void SetDefaultNumberingScheme(long schemeId) {
        this.SetDefaultNumberingScheme_(schemeId);
    }

    public virtual void SetEnablementConfiguration(Autodesk.Connectivity.WebServices.EnablementConfig enableConfig) {
        this.SetEnablementConfiguration_(enableConfig);
    }

    public virtual void SetEnableWatermarking(bool enabled) {
        this.SetEnableWatermarking_(enabled);
    }

    public virtual void SetItemAssignmentBehavior(Autodesk.Connectivity.WebServices.ItemAssignBhv assignBhv) {
        this.SetItemAssignmentBehavior_(assignBhv);
    }

    public virtual void SetItemAutogroupBehavior(Autodesk.Connectivity.WebServices.ItemAutogroupBhv autogroupBhv) {
        this.SetItemAutogroupBehavior_(autogroupBhv);
    }

    public virtual void SetRestrictAssignDesignFiles(bool restrictAssDesFiles) {
        this.SetRestrictAssignDesignFiles_(restrictAssDesFiles);
    }

    public virtual void SetRestrictLifeCycleStateChangeToChangeOrder(Autodesk.Connectivity.WebServices.RestrictLifecycleChange restrictToChangeOrder) {
        this.SetRestrictLifeCycleStateChangeToChangeOrder_(restrictToChangeOrder);
    }

    public virtual void SetSubComponentLinkTypeForAssignItem(Autodesk.Connectivity.WebServices.ItemSubComponentLinkType linkType) {
        this.SetSubComponentLinkTypeForAssignItem_(linkType);
    }

    public virtual void UndoEditItems(long[] itemIds) {
        this.UndoEditItems_(itemIds);
    }

    public virtual void UpdateAndCommitItems(Autodesk.Connectivity.WebServices.Item[] itemRevisions) {
        this.UpdateAndCommitItems_(itemRevisions);
    }

    public virtual Autodesk.Connectivity.WebServices.Item UpdateAttachments(long itemRevId, Autodesk.Connectivity.WebServices.Attmt[] attachments) {
        return this.UpdateAttachments_(itemRevId,attachments);
    }

    public virtual void UpdateItemBOMAssociationProperties(long itemId, long[] itemAssocIds, Autodesk.Connectivity.WebServices.ItemAssocPropArray[] props) {
        this.UpdateItemBOMAssociationProperties_(itemId,itemAssocIds,props);
    }

    /// <summary>
    /// The ItemBOM returned is whatever the target builds after the update. No check here confirms
    /// that it belongs to parentItemId.
    /// </summary>
    public virtual Autodesk.Connectivity.WebServices.ItemBOM UpdateItemBOMAssociations(long parentItemId, Autodesk.Connectivity.WebServices.ItemAssocParam[] assocParams, Autodesk.Connectivity.WebServices.BOMViewEditOptions options) {
        return this.UpdateItemBOMAssociations_(parentItemId,assocParams,options);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] UpdateItemCategories(long[] itemMasterIds, long[] categoryIds, string comment) {
        return this.UpdateItemCategories_(itemMasterIds,categoryIds,comment);
    }

    /// <summary>
    /// Forwards all seven arguments to the helper in the same order; the same long[] ordering risk
    /// applies to any override that rebuilds this call.
    /// </summary>
    public virtual Autodesk.Connectivity.WebServices.Item UpdateItemFileAssociations(long itemRevId, long primary, bool isPrimarySubComp, long[] secondary, long[] stdComp, long[] secSubComp, long[] tertLinks) {
        return this.UpdateItemFileAssociations_(itemRevId,primary,isPrimarySubComp,secondary,stdComp,secSubComp,tertLinks);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] UpdateItemLifeCycleDefinitions(long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment) {
        return this.UpdateItemLifeCycleDefinitions_(itemMasterIds,toLCDefIds,toStateIds,comment);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] UpdateItemLifeCycleStates(long[] itemMasterIds, long[] toStateIds, string comment) {
        return this.UpdateItemLifeCycleStates_(itemMasterIds,toStateIds,comment);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] UpdateItemProperties(long[] itemRevIds, Autodesk.Connectivity.WebServices.PropInstParamArray[] propValues) {
        return this.UpdateItemProperties_(itemRevIds,propValues);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] UpdateItemPropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment) {
        return this.UpdateItemPropertyDefinitions_(masterIds,addedPropDefIds,removedPropDefIds,comment);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] UpdateItemRevisionNumbers(long[] itemIds, string[] revNumbers, string comment) {
        return this.UpdateItemRevisionNumbers_(itemIds,revNumbers,comment);
    }

    public virtual void UpdateNumberingScheme(Autodesk.Connectivity.WebServices.NumSchm nsd) {
        this.UpdateNumberingScheme_(nsd);
    }

    /// <summary>
    /// itemRevIds, assignAll and autoAssignDuplicates pass through unchanged, matching the shape of
    /// the two AddTo-promote methods.
    /// </summary>
    public virtual void UpdatePromoteComponents(long[] itemRevIds, Autodesk.Connectivity.WebServices.ItemAssignAll assignAll, bool autoAssignDuplicates) {
        this.UpdatePromoteComponents_(itemRevIds,assignAll,autoAssignDuplicates);
    }

    public virtual Autodesk.Connectivity.WebServices.Item[] UpdateRevisionDefinitionAndNumbers(long[] itemIds, long[] revDefIds, string[] revNumbers, string comment) {
        return this.UpdateRevisionDefinitionAndNumbers_(itemIds,revDefIds,revNumbers,comment);
    }

    public virtual void UpdateUnitOfMeasure(Autodesk.Connectivity.WebServices.UnitOfMeasure UofM) {
        this.UpdateUnitOfMeasure_(UofM);
    }

    /// <summary>
    /// Because this method is void, a failure reaches the caller only as an exception raised by the
    /// target and passed up unchanged through the helper.
    /// </summary>
    public virtual void UpdateWatermarkDefinitions(Autodesk.Connectivity.WebServices.Wmark[] watermarkDefinitions) {
        this.UpdateWatermarkDefinitions_(watermarkDefinitions);
    }
}
}

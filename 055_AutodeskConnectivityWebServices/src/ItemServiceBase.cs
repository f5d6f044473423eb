/*
 * Exposes the item-service operations as public virtual methods on an abstract class. Each public
 * method forwards its arguments to a protected method whose name ends in an underscore. That
 * method calls the operation of the same name on the inherited Service member and returns its
 * result. No method adds caching, validation or error handling, so arguments, ref and out
 * parameters, return values and exceptions all pass straight through both layers. The only state
 * is what the constructor hands to the base class.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// The class implements four interfaces with one set of public methods. Every public method is
    /// virtual, so a call made through any of those interfaces runs a derived class's override when
    /// one exists.
    /// </summary>
    public abstract class ItemServiceBase : ServiceBase<IItemService>, IItemServiceWebService, IWebService, IItemService
    {
        /// <summary>
        /// Relative path of the item service endpoint, including its version segment. Being const,
        /// its value is fixed at compile time.
        /// </summary>
        internal const string RelativeUrl = "/AutodeskDM/Services/v31/ItemService.svc";
        /// <summary>
        /// The single argument is given to the base constructor twice, so both base parameters
        /// refer to the same object. That object's type has to fit both base parameter types. The
        /// constructor is protected, so only derived classes can create an instance.
        /// </summary>
        protected ItemServiceBase(IItemServiceWebServiceInternal service) : base(service, service)
        {
        }
        /// <summary>
        /// The underscore methods are the only members that touch Service. Each makes exactly one
        /// call, with its arguments in the same order. A derived class that overrides a public
        /// method can call the matching underscore method to keep the default call without
        /// recursing into its own override. Here the component ids, assignment mode and duplicate
        /// flag go through as given; a null or empty array is not checked at this level.
        /// </summary>
        protected void AddComponentsToPromote_(long[] compIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
        {
            Service.AddComponentsToPromote(compIds, assignAll, autoAssignDuplicates);
        }
        /// <summary>
        /// Mirrors AddComponentsToPromote_ but passes file ids instead of component ids. The
        /// assignment mode and duplicate flag are forwarded the same way.
        /// </summary>
        protected void AddFilesToPromote_(long[] fileIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
        {
            Service.AddFilesToPromote(fileIds, assignAll, autoAssignDuplicates);
        }
        /// <summary>
        /// The out parameter is bound directly to the out parameter of the Service call. Whatever
        /// Service assigns to restrictions therefore reaches the caller together with the returned
        /// ItemNum array. The three input arrays are passed side by side, with no check here that
        /// their lengths agree.
        /// </summary>
        protected ItemNum[] AddItemNumbers_(long[] itemMasterIds, long[] numberingSchemeIds, StringArray[] fieldInputs, out ProductRestric[] restrictions)
        {
            return Service.AddItemNumbers(itemMasterIds, numberingSchemeIds, fieldInputs, out restrictions);
        }
        /// <summary>
        /// Differs from AddItemRevisionWithScheme_ only by leaving out the numbering scheme id.
        /// Each variant calls its own Service operation rather than one filling in a value for the
        /// other.
        /// </summary>
        protected Item AddItemRevision_(long categoryId)
        {
            return Service.AddItemRevision(categoryId);
        }
        /// <summary>
        /// Both ids are long, so swapping categoryId and numberingSchemeId compiles without
        /// complaint. Keep the order when editing call sites.
        /// </summary>
        protected Item AddItemRevisionWithScheme_(long categoryId, long numberingSchemeId)
        {
            return Service.AddItemRevisionWithScheme(categoryId, numberingSchemeId);
        }
        /// <summary>
        /// The conversion factor is forwarded as a double without any range check. Zero, negative
        /// or NaN values are not rejected at this level.
        /// </summary>
        protected UnitOfMeasure AddUnitOfMeasure_(string unitName, string abbreviation, double conversion, long baseUofMID)
        {
            return Service.AddUnitOfMeasure(unitName, abbreviation, conversion, baseUofMID);
        }
        /// <summary>
        /// Item revision id comes first, then component id. Both are long, so a swapped pair still
        /// compiles.
        /// </summary>
        protected Item AssignComponentToItem_(long itemRevId, long compId)
        {
            return Service.AssignComponentToItem(itemRevId, compId);
        }
        /// <summary>
        /// Same shape as AssignComponentToItem_, but the second id is a file id. It returns the
        /// Item produced by the Service call.
        /// </summary>
        protected Item AssignFileToItem_(long itemRevId, long fileId)
        {
            return Service.AssignFileToItem(itemRevId, fileId);
        }
        /// <summary>
        /// The bool array comes back exactly as Service returns it. This layer neither reorders it
        /// nor compares its length with svcMethods.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }
        /// <summary>
        /// itemMasterIds and itemNumbers are parallel arrays passed without any length check. A
        /// caller must build them index by index so that element i of each belongs together.
        /// </summary>
        protected void CommitItemNumbers_(long[] itemMasterIds, string[] itemNumbers)
        {
            Service.CommitItemNumbers(itemMasterIds, itemNumbers);
        }
        /// <summary>
        /// All eight arguments keep their order. primaryDate and secondaryDate are both DateTime,
        /// and primaryType and secondaryType are both BOMTyp, so swapping either pair compiles
        /// silently. A change here must keep primary before secondary in each pair.
        /// </summary>
        protected ItemBOMAndDiff CompareItemBOMs_(long primaryItemID, long secondaryItemID, DateTime primaryDate, DateTime secondaryDate, BOMTyp primaryType, BOMTyp secondaryType, BOMViewEditOptions options, long[] propertyDefIDs)
        {
            return Service.CompareItemBOMs(primaryItemID, secondaryItemID, primaryDate, secondaryDate, primaryType, secondaryType, options, propertyDefIDs);
        }
        /// <summary>
        /// DeleteItems_ and DeleteItemsUnconditional_ take the same master id array. They differ
        /// only in which Service operation they call.
        /// </summary>
        protected void DeleteItems_(long[] itemMasterIds)
        {
            Service.DeleteItems(itemMasterIds);
        }
        protected void DeleteItemsUnconditional_(long[] itemMasterIds)
        {
            Service.DeleteItemsUnconditional(itemMasterIds);
        }
        /// <summary>
        /// Single-id form of DeleteItemVersionsByMasterItemIds_. It returns one ItemDelStatus
        /// instead of an array.
        /// </summary>
        protected ItemDelStatus DeleteItemVersionsByMasterItemId_(long itemMasterId)
        {
            return Service.DeleteItemVersionsByMasterItemId(itemMasterId);
        }
        /// <summary>
        /// Batch form. The returned status array is passed back as Service produced it, with no
        /// pairing to the input ids at this level.
        /// </summary>
        protected ItemDelStatus[] DeleteItemVersionsByMasterItemIds_(long[] itemMasterIds)
        {
            return Service.DeleteItemVersionsByMasterItemIds(itemMasterIds);
        }
        /// <summary>
        /// The allMyLogins flag is the only input and is forwarded unchanged.
        /// </summary>
        protected void DeleteUncommittedItems_(bool allMyLogins)
        {
            Service.DeleteUncommittedItems(allMyLogins);
        }
        protected void DeleteUnitOfMeasure_(long uomID)
        {
            Service.DeleteUnitOfMeasure(uomID);
        }
        /// <summary>
        /// Forwards the master ids to Service in a single call; no filtering happens here.
        /// </summary>
        protected void DeleteUnusedItemNumbers_(long[] itemMasterIds)
        {
            Service.DeleteUnusedItemNumbers(itemMasterIds);
        }
        /// <summary>
        /// EditItems_ takes revision ids. UndoEditItems_ further down takes an array named itemIds,
        /// and both are plain long arrays, so the compiler cannot tell one kind of id from the
        /// other.
        /// </summary>
        protected Item[] EditItems_(long[] itemRevisionIds)
        {
            return Service.EditItems(itemRevisionIds);
        }
        /// <summary>
        /// The bookmark is passed by ref at every level, so a value Service writes into it replaces
        /// the caller's own variable. For example, a caller passing its variable b sees b updated
        /// after the call returns. The searchstatus out parameter flows back the same way. The
        /// search and sort arrays are forwarded without inspection.
        /// </summary>
        protected Item[] FindItemRevisionsBySearchConditions_(SrchCond[] searchConditions, SrchSort[] sortConditions, bool bRequestLatestOnly, ref string bookmark, out SrchStatus searchstatus)
        {
            return Service.FindItemRevisionsBySearchConditions(searchConditions, sortConditions, bRequestLatestOnly, ref bookmark, out searchstatus);
        }
        /// <summary>
        /// Returns the long array from Service as is; nothing maps it back to compIds here.
        /// </summary>
        protected long[] FindLatestItemRevisionIdsByComponentIds_(long[] compIds)
        {
            return Service.FindLatestItemRevisionIdsByComponentIds(compIds);
        }
        /// <summary>
        /// The parameterless getters from here on cache nothing. Each call invokes Service again,
        /// so repeated calls repeat the work.
        /// </summary>
        protected UnitOfMeasure[] GetAllBaseUnitsOfMeasure_()
        {
            return Service.GetAllBaseUnitsOfMeasure();
        }
        protected UnitOfMeasure[] GetAllUnitsOfMeasure_()
        {
            return Service.GetAllUnitsOfMeasure();
        }
        protected Wmark[] GetAllWatermarks_()
        {
            return Service.GetAllWatermarks();
        }
        /// <summary>
        /// Forwards the item id array in one call and returns the attachment array unchanged.
        /// </summary>
        protected ItemAttmt[] GetAttachmentsByItemIds_(long[] itemIds)
        {
            return Service.GetAttachmentsByItemIds(itemIds);
        }
        /// <summary>
        /// itemId and ctntSrcId are both long, so a swapped pair compiles. Keep the item id first.
        /// </summary>
        protected CompProp[] GetComponentProperties_(long itemId, long ctntSrcId)
        {
            return Service.GetComponentProperties(itemId, ctntSrcId);
        }
        /// <summary>
        /// The two bool flags sit next to each other. Passing them in the wrong order compiles but
        /// asks Service a different question.
        /// </summary>
        protected CtntSrcPropDef[] GetContentSourcePropertyDefinitionsByFileMasterId_(long fileMasterId, bool isReferenceDesignator, bool getResultsForNoBomFile)
        {
            return Service.GetContentSourcePropertyDefinitionsByFileMasterId(fileMasterId, isReferenceDesignator, getResultsForNoBomFile);
        }
        /// <summary>
        /// Configuration getters from here to GetItemAutounlinkEnabled_ each have a matching setter
        /// further down. Every get and every set is its own Service call, with nothing kept between
        /// them in this class.
        /// </summary>
        protected EnablementConfig GetEnablementConfiguration_()
        {
            return Service.GetEnablementConfiguration();
        }
        protected bool GetEnableWatermarking_()
        {
            return Service.GetEnableWatermarking();
        }
        protected ItemAssignBhv GetItemAssignmentBehavior_()
        {
            return Service.GetItemAssignmentBehavior();
        }
        protected ItemAssignRestric GetItemAssignmentRestrictions_()
        {
            return Service.GetItemAssignmentRestrictions();
        }
        protected ItemAutogroupBhv GetItemAutogroupBehavior_()
        {
            return Service.GetItemAutogroupBehavior();
        }
        protected bool GetItemAutounlinkEnabled_()
        {
            return Service.GetItemAutounlinkEnabled();
        }
        /// <summary>
        /// Association ids and property definition ids are both long arrays, so their order can be
        /// swapped without a compile error.
        /// </summary>
        protected ItemAssocProp[] GetItemBOMAssociationProperties_(long[] itemAssocIds, long[] propertyDefIds)
        {
            return Service.GetItemBOMAssociationProperties(itemAssocIds, propertyDefIds);
        }
        /// <summary>
        /// The recurse flag is forwarded unchanged. Whether nested associations are included is
        /// decided by the Service call, not by this layer.
        /// </summary>
        protected ItemAssoc[] GetItemBOMAssociationsByItemIds_(long[] itemIds, bool recurse)
        {
            return Service.GetItemBOMAssociationsByItemIds(itemIds, recurse);
        }
        /// <summary>
        /// The DateTime is forwarded unchanged. Its Kind and time zone are not adjusted here, so
        /// callers must supply the value Service expects.
        /// </summary>
        protected ItemBOM GetItemBOMByItemIdAndDate_(long itemIterationId, DateTime dateOfInterest, BOMTyp type, BOMViewEditOptions options)
        {
            return Service.GetItemBOMByItemIdAndDate(itemIterationId, dateOfInterest, type, options);
        }
        /// <summary>
        /// The argument order here is id, type, date, flag. This differs from
        /// GetItemBOMByItemIdAndDate_, which puts the date before the type.
        /// </summary>
        protected ItemBOMFileAssoc[] GetItemBOMFileAssociationsByDate_(long parentItemIterationId, BOMTyp bomType, DateTime dateOfInterest, bool includeAttachments)
        {
            return Service.GetItemBOMFileAssociationsByDate(parentItemIterationId, bomType, dateOfInterest, includeAttachments);
        }
        /// <summary>
        /// Both arguments are strings: item number first, then revision number. A swapped pair
        /// compiles.
        /// </summary>
        protected Item GetItemByItemNumberAndRevisionNumber_(string itemNumber, string revisionNumber)
        {
            return Service.GetItemByItemNumberAndRevisionNumber(itemNumber, revisionNumber);
        }
        protected ProductRestric[] GetItemDeleteRestrictionsByIds_(long[] itemIds)
        {
            return Service.GetItemDeleteRestrictionsByIds(itemIds);
        }
        /// <summary>
        /// The link type options value goes through unchanged alongside the item ids.
        /// </summary>
        protected ItemFileAssoc[] GetItemFileAssociationsByItemIds_(long[] itemIds, ItemFileLnkTypOpt linkTypeOptions)
        {
            return Service.GetItemFileAssociationsByItemIds(itemIds, linkTypeOptions);
        }
        protected Item[] GetItemHistoryByItemMasterId_(long itemMasterId, ItemHistoryTyp historyTyp)
        {
            return Service.GetItemHistoryByItemMasterId(itemMasterId, historyTyp);
        }
        /// <summary>
        /// GetItemsByAttachmentFileId_, GetItemsByFileId_ and GetItemsByFileIdAndLinkTypeOptions_
        /// all take one file id. Each calls a different Service operation.
        /// </summary>
        protected Item[] GetItemsByAttachmentFileId_(long fileId)
        {
            return Service.GetItemsByAttachmentFileId(fileId);
        }
        protected Item[] GetItemsByFileId_(long fileId)
        {
            return Service.GetItemsByFileId(fileId);
        }
        protected Item[] GetItemsByFileIdAndLinkTypeOptions_(long fileId, ItemFileLnkTypOpt linkTypeOptions)
        {
            return Service.GetItemsByFileIdAndLinkTypeOptions(fileId, linkTypeOptions);
        }
        protected Item[] GetItemsByIds_(long[] itemIds)
        {
            return Service.GetItemsByIds(itemIds);
        }
        /// <summary>
        /// committedOnly is forwarded as given; no default is applied here.
        /// </summary>
        protected Item[] GetItemsByRevisionIds_(long[] itemRevisionIds, bool committedOnly)
        {
            return Service.GetItemsByRevisionIds(itemRevisionIds, committedOnly);
        }
        /// <summary>
        /// GetLatestItemByItemMasterId_ and GetLatestItemsByItemMasterIds_ are the single and batch
        /// forms. Each calls its own Service operation.
        /// </summary>
        protected Item GetLatestItemByItemMasterId_(long itemMasterId)
        {
            return Service.GetLatestItemByItemMasterId(itemMasterId);
        }
        protected Item GetLatestItemByItemNumber_(string itemNumber)
        {
            return Service.GetLatestItemByItemNumber(itemNumber);
        }
        protected Item[] GetLatestItemsByItemMasterIds_(long[] itemMasterIds)
        {
            return Service.GetLatestItemsByItemMasterIds(itemMasterIds);
        }
        protected Item GetLifecycleRollbackTargetItem_(long itemMasterId)
        {
            return Service.GetLifecycleRollbackTargetItem(itemMasterId);
        }
        protected BOMComp[] GetPrimaryComponentsByItemIds_(long[] itemIds)
        {
            return Service.GetPrimaryComponentsByItemIds(itemIds);
        }
        /// <summary>
        /// The timestamp is an out parameter bound straight to the Service call. It is the same
        /// DateTime type that GetPromoteComponentsResults_ and PromoteComponents_ accept, but this
        /// class does not link those calls or enforce any order between them.
        /// </summary>
        protected GetPromoteOrderResults GetPromoteComponentOrder_(out DateTime timestamp)
        {
            return Service.GetPromoteComponentOrder(out timestamp);
        }
        /// <summary>
        /// Takes the DateTime as given. Nothing here checks that it came from
        /// GetPromoteComponentOrder_.
        /// </summary>
        protected ItemsAndFiles GetPromoteComponentsResults_(DateTime timestamp)
        {
            return Service.GetPromoteComponentsResults(timestamp);
        }
        protected PropConstrFailure[] GetPropertyConstraintFailuresByItemMasterIds_(long[] masterIds)
        {
            return Service.GetPropertyConstraintFailuresByItemMasterIds(masterIds);
        }
        /// <summary>
        /// Reference designator ids and property definition ids are both long arrays, so their
        /// order matters and is not checked.
        /// </summary>
        protected PropInst[] GetReferenceDesignatorProperties_(long[] itemRefDesIds, long[] propertyDefIDs)
        {
            return Service.GetReferenceDesignatorProperties(itemRefDesIds, propertyDefIDs);
        }
        protected RestrictLifecycleChange GetRestrictLifeCycleStateChangeToChangeOrder_()
        {
            return Service.GetRestrictLifeCycleStateChangeToChangeOrder();
        }
        protected ItemSubComponentLinkType GetSubComponentLinkTypeForAssignItem_()
        {
            return Service.GetSubComponentLinkTypeForAssignItem();
        }
        /// <summary>
        /// GetUnitOfMeasureById_ returns one unit. GetUnitOfMeasureFamilyByUnitOfMeasureId_, taking
        /// the same id type, returns an array from a separate Service operation.
        /// </summary>
        protected UnitOfMeasure GetUnitOfMeasureById_(long uomID)
        {
            return Service.GetUnitOfMeasureById(uomID);
        }
        protected UnitOfMeasure[] GetUnitOfMeasureFamilyByUnitOfMeasureId_(long uomID)
        {
            return Service.GetUnitOfMeasureFamilyByUnitOfMeasureId(uomID);
        }
        /// <summary>
        /// Item id comes before file id. Both are long, so a swapped pair compiles.
        /// </summary>
        protected Wmark GetWatermarkByItemIdAndFileId_(long itemId, long fileId)
        {
            return Service.GetWatermarkByItemIdAndFileId(itemId, fileId);
        }
        /// <summary>
        /// Takes an iteration id, while GetLifecycleRollbackTargetItem_ takes a master id. Both are
        /// long, so passing the wrong kind of id is not caught at compile time.
        /// </summary>
        protected Item ItemRollbackLifeCycleState_(long itemIterationId)
        {
            return Service.ItemRollbackLifeCycleState(itemIterationId);
        }
        protected void PromoteComponentLinks_(long[] compIds)
        {
            Service.PromoteComponentLinks(compIds);
        }
        /// <summary>
        /// The timestamp comes first, then the component ids. Both are forwarded unchanged.
        /// </summary>
        protected void PromoteComponents_(DateTime timestamp, long[] compIds)
        {
            Service.PromoteComponents(timestamp, compIds);
        }
        /// <summary>
        /// Source and destination ids are both long arrays. The order in which they are passed
        /// decides which way the components move.
        /// </summary>
        protected Item[] ReassignComponentsToDifferentItems_(long[] sourceItemIds, long[] destIds)
        {
            return Service.ReassignComponentsToDifferentItems(sourceItemIds, destIds);
        }
        /// <summary>
        /// Setters from here to SetSubComponentLinkTypeForAssignItem_ forward one value each and
        /// return nothing. Any failure reaches the caller only as an exception thrown by Service,
        /// since none are caught here.
        /// </summary>
        protected void SetEnablementConfiguration_(EnablementConfig enableConfig)
        {
            Service.SetEnablementConfiguration(enableConfig);
        }
        protected void SetEnableWatermarking_(bool enabled)
        {
            Service.SetEnableWatermarking(enabled);
        }
        protected void SetItemAssignmentBehavior_(ItemAssignBhv assignBhv)
        {
            Service.SetItemAssignmentBehavior(assignBhv);
        }
        protected void SetItemAssignmentRestrictions_(ItemAssignRestric assignRestric)
        {
            Service.SetItemAssignmentRestrictions(assignRestric);
        }
        protected void SetItemAutogroupBehavior_(ItemAutogroupBhv autogroupBhv)
        {
            Service.SetItemAutogroupBehavior(autogroupBhv);
        }
        protected void SetItemAutounlinkEnabled_(bool unlinkEnabled)
        {
            Service.SetItemAutounlinkEnabled(unlinkEnabled);
        }
        protected void SetRestrictLifeCycleStateChangeToChangeOrder_(RestrictLifecycleChange restrictToChangeOrder)
        {
            Service.SetRestrictLifeCycleStateChangeToChangeOrder(restrictToChangeOrder);
        }
        protected void SetSubComponentLinkTypeForAssignItem_(ItemSubComponentLinkType linkType)
        {
            Service.SetSubComponentLinkTypeForAssignItem(linkType);
        }
        protected void UndoEditItems_(long[] itemIds)
        {
            Service.UndoEditItems(itemIds);
        }
        /// <summary>
        /// The Item array is forwarded by reference. This layer makes no copy of the revisions
        /// before the call.
        /// </summary>
        protected void UpdateAndCommitItems_(Item[] itemRevisions)
        {
            Service.UpdateAndCommitItems(itemRevisions);
        }
        /// <summary>
        /// Returns the Item from Service after forwarding the revision id and attachment array.
        /// </summary>
        protected Item UpdateAttachments_(long itemRevId, Attmt[] attachments)
        {
            return Service.UpdateAttachments(itemRevId, attachments);
        }
        /// <summary>
        /// The item id and the parallel arrays of association ids and property arrays are forwarded
        /// without a length check.
        /// </summary>
        protected void UpdateItemBOMAssociationProperties_(long itemId, long[] itemAssocIds, ItemAssocPropArray[] props)
        {
            Service.UpdateItemBOMAssociationProperties(itemId, itemAssocIds, props);
        }
        /// <summary>
        /// Returns the ItemBOM produced by the same Service call that applies the association
        /// parameters.
        /// </summary>
        protected ItemBOM UpdateItemBOMAssociations_(long parentItemId, ItemAssocParam[] assocParams, BOMViewEditOptions options)
        {
            return Service.UpdateItemBOMAssociations(parentItemId, assocParams, options);
        }
        protected Item[] UpdateItemCategories_(long[] itemMasterIds, long[] categoryIds, string comment)
        {
            return Service.UpdateItemCategories(itemMasterIds, categoryIds, comment);
        }
        /// <summary>
        /// Seven arguments keep a fixed order. The primary id and its sub-component flag come
        /// first, then four long arrays. Any two of secondary, stdComp, secSubComp and tertLinks
        /// can be swapped without a compile error, which would change which files get which link
        /// kind.
        /// </summary>
        protected Item UpdateItemFileAssociations_(long itemRevId, long primary, bool isPrimarySubComp, long[] secondary, long[] stdComp, long[] secSubComp, long[] tertLinks)
        {
            return Service.UpdateItemFileAssociations(itemRevId, primary, isPrimarySubComp, secondary, stdComp, secSubComp, tertLinks);
        }
        /// <summary>
        /// The master ids, lifecycle definition ids and state ids are parallel arrays. The comment
        /// string follows them, and all go through unchanged.
        /// </summary>
        protected Item[] UpdateItemLifeCycleDefinitions_(long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            return Service.UpdateItemLifeCycleDefinitions(itemMasterIds, toLCDefIds, toStateIds, comment);
        }
        protected Item[] UpdateItemLifeCycleStates_(long[] itemMasterIds, long[] toStateIds, string comment)
        {
            return Service.UpdateItemLifeCycleStates(itemMasterIds, toStateIds, comment);
        }
        /// <summary>
        /// Like UpdateItemLifeCycleStates_, but it adds a revision number array that is parallel to
        /// the master and state ids.
        /// </summary>
        protected Item[] UpdateItemLifeCycleStatesAndRevisions_(long[] itemMasterIds, long[] toStateIds, string[] revNumbers, string comment)
        {
            return Service.UpdateItemLifeCycleStatesAndRevisions(itemMasterIds, toStateIds, revNumbers, comment);
        }
        protected Item[] UpdateItemProperties_(long[] itemRevIds, PropInstParamArray[] propValues)
        {
            return Service.UpdateItemProperties(itemRevIds, propValues);
        }
        /// <summary>
        /// Added and removed property definition ids are both long arrays, so swapping them
        /// compiles and reverses the intent.
        /// </summary>
        protected Item[] UpdateItemPropertyDefinitions_(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment)
        {
            return Service.UpdateItemPropertyDefinitions(masterIds, addedPropDefIds, removedPropDefIds, comment);
        }
        protected Item[] UpdateItemRevisionNumbers_(long[] itemIds, string[] revNumbers, string comment)
        {
            return Service.UpdateItemRevisionNumbers(itemIds, revNumbers, comment);
        }
        protected void UpdatePromoteComponents_(long[] itemRevIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
        {
            Service.UpdatePromoteComponents(itemRevIds, assignAll, autoAssignDuplicates);
        }
        /// <summary>
        /// Item ids, revision definition ids and revision numbers are parallel arrays, forwarded
        /// with the comment in a single call.
        /// </summary>
        protected Item[] UpdateRevisionDefinitionAndNumbers_(long[] itemIds, long[] revDefIds, string[] revNumbers, string comment)
        {
            return Service.UpdateRevisionDefinitionAndNumbers(itemIds, revDefIds, revNumbers, comment);
        }
        /// <summary>
        /// The UnitOfMeasure object is passed by reference. Any change Service makes to it is
        /// visible to the caller.
        /// </summary>
        protected void UpdateUnitOfMeasure_(UnitOfMeasure UofM)
        {
            Service.UpdateUnitOfMeasure(UofM);
        }
        protected void UpdateWatermarkDefinitions_(Wmark[] watermarkDefinitions)
        {
            Service.UpdateWatermarkDefinitions(watermarkDefinitions);
        }
        /// <summary>
        /// The public virtual methods begin here. Each one calls only its underscore counterpart
        /// and returns that value. An override that calls its own public method again would
        /// recurse, so an override should call the underscore method or the base method instead.
        /// </summary>
        public virtual void AddComponentsToPromote(long[] compIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
        {
            AddComponentsToPromote_(compIds, assignAll, autoAssignDuplicates);
        }
        public virtual void AddFilesToPromote(long[] fileIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
        {
            AddFilesToPromote_(fileIds, assignAll, autoAssignDuplicates);
        }
        /// <summary>
        /// The out restrictions parameter is passed on as out, so it is definitely assigned by the
        /// time this returns normally.
        /// </summary>
        public virtual ItemNum[] AddItemNumbers(long[] itemMasterIds, long[] numberingSchemeIds, StringArray[] fieldInputs, out ProductRestric[] restrictions)
        {
            return AddItemNumbers_(itemMasterIds, numberingSchemeIds, fieldInputs, out restrictions);
        }
        public virtual Item AddItemRevision(long categoryId)
        {
            return AddItemRevision_(categoryId);
        }
        public virtual Item AddItemRevisionWithScheme(long categoryId, long numberingSchemeId)
        {
            return AddItemRevisionWithScheme_(categoryId, numberingSchemeId);
        }
        public virtual UnitOfMeasure AddUnitOfMeasure(string unitName, string abbreviation, double conversion, long baseUofMID)
        {
            return AddUnitOfMeasure_(unitName, abbreviation, conversion, baseUofMID);
        }
        public virtual Item AssignComponentToItem(long itemRevId, long compId)
        {
            return AssignComponentToItem_(itemRevId, compId);
        }
        public virtual Item AssignFileToItem(long itemRevId, long fileId)
        {
            return AssignFileToItem_(itemRevId, fileId);
        }
        public virtual bool[] CheckRolePermissions(string[] svcMethods)
        {
            return CheckRolePermissions_(svcMethods);
        }
        public virtual void CommitItemNumbers(long[] itemMasterIds, string[] itemNumbers)
        {
            CommitItemNumbers_(itemMasterIds, itemNumbers);
        }
        /// <summary>
        /// The argument order matches CompareItemBOMs_. The same pairs of like-typed values can be
        /// swapped by mistake here.
        /// </summary>
        public virtual ItemBOMAndDiff CompareItemBOMs(long primaryItemID, long secondaryItemID, DateTime primaryDate, DateTime secondaryDate, BOMTyp primaryType, BOMTyp secondaryType, BOMViewEditOptions options, long[] propertyDefIDs)
        {
            return CompareItemBOMs_(primaryItemID, secondaryItemID, primaryDate, secondaryDate, primaryType, secondaryType, options, propertyDefIDs);
        }
        public virtual void DeleteItems(long[] itemMasterIds)
        {
            DeleteItems_(itemMasterIds);
        }
        public virtual void DeleteItemsUnconditional(long[] itemMasterIds)
        {
            DeleteItemsUnconditional_(itemMasterIds);
        }
        public virtual ItemDelStatus DeleteItemVersionsByMasterItemId(long itemMasterId)
        {
            return DeleteItemVersionsByMasterItemId_(itemMasterId);
        }
        public virtual ItemDelStatus[] DeleteItemVersionsByMasterItemIds(long[] itemMasterIds)
        {
            return DeleteItemVersionsByMasterItemIds_(itemMasterIds);
        }
        public virtual void DeleteUncommittedItems(bool allMyLogins)
        {
            DeleteUncommittedItems_(allMyLogins);
        }
        public virtual void DeleteUnitOfMeasure(long uomID)
        {
            DeleteUnitOfMeasure_(uomID);
        }
        public virtual void DeleteUnusedItemNumbers(long[] itemMasterIds)
        {
            DeleteUnusedItemNumbers_(itemMasterIds);
        }
        public virtual Item[] EditItems(long[] itemRevisionIds)
        {
            return EditItems_(itemRevisionIds);
        }
        /// <summary>
        /// Both bookmark and searchstatus pass through by ref and out. The caller's variables
        /// receive the values written by Service through the two layers below.
        /// </summary>
        public virtual Item[] FindItemRevisionsBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, bool bRequestLatestOnly, ref string bookmark, out SrchStatus searchstatus)
        {
            return FindItemRevisionsBySearchConditions_(searchConditions, sortConditions, bRequestLatestOnly, ref bookmark, out searchstatus);
        }
        public virtual long[] FindLatestItemRevisionIdsByComponentIds(long[] compIds)
        {
            return FindLatestItemRevisionIdsByComponentIds_(compIds);
        }
        public virtual UnitOfMeasure[] GetAllBaseUnitsOfMeasure()
        {
            return GetAllBaseUnitsOfMeasure_();
        }
        public virtual UnitOfMeasure[] GetAllUnitsOfMeasure()
        {
            return GetAllUnitsOfMeasure_();
        }
        public virtual Wmark[] GetAllWatermarks()
        {
            return GetAllWatermarks_();
        }
        public virtual ItemAttmt[] GetAttachmentsByItemIds(long[] itemIds)
        {
            return GetAttachmentsByItemIds_(itemIds);
        }
        public virtual CompProp[] GetComponentProperties(long itemId, long ctntSrcId)
        {
            return GetComponentProperties_(itemId, ctntSrcId);
        }
        public virtual CtntSrcPropDef[] GetContentSourcePropertyDefinitionsByFileMasterId(long fileMasterId, bool isReferenceDesignator, bool getResultsForNoBomFile)
        {
            return GetContentSourcePropertyDefinitionsByFileMasterId_(fileMasterId, isReferenceDesignator, getResultsForNoBomFile);
        }
        public virtual EnablementConfig GetEnablementConfiguration()
        {
            return GetEnablementConfiguration_();
        }
        public virtual bool GetEnableWatermarking()
        {
            return GetEnableWatermarking_();
        }
        public virtual ItemAssignBhv GetItemAssignmentBehavior()
        {
            return GetItemAssignmentBehavior_();
        }
        public virtual ItemAssignRestric GetItemAssignmentRestrictions()
        {
            return GetItemAssignmentRestrictions_();
        }
        public virtual ItemAutogroupBhv GetItemAutogroupBehavior()
        {
            return GetItemAutogroupBehavior_();
        }
        public virtual bool GetItemAutounlinkEnabled()
        {
            return GetItemAutounlinkEnabled_();
        }
        public virtual ItemAssocProp[] GetItemBOMAssociationProperties(long[] itemAssocIds, long[] propertyDefIds)
        {
            return GetItemBOMAssociationProperties_(itemAssocIds, propertyDefIds);
        }
        public virtual ItemAssoc[] GetItemBOMAssociationsByItemIds(long[] itemIds, bool recurse)
        {
            return GetItemBOMAssociationsByItemIds_(itemIds, recurse);
        }
        public virtual ItemBOM GetItemBOMByItemIdAndDate(long itemIterationId, DateTime dateOfInterest, BOMTyp type, BOMViewEditOptions options)
        {
            return GetItemBOMByItemIdAndDate_(itemIterationId, dateOfInterest, type, options);
        }
        public virtual ItemBOMFileAssoc[] GetItemBOMFileAssociationsByDate(long parentItemIterationId, BOMTyp bomType, DateTime dateOfInterest, bool includeAttachments)
        {
            return GetItemBOMFileAssociationsByDate_(parentItemIterationId, bomType, dateOfInterest, includeAttachments);
        }
        public virtual Item GetItemByItemNumberAndRevisionNumber(string itemNumber, string revisionNumber)
        {
            return GetItemByItemNumberAndRevisionNumber_(itemNumber, revisionNumber);
        }
        public virtual ProductRestric[] GetItemDeleteRestrictionsByIds(long[] itemIds)
        {
            return GetItemDeleteRestrictionsByIds_(itemIds);
        }
        public virtual ItemFileAssoc[] GetItemFileAssociationsByItemIds(long[] itemIds, ItemFileLnkTypOpt linkTypeOptions)
        {
            return GetItemFileAssociationsByItemIds_(itemIds, linkTypeOptions);
        }
        public virtual Item[] GetItemHistoryByItemMasterId(long itemMasterId, ItemHistoryTyp historyTyp)
        {
            return GetItemHistoryByItemMasterId_(itemMasterId, historyTyp);
        }
        public virtual Item[] GetItemsByAttachmentFileId(long fileId)
        {
            return GetItemsByAttachmentFileId_(fileId);
        }
        public virtual Item[] GetItemsByFileId(long fileId)
        {
            return GetItemsByFileId_(fileId);
        }
        public virtual Item[] GetItemsByFileIdAndLinkTypeOptions(long fileId, ItemFileLnkTypOpt linkTypeOptions)
        {
            return GetItemsByFileIdAndLinkTypeOptions_(fileId, linkTypeOptions);
        }
        public virtual Item[] GetItemsByIds(long[] itemIds)
        {
            return GetItemsByIds_(itemIds);
        }
        public virtual Item[] GetItemsByRevisionIds(long[] itemRevisionIds, bool committedOnly)
        {
            return GetItemsByRevisionIds_(itemRevisionIds, committedOnly);
        }
        public virtual Item GetLatestItemByItemMasterId(long itemMasterId)
        {
            return GetLatestItemByItemMasterId_(itemMasterId);
        }
        public virtual Item GetLatestItemByItemNumber(string itemNumber)
        {
            return GetLatestItemByItemNumber_(itemNumber);
        }
        public virtual Item[] GetLatestItemsByItemMasterIds(long[] itemMasterIds)
        {
            return GetLatestItemsByItemMasterIds_(itemMasterIds);
        }
        public virtual Item GetLifecycleRollbackTargetItem(long itemMasterId)
        {
            return GetLifecycleRollbackTargetItem_(itemMasterId);
        }
        public virtual BOMComp[] GetPrimaryComponentsByItemIds(long[] itemIds)
        {
            return GetPrimaryComponentsByItemIds_(itemIds);
        }
        /// <summary>
        /// The out timestamp is bound through the underscore method down to Service. An override
        /// that does not call the underscore method must assign timestamp itself before returning.
        /// </summary>
        public virtual GetPromoteOrderResults GetPromoteComponentOrder(out DateTime timestamp)
        {
            return GetPromoteComponentOrder_(out timestamp);
        }
        public virtual ItemsAndFiles GetPromoteComponentsResults(DateTime timestamp)
        {
            return GetPromoteComponentsResults_(timestamp);
        }
        public virtual PropConstrFailure[] GetPropertyConstraintFailuresByItemMasterIds(long[] masterIds)
        {
            return GetPropertyConstraintFailuresByItemMasterIds_(masterIds);
        }
        public virtual PropInst[] GetReferenceDesignatorProperties(long[] itemRefDesIds, long[] propertyDefIDs)
        {
            return GetReferenceDesignatorProperties_(itemRefDesIds, propertyDefIDs);
        }
        public virtual RestrictLifecycleChange GetRestrictLifeCycleStateChangeToChangeOrder()
        {
            return GetRestrictLifeCycleStateChangeToChangeOrder_();
        }
        public virtual ItemSubComponentLinkType GetSubComponentLinkTypeForAssignItem()
        {
            return GetSubComponentLinkTypeForAssignItem_();
        }
        public virtual UnitOfMeasure GetUnitOfMeasureById(long uomID)
        {
            return GetUnitOfMeasureById_(uomID);
        }
        public virtual UnitOfMeasure[] GetUnitOfMeasureFamilyByUnitOfMeasureId(long uomID)
        {
            return GetUnitOfMeasureFamilyByUnitOfMeasureId_(uomID);
        }
        public virtual Wmark GetWatermarkByItemIdAndFileId(long itemId, long fileId)
        {
            return GetWatermarkByItemIdAndFileId_(itemId, fileId);
        }
        public virtual Item ItemRollbackLifeCycleState(long itemIterationId)
        {
            return ItemRollbackLifeCycleState_(itemIterationId);
        }
        public virtual void PromoteComponentLinks(long[] compIds)
        {
            PromoteComponentLinks_(compIds);
        }
        public virtual void PromoteComponents(DateTime timestamp, long[] compIds)
        {
            PromoteComponents_(timestamp, compIds);
        }
        public virtual Item[] ReassignComponentsToDifferentItems(long[] sourceItemIds, long[] destIds)
        {
            return ReassignComponentsToDifferentItems_(sourceItemIds, destIds);
        }
        /// <summary>
        /// The public setters mirror the getters above. An override of a setter does not affect the
        /// matching getter, which is overridden separately.
        /// </summary>
        public virtual void SetEnablementConfiguration(EnablementConfig enableConfig)
        {
            SetEnablementConfiguration_(enableConfig);
        }
        public virtual void SetEnableWatermarking(bool enabled)
        {
            SetEnableWatermarking_(enabled);
        }
        public virtual void SetItemAssignmentBehavior(ItemAssignBhv assignBhv)
        {
            SetItemAssignmentBehavior_(assignBhv);
        }
        public virtual void SetItemAssignmentRestrictions(ItemAssignRestric assignRestric)
        {
            SetItemAssignmentRestrictions_(assignRestric);
        }
        public virtual void SetItemAutogroupBehavior(ItemAutogroupBhv autogroupBhv)
        {
            SetItemAutogroupBehavior_(autogroupBhv);
        }
        public virtual void SetItemAutounlinkEnabled(bool unlinkEnabled)
        {
            SetItemAutounlinkEnabled_(unlinkEnabled);
        }
        public virtual void SetRestrictLifeCycleStateChangeToChangeOrder(RestrictLifecycleChange restrictToChangeOrder)
        {
            SetRestrictLifeCycleStateChangeToChangeOrder_(restrictToChangeOrder);
        }
        public virtual void SetSubComponentLinkTypeForAssignItem(ItemSubComponentLinkType linkType)
        {
            SetSubComponentLinkTypeForAssignItem_(linkType);
        }
        public virtual void UndoEditItems(long[] itemIds)
        {
            UndoEditItems_(itemIds);
        }
        public virtual void UpdateAndCommitItems(Item[] itemRevisions)
        {
            UpdateAndCommitItems_(itemRevisions);
        }
        public virtual Item UpdateAttachments(long itemRevId, Attmt[] attachments)
        {
            return UpdateAttachments_(itemRevId, attachments);
        }
        public virtual void UpdateItemBOMAssociationProperties(long itemId, long[] itemAssocIds, ItemAssocPropArray[] props)
        {
            UpdateItemBOMAssociationProperties_(itemId, itemAssocIds, props);
        }
        public virtual ItemBOM UpdateItemBOMAssociations(long parentItemId, ItemAssocParam[] assocParams, BOMViewEditOptions options)
        {
            return UpdateItemBOMAssociations_(parentItemId, assocParams, options);
        }
        public virtual Item[] UpdateItemCategories(long[] itemMasterIds, long[] categoryIds, string comment)
        {
            return UpdateItemCategories_(itemMasterIds, categoryIds, comment);
        }
        /// <summary>
        /// Forwards all seven arguments in the order used by UpdateItemFileAssociations_. The four
        /// arrays of the same type stay swappable at this level too.
        /// </summary>
        public virtual Item UpdateItemFileAssociations(long itemRevId, long primary, bool isPrimarySubComp, long[] secondary, long[] stdComp, long[] secSubComp, long[] tertLinks)
        {
            return UpdateItemFileAssociations_(itemRevId, primary, isPrimarySubComp, secondary, stdComp, secSubComp, tertLinks);
        }
        public virtual Item[] UpdateItemLifeCycleDefinitions(long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            return UpdateItemLifeCycleDefinitions_(itemMasterIds, toLCDefIds, toStateIds, comment);
        }
        public virtual Item[] UpdateItemLifeCycleStates(long[] itemMasterIds, long[] toStateIds, string comment)
        {
            return UpdateItemLifeCycleStates_(itemMasterIds, toStateIds, comment);
        }
        public virtual Item[] UpdateItemLifeCycleStatesAndRevisions(long[] itemMasterIds, long[] toStateIds, string[] revNumbers, string comment)
        {
            return UpdateItemLifeCycleStatesAndRevisions_(itemMasterIds, toStateIds, revNumbers, comment);
        }
        public virtual Item[] UpdateItemProperties(long[] itemRevIds, PropInstParamArray[] propValues)
        {
            return UpdateItemProperties_(itemRevIds, propValues);
        }
        public virtual Item[] UpdateItemPropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment)
        {
            return UpdateItemPropertyDefinitions_(masterIds, addedPropDefIds, removedPropDefIds, comment);
        }
        public virtual Item[] UpdateItemRevisionNumbers(long[] itemIds, string[] revNumbers, string comment)
        {
            return UpdateItemRevisionNumbers_(itemIds, revNumbers, comment);
        }
        public virtual void UpdatePromoteComponents(long[] itemRevIds, ItemAssignAll assignAll, bool autoAssignDuplicates)
        {
            UpdatePromoteComponents_(itemRevIds, assignAll, autoAssignDuplicates);
        }
        public virtual Item[] UpdateRevisionDefinitionAndNumbers(long[] itemIds, long[] revDefIds, string[] revNumbers, string comment)
        {
            return UpdateRevisionDefinitionAndNumbers_(itemIds, revDefIds, revNumbers, comment);
        }
        /// <summary>
        /// Forwards the unit object unchanged to UpdateUnitOfMeasure_.
        /// </summary>
        public virtual void UpdateUnitOfMeasure(UnitOfMeasure UofM)
        {
            UpdateUnitOfMeasure_(UofM);
        }
        /// <summary>
        /// Last forwarding method. Like the others, it adds nothing between the caller and Service.
        /// </summary>
        public virtual void UpdateWatermarkDefinitions(Wmark[] watermarkDefinitions)
        {
            UpdateWatermarkDefinitions_(watermarkDefinitions);
        }
    }
}

/*
 * Declares the item service as an interface with no implementation here. It covers creating and
 * revising items, numbering, assigning files and components, reading and editing BOMs, lifecycle,
 * category and property updates, units of measure, watermarks and service-wide settings.
 * Identifiers of several kinds (master, revision, iteration, item, file and component ids) all
 * travel as plain long values, so the compiler cannot catch one kind being passed where another is
 * expected. Most operations take arrays, so one call covers several items. The eight Get/Set
 * configuration pairs each read and write one shared type.
 */
namespace Autodesk.Connectivity.WebServices
{
    public interface IItemService
    {
        /// <summary>
        /// AddComponentsToPromote, AddFilesToPromote and UpdatePromoteComponents end in the same
        /// ItemAssignAll and bool pair and differ only in which kind of long id array comes first.
        /// </summary>
        void AddComponentsToPromote(long[] compIds, ItemAssignAll assignAll, bool autoAssignDuplicates);
        void AddFilesToPromote(long[] fileIds, ItemAssignAll assignAll, bool autoAssignDuplicates);
        /// <summary>
        /// Besides the returned ItemNum array, restrictions come back through an out parameter, so
        /// every caller needs a variable for them. itemMasterIds and numberingSchemeIds are both
        /// long arrays, so swapping them still compiles.
        /// </summary>
        ItemNum[] AddItemNumbers(long[] itemMasterIds, long[] numberingSchemeIds, StringArray[] fieldInputs, out ProductRestric[] restrictions);
        Item AddItemRevision(long categoryId);
        Item AddItemRevisionWithScheme(long categoryId, long numberingSchemeId);
        UnitOfMeasure AddUnitOfMeasure(string unitName, string abbreviation, double conversion, long baseUofMID);
        Item AssignComponentToItem(long itemRevId, long compId);
        Item AssignFileToItem(long itemRevId, long fileId);
        bool[] CheckRolePermissions(string[] svcMethods);
        void CommitItemNumbers(long[] itemMasterIds, string[] itemNumbers);
        /// <summary>
        /// The primary and secondary sides are passed as interleaved pairs: ids, then dates, then
        /// BOM types. Each pair shares one type, so reversing primary and secondary inside a pair
        /// compiles without complaint.
        /// </summary>
        ItemBOMAndDiff CompareItemBOMs(long primaryItemID, long secondaryItemID, System.DateTime primaryDate, System.DateTime secondaryDate, BOMTyp primaryType, BOMTyp secondaryType, BOMViewEditOptions options, long[] propertyDefIDs);
        void DeleteItems(long[] itemMasterIds);
        void DeleteItemsUnconditional(long[] itemMasterIds);
        ItemDelStatus DeleteItemVersionsByMasterItemId(long itemMasterId);
        ItemDelStatus[] DeleteItemVersionsByMasterItemIds(long[] itemMasterIds);
        void DeleteUncommittedItems(bool allMyLogins);
        void DeleteUnitOfMeasure(long uomID);
        void DeleteUnusedItemNumbers(long[] itemMasterIds);
        Item[] EditItems(long[] itemRevisionIds);
        /// <summary>
        /// bookmark is ref, so the call can overwrite the caller's variable, and reusing that
        /// variable carries the new value into the next call. searchstatus is out and must be
        /// assigned by any implementation before it returns.
        /// </summary>
        Item[] FindItemRevisionsBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, bool bRequestLatestOnly, ref string bookmark, out SrchStatus searchstatus);
        long[] FindLatestItemRevisionIdsByComponentIds(long[] compIds);
        UnitOfMeasure[] GetAllBaseUnitsOfMeasure();
        UnitOfMeasure[] GetAllUnitsOfMeasure();
        Wmark[] GetAllWatermarks();
        ItemAttmt[] GetAttachmentsByItemIds(long[] itemIds);
        CompProp[] GetComponentProperties(long itemId, long ctntSrcId);
        CtntSrcPropDef[] GetContentSourcePropertyDefinitionsByFileMasterId(long fileMasterId, bool isReferenceDesignator, bool getResultsForNoBomFile);
        EnablementConfig GetEnablementConfiguration();
        bool GetEnableWatermarking();
        ItemAssignBhv GetItemAssignmentBehavior();
        ItemAssignRestric GetItemAssignmentRestrictions();
        ItemAutogroupBhv GetItemAutogroupBehavior();
        bool GetItemAutounlinkEnabled();
        ItemAssocProp[] GetItemBOMAssociationProperties(long[] itemAssocIds, long[] propertyDefIds);
        ItemAssoc[] GetItemBOMAssociationsByItemIds(long[] itemIds, bool recurse);
        ItemBOM GetItemBOMByItemIdAndDate(long itemIterationId, System.DateTime dateOfInterest, BOMTyp type, BOMViewEditOptions options);
        ItemBOMFileAssoc[] GetItemBOMFileAssociationsByDate(long parentItemIterationId, BOMTyp bomType, System.DateTime dateOfInterest, bool includeAttachments);
        Item GetItemByItemNumberAndRevisionNumber(string itemNumber, string revisionNumber);
        ProductRestric[] GetItemDeleteRestrictionsByIds(long[] itemIds);
        ItemFileAssoc[] GetItemFileAssociationsByItemIds(long[] itemIds, ItemFileLnkTypOpt linkTypeOptions);
        Item[] GetItemHistoryByItemMasterId(long itemMasterId, ItemHistoryTyp historyTyp);
        Item[] GetItemsByAttachmentFileId(long fileId);
        Item[] GetItemsByFileId(long fileId);
        Item[] GetItemsByFileIdAndLinkTypeOptions(long fileId, ItemFileLnkTypOpt linkTypeOptions);
        Item[] GetItemsByIds(long[] itemIds);
        Item[] GetItemsByRevisionIds(long[] itemRevisionIds, bool committedOnly);
        Item GetLatestItemByItemMasterId(long itemMasterId);
        Item GetLatestItemByItemNumber(string itemNumber);
        Item[] GetLatestItemsByItemMasterIds(long[] itemMasterIds);
        Item GetLifecycleRollbackTargetItem(long itemMasterId);
        BOMComp[] GetPrimaryComponentsByItemIds(long[] itemIds);
        /// <summary>
        /// This is the only member here that hands out a DateTime through an out parameter.
        /// PromoteComponents and GetPromoteComponentsResults take a DateTime of that same type as
        /// input.
        /// </summary>
        GetPromoteOrderResults GetPromoteComponentOrder(out System.DateTime timestamp);
        ItemsAndFiles GetPromoteComponentsResults(System.DateTime timestamp);
        PropConstrFailure[] GetPropertyConstraintFailuresByItemMasterIds(long[] masterIds);
        PropInst[] GetReferenceDesignatorProperties(long[] itemRefDesIds, long[] propertyDefIDs);
        RestrictLifecycleChange GetRestrictLifeCycleStateChangeToChangeOrder();
        ItemSubComponentLinkType GetSubComponentLinkTypeForAssignItem();
        UnitOfMeasure GetUnitOfMeasureById(long uomID);
        UnitOfMeasure[] GetUnitOfMeasureFamilyByUnitOfMeasureId(long uomID);
        Wmark GetWatermarkByItemIdAndFileId(long itemId, long fileId);
        /// <summary>
        /// Takes an iteration id, while GetLifecycleRollbackTargetItem takes a master id. Both are
        /// long, so mixing them up is not a compile error.
        /// </summary>
        Item ItemRollbackLifeCycleState(long itemIterationId);
        void PromoteComponentLinks(long[] compIds);
        void PromoteComponents(System.DateTime timestamp, long[] compIds);
        Item[] ReassignComponentsToDifferentItems(long[] sourceItemIds, long[] destIds);
        void SetEnablementConfiguration(EnablementConfig enableConfig);
        void SetEnableWatermarking(bool enabled);
        void SetItemAssignmentBehavior(ItemAssignBhv assignBhv);
        void SetItemAssignmentRestrictions(ItemAssignRestric assignRestric);
        void SetItemAutogroupBehavior(ItemAutogroupBhv autogroupBhv);
        void SetItemAutounlinkEnabled(bool unlinkEnabled);
        void SetRestrictLifeCycleStateChangeToChangeOrder(RestrictLifecycleChange restrictToChangeOrder);
        void SetSubComponentLinkTypeForAssignItem(ItemSubComponentLinkType linkType);
        void UndoEditItems(long[] itemIds);
        void UpdateAndCommitItems(Item[] itemRevisions);
        Item UpdateAttachments(long itemRevId, Attmt[] attachments);
        void UpdateItemBOMAssociationProperties(long itemId, long[] itemAssocIds, ItemAssocPropArray[] props);
        ItemBOM UpdateItemBOMAssociations(long parentItemId, ItemAssocParam[] assocParams, BOMViewEditOptions options);
        Item[] UpdateItemCategories(long[] itemMasterIds, long[] categoryIds, string comment);
        /// <summary>
        /// After the single primary id and its flag come four long arrays in a row: secondary,
        /// stdComp, secSubComp and tertLinks. Any two of them can be swapped without a compile
        /// error, so named arguments guard against misordering.
        /// </summary>
        Item UpdateItemFileAssociations(long itemRevId, long primary, bool isPrimarySubComp, long[] secondary, long[] stdComp, long[] secSubComp, long[] tertLinks);
        /// <summary>
        /// itemMasterIds, toLCDefIds and toStateIds are three long arrays in a row, so their order
        /// rests only on position or on named arguments.
        /// </summary>
        Item[] UpdateItemLifeCycleDefinitions(long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment);
        Item[] UpdateItemLifeCycleStates(long[] itemMasterIds, long[] toStateIds, string comment);
        /// <summary>
        /// This differs from UpdateItemLifeCycleStates only by the string array revNumbers, which
        /// comes before the single comment string.
        /// </summary>
        Item[] UpdateItemLifeCycleStatesAndRevisions(long[] itemMasterIds, long[] toStateIds, string[] revNumbers, string comment);
        Item[] UpdateItemProperties(long[] itemRevIds, PropInstParamArray[] propValues);
        /// <summary>
        /// addedPropDefIds and removedPropDefIds share a type, so exchanging them compiles and
        /// would add what was meant to be removed.
        /// </summary>
        Item[] UpdateItemPropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment);
        Item[] UpdateItemRevisionNumbers(long[] itemIds, string[] revNumbers, string comment);
        void UpdatePromoteComponents(long[] itemRevIds, ItemAssignAll assignAll, bool autoAssignDuplicates);
        Item[] UpdateRevisionDefinitionAndNumbers(long[] itemIds, long[] revDefIds, string[] revNumbers, string comment);
        void UpdateUnitOfMeasure(UnitOfMeasure UofM);
        void UpdateWatermarkDefinitions(Wmark[] watermarkDefinitions);
    }
}

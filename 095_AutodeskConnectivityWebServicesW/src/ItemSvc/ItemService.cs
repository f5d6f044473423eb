namespace Autodesk.Connectivity.WebServices.WCF.ItemSvc
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://AutodeskDM/Services/Item/12/08/2025/", ConfigurationName = "Autodesk.Connectivity.WebServices.WCF.ItemSvc.ItemService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface ItemService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/CheckRolePermissionsRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateAndCommitItems", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateAndCommitItemsRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateAndCommitItems(Item[] itemRevisions);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemFileAssociations", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemFileAssociations" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item UpdateItemFileAssociations(long itemRevId, long primary, bool isPrimarySubComp, long[] secondary, long[] stdComp, long[] secSubComp, long[] tertLinks);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateAttachments", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateAttachmentsResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item UpdateAttachments(long itemRevId, Attmt[] attachments);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/ReassignComponentsToDifferentItem" +
            "s", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/ReassignComponentsToDifferentItemsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] ReassignComponentsToDifferentItems(long[] sourceItemIds, long[] destIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteItems", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteItemsRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteItems(long[] itemMasterIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteItemsUnconditional", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteItemsUncondit" +
            "ionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteItemsUnconditional(long[] itemMasterIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemDeleteRestrictionsB" +
            "yIds", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemDeleteRestrictionsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ProductRestric[] GetItemDeleteRestrictionsByIds(long[] itemIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetLatestItemByItemMasterId", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetLatestItemByItemMaste" +
            "rIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item GetLatestItemByItemMasterId(long itemMasterId);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetLatestItemsByItemMasterId" +
            "s", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetLatestItemsByItemMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetLatestItemsByItemMasterIds(long[] itemMasterIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemsByRevisionIds", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemsByRevisionIdsRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetItemsByRevisionIds(long[] itemRevisionIds, bool committedOnly);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemHistoryByItemMasterI" +
            "d", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemHistoryByItemMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetItemHistoryByItemMasterId(long itemMasterId, ItemHistoryTyp historyTyp);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/CompareItemBOMs", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/CompareItemBOMsResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemBOMAndDiff CompareItemBOMs(long primaryItemID, long secondaryItemID, System.DateTime primaryDate, System.DateTime secondaryDate, BOMTyp primaryType, BOMTyp secondaryType, BOMViewEditOptions options, long[] propertyDefIDs);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemBOMByItemIdAndDate", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemBOMByItemIdAndDateResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemBOM GetItemBOMByItemIdAndDate(long itemIterationId, System.DateTime dateOfInterest, BOMTyp type, BOMViewEditOptions options);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemBOMAssociationsByItemI" +
            "ds", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemBOMAssociationsByItemIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemAssoc[] GetItemBOMAssociationsByItemIds(long[] itemIds, bool recurse);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemBOMAssociationPropert" +
            "ies", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemBOMAssociationPropertiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemAssocProp[] GetItemBOMAssociationProperties(long[] itemAssocIds, long[] propertyDefIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemBOMAssociations", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemBOMAssociatio" +
            "nsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemBOM UpdateItemBOMAssociations(long parentItemId, ItemAssocParam[] assocParams, BOMViewEditOptions options);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemBOMAssociationProp" +
            "erties", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemBOMAssociationPropertiesRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateItemBOMAssociationProperties(long itemId, long[] itemAssocIds, ItemAssocPropArray[] props);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetPrimaryComponentsByItemIds", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetPrimaryComponentsByItemIdsRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BOMComp[] GetPrimaryComponentsByItemIds(long[] itemIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/FindLatestItemRevisionIdsByCompone" +
            "ntIds", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/FindLatestItemRevisionIdsByComponentIdsResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] FindLatestItemRevisionIdsByComponentIds(long[] compIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/FindItemRevisionsBySearchCondi" +
            "tions", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/FindItemRevisionsBySearchConditionsRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] FindItemRevisionsBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, bool bRequestLatestOnly, ref string bookmark, out SrchStatus searchstatus);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetReferenceDesignatorProper" +
            "ties", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetReferenceDesignatorPropertiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropInst[] GetReferenceDesignatorProperties(long[] itemRefDesIds, long[] propertyDefIDs);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AddFilesToPromote", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AddFilesToPromoteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddFilesToPromote(long[] fileIds, ItemAssignAll assignAll, bool autoAssignDuplicates);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AddComponentsToPromote", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AddComponentsToPromoteRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddComponentsToPromote(long[] compIds, ItemAssignAll assignAll, bool autoAssignDuplicates);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdatePromoteComponents", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdatePromoteComponentsRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdatePromoteComponents(long[] itemRevIds, ItemAssignAll assignAll, bool autoAssignDuplicates);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetPromoteComponentOrder", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetPromoteComponentOrderRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetPromoteOrderResults GetPromoteComponentOrder(out System.DateTime timestamp);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/PromoteComponents", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/PromoteComponentsResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void PromoteComponents(System.DateTime timestamp, long[] compIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/PromoteComponentLinks", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/PromoteComponentLinksRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void PromoteComponentLinks(long[] compIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetPromoteComponentsResults" +
            "", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetPromoteComponentsResultsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemsAndFiles GetPromoteComponentsResults(System.DateTime timestamp);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteUncommittedItems", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteUncommittedItemsRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteUncommittedItems(bool allMyLogins);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UndoEditItems", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UndoEditItemsResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UndoEditItems(long[] itemIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AddItemRevision", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AddItemRevisionResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item AddItemRevision(long categoryId);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AddItemRevisionWithScheme", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AddItemRevisionWithSchem" +
            "eResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item AddItemRevisionWithScheme(long categoryId, long numberingSchemeId);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/EditItems", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/EditItemsResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] EditItems(long[] itemRevisionIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AssignComponentToItem", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AssignComponentToItemRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item AssignComponentToItem(long itemRevId, long compId);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AssignFileToItem", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AssignFileToItemResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item AssignFileToItem(long itemRevId, long fileId);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetAttachmentsByItemIds", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetAttachmentsByItemIdsRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemAttmt[] GetAttachmentsByItemIds(long[] itemIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemFileAssociationsByItemIds", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemFileAssociationsByItemIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemFileAssoc[] GetItemFileAssociationsByItemIds(long[] itemIds, ItemFileLnkTypOpt linkTypeOptions);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemsByIds", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemsByIdsResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetItemsByIds(long[] itemIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteUnitOfMeasure", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteUnitOfMeasureRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteUnitOfMeasure(long uomID);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AddUnitOfMeasure", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AddUnitOfMeasureRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UnitOfMeasure AddUnitOfMeasure(string unitName, string abbreviation, double conversion, long baseUofMID);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateUnitOfMeasure", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateUnitOfMeasureRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateUnitOfMeasure(UnitOfMeasure UofM);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetUnitOfMeasureById", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetUnitOfMeasureByIdRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UnitOfMeasure GetUnitOfMeasureById(long uomID);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetUnitOfMeasureFamilyByUnitO" +
            "fMeasureId", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetUnitOfMeasureFamilyByUnitOfMeasure" +
            "IdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UnitOfMeasure[] GetUnitOfMeasureFamilyByUnitOfMeasureId(long uomID);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetAllBaseUnitsOfMeasure", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetAllBaseUnitsOfMeasureResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UnitOfMeasure[] GetAllBaseUnitsOfMeasure();
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetAllUnitsOfMeasure", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetAllUnitsOfMeasureRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UnitOfMeasure[] GetAllUnitsOfMeasure();
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AddItemNumbers", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/AddItemNumbersResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AddItemNumbersResponse AddItemNumbers(AddItemNumbersRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/CommitItemNumbers", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/CommitItemNumbersRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void CommitItemNumbers(long[] itemMasterIds, string[] itemNumbers);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteUnusedItemNumbers", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteUnusedItemNumbersResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteUnusedItemNumbers(long[] itemMasterIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetLatestItemByItemNumber", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetLatestItemByItemNumberRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item GetLatestItemByItemNumber(string itemNumber);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemsByFileId", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemsByFileIdResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetItemsByFileId(long fileId);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemsByFileIdAndLinkTypeOpti" +
            "ons", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemsByFileIdAndLinkTypeOptionsResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetItemsByFileIdAndLinkTypeOptions(long fileId, ItemFileLnkTypOpt linkTypeOptions);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemsByAttachmentFileId", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemsByAttachmentFileId" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetItemsByAttachmentFileId(long fileId);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetLifecycleRollbackTargetIte" +
            "m", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetLifecycleRollbackTargetItemResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item GetLifecycleRollbackTargetItem(long itemMasterId);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/ItemRollbackLifeCycleState", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/ItemRollbackLifeCycleStateR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item ItemRollbackLifeCycleState(long itemIterationId);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetWatermarkByItemIdAndFileId", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetWatermarkByItemIdAndFileId" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Wmark GetWatermarkByItemIdAndFileId(long itemId, long fileId);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemBOMFileAssociationsByDat" +
            "e", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemBOMFileAssociationsByDateResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemBOMFileAssoc[] GetItemBOMFileAssociationsByDate(long parentItemIterationId, BOMTyp bomType, System.DateTime dateOfInterest, bool includeAttachments);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateWatermarkDefinitions", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateWatermarkDefinitio" +
            "nsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateWatermarkDefinitions(Wmark[] watermarkDefinitions);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetAllWatermarks", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetAllWatermarksRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Wmark[] GetAllWatermarks();
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetEnableWatermarking", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetEnableWatermarkingResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetEnableWatermarking();
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetEnableWatermarking", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetEnableWatermarkingResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEnableWatermarking(bool enabled);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetPropertyConstraintFailur" +
            "esByItemMasterIds", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetPropertyConstraintFailures" +
            "ByItemMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropConstrFailure[] GetPropertyConstraintFailuresByItemMasterIds(long[] masterIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetRestrictLifeCycleStateCh" +
            "angeToChangeOrder", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetRestrictLifeCycleStateChang" +
            "eToChangeOrderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RestrictLifecycleChange GetRestrictLifeCycleStateChangeToChangeOrder();
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetRestrictLifeCycleStateCha" +
            "ngeToChangeOrder", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetRestrictLifeCycleStateChange" +
            "ToChangeOrderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetRestrictLifeCycleStateChangeToChangeOrder(RestrictLifecycleChange restrictToChangeOrder);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteItemVersionsByMaste" +
            "rItemId", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteItemVersionsByMasterItemIdRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemDelStatus DeleteItemVersionsByMasterItemId(long itemMasterId);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteItemVersionsByMaste" +
            "rItemIds", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/DeleteItemVersionsByMasterItemIdsResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemDelStatus[] DeleteItemVersionsByMasterItemIds(long[] itemMasterIds);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetContentSourceProperty" +
            "DefinitionsByFileMasterId", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetContentSourceProper" +
            "tyDefinitionsByFileMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CtntSrcPropDef[] GetContentSourcePropertyDefinitionsByFileMasterId(long fileMasterId, bool isReferenceDesignator, bool getResultsForNoBomFile);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemRevisionNumbers", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemRevisionNumbers" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemRevisionNumbers(long[] itemIds, string[] revNumbers, string comment);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetEnablementConfiguration", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetEnablementConfigurati" +
            "onResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EnablementConfig GetEnablementConfiguration();
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetEnablementConfiguration", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetEnablementConfigura" +
            "tionResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEnablementConfiguration(EnablementConfig enableConfig);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateRevisionDefinitionAndN" +
            "umbers", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateRevisionDefinitionAndNumbersRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateRevisionDefinitionAndNumbers(long[] itemIds, long[] revDefIds, string[] revNumbers, string comment);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemByItemNumberAndRevis" +
            "ionNumber", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemByItemNumberAndRevisionNumberR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item GetItemByItemNumberAndRevisionNumber(string itemNumber, string revisionNumber);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemPropertyDefinitio" +
            "ns", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemPropertyDefinitionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemPropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemProperties", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemProperties" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemProperties(long[] itemRevIds, PropInstParamArray[] propValues);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemAssignmentBehavior", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemAssignmentBehavio" +
            "rResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemAssignBhv GetItemAssignmentBehavior();
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetItemAssignmentBehavior", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetItemAssignmentBeha" +
            "viorResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetItemAssignmentBehavior(ItemAssignBhv assignBhv);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemAssignmentRestrictio" +
            "ns", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemAssignmentRestrictionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemAssignRestric GetItemAssignmentRestrictions();
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetItemAssignmentRestrictio" +
            "ns", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetItemAssignmentRestrictionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetItemAssignmentRestrictions(ItemAssignRestric assignRestric);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemAutounlinkEnabled", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemAutounlinkEnable" +
            "dResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetItemAutounlinkEnabled();
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetItemAutounlinkEnabled", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetItemAutounlinkEn" +
            "abledResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetItemAutounlinkEnabled(bool unlinkEnabled);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemAutogroupBehavior", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetItemAutogroupBeha" +
            "viorResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemAutogroupBhv GetItemAutogroupBehavior();
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetItemAutogroupBehavior", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetItemAutogroupBeh" +
            "aviorResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetItemAutogroupBehavior(ItemAutogroupBhv autogroupBhv);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetSubComponentLinkTypeForA" +
            "ssignItem", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetSubComponentLinkTypeForAssignItemR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemSubComponentLinkType GetSubComponentLinkTypeForAssignItem();
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetSubComponentLinkTypeFor" +
            "AssignItem", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/SetSubComponentLinkTypeForAssignItemResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetSubComponentLinkTypeForAssignItem(ItemSubComponentLinkType linkType);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetComponentProperties", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/GetComponentProperties" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CompProp[] GetComponentProperties(long itemId, long ctntSrcId);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemLifeCycleStates", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemLifeCycleStatesRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemLifeCycleStates(long[] itemMasterIds, long[] toStateIds, string comment);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemLifeCycleStatesAn" +
            "dRevisions", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemLifeCycleStatesAndRevisions" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemLifeCycleStatesAndRevisions(long[] itemMasterIds, long[] toStateIds, string[] revNumbers, string comment);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemLifeCycleDef" +
            "initions", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemLifeCycleDefinitionsRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemLifeCycleDefinitions(long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment);
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemCategories", ReplyAction="http://AutodeskDM/Services/Item/12/08/2025/ItemService/UpdateItemCategories" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemCategories(long[] itemMasterIds, long[] categoryIds, string comment);
    }
}

using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ServiceModel;
namespace Autodesk.Connectivity.WebServices.WCF.ItemSvc {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Item/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.ItemSvc.ItemService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface ItemService {
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/CheckRolePermissionsRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateAndCommitItems", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateAndCommitItemsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateAndCommitItems(Item[] itemRevisions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemFileAssociations", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemFileAssociationsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item UpdateItemFileAssociations(long itemRevId, long primary, bool isPrimarySubComp, long[] secondary, long[] stdComp, long[] secSubComp, long[] tertLinks);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateAttachments", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateAttachmentsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item UpdateAttachments(long itemRevId, Attmt[] attachments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/ReassignComponentsToDifferentIt" +
            "ems", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/ReassignComponentsToDifferen" +
            "tItemsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] ReassignComponentsToDifferentItems(long[] sourceItemIds, long[] destIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteItems", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteItemsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteItems(long[] itemMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteItemsUnconditional", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteItemsUnconditionalRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteItemsUnconditional(long[] itemMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemDeleteRestrictionsByIds" +
            "", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemDeleteRestrictionsByIdsR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ProductRestric[] GetItemDeleteRestrictionsByIds(long[] itemIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetLatestItemByItemMasterId", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetLatestItemByItemMasterIdRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item GetLatestItemByItemMasterId(long itemMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetLatestItemsByItemMasterIds" +
            "", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetLatestItemsByItemMasterIdsRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetLatestItemsByItemMasterIds(long[] itemMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemsByRevisionIds", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemsByRevisionIdsRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetItemsByRevisionIds(long[] itemRevisionIds, bool committedOnly);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemHistoryByItemMaster" +
            "Id", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemHistoryByItemMasterId" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetItemHistoryByItemMasterId(long itemMasterId, ItemHistoryTyp historyTyp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/CompareItemBOMs", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/CompareItemBOMsRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemBOMAndDiff CompareItemBOMs(long primaryItemID, long secondaryItemID, System.DateTime primaryDate, System.DateTime secondaryDate, BOMTyp primaryType, BOMTyp secondaryType, BOMViewEditOptions options, long[] propertyDefIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemBOMByItemIdAndDate", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemBOMByItemIdAndDateRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemBOM GetItemBOMByItemIdAndDate(long itemIterationId, System.DateTime dateOfInterest, BOMTyp type, BOMViewEditOptions options);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemBOMAssociationsByIte" +
            "mIds", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemBOMAssociationsByIte" +
            "mIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemAssoc[] GetItemBOMAssociationsByItemIds(long[] itemIds, bool recurse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemBOMAssociationProper" +
            "ties", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemBOMAssociationProper" +
            "tiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemAssocProp[] GetItemBOMAssociationProperties(long[] itemAssocIds, long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemBOMAssociations", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemBOMAssociationsRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemBOM UpdateItemBOMAssociations(long parentItemId, ItemAssocParam[] assocParams, BOMViewEditOptions options);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemBOMAssociationPr" +
            "operties", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemBOMAssociationPr" +
            "opertiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateItemBOMAssociationProperties(long itemId, long[] itemAssocIds, ItemAssocPropArray[] props);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetPrimaryComponentsByItem" +
            "Ids", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetPrimaryComponentsByItem" +
            "IdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BOMComp[] GetPrimaryComponentsByItemIds(long[] itemIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/FindLatestItemRevisionIds" +
            "ByComponentIds", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/FindLatestItemRevi" +
            "sionIdsByComponentIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] FindLatestItemRevisionIdsByComponentIds(long[] compIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/FindItemRevisionsBySearchC" +
            "onditions", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/FindItemRevisionsBySearchC" +
            "onditionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] FindItemRevisionsBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, bool bRequestLatestOnly, ref string bookmark, out SrchStatus searchstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetReferenceDesignatorPro" +
            "perties", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetReferenceDesignatorPro" +
            "pertiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropInst[] GetReferenceDesignatorProperties(long[] itemRefDesIds, long[] propertyDefIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AddFilesToPromote", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AddFilesToPromoteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddFilesToPromote(long[] fileIds, ItemAssignAll assignAll, bool autoAssignDuplicates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AddComponentsToPromote", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AddComponentsToPromoteRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddComponentsToPromote(long[] compIds, ItemAssignAll assignAll, bool autoAssignDuplicates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdatePromoteComponents", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdatePromoteComponentsResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdatePromoteComponents(long[] itemRevIds, ItemAssignAll assignAll, bool autoAssignDuplicates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetPromoteComponentOrder", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetPromoteComponentOrderRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetPromoteOrderResults GetPromoteComponentOrder(out System.DateTime timestamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/PromoteComponents", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/PromoteComponentsRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void PromoteComponents(System.DateTime timestamp, long[] compIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/PromoteComponentLinks", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/PromoteComponentLinksRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void PromoteComponentLinks(long[] compIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetPromoteComponentsResult" +
            "s", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetPromoteComponentsResult" +
            "sResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemsAndFiles GetPromoteComponentsResults(System.DateTime timestamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteUncommittedItems", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteUncommittedItemsRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteUncommittedItems(bool allMyLogins);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UndoEditItems", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UndoEditItemsRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UndoEditItems(long[] itemIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AddItemRevision", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AddItemRevisionResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item AddItemRevision(long categoryId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AddItemRevisionWithScheme", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AddItemRevisionWithSchem" +
            "eResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item AddItemRevisionWithScheme(long categoryId, long numberingSchemeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/EditItems", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/EditItemsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] EditItems(long[] itemRevisionIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AssignComponentToItem", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AssignComponentToItemRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item AssignComponentToItem(long itemRevId, long compId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AssignFileToItem", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AssignFileToItemRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item AssignFileToItem(long itemRevId, long fileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetAttachmentsByItemIds", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetAttachmentsByItemIdsRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemAttmt[] GetAttachmentsByItemIds(long[] itemIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemFileAssociationsByIt" +
            "emIds", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemFileAssociationsByIt" +
            "emIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemFileAssoc[] GetItemFileAssociationsByItemIds(long[] itemIds, ItemFileLnkTypOpt linkTypeOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemsByIds", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetItemsByIds(long[] itemIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteUnitOfMeasure", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteUnitOfMeasureResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteUnitOfMeasure(long uomID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AddUnitOfMeasure", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AddUnitOfMeasureResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UnitOfMeasure AddUnitOfMeasure(string unitName, string abbreviation, double conversion, long baseUofMID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateUnitOfMeasure", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateUnitOfMeasureRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateUnitOfMeasure(UnitOfMeasure UofM);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetUnitOfMeasureById", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetUnitOfMeasureByIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UnitOfMeasure GetUnitOfMeasureById(long uomID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetUnitOfMeasureFamilyByUn" +
            "itOfMeasureId", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetUnitOfMeasureFa" +
            "milyByUnitOfMeasureIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UnitOfMeasure[] GetUnitOfMeasureFamilyByUnitOfMeasureId(long uomID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetAllBaseUnitsOfMeasure", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetAllBaseUnitsOfMeasureResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UnitOfMeasure[] GetAllBaseUnitsOfMeasure();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetAllUnitsOfMeasure", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetAllUnitsOfMeasureResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UnitOfMeasure[] GetAllUnitsOfMeasure();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AddItemNumbers", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/AddItemNumbersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AddItemNumbersResponse AddItemNumbers(AddItemNumbersRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/CommitItemNumbers", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/CommitItemNumbersRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void CommitItemNumbers(long[] itemMasterIds, string[] itemNumbers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteUnusedItemNumbers", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteUnusedItemNumber" +
            "sResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteUnusedItemNumbers(long[] itemMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetLatestItemByItemNumber", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetLatestItemByItemNumberR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item GetLatestItemByItemNumber(string itemNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemsByFileId", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024" +
            "/ItemService/GetItemsByFileIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetItemsByFileId(long fileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemsByFileIdAndLinkTyp" +
            "eOptions", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemsByFileIdAndLink" +
            "TypeOptionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetItemsByFileIdAndLinkTypeOptions(long fileId, ItemFileLnkTypOpt linkTypeOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemsByAttachmentFileId" +
            "", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemsByAttachmentFileIdResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] GetItemsByAttachmentFileId(long fileId);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetLifecycleRollbackTargetIt" +
            "em", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetLifecycleRollbackTargetIt" +
            "emResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item GetLifecycleRollbackTargetItem(long itemMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/ItemRollbackLifeCycleState", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/ItemRollbackLifeCycleStateRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item ItemRollbackLifeCycleState(long itemIterationId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetWatermarkByItemIdAndFi" +
            "leId", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetWatermarkByItemIdAndFi" +
            "leIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Wmark GetWatermarkByItemIdAndFileId(long itemId, long fileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemBOMFileAssociations" +
            "ByDate", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemBOMFileAssociation" +
            "sByDateResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemBOMFileAssoc[] GetItemBOMFileAssociationsByDate(long parentItemIterationId, BOMTyp bomType, System.DateTime dateOfInterest, bool includeAttachments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateWatermarkDefinitions" +
            "", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateWatermarkDefinitionsRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateWatermarkDefinitions(Wmark[] watermarkDefinitions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetAllWatermarks", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetAllWatermarksResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Wmark[] GetAllWatermarks();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetEnableWatermarking", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetEnableWatermarkingRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetEnableWatermarking();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetEnableWatermarking", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetEnableWatermarkingRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEnableWatermarking(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetPropertyConstraintFailu" +
            "resByItemMasterIds", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetPropertyCons" +
            "traintFailuresByItemMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropConstrFailure[] GetPropertyConstraintFailuresByItemMasterIds(long[] masterIds);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetRestrictLifeCycleStateC" +
            "hangeToChangeOrder", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetRestrictLifeCycleState" +
            "ChangeToChangeOrderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RestrictLifecycleChange GetRestrictLifeCycleStateChangeToChangeOrder();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetRestrictLifeCycleStateC" +
            "hangeToChangeOrder", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetRestrictLifeCycleState" +
            "ChangeToChangeOrderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetRestrictLifeCycleStateChangeToChangeOrder(RestrictLifecycleChange restrictToChangeOrder);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteItemVersionsByMast" +
            "erItemId", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteItemVersionsByMast" +
            "erItemIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemDelStatus DeleteItemVersionsByMasterItemId(long itemMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteItemVersionsByMast" +
            "erItemIds", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/DeleteItemVersionsByMast" +
            "erItemIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemDelStatus[] DeleteItemVersionsByMasterItemIds(long[] itemMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetContentSourceProperty" +
            "DefinitionsByFileMasterId", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetContentSourceProper" +
            "tyDefinitionsByFileMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CtntSrcPropDef[] GetContentSourcePropertyDefinitionsByFileMasterId(long fileMasterId, bool isReferenceDesignator, bool getResultsForNoBomFile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemRevisionNumbers", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemRevisionNumbersResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemRevisionNumbers(long[] itemIds, string[] revNumbers, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetEnablementConfigurati" +
            "on", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetEnablementConfigurati" +
            "onResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EnablementConfig GetEnablementConfiguration();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetEnablementConfiguratio" +
            "n", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetEnablementConfiguratio" +
            "nResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEnablementConfiguration(EnablementConfig enableConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateRevisionDefinitio" +
            "nAndNumbers", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateRevisionDefinitio" +
            "nAndNumbersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateRevisionDefinitionAndNumbers(long[] itemIds, long[] revDefIds, string[] revNumbers, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemByItemNumberAndR" +
            "evisionNumber", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemByItemNumberAndR" +
            "evisionNumberResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item GetItemByItemNumberAndRevisionNumber(string itemNumber, string revisionNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemPropertyDefini" +
            "tions", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemPropertyDefini" +
            "tionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemPropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemProperties", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemPropertiesResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemProperties(long[] itemRevIds, PropInstParamArray[] propValues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemAssignmentBehavio" +
            "r", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemAssignmentBehavio" +
            "rResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemAssignBhv GetItemAssignmentBehavior();

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetItemAssignmentBehavio" +
            "r", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetItemAssignmentBehavio" +
            "rResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetItemAssignmentBehavior(ItemAssignBhv assignBhv);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemAssignmentRestric" +
            "tions", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemAssignmentRestric" +
            "tionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemAssignRestric GetItemAssignmentRestrictions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetItemAssignmentRestric" +
            "tions", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetItemAssignmentRestric" +
            "tionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetItemAssignmentRestrictions(ItemAssignRestric assignRestric);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemAutounlinkEnabled", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemAutounlinkEnabledRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetItemAutounlinkEnabled();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetItemAutounlinkEnabled", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetItemAutounlinkEnabledRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetItemAutounlinkEnabled(bool unlinkEnabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemAutogroupBehavior", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetItemAutogroupBehaviorResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemAutogroupBhv GetItemAutogroupBehavior();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetItemAutogroupBehavior", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetItemAutogroupBehavior" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetItemAutogroupBehavior(ItemAutogroupBhv autogroupBhv);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetSubComponentLinkTypeFo" +
            "rAssignItem", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetSubComponentLinkT" +
            "ypeForAssignItemResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ItemSubComponentLinkType GetSubComponentLinkTypeForAssignItem();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetSubComponentLinkTypeFo" +
            "rAssignItem", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/SetSubComponentLinkT" +
            "ypeForAssignItemResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetSubComponentLinkTypeForAssignItem(ItemSubComponentLinkType linkType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetComponentProperties", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/GetComponentPropertiesRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CompProp[] GetComponentProperties(long itemId, long ctntSrcId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemLifeCycleState" +
            "s", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemLifeCycleState" +
            "sResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemLifeCycleStates(long[] itemMasterIds, long[] toStateIds, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemLifeCycleState" +
            "sAndRevisions", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemLifeCycleState" +
            "sAndRevisionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemLifeCycleStatesAndRevisions(long[] itemMasterIds, long[] toStateIds, string[] revNumbers, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemLifeCycleDefin" +
            "itions", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemLifeCycleDefin" +
            "itionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemLifeCycleDefinitions(long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemCategories", ReplyAction="http://AutodeskDM/Services/Item/12/09/2024/ItemService/UpdateItemCategoriesRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ProductRestric[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemCategories(long[] itemMasterIds, long[] categoryIds, string comment);
    }
}

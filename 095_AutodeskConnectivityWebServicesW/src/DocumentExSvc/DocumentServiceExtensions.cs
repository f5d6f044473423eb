/*
 * Declares the SOAP contract that the DocumentEx client proxy implements. Each method is one
 * request-reply operation: its Action and ReplyAction strings match the request and response
 * messages, and XmlSerializer writes the message bodies. The contract states no order between
 * calls and holds no state. Array arguments, ref and out values, and settings travel to and from
 * the service exactly as declared here. Because ConfigurationName is set explicitly, endpoint
 * configuration binds to that string rather than to the interface's own type name.
 */
namespace Autodesk.Connectivity.WebServices.WCF.DocumentExSvc
{
    using System;

    /// <summary>
    /// The service contract of the DocumentEx service: the operations of IDocumentServiceExtensions, one message each.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/DocumentEx/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.DocumentExSvc.DocumentServiceExtensions")]
    internal interface DocumentServiceExtensions
    {
        /// <summary>
        /// The service uses the Action string to route this request, and ReplyAction marks the
        /// matching response. In this contract each ReplyAction is its Action with Response
        /// appended. Both must equal what the service publishes, or the message is not dispatched
        /// to this operation.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/AddFolderWithCategory", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/AddFolderWithCategoryResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder AddFolderWithCategory(String name, Int64 parentId, Boolean isLibrary, Int64 categoryId);

        /// <summary>
        /// XmlSerializerFormat is repeated on every operation. It makes WCF write these ten
        /// parameters with XmlSerializer instead of the data contract serializer, so each parameter
        /// and return type must be one XmlSerializer can handle. The first nine parameters line up,
        /// in the same order, with DocumentService.AddUploadedFile; the last id is the only
        /// addition.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/AddUploadedFileWithBehaviors", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/AddUploadedFileWithBehaviorsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File AddUploadedFileWithBehaviors(Int64 folderId, String fileName, String comment, DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, Boolean hidden, ByteArray uploadTicket, Int64 copyBehaviorsFromFileMasterId);

        /// <summary>
        /// Sends an array of method names and gets a Boolean array back. Nothing in the contract
        /// ties the reply's length or order to the input, so pairing each result with a name by
        /// index relies on the service keeping them aligned.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/CheckRolePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Boolean[] CheckRolePermissions(String[] svcMethods);

        /// <summary>
        /// The fileId is a single value for the whole batch. Every MarkupRow in the array is sent
        /// under that one file, and a Markup array comes back.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/CreateMarkupsForFile", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/CreateMarkupsForFileResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Markup[] CreateMarkupsForFile(Int64 fileId, MarkupRow[] markups);

        /// <summary>
        /// Returns nothing, yet the operation is not marked one-way. WCF therefore still waits for
        /// the reply message, and a fault from the service surfaces as an exception at the caller.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/DeleteMarkups", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/DeleteMarkupsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteMarkups(Int64 fileId, String[] markupIds);

        /// <summary>
        /// None of the six inputs is ref or out, so this operation carries no paging state. It
        /// shares the search clause, conditions and id arrays with FindFileElementsBySearchClause
        /// below but returns facet sets instead of elements.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/FindFileElementFacetSetsBySearchClause", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/FindFileElementFacetSetsBySearchClauseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FacetSet[] FindFileElementFacetSetsBySearchClause(FileElementSrchClause searchClause, FacetSetFilter facetSetFilter, Boolean computeFacetValues, SrchCond[] fileSearchConditions, Int64[] fileIds, Int64[] folderIds);

        /// <summary>
        /// bookmark is ref, so it travels in both the request and the reply, and the value in the
        /// reply overwrites the caller's variable. totalHits is out, so it appears only in the
        /// reply and whatever the caller held before is discarded.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/FindFileElementsBySearchClause", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/FindFileElementsBySearchClauseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileElement[] FindFileElementsBySearchClause(FileElementSrchClause searchClause, ref Int32 bookmark, SrchCond[] fileSearchConditions, Int64[] fileIds, Int64[] folderIds, out Int32 totalHits);

        /// <summary>
        /// Takes no parameters, so the request body is only the empty operation wrapper and the
        /// returned Int64 array is the whole reply.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/GetAllowedFileLifeCycleStateTransitionIds", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/GetAllowedFileLifeCycleStateTransitionIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Int64[] GetAllowedFileLifeCycleStateTransitionIds();

        /// <summary>
        /// Takes only fileIds and returns one FileRollbackStatus array. RollbackToTargetFiles below
        /// takes the same ids together with a second array, but the two operations are independent
        /// messages.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/GetLifecycleRollbackTargetFiles", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/GetLifecycleRollbackTargetFilesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileRollbackStatus[] GetLifecycleRollbackTargetFiles(Int64[] fileIds);

        /// <summary>
        /// Fetches one markup by a string id under a numeric file id. GetMarkupsByFileId below
        /// needs only the file id and returns an array.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/GetMarkup", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/GetMarkupResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Markup GetMarkup(Int64 fileId, String markupId);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/GetMarkupsByFileId", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/GetMarkupsByFileIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Markup[] GetMarkupsByFileId(Int64 fileId);

        /// <summary>
        /// Reads the setting that SetRestrictFileLifeCycleStateChangeToChangeOrder writes. Both
        /// exchange the same RestrictLifecycleChange type, and nothing in the contract keeps the
        /// value between the two calls.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/GetRestrictFileLifeCycleStateChangeToChangeOrder", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/GetRestrictFileLifeCycleStateChangeToChangeOrderResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RestrictLifecycleChange GetRestrictFileLifeCycleStateChangeToChangeOrder();

        /// <summary>
        /// fileIds and maxCkInVerNums are separate arrays in the message. The contract does not tie
        /// their lengths together, so any index-by-index pairing is left to the service.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/RollbackToTargetFiles", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/RollbackToTargetFilesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] RollbackToTargetFiles(Int64[] fileIds, Int32[] maxCkInVerNums);

        /// <summary>
        /// Void and request-reply, like DeleteMarkups. The caller gets back no value, only
        /// completion or a fault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/SetRestrictFileLifeCycleStateChangeToChangeOrder", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/SetRestrictFileLifeCycleStateChangeToChangeOrderResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetRestrictFileLifeCycleStateChangeToChangeOrder(RestrictLifecycleChange restrictToChangeOrder);

        /// <summary>
        /// masterIds and categoryIds are independent arrays followed by one comment string for the
        /// whole batch. The reply is a File array.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFileCategories", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFileCategoriesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] UpdateFileCategories(Int64[] masterIds, Int64[] categoryIds, String comment);

        /// <summary>
        /// Three Int64 arrays and one comment make up the request. Their lengths are not linked
        /// anywhere in the contract, so a mismatch reaches the service as sent.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFileLifeCycleDefinitions", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFileLifeCycleDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] UpdateFileLifeCycleDefinitions(Int64[] fileMasterIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment);

        /// <summary>
        /// The same shape as UpdateFileLifeCycleDefinitions without the definition array. Only the
        /// target state ids go with the master ids.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFileLifeCycleStates", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFileLifeCycleStatesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] UpdateFileLifeCycleStates(Int64[] fileMasterIds, Int64[] toStateIds, String comment);

        /// <summary>
        /// Mixes an Int64 array of states with a String array of revision numbers under one
        /// comment. The contract keeps each array separate in the message.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFileLifeCycleStatesAndRevisions", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFileLifeCycleStatesAndRevisionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] UpdateFileLifeCycleStatesAndRevisions(Int64[] fileMasterIds, Int64[] toStateIds, String[] revNumbers, String comment);

        /// <summary>
        /// Takes file ids, not master ids as the lifecycle updates above do, together with a String
        /// array of revision numbers and one comment.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFileRevisionNumbers", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFileRevisionNumbersResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] UpdateFileRevisionNumbers(Int64[] fileIds, String[] revNumbers, String comment);

        /// <summary>
        /// The folder counterpart of UpdateFileCategories. It has no comment parameter and returns
        /// a Folder array.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFolderCategories", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFolderCategoriesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] UpdateFolderCategories(Int64[] folderIds, Int64[] categoryIds);

        /// <summary>
        /// Mirrors UpdateFileLifeCycleDefinitions for folders, with the same three arrays and
        /// comment, and returns a Folder array.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFolderLifeCycleDefinitions", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFolderLifeCycleDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] UpdateFolderLifeCycleDefinitions(Int64[] folderIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFolderLifeCycleStates", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFolderLifeCycleStatesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] UpdateFolderLifeCycleStates(Int64[] folderIds, Int64[] toStateIds, String comment);

        /// <summary>
        /// Returns nothing, unlike UpdateFolderPropertyDefinitions, so the reply carries no updated
        /// folders back. Each element of propValues is a PropInstParamArray rather than a single
        /// value.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFolderProperties", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFolderPropertiesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateFolderProperties(Int64[] folderIds, PropInstParamArray[] propValues);

        /// <summary>
        /// addedPropDefIds and removedPropDefIds are separate arrays. The contract does not say how
        /// an id present in both would be treated.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFolderPropertyDefinitions", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateFolderPropertyDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] UpdateFolderPropertyDefinitions(Int64[] folderIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds);

        /// <summary>
        /// The link counterpart of UpdateFolderProperties. It uses the same PropInstParamArray
        /// element type and also returns nothing.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateLinkProperties", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateLinkPropertiesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateLinkProperties(Int64[] linkIds, PropInstParamArray[] propValues);

        /// <summary>
        /// Returns the type Lnk, the same type the link methods of DocumentService use.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateLinkPropertyDefinitions", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateLinkPropertyDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Lnk[] UpdateLinkPropertyDefinitions(Int64[] linkIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds);

        /// <summary>
        /// markupIds and markups are two arrays under one fileId. Nothing in the contract matches
        /// their lengths, so how an id lines up with a row is settled by the service.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateMarkups", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateMarkupsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Markup[] UpdateMarkups(Int64 fileId, String[] markupIds, MarkupRow[] markups);

        /// <summary>
        /// Three arrays and one comment, as in UpdateFileLifeCycleStatesAndRevisions, but keyed by
        /// file ids with revision definition ids in place of state ids.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateRevisionDefinitionAndNumbers", ReplyAction="http://AutodeskDM/Services/DocumentEx/12/08/2025/DocumentServiceExtensions/UpdateRevisionDefinitionAndNumbersResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] UpdateRevisionDefinitionAndNumbers(Int64[] fileIds, Int64[] revDefIds, String[] revNumbers, String comment);
    }
}

namespace Autodesk.Connectivity.WebServices.WCF.DocumentSvc
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Document/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.DocumentSvc.DocumentService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface DocumentService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetComponentProp" +
            "ertiesByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetComponentProp" +
            "ertiesByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CompPropArray[] GetComponentPropertiesByIds(long fileId, string[] compUIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileVersi" +
            "onDeleteRestrictionsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileVersi" +
            "onDeleteRestrictionsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelRestricEx[] GetFileVersionDeleteRestrictionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileV" +
            "ersionsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileV" +
            "ersionsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelStatus[] DeleteFileVersionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileV" +
            "ersionsByMasterIdsUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileV" +
            "ersionsByMasterIdsUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelStatus[] DeleteFileVersionsByMasterIdsUnconditional(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetTrackFileS" +
            "tatus", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetTrackFileS" +
            "tatusResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetTrackFileStatus();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetTrackFileSt" +
            "atus", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetTrackFileSt" +
            "atusResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetTrackFileStatus(bool trackStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFilterConfi" +
            "gXml", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFilterConfi" +
            "gXmlResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetFilterConfigXml();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileV" +
            "ersions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileV" +
            "ersionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelStatus[] DeleteFileVersions(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileV" +
            "ersionsUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileV" +
            "ersionsUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelStatus[] DeleteFileVersionsUnconditional(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/PurgeAllFile" +
            "sFromFolders", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/PurgeAllFile" +
            "sFromFoldersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void PurgeAllFilesFromFolders(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetFileStat" +
            "usByMasterId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetFileStat" +
            "usByMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File SetFileStatusByMasterId(long fileMasterId, FileStatus fileStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetFileStat" +
            "usByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetFileStat" +
            "usByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] SetFileStatusByMasterIds(long[] fileMasterIds, FileStatus fileStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileStat" +
            "usSetRestrictionsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileStat" +
            "usSetRestrictionsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocRestricArray[] GetFileStatusSetRestrictionsByMasterIds(long[] fileMasterIds, FileStatus fileStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileVersi" +
            "onDeleteRestrictionsByFileIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileVersi" +
            "onDeleteRestrictionsByFileIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelRestricEx[] GetFileVersionDeleteRestrictionsByFileIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddFileNamin" +
            "gScheme", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddFileNamin" +
            "gSchemeResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileNmngSchm AddFileNamingScheme(FileNmngSchm scheme);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateFileNa" +
            "mingScheme", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateFileNa" +
            "mingSchemeResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateFileNamingScheme(FileNmngSchm scheme);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileNa" +
            "mingScheme", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileNa" +
            "mingSchemeResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFileNamingScheme(long schemeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetDefaultFi" +
            "leNamingScheme", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetDefaultFi" +
            "leNamingSchemeResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDefaultFileNamingScheme(long schemeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetAllFileNam" +
            "ingSchemes", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetAllFileNam" +
            "ingSchemesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileNmngSchm[] GetAllFileNamingSchemes();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/ReserveFileNa" +
            "mingDescriptions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/ReserveFileNa" +
            "mingDescriptionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileNmngDescr[] ReserveFileNamingDescriptions(long fileNamingSchemeId, int size);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RollbackFileNa" +
            "mingDescriptions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RollbackFileNa" +
            "mingDescriptionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void RollbackFileNamingDescriptions(FileNmngDescr[] descriptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddDesignVisu" +
            "alizationFileAttachment", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddDesignVisu" +
            "alizationFileAttachmentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddDesignVisualizationFileAttachment(long fileId, FileAssocParam attachment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetDesignVisu" +
            "alizationAttachmentStatusById", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetDesignVisu" +
            "alizationAttachmentStatusByIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDesignVisualizationAttachmentStatusById(long fileId, DesignVisualizationAttachmentStatus status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetDesignVisu" +
            "alizationAttachmentsByFileMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetDesignVisu" +
            "alizationAttachmentsByFileMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileAssocArray[] GetDesignVisualizationAttachmentsByFileMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddDesignRepr" +
            "esentationFileAttachment", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddDesignRepr" +
            "esentationFileAttachmentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddDesignRepresentationFileAttachment(long fileId, FileAssocParam attachment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RemoveDesign" +
            "RepresentationFileAttachment", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RemoveDesign" +
            "RepresentationFileAttachmentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void RemoveDesignRepresentationFileAttachment(long fileId, long attachFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GenerateFile" +
            "Number", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GenerateFile" +
            "NumberResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GenerateFileNumber(long numberingSchemeId, string[] fieldInputs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GenerateFile" +
            "Numbers", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GenerateFile" +
            "NumbersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string[] GenerateFileNumbers(long[] numberingSchemeIds, StringArray[] fieldInputs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetContentSourc" +
            "eIdsByFileIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetContentSourc" +
            "eIdsByFileIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetContentSourceIdsByFileIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateFileP" +
            "roperties", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateFileP" +
            "rope" +
            "rtiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateFileProperties(long[] masterIds, PropInstParamArray[] propValues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateFileP" +
            "ropertyDefinitions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateFileP" +
            "ropertyDefinitionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] UpdateFilePropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetTurnOffWar" +
            "ningForUserGeneratedDesignVisualization", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetTurnOffWar" +
            "ningForUserGeneratedDesignVisualizationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetTurnOffWarningForUserGeneratedDesignVisualization();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetTurnOffWar" +
            "ningForUserGeneratedDesignVisualization", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetTurnOffWar" +
            "ningForUserGeneratedDesignVisualizationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetTurnOffWarningForUserGeneratedDesignVisualization(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetEnableItem" +
            "PropertyWritebackToFiles", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetEnableItem" +
            "PropertyWritebackToFilesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetEnableItemPropertyWritebackToFiles();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetEnableItem" +
            "PropertyWritebackToFiles", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetEnableItem" +
            "PropertyWritebackToFilesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEnableItemPropertyWritebackToFiles(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetBomByFil" +
            "eId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetBomByFil" +
            "eIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetBomByFileId(long fileId, BOM bom);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileCompon" +
            "entAssociationsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileCompon" +
            "entAssociationsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileCompAssoc[] GetFileComponentAssociationsByIds(long[] fromFileIds, long[] toFileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFi" +
            "leComponentAssociationsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFi" +
            "leComponentAssociationsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileCompAssoc[] GetLatestFileComponentAssociationsByIds(long[] toFileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetUniqueFil" +
            "eNameExcludedExtsAllowed", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetUniqueFil" +
            "eNameExcludedExtsAllowedResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetUniqueFileNameExcludedExtsAllowed();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetUniqueFile" +
            "NameExcludedExtsAllowed", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetUniqueFile" +
            "NameExcludedExtsAllowedResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetUniqueFileNameExcludedExtsAllowed(bool allowed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetUniqueFil" +
            "eNameExcludedFolders", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetUniqueFil" +
            "eNameExcludedFoldersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetUniqueFileNameExcludedFolders();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetUniqueFile" +
            "NameExcludedFolders", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetUniqueFile" +
            "NameExcludedFoldersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetUniqueFileNameExcludedFolders(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetUniqueFil" +
            "eNameExcludedExts", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetUniqueFil" +
            "eNameExcludedExtsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string[] GetUniqueFileNameExcludedExts();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetUniqueFile" +
            "NameExcludedExts", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetUniqueFile" +
            "NameExcludedExtsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetUniqueFileNameExcludedExts(string[] fileExtensions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddLink", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddLinkResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Lnk AddLink(long parentId, string toEntityClassId, long toEntityId, string meta);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteLinks", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteLinksResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteLinks(long[] linkIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/MoveLink", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/MoveLinkResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Lnk MoveLink(long linkId, long srcParentId, long dstParentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLinksByPa" +
            "rentIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLinksByPa" +
            "rentIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Lnk[] GetLinksByParentIds(long[] parentIds, string[] targetEntityClassIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLinksById" +
            "s", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLinksById" +
            "sResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Lnk[] GetLinksByIds(long[] linkIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLinksByTar" +
            "getEntityIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLinksByTar" +
            "getEntityIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Lnk[] GetLinksByTargetEntityIds(long[] targetEntityIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindLinksByS" +
            "earchConditions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindLinksByS" +
            "earchConditionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Lnk[] FindLinksBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, string[] parentEntityClassIds, long[] parentIds, bool recurseFolders, string[] targetEntityClassIds, ref string bookmark, out SrchStatus searchstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetMetaOnLinks" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetMetaOnLinks" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string[] GetMetaOnLinks(long[] linkIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/ArchiveFolder" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/ArchiveFolder" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder ArchiveFolder(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/ArchiveFolders" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/ArchiveFolders" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] ArchiveFolders(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/ArchiveFileVe" +
            "rsionsByMasterId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/ArchiveFileVe" +
            "rsionsByMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] ArchiveFileVersionsByMasterId(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/ArchiveFilesV" +
            "ersionsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/ArchiveFilesV" +
            "ersionsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileArray[] ArchiveFilesVersionsByMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreArchiv" +
            "eCandidateFolder", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreArchiv" +
            "eCandidateFolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder RestoreArchiveCandidateFolder(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreArchiv" +
            "eCandidateFolders", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreArchiv" +
            "eCandidateFoldersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] RestoreArchiveCandidateFolders(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreArchiv" +
            "eCandidateFileByMasterId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreArchiv" +
            "eCandidateFileByMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] RestoreArchiveCandidateFileByMasterId(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreArchiv" +
            "eCandidateFilesByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreArchiv" +
            "eCandidateFilesByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileArray[] RestoreArchiveCandidateFilesByMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreFile" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreFile" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File RestoreFile(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreFiles" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreFiles" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] RestoreFiles(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetTrashedFol" +
            "ders", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetTrashedFol" +
            "dersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] GetTrashedFolders(bool includeSubfolders);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetTrashedFil" +
            "es", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetTrashedFil" +
            "esResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] GetTrashedFiles(bool includeFilesInTrashedFolders, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreFolde" +
            "r", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreFolde" +
            "rResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder RestoreFolder(long folderId, bool includeContents);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreFolder" +
            "s", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/RestoreFolder" +
            "sResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] RestoreFolders(long[] folderIds, bool includeContents);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteTrashed" +
            "FileFromFolder", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteTrashed" +
            "FileFromFolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteTrashedFileFromFolder(long fileMasterId, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteTrashed" +
            "FilesFromFolder", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteTrashed" +
            "FilesFromFolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteTrashedFilesFromFolder(long[] fileMasterIds, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteTrashed" +
            "Folder", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteTrashed" +
            "FolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteTrashedFolder(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteTrashed" +
            "Folders", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteTrashed" +
            "FoldersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteTrashedFolders(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetTrashBinAut" +
            "oCleanupEnabled", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetTrashBinAut" +
            "oCleanupEnabledResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetTrashBinAutoCleanupEnabled();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetTrashBinAut" +
            "oCleanupEnabled", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetTrashBinAut" +
            "oCleanupEnabledResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetTrashBinAutoCleanupEnabled(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/CheckRoleP" +
            "ermissions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/CheckRoleP" +
            "ermissionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "Root", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "RootResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder GetFolderRoot();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "ByPath", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "ByPathResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder GetFolderByPath(string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "sByPaths", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "sByPathsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] GetFoldersByPaths(string[] paths);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFolders" +
            "ByPaths", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFolders" +
            "ByPathsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] FindFoldersByPaths(string[] paths);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFolders" +
            "BySearchConditions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFolders" +
            "BySearchConditionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] FindFoldersBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, ref string bookmark, out SrchStatus searchstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "ById", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "ByIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder GetFolderById(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "sByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "sByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] GetFoldersByIds(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFolders" +
            "ByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFolders" +
            "ByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] FindFoldersByIds(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "sByParentId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "sByParentIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] GetFoldersByParentId(long parentFolderId, bool recurse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "sByParentIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "sByParentIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FolderArray[] GetFoldersByParentIds(long[] parentFolderIds, bool recurse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "IdsByParentIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "IdsByParentIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetFolderIdsByParentIds(long[] parentFolderIds, bool recurse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "sByFileMasterId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "sByFileMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder[] GetFoldersByFileMasterId(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "sByFileMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "sByFileMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FolderArray[] GetFoldersByFileMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddFolder" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddFolder" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder AddFolder(string name, long parentId, bool isLibrary);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFolde" +
            "rHierarchy", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFolde" +
            "rHierarchyResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFolderHierarchy(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFolde" +
            "rHierarchyUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFolde" +
            "rHierarchyUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFolderHierarchyUnconditional(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFolde" +
            "rHierarchyWithTrashSetting", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFolde" +
            "rHierarchyWithTrashSettingResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int DeleteFolderHierarchyWithTrashSetting(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFolde" +
            "rHierarchyWithTrashSettingUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFolde" +
            "rHierarchyWithTrashSettingUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int DeleteFolderHierarchyWithTrashSettingUnconditional(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "DeleteRestrictionsById", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "DeleteRestrictionsByIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FolderDelRestric[] GetFolderDeleteRestrictionsById(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "DeleteRestrictionsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolder" +
            "DeleteRestrictionsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FolderDelRestricArray[] GetFolderDeleteRestrictionsByIds(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateFolde" +
            "rUNCPath", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateFolde" +
            "rUNCPathResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder UpdateFolderUNCPath(long folderId, string uncPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateFolde" +
            "rName", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateFolde" +
            "rNameResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Folder UpdateFolderName(long folderId, string folderName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileById", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileByIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File GetFileById(long fileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFilesByIds" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFilesByIds" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] GetFilesByIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesByI" +
            "ds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesByI" +
            "dsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] FindFilesByIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetEditedPro" +
            "pertiesByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetEditedPro" +
            "pertiesByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropInst[] GetEditedPropertiesByMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindLatestF" +
            "ilesByPaths", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindLatestF" +
            "ilesByPathsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] FindLatestFilesByPaths(string[] filePaths);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesBy" +
            "PathsAndChecksums", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesBy" +
            "PathsAndChecksumsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] FindFilesByPathsAndChecksums(string[] filePaths, int[] checksums);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindLatestF" +
            "ilesByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindLatestF" +
            "ilesByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] FindLatestFilesByMasterIds(long[] masterids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesBy" +
            "FoldersNamesAndChecksums", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesBy" +
            "FoldersNamesAndChecksumsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] FindFilesByFoldersNamesAndChecksums(long[] folderIds, string[] filenames, int[] checksums);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilePat" +
            "hsByNameAndChecksum", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilePat" +
            "hsByNameAndChecksumResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FilePath[] FindFilePathsByNameAndChecksum(string fileName, int checksum);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesBy" +
            "DatesPathsAndChecksums", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesBy" +
            "DatesPathsAndChecksumsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] FindFilesByDatesPathsAndChecksums(string[] filePaths, int[] checksums, System.DateTime[] createDates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesBy" +
            "FoldersDatesNamesAndChecksums", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesBy" +
            "FoldersDatesNamesAndChecksumsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] FindFilesByFoldersDatesNamesAndChecksums(long[] folderIds, string[] filenames, int[] checksums, System.DateTime[] createDates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilePat" +
            "hsByDateNameAndChecksum", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilePat" +
            "hsByDateNameAndChecksumResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FilePath[] FindFilePathsByDateNameAndChecksum(string fileName, int checksum, System.DateTime createdate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesBy" +
            "DatesAndChecksums", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesBy" +
            "DatesAndChecksumsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] FindFilesByDatesAndChecksums(int[] checksums, System.DateTime[] createDates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindAllFile" +
            "sByDatesAndChecksums", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindAllFile" +
            "sByDatesAndChecksumsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileArray[] FindAllFilesByDatesAndChecksums(int[] checksums, System.DateTime[] createDates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilePat" +
            "hsByDateAndChecksum", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilePat" +
            "hsByDateAndChecksumResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FilePath[] FindFilePathsByDateAndChecksum(int checksum, System.DateTime createdate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFile" +
            "PathsByNames", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFile" +
            "PathsByNamesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FilePathArray[] GetLatestFilePathsByNames(string[] fileNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestDupli" +
            "cateFilePaths", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestDupli" +
            "cateFilePathsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FilePath[] GetLatestDuplicateFilePaths();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFile" +
            "sByFolderId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFile" +
            "sByFolderIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] GetLatestFilesByFolderId(long folderId, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFile" +
            "sByFolderIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFile" +
            "sByFolderIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileArray[] GetLatestFilesByFolderIds(long[] folderIds, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFile" +
            "IdsByFoldersIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFile" +
            "IdsByFoldersIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetLatestFileIdsByFoldersIds(long[] folderIds, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFilesByMa" +
            "sterId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFilesByMa" +
            "sterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] GetFilesByMasterId(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFilesByMa" +
            "sterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFilesByMa" +
            "sterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileArray[] GetFilesByMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFilesByHi" +
            "storyType", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFilesByHi" +
            "storyTypeResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileArray[] GetFilesByHistoryType(long[] filesIds, FileHistoryTypeOptions option);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileByV" +
            "ersion", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileByV" +
            "ersionResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File GetFileByVersion(long fileMasterId, int versionNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFilesByVe" +
            "rsions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFilesByVe" +
            "rsionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] GetFilesByVersions(long[] fileMasterIds, int[] versionNumbers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFi" +
            "leByMasterId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFi" +
            "leByMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File GetLatestFileByMasterId(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFi" +
            "lesByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFi" +
            "lesByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] GetLatestFilesByMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFi" +
            "lesByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFi" +
            "lesByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] GetLatestFilesByIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFi" +
            "leIdsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFi" +
            "leIdsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetLatestFileIdsByIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetDownload" +
            "TicketsByFileIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetDownload" +
            "TicketsByFileIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ByteArray[] GetDownloadTicketsByFileIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetDownload" +
            "TicketsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetDownload" +
            "TicketsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ByteArray[] GetDownloadTicketsByMasterIds(long[] masterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddUploadedFi" +
            "le", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddUploadedFi" +
            "leResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File AddUploadedFile(long folderId, string fileName, string comment, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, bool hidden, ByteArray uploadTicket);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/CheckinUploa" +
            "dedFile", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/CheckinUploa" +
            "dedFileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File CheckinUploadedFile(long fileMasterId, string comment, bool keepCheckedOut, System.DateTime lastWrite, FileAssocParam[] associations, BOM bom, bool copyBom, string newFileName, FileClassification fileClassification, bool hidden, ByteArray uploadTicket);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/CheckoutFile", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/CheckoutFileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File CheckoutFile(out ByteArray downloadTicket, long fileId, CheckoutFileOptions option, string machine, string localPath, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UndoCheckout" +
            "File", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UndoCheckout" +
            "FileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File UndoCheckoutFile(out ByteArray downloadTicket, long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateFileAs" +
            "sociationReferences", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateFileAs" +
            "sociationReferencesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateFileAssociationReferences(long[] fileIds, string[] fileVaultPaths, FileAssocParamArray[] associations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileFr" +
            "omFolder", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileFr" +
            "omFolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFileFromFolder(long fileMasterId, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFiles" +
            "FromFolder", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFiles" +
            "FromFolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFilesFromFolder(long[] fileMasterIds, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileFr" +
            "omFolderUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileFr" +
            "omFolderUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFileFromFolderUnconditional(long fileMasterId, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFiles" +
            "FromFolderUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFiles" +
            "FromFolderUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFilesFromFolderUnconditional(long[] fileMasterIds, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileWi" +
            "thTrashSetting", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileWi" +
            "thTrashSettingResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFileWithTrashSetting(long fileMasterId, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFiles" +
            "WithTrashSetting", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFiles" +
            "WithTrashSettingResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFilesWithTrashSetting(long[] fileMasterIds, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileWi" +
            "thTrashSettingUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFileWi" +
            "thTrashSettingUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFileWithTrashSettingUnconditional(long fileMasterId, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFiles" +
            "WithTrashSettingUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteFiles" +
            "WithTrashSettingUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFilesWithTrashSettingUnconditional(long[] fileMasterIds, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetTrashBinEna" +
            "bled", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetTrashBinEna" +
            "bledResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetTrashBinEnabled();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetTrashBinEna" +
            "bled", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetTrashBinEna" +
            "bledResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetTrashBinEnabled(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileDelete" +
            "RestrictionsByMasterId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileDelete" +
            "RestrictionsByMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelRestric[] GetFileDeleteRestrictionsByMasterId(long fileMasterId, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileDelete" +
            "RestrictionsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileDelete" +
            "RestrictionsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelRestricArray[] GetFileDeleteRestrictionsByMasterIds(long[] fileMasterIds, long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/MoveFile", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/MoveFileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void MoveFile(long fileMasterId, long srcFolderId, long dstFolderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileAsso" +
            "ciationRestrictionsById", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileAsso" +
            "ciationRestrictionsByIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileAssocRestric[] GetFileAssociationRestrictionsById(long fileId, long[] dependFileIds, long[] attachFileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileRenam" +
            "eRestrictionsByMasterId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileRenam" +
            "eRestrictionsByMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileRenameRestric[] GetFileRenameRestrictionsByMasterId(long fileMasterId, string newFileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileRenam" +
            "eRestrictionsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileRenam" +
            "eRestrictionsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileRenameRestricArray[] GetFileRenameRestrictionsByMasterIds(long[] fileMasterIds, string[] newFileNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesBy" +
            "SearchConditions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFilesBy" +
            "SearchConditionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] FindFilesBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindInFileSet" +
            "BySearchConditions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindInFileSet" +
            "BySearchConditionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        File[] FindInFileSetBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] fileIds, ref string bookmark, out SrchStatus searchStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetBOMByFileId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetBOMByFileIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BOM GetBOMByFileId(long fileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetBOMByFileIds" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetBOMByFileIds" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BOM[] GetBOMByFileIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFileFol" +
            "dersBySearchConditions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindFileFol" +
            "dersBySearchConditionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileFolder[] FindFileFoldersBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetAllLabels", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetAllLabelsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Label[] GetAllLabels();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindLabelByName", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindLabelByNameResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Label FindLabelByName(string labelName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindLabelsByNames" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/FindLabelsByNames" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Label[] FindLabelsByNames(string[] labelNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddLabel", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/AddLabelResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Label AddLabel(long folderId, string labelName, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteLabel", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/DeleteLabelResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteLabel(long labelId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateLabel", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/UpdateLabelResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Label UpdateLabel(long labelId, string labelName, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileFol" +
            "dersByLabelId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileFol" +
            "dersByLabelIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileFolder[] GetFileFoldersByLabelId(long labelId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/MoveFolder", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/MoveFolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void MoveFolder(long folderId, long newParentFolderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolderMov" +
            "eRestrictions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolderMov" +
            "eRestrictionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocRestric[] GetFolderMoveRestrictions(long folderId, long newParentFolderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolderRen" +
            "ameRestrictions", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFolderRen" +
            "ameRestrictionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocRestric[] GetFolderRenameRestrictions(long folderId, string newFolderName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetUniqueFile" +
            "NameRequired", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetUniqueFile" +
            "NameRequiredResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetUniqueFileNameRequired();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetUniqueFile" +
            "NameRequired", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetUniqueFile" +
            "NameRequiredResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetUniqueFileNameRequired(bool required);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetUniqueFile" +
            "NameExcludedFoldersAllowed", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetUniqueFile" +
            "NameExcludedFoldersAllowedResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetUniqueFileNameExcludedFoldersAllowed();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetUniqueFile" +
            "NameExcludedFoldersAllowed", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetUniqueFile" +
            "NameExcludedFoldersAllowedResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetUniqueFileNameExcludedFoldersAllowed(bool allowed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetEnableDWFAttach" +
            "ment", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetEnableDWFAttach" +
            "mentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetEnableDWFAttachment();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetEnableDWFAttach" +
            "ment", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetEnableDWFAttach" +
            "mentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEnableDWFAttachment(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetDWFPub" +
            "lishFolderLocation", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetDWFPub" +
            "lishFolderLocationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetDWFPublishFolderLocation();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetDWFPub" +
            "lishFolderLocation", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetDWFPub" +
            "lishFolderLocationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDWFPublishFolderLocation(string location);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetDWFPub" +
            "lishPreserveFolderHierarchy", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetDWFPub" +
            "lishPreserveFolderHierarchyResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetDWFPublishPreserveFolderHierarchy();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetDWFPub" +
            "lishPreserveFolderHierarchy", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetDWFPub" +
            "lishPreserveFolderHierarchyResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDWFPublishPreserveFolderHierarchy(bool preserve);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetEnforceWorki" +
            "ngFolder", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetEnforceWorki" +
            "ngFolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetEnforceWorkingFolder();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetEnforceWorki" +
            "ngFolder", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetEnforceWorki" +
            "ngFolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEnforceWorkingFolder(bool enforce);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetRequiredWorkin" +
            "gFolderLocation", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetRequiredWorkin" +
            "gFolderLocationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetRequiredWorkingFolderLocation();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetRequiredWorkin" +
            "gFolderLocation", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetRequiredWorkin" +
            "gFolderLocationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetRequiredWorkingFolderLocation(string location);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetEnforceInventorP" +
            "rojectFile", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetEnforceInventorP" +
            "rojectFileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetEnforceInventorProjectFile();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetEnforceInventorP" +
            "rojectFile", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetEnforceInventorP" +
            "rojectFileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEnforceInventorProjectFile(bool enforce);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetInventorP" +
            "rojectFileLocation", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetInventorP" +
            "rojectFileLocationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetInventorProjectFileLocation();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetInventorP" +
            "rojectFileLocation", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetInventorP" +
            "rojectFileLocationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetInventorProjectFileLocation(string location);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetWorkspaceSync" +
            "FileLimit", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetWorkspaceSync" +
            "FileLimitResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        uint GetWorkspaceSyncFileLimit();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetWorkspaceSync" +
            "FileLimit", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetWorkspaceSync" +
            "FileLimitResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetWorkspaceSyncFileLimit(uint limit);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetBulkFileThre" +
            "shold", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetBulkFileThre" +
            "sholdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BlkThres GetBulkFileThreshold();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetBulkFileThre" +
            "shold", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetBulkFileThre" +
            "sholdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetBulkFileThreshold(uint warningThreshold, uint maximumThreshold);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetBreakDesignVi" +
            "sualizationLinkCommandList", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetBreakDesignVi" +
            "sualizationLinkCommandListResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BreakDesignVisualizationLinkCommandList GetBreakDesignVisualizationLinkCommandList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetBreakDesignVi" +
            "sualizationLinkCommandList", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetBreakDesignVi" +
            "sualizationLinkCommandListResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetBreakDesignVisualizationLinkCommandList(BreakDesignVisualizationLinkCommandList commandList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetBlockExplorerDesi" +
            "gnFileCheckin", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetBlockExplorerDesi" +
            "gnFileCheckinResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetBlockExplorerDesignFileCheckin();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetBlockExplorerDesi" +
            "gnFileCheckin", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetBlockExplorerDesi" +
            "gnFileCheckinResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetBlockExplorerDesignFileCheckin(bool blockCheckin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetDesignFileL" +
            "ist", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetDesignFileL" +
            "istResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DesignFileList GetDesignFileList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetDesignFileL" +
            "ist", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/SetDesignFileL" +
            "istResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDesignFileList(DesignFileList commandList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileAsso" +
            "ciationsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileAsso" +
            "ciationsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileAssocArray[] GetFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFil" +
            "eAssociationsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestFil" +
            "eAssociationsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileAssocArray[] GetLatestFileAssociationsByMasterIds(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileAsso" +
            "ciationLitesByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetFileAsso" +
            "ciationLitesByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileAssocLite[] GetFileAssociationLitesByIds(long[] fileIds, FileAssocAlg associationAlgorithm, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeLibraryFiles, bool includeRelatedDocuments, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetRevisionFil" +
            "eAssociationsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetRevisionFil" +
            "eAssociationsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileAssocArray[] GetRevisionFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetRevisionFil" +
            "eAssociationsByIds2", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetRevisionFil" +
            "eAssociationsByIds2Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileAssocArray[] GetRevisionFileAssociationsByIds2(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool dateBiased, bool releasedBiased);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetAssociatedFi" +
            "lePathsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetAssociatedFi" +
            "lePathsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FilePathArray[] GetAssociatedFilePathsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetRevisionAss" +
            "ociatedFilePathsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetRevisionAss" +
            "ociatedFilePathsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FilePathArray[] GetRevisionAssociatedFilePathsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestAsso" +
            "ciatedFilePathsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetLatestAsso" +
            "ciatedFilePathsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FilePathArray[] GetLatestAssociatedFilePathsByMasterIds(long[] fileMasterIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/ValidateBOMBy" +
            "FileId", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/ValidateBOMBy" +
            "FileIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool ValidateBOMByFileId(long fileId);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetComponent" +
            "Properties", ReplyAction="http://AutodeskDM/Services/Document/12/08/2025/DocumentService/GetComponent" +
            "PropertiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CompProp[] GetComponentProperties(long fileId, string compUID);
    }
}

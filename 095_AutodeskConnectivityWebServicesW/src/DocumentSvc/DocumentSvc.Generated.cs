namespace Autodesk.Connectivity.WebServices.WCF.DocumentSvc {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Document/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.DocumentSvc.DocumentService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface DocumentService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetComponentPropertiesByIds" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetComponentPropertiesByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CompPropArray[] GetComponentPropertiesByIds(long fileId, string[] compUIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileVersionDeleteRest" +
            "rictionsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileVersionDeleteRestricti" +
            "onsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelRestricEx[] GetFileVersionDeleteRestrictionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileVersionsByM" +
            "asterIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileVersionsByMasterIdsResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelStatus[] DeleteFileVersionsByMasterIds(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileVersionsByM" +
            "asterIdsUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileVersionsByMasterId" +
            "sUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelStatus[] DeleteFileVersionsByMasterIdsUnconditional(long[] fileMasterIds, bool deleteUncontrolledVersions, int keepCount, int minAge, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetTrackFileStatus" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetTrackFileStatusResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetTrackFileStatus();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetTrackFileStatus" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetTrackFileStatusResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetTrackFileStatus(bool trackStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFilterConfigXml" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFilterConfigXmlResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetFilterConfigXml();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileVersions" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileVersionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelStatus[] DeleteFileVersions(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileVersionsUnc" +
            "onditional", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileVersionsUnconditiona" +
            "lResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelStatus[] DeleteFileVersionsUnconditional(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/PurgeAllFilesFromFolders" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/PurgeAllFilesFromFoldersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void PurgeAllFilesFromFolders(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetFileStatusByMasterId" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetFileStatusByMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File SetFileStatusByMasterId(long fileMasterId, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileStatus fileStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetFileStatusByMasterId" +
            "s", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetFileStatusByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] SetFileStatusByMasterIds(long[] fileMasterIds, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileStatus fileStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileStatusSetRestricti" +
            "onsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileStatusSetRestrictio" +
            "nsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocRestricArray[] GetFileStatusSetRestrictionsByMasterIds(long[] fileMasterIds, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileStatus fileStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileVersionDeleteRest" +
            "rictionsByFileIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileVersionDeleteRestrict" +
            "ionsByFileIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileDelRestricEx[] GetFileVersionDeleteRestrictionsByFileIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddFileNamingScheme" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddFileNamingSchemeResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileNmngSchm AddFileNamingScheme(FileNmngSchm scheme);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateFileNamingSchem" +
            "e", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateFileNamingSchemeResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateFileNamingScheme(FileNmngSchm scheme);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileNamingSchem" +
            "e", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileNamingSchemeResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFileNamingScheme(long schemeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetDefaultFileNamingSche" +
            "me", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetDefaultFileNamingSchemeResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDefaultFileNamingScheme(long schemeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetAllFileNamingSchem" +
            "es", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetAllFileNamingSchemesRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileNmngSchm[] GetAllFileNamingSchemes();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/ReserveFileNamingDescripti" +
            "ons", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/ReserveFileNamingDescriptionsRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileNmngDescr[] ReserveFileNamingDescriptions(long fileNamingSchemeId, int size);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RollbackFileNamingDescrip" +
            "tions", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RollbackFileNamingDescriptionsR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void RollbackFileNamingDescriptions(FileNmngDescr[] descriptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddDesignVisualizati" +
            "onFileAttachment", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddDesignVisua" +
            "lizationFileAttachmentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddDesignVisualizationFileAttachment(long fileId, FileAssocParam attachment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetDesignVisualizati" +
            "onAttachmentStatusById", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetDesignVi" +
            "sualizationAttachmentStatusByIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDesignVisualizationAttachmentStatusById(long fileId, DesignVisualizationAttachmentStatus status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetDesignVisualizati" +
            "onAttachmentsByFileMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetDe" +
            "signVisualizationAttachmentsByFileMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileAssocArray[] GetDesignVisualizationAttachmentsByFileMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddDesignRepresentat" +
            "ionFileAttachment", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddDesignReprese" +
            "ntationFileAttachmentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddDesignRepresentationFileAttachment(long fileId, FileAssocParam attachment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RemoveDesignRepresent" +
            "ationFileAttachment", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RemoveDesignRep" +
            "resentationFileAttachmentResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void RemoveDesignRepresentationFileAttachment(long fileId, long attachFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GenerateFileNumber" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GenerateFileNumberResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GenerateFileNumber(long numberingSchemeId, string[] fieldInputs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GenerateFileNumbers" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GenerateFileNumbersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string[] GenerateFileNumbers(long[] numberingSchemeIds, StringArray[] fieldInputs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetContentSourceIdsBy" +
            "FileIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetContentSourceIdsByFileIds" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetContentSourceIdsByFileIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateFileProperties" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateFilePropertiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateFileProperties(long[] masterIds, PropInstParamArray[] propValues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateFilePropertyDefi" +
            "nitions", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateFilePropertyDefinitions" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] UpdateFilePropertyDefinitions(long[] masterIds, long[] addedPropDefIds, long[] removedPropDefIds, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetTurnOffWarningForU" +
            "serGeneratedDesignVisualization", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetT" +
            "urnOffWarningForUserGeneratedDesignVisualizationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetTurnOffWarningForUserGeneratedDesignVisualization();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetTurnOffWarningForU" +
            "serGeneratedDesignVisualization", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetT" +
            "urnOffWarningForUserGeneratedDesignVisualizationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetTurnOffWarningForUserGeneratedDesignVisualization(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetEnableItemProperty" +
            "WritebackToFiles", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetEnableItemProper" +
            "tyWritebackToFilesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetEnableItemPropertyWritebackToFiles();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetEnableItemProperty" +
            "WritebackToFiles", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetEnableItemProper" +
            "tyWritebackToFilesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEnableItemPropertyWritebackToFiles(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetBomByFileId", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetBomByFileIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetBomByFileId(long fileId, BOM bom);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileComponentAssoc" +
            "iationsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileComponentAssocia" +
            "tionsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileCompAssoc[] GetFileComponentAssociationsByIds(long[] fromFileIds, long[] toFileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFileCompone" +
            "ntAssociationsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFileComp" +
            "onentAssociationsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileCompAssoc[] GetLatestFileComponentAssociationsByIds(long[] toFileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetUniqueFileNameExclu" +
            "dedExtsAllowed", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetUniqueFileNameExcluded" +
            "ExtsAllowedResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetUniqueFileNameExcludedExtsAllowed();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetUniqueFileNameExclu" +
            "dedExtsAllowed", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetUniqueFileNameExcluded" +
            "ExtsAllowedResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetUniqueFileNameExcludedExtsAllowed(bool allowed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetUniqueFileNameExclu" +
            "dedFolders", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetUniqueFileNameExcluded" +
            "FoldersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetUniqueFileNameExcludedFolders();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetUniqueFileNameExclu" +
            "dedFolders", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetUniqueFileNameExcluded" +
            "FoldersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetUniqueFileNameExcludedFolders(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetUniqueFileNameExclu" +
            "dedExts", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetUniqueFileNameExcludedEx" +
            "tsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string[] GetUniqueFileNameExcludedExts();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetUniqueFileNameExclu" +
            "dedExts", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetUniqueFileNameExcludedEx" +
            "tsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetUniqueFileNameExcludedExts(string[] fileExtensions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddLink", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddLinkResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Lnk AddLink(long parentId, string toEntityClassId, long toEntityId, string meta);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteLinks", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteLinksResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteLinks(long[] linkIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/MoveLink", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/MoveLinkResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Lnk MoveLink(long linkId, long srcParentId, long dstParentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLinksByParentId" +
            "s", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLinksByParentIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Lnk[] GetLinksByParentIds(long[] parentIds, string[] targetEntityClassIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLinksByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLinksByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Lnk[] GetLinksByIds(long[] linkIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLinksByTargetEntit" +
            "yIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLinksByTargetEntityIdsRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Lnk[] GetLinksByTargetEntityIds(long[] targetEntityIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindLinksBySearchCon" +
            "ditions", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindLinksBySearchCondition" +
            "sResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Lnk[] FindLinksBySearchConditions(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchCond[] conditions, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchSort[] sortConditions, string[] parentEntityClassIds, long[] parentIds, bool recurseFolders, string[] targetEntityClassIds, ref string bookmark, out Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchStatus searchstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetMetaOnLinks", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetMetaOnLinksRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string[] GetMetaOnLinks(long[] linkIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/ArchiveFolder", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/ArchiveFolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder ArchiveFolder(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/ArchiveFolders", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/ArchiveFoldersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder[] ArchiveFolders(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/ArchiveFileVersionsB" +
            "yMasterId", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/ArchiveFileVersionsByMaste" +
            "rIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] ArchiveFileVersionsByMasterId(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/ArchiveFilesVersions" +
            "ByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/ArchiveFilesVersionsByMa" +
            "sterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileArray[] ArchiveFilesVersionsByMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreArchiveCandi" +
            "dateFolder", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreArchiveCandidateFol" +
            "derResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder RestoreArchiveCandidateFolder(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreArchiveCandi" +
            "dateFolders", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreArchiveCandidate" +
            "FoldersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder[] RestoreArchiveCandidateFolders(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreArchiveCandi" +
            "dateFileByMasterId", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreArchiveCandidate" +
            "FileByMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] RestoreArchiveCandidateFileByMasterId(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreArchiveCandi" +
            "dateFilesByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreArchiveCan" +
            "didateFilesByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileArray[] RestoreArchiveCandidateFilesByMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreFile", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreFileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File RestoreFile(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreFiles", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreFilesResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] RestoreFiles(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetTrashedFolders", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetTrashedFoldersRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder[] GetTrashedFolders(bool includeSubfolders);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetTrashedFiles", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetTrashedFilesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] GetTrashedFiles(bool includeFilesInTrashedFolders, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreFolder", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreFolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder RestoreFolder(long folderId, bool includeContents);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreFolders", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/RestoreFoldersR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder[] RestoreFolders(long[] folderIds, bool includeContents);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteTrashedFileFro" +
            "mFolder", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteTrashedFileFromFolderRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteTrashedFileFromFolder(long fileMasterId, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteTrashedFilesFro" +
            "mFolder", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteTrashedFilesFromFolderR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteTrashedFilesFromFolder(long[] fileMasterIds, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteTrashedFolder" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteTrashedFolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteTrashedFolder(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteTrashedFolders" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteTrashedFoldersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteTrashedFolders(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetTrashBinAutoCleanupE" +
            "nabled", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetTrashBinAutoCleanupEnabled" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetTrashBinAutoCleanupEnabled();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetTrashBinAutoCleanup" +
            "Enabled", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetTrashBinAutoCleanupEnabl" +
            "edResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetTrashBinAutoCleanupEnabled(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/CheckRolePermissi" +
            "ons", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/CheckRolePermissionsRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderRoot", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderRootRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder GetFolderRoot();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderByPath", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderByPathRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder GetFolderByPath(string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFoldersByPaths" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFoldersByPathsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder[] GetFoldersByPaths(string[] paths);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFoldersByPaths" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFoldersByPathsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder[] FindFoldersByPaths(string[] paths);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFoldersBySearch" +
            "Conditions", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFoldersBySearchCondi" +
            "tionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder[] FindFoldersBySearchConditions(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchCond[] conditions, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, ref string bookmark, out Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchStatus searchstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderById", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderByIdRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder GetFolderById(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFoldersByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFoldersByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder[] GetFoldersByIds(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFoldersByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFoldersByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder[] FindFoldersByIds(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFoldersByParentId" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFoldersByParentIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder[] GetFoldersByParentId(long parentFolderId, bool recurse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFoldersByParentId" +
            "s", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFoldersByParentIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FolderArray[] GetFoldersByParentIds(long[] parentFolderIds, bool recurse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderIdsByParentI" +
            "ds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderIdsByParentIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetFolderIdsByParentIds(long[] parentFolderIds, bool recurse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFoldersByFileMas" +
            "terId", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFoldersByFileMasterIdRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder[] GetFoldersByFileMasterId(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFoldersByFileMas" +
            "terIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFoldersByFileMasterIdsRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FolderArray[] GetFoldersByFileMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddFolder", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddFolderResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder AddFolder(string name, long parentId, bool isLibrary);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFolderHierarc" +
            "hy", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFolderHierarchyRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFolderHierarchy(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFolderHierarc" +
            "hyUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFolderHierarc" +
            "hyUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFolderHierarchyUnconditional(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFolderHierarc" +
            "hyWithTrashSetting", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFolderHie" +
            "rarchyWithTrashSettingResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int DeleteFolderHierarchyWithTrashSetting(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFolderHierarc" +
            "hyWithTrashSettingUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFolderHie" +
            "rarchyWithTrashSettingUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int DeleteFolderHierarchyWithTrashSettingUnconditional(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderDeleteRestricti" +
            "onsById", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderDeleteRestrictio" +
            "nsByIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FolderDelRestric[] GetFolderDeleteRestrictionsById(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderDeleteRestricti" +
            "onsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderDeleteRestrictio" +
            "nsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FolderDelRestricArray[] GetFolderDeleteRestrictionsByIds(long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateFolderUNCPath" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateFolderUNCPathResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder UpdateFolderUNCPath(long folderId, string uncPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateFolderName" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateFolderNameResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Folder UpdateFolderName(long folderId, string folderName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileById", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileByIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File GetFileById(long fileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFilesByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFilesByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] GetFilesByIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesByIdsRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] FindFilesByIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetEditedProperties" +
            "ByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetEditedPropertiesB" +
            "yMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.PropInst[] GetEditedPropertiesByMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindLatestFilesByPath" +
            "s", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindLatestFilesByPathsRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] FindLatestFilesByPaths(string[] filePaths);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesByPathsAnd" +
            "Checksums", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesByPathsAndChecksums" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] FindFilesByPathsAndChecksums(string[] filePaths, int[] checksums);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindLatestFilesByMast" +
            "erIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindLatestFilesByMasterIdsRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] FindLatestFilesByMasterIds(long[] masterids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesByFolders" +
            "NamesAndChecksums", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesByFolder" +
            "sNamesAndChecksumsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] FindFilesByFoldersNamesAndChecksums(long[] folderIds, string[] filenames, int[] checksums);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilePathsByNam" +
            "eAndChecksum", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilePathsByNameAndCh" +
            "ecksumResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FilePath[] FindFilePathsByNameAndChecksum(string fileName, int checksum);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesByDatesPath" +
            "sAndChecksums", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesByDatesPat" +
            "hsAndChecksumsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] FindFilesByDatesPathsAndChecksums(string[] filePaths, int[] checksums, System.DateTime[] createDates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesByFolders" +
            "DatesNamesAndChecksums", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesByFold" +
            "ersDatesNamesAndChecksumsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] FindFilesByFoldersDatesNamesAndChecksums(long[] folderIds, string[] filenames, int[] checksums, System.DateTime[] createDates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilePathsByDat" +
            "eNameAndChecksum", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilePathsByDateNam" +
            "eAndChecksumResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FilePath[] FindFilePathsByDateNameAndChecksum(string fileName, int checksum, System.DateTime createdate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesByDates" +
            "AndChecksums", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesByDatesAnd" +
            "ChecksumsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] FindFilesByDatesAndChecksums(int[] checksums, System.DateTime[] createDates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindAllFilesByDat" +
            "esAndChecksums", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindAllFilesByDatesAnd" +
            "ChecksumsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileArray[] FindAllFilesByDatesAndChecksums(int[] checksums, System.DateTime[] createDates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilePathsByDate" +
            "AndChecksum", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilePathsByDateA" +
            "ndChecksumResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FilePath[] FindFilePathsByDateAndChecksum(int checksum, System.DateTime createdate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFilePathsB" +
            "yNames", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFilePathsByNamesRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FilePathArray[] GetLatestFilePathsByNames(string[] fileNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestDuplicateFi" +
            "lePaths", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestDuplicateFileP" +
            "athsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FilePath[] GetLatestDuplicateFilePaths();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFilesByFo" +
            "lderId", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFilesByFolderIdRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] GetLatestFilesByFolderId(long folderId, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFilesByFo" +
            "lderIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFilesByFolderIdsR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileArray[] GetLatestFilesByFolderIds(long[] folderIds, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFileIdsByFol" +
            "dersIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFileIdsByFolders" +
            "IdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetLatestFileIdsByFoldersIds(long[] folderIds, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFilesByMasterId", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFilesByMasterIdRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] GetFilesByMasterId(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFilesByMasterIds" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFilesByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileArray[] GetFilesByMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFilesByHistory" +
            "Type", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFilesByHistoryTypeResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileArray[] GetFilesByHistoryType(long[] filesIds, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileHistoryTypeOptions option);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileByVersion", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileByVers" +
            "ionResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File GetFileByVersion(long fileMasterId, int versionNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFilesByVersions" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFilesByVersionsRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] GetFilesByVersions(long[] fileMasterIds, int[] versionNumbers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFileByMas" +
            "terId", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFileByMasterIdRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File GetLatestFileByMasterId(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFilesByMas" +
            "terIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFilesByMasterIds" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] GetLatestFilesByMasterIds(long[] fileMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFilesByIds" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFilesByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] GetLatestFilesByIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFileIdsByI" +
            "ds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFileIdsByIdsRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetLatestFileIdsByIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetDownloadTicketsB" +
            "yFileIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetDownloadTicketsByFileIds" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.ByteArray[] GetDownloadTicketsByFileIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetDownloadTicketsB" +
            "yMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetDownloadTicketsByMasterIds" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.ByteArray[] GetDownloadTicketsByMasterIds(long[] masterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddUploadedFile", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddUploadedFileR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File AddUploadedFile(long folderId, string fileName, string comment, System.DateTime lastWrite, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssocParam[] associations, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.BOM bom, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileClassification fileClass, bool hidden, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.ByteArray uploadTicket);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/CheckinUploadedFile", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/CheckinUploadedFile" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File CheckinUploadedFile(long fileMasterId, string comment, bool keepCheckedOut, System.DateTime lastWrite, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssocParam[] associations, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.BOM bom, bool copyBom, string newFileName, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileClassification fileClassification, bool hidden, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.ByteArray uploadTicket);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/CheckoutFile", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/CheckoutFileResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File CheckoutFile(out Autodesk.Connectivity.WebServices.WCF.DocumentSvc.ByteArray downloadTicket, long fileId, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CheckoutFileOptions option, string machine, string localPath, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UndoCheckoutFile", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UndoCheckoutFil" +
            "eResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File UndoCheckoutFile(out Autodesk.Connectivity.WebServices.WCF.DocumentSvc.ByteArray downloadTicket, long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateFileAssociati" +
            "onReferences", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateFileAssociatio" +
            "nReferencesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateFileAssociationReferences(long[] fileIds, string[] fileVaultPaths, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssocParamArray[] associations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileFromFolder" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileFromFolderResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFileFromFolder(long fileMasterId, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFilesFromFol" +
            "der", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFilesFromFolderRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFilesFromFolder(long[] fileMasterIds, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileFromFol" +
            "derUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileFromFolder" +
            "UnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFileFromFolderUnconditional(long fileMasterId, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFilesFromFol" +
            "derUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFilesFromFolder" +
            "UnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFilesFromFolderUnconditional(long[] fileMasterIds, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileWithTras" +
            "hSetting", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileWithTrashSe" +
            "ttingResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFileWithTrashSetting(long fileMasterId, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFilesWithTr" +
            "ashSetting", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFilesWithTrashS" +
            "ettingResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFilesWithTrashSetting(long[] fileMasterIds, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileWithTras" +
            "hSettingUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFileWith" +
            "TrashSettingUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFileWithTrashSettingUnconditional(long fileMasterId, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFilesWithTr" +
            "ashSettingUnconditional", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteFilesWith" +
            "TrashSettingUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteFilesWithTrashSettingUnconditional(long[] fileMasterIds, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetTrashBinEnabled" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetTrashBinEnabledResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetTrashBinEnabled();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetTrashBinEnabled" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetTrashBinEnabledResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetTrashBinEnabled(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileDeleteRestrict" +
            "ionsByMasterId", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileDeleteRestricti" +
            "onsByMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileDelRestric[] GetFileDeleteRestrictionsByMasterId(long fileMasterId, long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileDeleteRestrict" +
            "ionsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileDeleteRestricti" +
            "onsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileDelRestricArray[] GetFileDeleteRestrictionsByMasterIds(long[] fileMasterIds, long[] folderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/MoveFile", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/MoveFileResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void MoveFile(long fileMasterId, long srcFolderId, long dstFolderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileAssociation" +
            "RestrictionsById", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileAssocia" +
            "tionRestrictionsByIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssocRestric[] GetFileAssociationRestrictionsById(long fileId, long[] dependFileIds, long[] attachFileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileRenameRest" +
            "rictionsByMasterId", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileRenameRest" +
            "rictionsByMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileRenameRestric[] GetFileRenameRestrictionsByMasterId(long fileMasterId, string newFileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileRenameRest" +
            "rictionsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileRenameRest" +
            "rictionsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileRenameRestricArray[] GetFileRenameRestrictionsByMasterIds(long[] fileMasterIds, string[] newFileNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesBySearchC" +
            "onditions", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFilesBySearchConditi" +
            "onsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] FindFilesBySearchConditions(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchCond[] conditions, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchStatus searchstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindInFileSetBySe" +
            "archConditions", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindInFileSetBySear" +
            "chConditionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.File[] FindInFileSetBySearchConditions(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchCond[] conditions, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchSort[] sortConditions, long[] fileIds, ref string bookmark, out Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchStatus searchStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetBOMByFileId", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetBOMByFileIdR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.BOM GetBOMByFileId(long fileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetBOMByFileIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetBOMByFileIdsR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.BOM[] GetBOMByFileIds(long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFileFolde" +
            "rsBySearchConditions", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindFileFolder" +
            "sBySearchConditionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileFolder[] FindFileFoldersBySearchConditions(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchCond[] conditions, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out Autodesk.Connectivity.WebServices.WCF.DocumentSvc.SrchStatus searchstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetAllLabels", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetAllLabelsRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Label[] GetAllLabels();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindLabelByName", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindLabelByNa" +
            "meResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Label FindLabelByName(string labelName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindLabelsByNames" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/FindLabelsByNamesRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Label[] FindLabelsByNames(string[] labelNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddLabel", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/AddLabelRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Label AddLabel(long folderId, string labelName, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteLabel", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/DeleteLabelRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteLabel(long labelId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateLabel", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/UpdateLabelResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.Label UpdateLabel(long labelId, string labelName, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileFoldersByLab" +
            "elId", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileFoldersByLabelIdRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileFolder[] GetFileFoldersByLabelId(long labelId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/MoveFolder", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/MoveFolderResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void MoveFolder(long folderId, long newParentFolderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderMoveRestri" +
            "ctions", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderMoveRestrictio" +
            "nsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.DocRestric[] GetFolderMoveRestrictions(long folderId, long newParentFolderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderRenameRes" +
            "trictions", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFolderRenameRest" +
            "rictionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.DocRestric[] GetFolderRenameRestrictions(long folderId, string newFolderName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetUniqueFileNameR" +
            "equired", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetUniqueFileNameRequire" +
            "dResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetUniqueFileNameRequired();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetUniqueFileNameR" +
            "equired", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetUniqueFileNameRequire" +
            "dResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetUniqueFileNameRequired(bool required);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetUniqueFileNameE" +
            "xcludedFoldersAllowed", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetUniqueFileNam" +
            "eExcludedFoldersAllowedResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetUniqueFileNameExcludedFoldersAllowed();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetUniqueFileNameE" +
            "xcludedFoldersAllowed", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetUniqueFileNam" +
            "eExcludedFoldersAllowedResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetUniqueFileNameExcludedFoldersAllowed(bool allowed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetEnableDWFAttach" +
            "ment", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetEnableDWFAttachmentRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetEnableDWFAttachment();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetEnableDWFAttach" +
            "ment", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetEnableDWFAttachmentRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEnableDWFAttachment(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetDWFPublishFol" +
            "derLocation", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetDWFPublishFolderL" +
            "ocationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetDWFPublishFolderLocation();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetDWFPublishFol" +
            "derLocation", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetDWFPublishFolder" +
            "LocationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDWFPublishFolderLocation(string location);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetDWFPublishPre" +
            "serveFolderHierarchy", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetDWFPublishPres" +
            "erveFolderHierarchyResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetDWFPublishPreserveFolderHierarchy();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetDWFPublishPre" +
            "serveFolderHierarchy", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetDWFPublishPres" +
            "erveFolderHierarchyResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDWFPublishPreserveFolderHierarchy(bool preserve);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetEnforceWorkingFold" +
            "er", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetEnforceWorkingFolderRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetEnforceWorkingFolder();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetEnforceWorkingFold" +
            "er", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetEnforceWorkingFolderRe" +
            "sponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEnforceWorkingFolder(bool enforce);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetRequiredWorkingF" +
            "olderLocation", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetRequiredWorking" +
            "FolderLocationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetRequiredWorkingFolderLocation();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetRequiredWorkingF" +
            "olderLocation", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetRequiredWorking" +
            "FolderLocationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetRequiredWorkingFolderLocation(string location);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetEnforceInvento" +
            "rProjectFile", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetEnforceInven" +
            "torProjectFileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetEnforceInventorProjectFile();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetEnforceInvento" +
            "rProjectFile", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetEnforceInven" +
            "torProjectFileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEnforceInventorProjectFile(bool enforce);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetInventorProjec" +
            "tFileLocation", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetInventorProject" +
            "FileLocationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetInventorProjectFileLocation();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetInventorProjec" +
            "tFileLocation", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetInventorProject" +
            "FileLocationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetInventorProjectFileLocation(string location);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetWorkspaceSyncFi" +
            "leLimit", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetWorkspaceSyncFil" +
            "eLimitResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        uint GetWorkspaceSyncFileLimit();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetWorkspaceSyncFi" +
            "leLimit", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetWorkspaceSyncFil" +
            "eLimitResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetWorkspaceSyncFileLimit(uint limit);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetBulkFileThresh" +
            "old", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetBulkFileThreshol" +
            "dResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.BlkThres GetBulkFileThreshold();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetBulkFileThresh" +
            "old", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetBulkFileThreshol" +
            "dResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetBulkFileThreshold(uint warningThreshold, uint maximumThreshold);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetBreakDesignVisu" +
            "alizationLinkCommandList", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetBreak" +
            "DesignVisualizationLinkCommandListResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.BreakDesignVisualizationLinkCommandList GetBreakDesignVisualizationLinkCommandList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetBreakDesignVis" +
            "ualizationLinkCommandList", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/Set" +
            "BreakDesignVisualizationLinkCommandListResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetBreakDesignVisualizationLinkCommandList(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.BreakDesignVisualizationLinkCommandList commandList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetBlockExplorer" +
            "DesignFileCheckin", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetBlockEx" +
            "plorerDesignFileCheckinResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetBlockExplorerDesignFileCheckin();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetBlockExplorerD" +
            "esignFileCheckin", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetBlockExpl" +
            "orerDesignFileCheckinResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetBlockExplorerDesignFileCheckin(bool blockCheckin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetDesignFileList" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetDesignFileListResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.DesignFileList GetDesignFileList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetDesignFileList" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/SetDesignFileListResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDesignFileList(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.DesignFileList commandList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileAssociations" +
            "ByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileAssociationsByIdsRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssocArray[] GetFileAssociationsByIds(long[] fileIds, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum parentAssociationType, bool parentRecurse, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFileAssoc" +
            "iationsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestFileAss" +
            "ociationsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssocArray[] GetLatestFileAssociationsByMasterIds(long[] fileMasterIds, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum parentAssociationType, bool parentRecurse, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileAssociation" +
            "LitesByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetFileAssociatio" +
            "nLitesByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssocLite[] GetFileAssociationLitesByIds(long[] fileIds, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssocAlg associationAlgorithm, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum parentAssociationType, bool parentRecurse, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeLibraryFiles, bool includeRelatedDocuments, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetRevisionFileAsso" +
            "ciationsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetRevisionFileAssoc" +
            "iationsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssocArray[] GetRevisionFileAssociationsByIds(long[] fileIds, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum parentAssociationType, bool parentRecurse, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetRevisionFileAsso" +
            "ciationsByIds2", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetRevisionFileAssoc" +
            "iationsByIds2Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssocArray[] GetRevisionFileAssociationsByIds2(long[] fileIds, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum parentAssociationType, bool parentRecurse, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool dateBiased, bool releasedBiased);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetAssociatedFileP" +
            "athsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetAssociatedF" +
            "ilePathsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FilePathArray[] GetAssociatedFilePathsByIds(long[] fileIds, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum parentAssociationType, bool parentRecurse, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetRevisionAssoci" +
            "atedFilePathsByIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetRevisi" +
            "onAssociatedFilePathsByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FilePathArray[] GetRevisionAssociatedFilePathsByIds(long[] fileIds, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum parentAssociationType, bool parentRecurse, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestAssociated" +
            "FilePathsByMasterIds", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetLatestAs" +
            "sociatedFilePathsByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FilePathArray[] GetLatestAssociatedFilePathsByMasterIds(long[] fileMasterIds, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum parentAssociationType, bool parentRecurse, Autodesk.Connectivity.WebServices.WCF.DocumentSvc.FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden, bool releasedBiased);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/ValidateBOMByFileId" +
            "", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/ValidateBOMByFileIdRespo" +
            "nse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool ValidateBOMByFileId(long fileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetComponentPropert" +
            "ies", ReplyAction="http://AutodeskDM/Services/Document/12/09/2024/DocumentService/GetComponentProperties" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompPropArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.DocumentSvc.CompProp[] GetComponentProperties(long fileId, string compUID);
    }
}

namespace Autodesk.Connectivity.WebServices.WCF.RevisionSvc {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Revision/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.RevisionSvc.RevisionService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface RevisionService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/CheckRolePerm" +
            "issions", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/CheckRolePermiss" +
            "ionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/GetAllRevisio" +
            "nDefinitionInfo", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/GetAllRevisionD" +
            "efinitionInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevDefInfo GetAllRevisionDefinitionInfo();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/GetRevisionDe" +
            "finitionInfoByIds", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/GetRevisionDefin" +
            "itionInfoByIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevDefInfo GetRevisionDefinitionInfoByIds(long[] revDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/AddRevisionDef" +
            "inition", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/AddRevisionDefinitionRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevDef AddRevisionDefinition(string name, string descr, char separator, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/UpdateRevisio" +
            "nDefinition", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/UpdateRevisionDefi" +
            "nitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevDef UpdateRevisionDefinition(long revDefId, string name, string descr, char delimiter, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/AddRevisionSeq" +
            "uence", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/AddRevisionSequenceRes" +
            "ponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevSeq AddRevisionSequence(string name, string[] labels, int startIndex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/UpdateRevisio" +
            "nSequence", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/UpdateRevisionSeque" +
            "nceResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevSeq UpdateRevisionSequence(long revSeqenceId, string name, string[] labels, int startIndex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/DeleteRevisio" +
            "nSequences", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/DeleteRevisionSeque" +
            "ncesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteRevisionSequences(long[] revSeqIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/GetRevisionDef" +
            "initionIdsByMasterIds", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/GetRevisionD" +
            "efinitionIdsByMasterIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetRevisionDefinitionIdsByMasterIds(long[] masterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/GetNextRevisio" +
            "nNumbersByMasterIds", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/GetNextRevisi" +
            "onNumbersByMasterIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        StringArray[] GetNextRevisionNumbersByMasterIds(long[] masterIds, long[] revDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/AddRevisionDef" +
            "initionAndSequence", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/AddRevisionDefi" +
            "nitionAndSequenceResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevDefInfo AddRevisionDefinitionAndSequence(string defName, string defDescription, char delimiter, string seqName, string[] labels, int startIndex);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/GetRevisionDef" +
            "initionDeleteRestrictionsById", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/GetRevisionDefin" +
            "itionDeleteRestrictionsByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BhvDelRestric[] GetRevisionDefinitionDeleteRestrictionsById(long revDefId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/DeleteRevision" +
            "Definition", ReplyAction="http://AutodeskDM/Services/Revision/12/09/2024/RevisionService/DeleteRevisionDefi" +
            "nitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteRevisionDefinition(long revDefId);
    }
}

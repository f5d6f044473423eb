namespace Autodesk.Connectivity.WebServices.WCF.RevisionSvc {
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    using Autodesk.Connectivity.WebServices;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Revision/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.RevisionSvc.RevisionService")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal interface RevisionService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/CheckRoleP" +
            "ermissions", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/CheckRoleP" +
            "ermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/GetAllRevi" +
            "sionDefinitionInfo", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/GetAllRevi" +
            "sionDefinitionInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevDefInfo GetAllRevisionDefinitionInfo();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/GetRevisio" +
            "nDefinitionInfoByIds", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/GetRevisio" +
            "nDefinitionInfoByIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevDefInfo GetRevisionDefinitionInfoByIds(long[] revDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/AddRevision" +
            "Definition", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/AddRevision" +
            "DefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevDef AddRevisionDefinition(string name, string descr, char separator, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/UpdateRevis" +
            "ionDefinition", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/UpdateRevis" +
            "ionDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevDef UpdateRevisionDefinition(long revDefId, string name, string descr, char delimiter, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/AddRevision" +
            "Sequence", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/AddRevision" +
            "SequenceResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevSeq AddRevisionSequence(string name, string[] labels, int startIndex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/UpdateRevis" +
            "ionSequence", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/UpdateRevis" +
            "ionSequenceResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevSeq UpdateRevisionSequence(long revSeqenceId, string name, string[] labels, int startIndex);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/DeleteRevis" +
            "ionSequences", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/DeleteRevis" +
            "ionSequencesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteRevisionSequences(long[] revSeqIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/GetRevisio" +
            "nDefinitionIdsByMasterIds", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/GetRevisio" +
            "nDefinitionIdsByMasterIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetRevisionDefinitionIdsByMasterIds(long[] masterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/GetNextRevi" +
            "sionNumbersByMasterIds", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/GetNextRevi" +
            "sionNumbersByMasterIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        StringArray[] GetNextRevisionNumbersByMasterIds(long[] masterIds, long[] revDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/AddRevision" +
            "DefinitionAndSequence", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/AddRevision" +
            "DefinitionAndSequenceResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RevDefInfo AddRevisionDefinitionAndSequence(string defName, string defDescription, char delimiter, string seqName, string[] labels, int startIndex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/GetRevisio" +
            "nDefinitionDeleteRestrictionsById", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/GetRevisio" +
            "nDefinitionDeleteRestrictionsByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        BhvDelRestric[] GetRevisionDefinitionDeleteRestrictionsById(long revDefId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/DeleteRevis" +
            "ionDefinition", ReplyAction="http://AutodeskDM/Services/Revision/12/08/2025/RevisionService/DeleteRevis" +
            "ionDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteRevisionDefinition(long revDefId);
    }
}

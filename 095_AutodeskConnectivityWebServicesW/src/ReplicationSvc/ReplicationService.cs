namespace Autodesk.Connectivity.WebServices.WCF.ReplicationSvc {
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    using Autodesk.Connectivity.WebServices;
    using WCFExtrasPlus.Soap;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Replication/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.ReplicationSvc.ReplicationService")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [SoapHeaders]
    internal interface ReplicationService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Replication/12/08/2025/ReplicationService/CheckR" +
            "olePermissions", ReplyAction="http://AutodeskDM/Services/Replication/12/08/2025/ReplicationService/CheckR" +
            "olePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Replication/12/08/2025/ReplicationService/GetLoca" +
            "lWorkgroup", ReplyAction="http://AutodeskDM/Services/Replication/12/08/2025/ReplicationService/GetLoca" +
            "lWorkgroupResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Wkgrp GetLocalWorkgroup();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Replication/12/08/2025/ReplicationService/GetWork" +
            "groupByDatabaseServer", ReplyAction="http://AutodeskDM/Services/Replication/12/08/2025/ReplicationService/GetWork" +
            "groupByDatabaseServerResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Wkgrp GetWorkgroupByDatabaseServer(string dbServer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Replication/12/08/2025/ReplicationService/GetAllW" +
            "orkgroups", ReplyAction="http://AutodeskDM/Services/Replication/12/08/2025/ReplicationService/GetAllW" +
            "orkgroupsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Wkgrp[] GetAllWorkgroups();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Replication/12/08/2025/ReplicationService/GetRepl" +
            "icatingWorkgroupsByDatabaseType", ReplyAction="http://AutodeskDM/Services/Replication/12/08/2025/ReplicationService/GetRepl" +
            "icatingWorkgroupsByDatabaseTypeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
        Wkgrp[] GetReplicatingWorkgroupsByDatabaseType(DatabaseType dbType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Replication/12/08/2025/ReplicationService/GetWork" +
            "groupsByDatabaseType", ReplyAction="http://AutodeskDM/Services/Replication/12/08/2025/ReplicationService/GetWork" +
            "groupsByDatabaseTypeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
        Wkgrp[] GetWorkgroupsByDatabaseType(DatabaseType dbType);
    }
}

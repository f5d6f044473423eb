namespace Autodesk.Connectivity.WebServices.WCF.ReplicationSvc {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Replication/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.ReplicationSvc.ReplicationService")]
    [WCFExtrasPlus.Soap.SoapHeaders()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface ReplicationService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Replication/12/09/2024/ReplicationService/CheckRoleP" +
            "ermissions", ReplyAction="http://AutodeskDM/Services/Replication/12/09/2024/ReplicationService/CheckRolePermi" +
            "ssionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Replication/12/09/2024/ReplicationService/GetLocal" +
            "Workgroup", ReplyAction="http://AutodeskDM/Services/Replication/12/09/2024/ReplicationService/GetLocalWorkgro" +
            "upResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Wkgrp GetLocalWorkgroup();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Replication/12/09/2024/ReplicationService/GetWorkgr" +
            "oupByDatabaseServer", ReplyAction="http://AutodeskDM/Services/Replication/12/09/2024/ReplicationService/GetWorkgroup" +
            "ByDatabaseServerResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Wkgrp GetWorkgroupByDatabaseServer(string dbServer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Replication/12/09/2024/ReplicationService/GetAllWor" +
            "kgroups", ReplyAction="http://AutodeskDM/Services/Replication/12/09/2024/ReplicationService/GetAllWorkgroupsRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Wkgrp[] GetAllWorkgroups();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Replication/12/09/2024/ReplicationService/GetReplica" +
            "tingWorkgroupsByDatabaseType", ReplyAction="http://AutodeskDM/Services/Replication/12/09/2024/ReplicationService/GetReplica" +
            "tingWorkgroupsByDatabaseTypeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
        Wkgrp[] GetReplicatingWorkgroupsByDatabaseType(DatabaseType dbType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Replication/12/09/2024/ReplicationService/GetWorkgro" +
            "upsByDatabaseType", ReplyAction="http://AutodeskDM/Services/Replication/12/09/2024/ReplicationService/GetWorkgroup" +
            "sByDatabaseTypeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [WCFExtrasPlus.Soap.SoapHeader("KnowledgeLibraryHeader", typeof(KnowledgeLibraryHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
        Wkgrp[] GetWorkgroupsByDatabaseType(DatabaseType dbType);
    }
}

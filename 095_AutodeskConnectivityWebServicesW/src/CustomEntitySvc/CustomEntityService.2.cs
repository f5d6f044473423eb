namespace Autodesk.Connectivity.WebServices.WCF.CustomEntitySvc
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/CustomEntity/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.CustomEntitySvc.CustomEntityService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface CustomEntityService
    {
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/CheckRolePermissionsRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormat]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/AddCustomEntityDefinition", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/AddCustomEntityDefinitionResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        CustEntDef AddCustomEntityDefinition(string name, string dispName, string dispNamePlural, ByteArray image, ACE[] acl);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEnti" +
            "tyDefinition", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEntity" +
            "DefinitionResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        CustEntDef UpdateCustomEntityDefinition(long custEntDefId, string dispName, string dispNamePlural, ByteArray image, ACE[] acl);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/GetAllCustomEnt" +
            "ityDefinitions", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/GetAllCustomEntit" +
            "yDefinitionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        CustEntDef[] GetAllCustomEntityDefinitions();
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/GetACEsByCusto" +
            "mEntityDefinitionId", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/GetACEsByCustomEntit" +
            "yDefinitionIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        ACE[] GetACEsByCustomEntityDefinitionId(long custEntDefId);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/GetCustomEntit" +
            "yDefinitionIcons", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/GetCustomEntityDe" +
            "finitionIconsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        ByteArray[] GetCustomEntityDefinitionIcons(long[] custEntDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/DeleteCustomEnt" +
            "ityDefinition", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/DeleteCustomEntity" +
            "DefinitionResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        void DeleteCustomEntityDefinition(long customEntityDefId);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/AddCustomEntity", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/AddCustomEntityRespon" +
            "se")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        CustEnt AddCustomEntity(long custEntDefId, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/GetCustomEntitie" +
            "sByIds", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/GetCustomEntitiesByIdsRes" +
            "ponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        CustEnt[] GetCustomEntitiesByIds(long[] custEntIds);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/FindCustomEntiti" +
            "esBySearchConditions", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/FindCustomEntitiesBySearc" +
            "hConditionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        CustEnt[] FindCustomEntitiesBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/FindCustomEntiti" +
            "esByNumbers", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/FindCustomEntitiesBy" +
            "NumbersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        CustEnt[] FindCustomEntitiesByNumbers(string[] custEntNums);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEnti" +
            "tyProperties", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEntityPro" +
            "pertiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        void UpdateCustomEntityProperties(long[] customEntityIds, PropInstParamArray[] propValues);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEnti" +
            "tyPropertyDefinitions", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEntity" +
            "PropertyDefinitionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        CustEnt[] UpdateCustomEntityPropertyDefinitions(long[] customEntityIds, long[] addedPropDefIds, long[] removedPropDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/DeleteCustomEnti" +
            "ties", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/DeleteCustomEntitiesRespons" +
            "e")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        void DeleteCustomEntities(long[] customEntityIds);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/DeleteCustomEnti" +
            "tiesUnconditional", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/DeleteCustomEntitiesUnc" +
            "onditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        void DeleteCustomEntitiesUnconditional(long[] customEntityIds);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEnti" +
            "tyCategories", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEntityCat" +
            "egoriesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        CustEnt[] UpdateCustomEntityCategories(long[] customEntityIds, long[] categoryIds);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEnti" +
            "ty", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEntityResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        CustEnt UpdateCustomEntity(long customEntityId, string newName);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEnti" +
            "tyLifeCycleStates", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEntity" +
            "LifeCycleStatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        CustEnt[] UpdateCustomEntityLifeCycleStates(long[] customEntityIds, long[] toStateIds, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action = "http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEnti" +
            "tyLifeCycleDefinitions", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/09/2024/CustomEntityService/UpdateCustomEntity" +
            "LifeCycleDefinitionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormat]
        CustEnt[] UpdateCustomEntityLifeCycleDefinitions(long[] customEntityIds, long[] toLCDefIds, long[] toStateIds, string comment);
    }
}

#pragma warning disable 1591

namespace Autodesk.Connectivity.WebServices.WCF.CustomEntitySvc {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/CustomEntity/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.CustomEntitySvc.CustomEntityService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface CustomEntityService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/CheckRolePermissio" +
            "ns", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/CheckRolePermissi" +
            "onsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/AddCustomEntityDe" +
            "finition", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/AddCustomEntit" +
            "yDefinitionResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CustEntDef AddCustomEntityDefinition(string name, string dispName, string dispNamePlural, ByteArray image, ACE[] acl);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCustomEntit" +
            "yDefinition", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCustomEn" +
            "tityDefinitionResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CustEntDef UpdateCustomEntityDefinition(long custEntDefId, string dispName, string dispNamePlural, ByteArray image, ACE[] acl);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/GetAllCustomEntit" +
            "yDefinitions", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/GetAllCust" +
            "omEntityDefinitionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CustEntDef[] GetAllCustomEntityDefinitions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/GetACEsByCustomEn" +
            "tityDefinitionId", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/GetACEs" +
            "ByCustomEntityDefinitionIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ACE[] GetACEsByCustomEntityDefinitionId(long custEntDefId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/GetCustomEntityD" +
            "efinitionIcons", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/GetCustomE" +
            "ntityDefinitionIconsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ByteArray[] GetCustomEntityDefinitionIcons(long[] custEntDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/DeleteCustomEntit" +
            "yDefinition", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/DeleteCustomEn" +
            "tityDefinitionResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteCustomEntityDefinition(long customEntityDefId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/AddCustomEntity", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/AddCustomEntit" +
            "yResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CustEnt AddCustomEntity(long custEntDefId, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/GetCustomEntitie" +
            "sByIds", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/GetCustomEntiti" +
            "esByIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CustEnt[] GetCustomEntitiesByIds(long[] custEntIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/FindCustomEntiti" +
            "esBySearchConditions", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/Find" +
            "CustomEntitiesBySearchConditionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CustEnt[] FindCustomEntitiesBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/FindCustomEntitiesByNu" +
            "mbers", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/FindCustomEn" +
            "titiesByNumbersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CustEnt[] FindCustomEntitiesByNumbers(string[] custEntNums);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCustomEntit" +
            "yProperties", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCustomEn" +
            "tityPropertiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateCustomEntityProperties(long[] customEntityIds, PropInstParamArray[] propValues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCustomEntit" +
            "yPropertyDefinitions", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCusto" +
            "mEntityPropertyDefinitionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CustEnt[] UpdateCustomEntityPropertyDefinitions(long[] customEntityIds, long[] addedPropDefIds, long[] removedPropDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/DeleteCustomEntiti" +
            "es", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/DeleteCustomEnti" +
            "tiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteCustomEntities(long[] customEntityIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/DeleteCustomEnti" +
            "tiesUnconditional", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/DeleteCusto" +
            "mEntitiesUnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteCustomEntitiesUnconditional(long[] customEntityIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCustomEntit" +
            "yCategories", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCustomE" +
            "ntityCategoriesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CustEnt[] UpdateCustomEntityCategories(long[] customEntityIds, long[] categoryIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCustomEntit" +
            "y", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCustomEntity" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CustEnt UpdateCustomEntity(long customEntityId, string newName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCustomEntit" +
            "yLifeCycleStates", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCustom" +
            "EntityLifeCycleStatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CustEnt[] UpdateCustomEntityLifeCycleStates(long[] customEntityIds, long[] toStateIds, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/UpdateCustomEntit" +
            "yLifeCycleDefinitions", ReplyAction="http://AutodeskDM/Services/CustomEntity/12/08/2025/CustomEntityService/Update" +
            "CustomEntityLifeCycleDefinitionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParam[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PropInstParamArray[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CustEnt[] UpdateCustomEntityLifeCycleDefinitions(long[] customEntityIds, long[] toLCDefIds, long[] toStateIds, string comment);
    }
}

#pragma warning restore 1591

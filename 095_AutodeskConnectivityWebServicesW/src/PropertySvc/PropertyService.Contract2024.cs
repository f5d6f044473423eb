namespace Autodesk.Connectivity.WebServices.WCF.PropertySvc {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Property/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.PropertySvc.PropertyService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface PropertyService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/CheckRolePermissi" +
            "ons", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/CheckRolePermissio" +
            "nsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/AddPropertyDefini" +
            "tion", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/AddPropertyDefiniti" +
            "onResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDefInfo AddPropertyDefinition(string systemName, string displayName, DataType dataType, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] baseConstraints, object[] listValues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/AddAssociationPr" +
            "opertyDefinition", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/AddAssociationProp" +
            "ertyDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AssocPropDefInfo AddAssociationPropertyDefinition(string systemName, string displayName, DataType dataType, bool isActive, object defaultValue, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, object[] listValues, AssocPropTyp relClass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetPropertyDefin" +
            "itionsByEntityClassId", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetPropertyDefinitio" +
            "nsByEntityClassIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDef[] GetPropertyDefinitionsByEntityClassId(string entityClassId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetAssociationPro" +
            "pertyDefinitionsByType", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetAssociationProper" +
            "tyDefinitionsByTypeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AssocPropDef[] GetAssociationPropertyDefinitionsByType(AssocPropTyp relClass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetPropertyDefin" +
            "itionsUsageCounts", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetPropertyDefinitio" +
            "nsUsageCountsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LongArray GetPropertyDefinitionsUsageCounts(long[] propertyDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetAssociationPro" +
            "pertyDefinitionsUsageCounts", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetAssociationProper" +
            "tyDefinitionsUsageCountsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LongArray GetAssociationPropertyDefinitionsUsageCounts(long[] propertyDefinitionIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/FindPropertyDefin" +
            "itionsBySystemNames", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/FindPropertyDefinitio" +
            "nsBySystemNamesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDef[] FindPropertyDefinitionsBySystemNames(string entityClassId, string[] propDefSystemNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetSystemNamesBy" +
            "Triplicates", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetSystemNamesByTriplicatesR" +
            "esponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        TripleSysNamePair[] GetSystemNamesByTriplicates(string[] triplicates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetAllTripleSysNa" +
            "mePairs", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetAllTripleSysNamePairsRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        TripleSysNamePair[] GetAllTripleSysNamePairs();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetAllAssociati" +
            "onPropertyDefinitionInfos", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetAllAssociatio" +
            "nPropertyDefinitionInfosResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AssocPropDefInfo[] GetAllAssociationPropertyDefinitionInfos(AssocPropTyp relClass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetProperty" +
            "DefinitionInfosByEntityClassId", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetProperty" +
            "DefinitionInfosByEntityClassIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDefInfo[] GetPropertyDefinitionInfosByEntityClassId(string entityClassId, long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetAssociation" +
            "PropertyDefinitionInfosByIds", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetAssociationPr" +
            "opertyDefinitionInfosByIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AssocPropDefInfo[] GetAssociationPropertyDefinitionInfosByIds(long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetProperty" +
            "DefinitionsByContentSourceIdAndMoniker", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetProperty" +
            "DefinitionsByContentSourceIdAndMonikerResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDef[] GetPropertyDefinitionsByContentSourceIdAndMoniker(long contentSourceId, string ctntSrcPropDefMoniker);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/UpdateProperty" +
            "Definition", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/UpdatePropertyDefinitionResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDefInfo UpdatePropertyDefinition(long propertyDefId, string displayName, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/UpdateAssociati" +
            "onPropertyDefinition", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/UpdateAssociation" +
            "PropertyDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AssocPropDefInfo UpdateAssociationPropertyDefinition(long propertyDefId, string displayName, bool isActive, object defaultValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/UpdateProperty" +
            "DefinitionInfo", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/UpdatePropertyDefinition" +
            "InfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDefInfo UpdatePropertyDefinitionInfo(PropDef propDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, PropConstr[] constraints, object[] listValues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/UpdateAssociati" +
            "onPropertyDefinitionInfo", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/UpdateAssociation" +
            "PropertyDefinitionInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AssocPropDefInfo UpdateAssociationPropertyDefinitionInfo(AssocPropDef AssocPropDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, object[] listValues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/UpdateSystemPr" +
            "opertyDefinition", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/UpdateSystemPropert" +
            "yDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDefInfo UpdateSystemPropertyDefinition(long propertyDefId, string displayName, bool isBasicSearchEnabled, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] constraints);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/EnableBasicSear" +
            "chForPropertyDefinitions", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/EnableBasicSearc" +
            "hForPropertyDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void EnableBasicSearchForPropertyDefinitions(long[] propertyDefIds, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/EnableProperty" +
            "Definitions", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/EnablePropertyDefinitions" +
            "Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void EnablePropertyDefinitions(long[] propertyDefIds, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/EnableAssocia" +
            "tionPropertyDefinitions", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/EnableAssociatio" +
            "nPropertyDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void EnableAssociationPropertyDefinitions(long[] propertyDefIds, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/UpdateContentS" +
            "ourcePropertyDefinitionMappingPriorities", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/UpdateContentSo" +
            "urcePropertyDefinitionMappingPrioritiesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateContentSourcePropertyDefinitionMappingPriorities(string[] entityClassIds, long[] propDefIds, long[] ctntSrcIds, string[] ctntSrcPropDefMonikers, MappingDirection[] mapDirs, int[] priorities);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/DeletePropertyD" +
            "efinitions", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/DeletePropertyDefinitionsR" +
            "esponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeletePropertyDefinitions(long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetDeleteProper" +
            "tyDefinitionsRestrictions", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetDeletePropert" +
            "yDefinitionsRestrictionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropRestric[] GetDeletePropertyDefinitionsRestrictions(long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/DeleteAssociat" +
            "ionPropertyDefinitions", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/DeleteAssociationP" +
            "ropertyDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteAssociationPropertyDefinitions(long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetDeleteAssoc" +
            "iationPropertyDefinitionsRestrictions", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetDeleteAssocia" +
            "tionPropertyDefinitionsRestrictionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropRestric[] GetDeleteAssociationPropertyDefinitionsRestrictions(long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetProperties" +
            "", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetPropertiesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropInst[] GetProperties(string entityClassId, long[] entityIds, long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetProperties" +
            "ByEntityIds", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetPropertiesByEntityId" +
            "sResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropInst[] GetPropertiesByEntityIds(string entityClassId, long[] entityIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetPropertyCom" +
            "plianceFailuresByEntityIds", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetPropertyComplia" +
            "nceFailuresByEntityIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropCompFail[] GetPropertyComplianceFailuresByEntityIds(string entityClassId, long[] entityIds, bool filterPending);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/SetEntityAttri" +
            "bute", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/SetEntityAttributeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEntityAttribute(long entityId, string namespc, string attribute, string val);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetEntityAttrib" +
            "utes", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetEntityAttributesRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EntAttr[] GetEntityAttributes(long entityId, string namespc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/FindEntityAttr" +
            "ibutes", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/FindEntityAttributesResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EntAttr[] FindEntityAttributes(string namespc, string attribute);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/FindAllEntityAt" +
            "tributes", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/FindAllEntityAttribute" +
            "sResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EntAttr[] FindAllEntityAttributes(string namespc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/FindEntitiesBy" +
            "AttributeValue", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/FindEntitiesByAttributeVa" +
            "lueResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] FindEntitiesByAttributeValue(string namespc, string attribute, string val);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetEntityAttri" +
            "buteValueDuplicateCount", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetEntityAttributeValueD" +
            "uplicateCountResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long GetEntityAttributeValueDuplicateCount(string namespc, string attribute);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetEntityAttri" +
            "buteValueTopDuplicatedEntityIds", ReplyAction="http://AutodeskDM/Services/Property/12/09/2024/PropertyService/GetEntityAttributeValueT" +
            "opDuplicatedEntityIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        StrLongTuple[] GetEntityAttributeValueTopDuplicatedEntityIds(string namespc, string attribute, int maxDuplicateGroups);
    }
}

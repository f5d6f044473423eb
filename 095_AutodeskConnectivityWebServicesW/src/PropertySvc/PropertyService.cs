namespace Autodesk.Connectivity.WebServices.WCF.PropertySvc {
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    using Autodesk.Connectivity.WebServices;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Property/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.PropertySvc.PropertyService")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal interface PropertyService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/CheckRolePermis" +
            "sions", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/CheckRolePermis" +
            "sionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/AddPropert" +
            "yDefinition", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/AddPropert" +
            "yDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDefInfo AddPropertyDefinition(string systemName, string displayName, DataType dataType, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] baseConstraints, object[] listValues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/AddAssocia" +
            "tionPropertyDefinition", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/AddAssocia" +
            "tionPropertyDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AssocPropDefInfo AddAssociationPropertyDefinition(string systemName, string displayName, DataType dataType, bool isActive, object defaultValue, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, object[] listValues, AssocPropTyp relClass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetProperty" +
            "DefinitionsByEntityClassId", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetProperty" +
            "DefinitionsByEntityClassIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDef[] GetPropertyDefinitionsByEntityClassId(string entityClassId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetAssocia" +
            "tionPropertyDefinitionsByType", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetAssocia" +
            "tionPropertyDefinitionsByTypeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AssocPropDef[] GetAssociationPropertyDefinitionsByType(AssocPropTyp relClass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetProperty" +
            "DefinitionsUsageCounts", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetProperty" +
            "DefinitionsUsageCountsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LongArray GetPropertyDefinitionsUsageCounts(long[] propertyDefinitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetAssocia" +
            "tionPropertyDefinitionsUsageCounts", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetAssocia" +
            "tionPropertyDefinitionsUsageCountsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LongArray GetAssociationPropertyDefinitionsUsageCounts(long[] propertyDefinitionIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/FindPropert" +
            "yDefinitionsBySystemNames", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/FindPropert" +
            "yDefinitionsBySystemNamesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDef[] FindPropertyDefinitionsBySystemNames(string entityClassId, string[] propDefSystemNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetSystemNa" +
            "mesByTriplicates", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetSystemNa" +
            "mesByTriplicatesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        TripleSysNamePair[] GetSystemNamesByTriplicates(string[] triplicates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetAllTripl" +
            "eSysNamePairs", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetAllTripl" +
            "eSysNamePairsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        TripleSysNamePair[] GetAllTripleSysNamePairs();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetAllAssoci" +
            "ationPropertyDefinitionInfos", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetAllAssoci" +
            "ationPropertyDefinitionInfosResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AssocPropDefInfo[] GetAllAssociationPropertyDefinitionInfos(AssocPropTyp relClass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetPrope" +
            "rtyDefinitionInfosByEntityClassId", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetPrope" +
            "rtyDefinitionInfosByEntityClassIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDefInfo[] GetPropertyDefinitionInfosByEntityClassId(string entityClassId, long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetAssocia" +
            "tionPropertyDefinitionInfosByIds", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetAssocia" +
            "tionPropertyDefinitionInfosByIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AssocPropDefInfo[] GetAssociationPropertyDefinitionInfosByIds(long[] propertyDefIds);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetProperty" +
            "DefinitionsByContentSourceIdAndMoniker", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetProperty" +
            "DefinitionsByContentSourceIdAndMonikerResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDef[] GetPropertyDefinitionsByContentSourceIdAndMoniker(long contentSourceId, string ctntSrcPropDefMoniker);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/UpdatePrope" +
            "rtyDefinition", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/UpdatePrope" +
            "rtyDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDefInfo UpdatePropertyDefinition(long propertyDefId, string displayName, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/UpdateAssoci" +
            "ationPropertyDefinition", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/UpdateAssoci" +
            "ationPropertyDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AssocPropDefInfo UpdateAssociationPropertyDefinition(long propertyDefId, string displayName, bool isActive, object defaultValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/UpdatePrope" +
            "rtyDefinitionInfo", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/UpdatePrope" +
            "rtyDefinitionInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDefInfo UpdatePropertyDefinitionInfo(PropDef propDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, PropConstr[] constraints, object[] listValues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/UpdateAssoci" +
            "ationPropertyDefinitionInfo", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/UpdateAssoci" +
            "ationPropertyDefinitionInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        AssocPropDefInfo UpdateAssociationPropertyDefinitionInfo(AssocPropDef AssocPropDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, object[] listValues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/UpdateSyste" +
            "mPropertyDefinition", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/UpdateSyste" +
            "mPropertyDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropDefInfo UpdateSystemPropertyDefinition(long propertyDefId, string displayName, bool isBasicSearchEnabled, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] constraints);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/EnableBasic" +
            "SearchForPropertyDefinitions", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/EnableBasic" +
            "SearchForPropertyDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void EnableBasicSearchForPropertyDefinitions(long[] propertyDefIds, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/EnableProper" +
            "tyDefinitions", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/EnableProper" +
            "tyDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void EnablePropertyDefinitions(long[] propertyDefIds, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/EnableAssoci" +
            "ationPropertyDefinitions", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/EnableAssoci" +
            "ationPropertyDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void EnableAssociationPropertyDefinitions(long[] propertyDefIds, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/UpdateConte" +
            "ntSourcePropertyDefinitionMappingPriorities", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/UpdateConte" +
            "ntSourcePropertyDefinitionMappingPrioritiesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateContentSourcePropertyDefinitionMappingPriorities(string[] entityClassIds, long[] propDefIds, long[] ctntSrcIds, string[] ctntSrcPropDefMonikers, MappingDirection[] mapDirs, int[] priorities);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/DeletePropert" +
            "yDefinitions", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/DeletePropert" +
            "yDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeletePropertyDefinitions(long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetDeletePr" +
            "opertyDefinitionsRestrictions", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetDeletePr" +
            "opertyDefinitionsRestrictionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropRestric[] GetDeletePropertyDefinitionsRestrictions(long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/DeleteAssoci" +
            "ationPropertyDefinitions", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/DeleteAssoci" +
            "ationPropertyDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteAssociationPropertyDefinitions(long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetDeleteAs" +
            "sociationPropertyDefinitionsRestrictions", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetDeleteAs" +
            "sociationPropertyDefinitionsRestrictionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropRestric[] GetDeleteAssociationPropertyDefinitionsRestrictions(long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetPropert" +
            "ies", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetPropert" +
            "iesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropInst[] GetProperties(string entityClassId, long[] entityIds, long[] propertyDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetPropert" +
            "iesByEntityIds", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetPropert" +
            "iesByEntityIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropInst[] GetPropertiesByEntityIds(string entityClassId, long[] entityIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetPropert" +
            "yComplianceFailuresByEntityIds", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetPropert" +
            "yComplianceFailuresByEntityIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PropCompFail[] GetPropertyComplianceFailuresByEntityIds(string entityClassId, long[] entityIds, bool filterPending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/SetEntityAt" +
            "tribute", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/SetEntityAt" +
            "tributeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetEntityAttribute(long entityId, string namespc, string attribute, string val);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetEntityAt" +
            "tributes", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetEntityAt" +
            "tributesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EntAttr[] GetEntityAttributes(long entityId, string namespc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/FindEntityA" +
            "ttributes", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/FindEntityA" +
            "ttributesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EntAttr[] FindEntityAttributes(string namespc, string attribute);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/FindAllEnti" +
            "tyAttributes", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/FindAllEnti" +
            "tyAttributesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EntAttr[] FindAllEntityAttributes(string namespc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/FindEntities" +
            "ByAttributeValue", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/FindEntities" +
            "ByAttributeValueResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] FindEntitiesByAttributeValue(string namespc, string attribute, string val);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetEntityAt" +
            "tributeValueDuplicateCount", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetEntityAt" +
            "tributeValueDuplicateCountResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long GetEntityAttributeValueDuplicateCount(string namespc, string attribute);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetEntityAt" +
            "tributeValueTopDuplicatedEntityIds", ReplyAction="http://AutodeskDM/Services/Property/12/08/2025/PropertyService/GetEntityAt" +
            "tributeValueTopDuplicatedEntityIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        StrLongTuple[] GetEntityAttributeValueTopDuplicatedEntityIds(string namespc, string attribute, int maxDuplicateGroups);
    }
}

/*
 * Defines property-definition management and lookup: adding, updating, enabling and deleting
 * ordinary and association property definitions, reading property values for entities, and storing
 * free-form attributes on entities under a namespace. Each delete call has a matching
 * GetDelete...Restrictions query and a usage-count query that a caller can run before removing a
 * definition. Content-source mappings tie a definition to source properties by entity class,
 * content source and moniker.
 */
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices
{
  public interface IPropertyService
  {
    /// <summary>
    /// relClass picks the association type the definition belongs to; unlike AddPropertyDefinition
    /// there is no basic-search flag, no mapped entity classes and no constraints.
    /// </summary>
    AssocPropDefInfo AddAssociationPropertyDefinition(string systemName, string displayName, DataType dataType, bool isActive, object defaultValue, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, object[] listValues, AssocPropTyp relClass);
    /// <summary>
    /// defaultValue and listValues are untyped objects, so dataType is the only part of the call
    /// that states what type they hold.
    /// </summary>
    PropDefInfo AddPropertyDefinition(string systemName, string displayName, DataType dataType, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] baseConstraints, object[] listValues);
    bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);
    void DeleteAssociationPropertyDefinitions(long[] propertyDefIds);
    void DeletePropertyDefinitions(long[] propertyDefIds);
    void EnableAssociationPropertyDefinitions(long[] propertyDefIds, bool enable);
    void EnableBasicSearchForPropertyDefinitions(long[] propertyDefIds, bool enable);
    void EnablePropertyDefinitions(long[] propertyDefIds, bool enable);
    EntAttr[] FindAllEntityAttributes(string namespc);
    /// <summary>
    /// Looks up entity ids by an attribute's value within a namespace, the reverse direction of
    /// SetEntityAttribute and GetEntityAttributes.
    /// </summary>
    long[] FindEntitiesByAttributeValue(string namespc, string attribute, string val);
    EntAttr[] FindEntityAttributes(string namespc, string attribute);
    PropDef[] FindPropertyDefinitionsBySystemNames(string entityClassId, string[] propDefSystemNames);
    AssocPropDefInfo[] GetAllAssociationPropertyDefinitionInfos(AssocPropTyp relClass);
    TripleSysNamePair[] GetAllTripleSysNamePairs();
    AssocPropDefInfo[] GetAssociationPropertyDefinitionInfosByIds(long[] propertyDefIds);
    AssocPropDef[] GetAssociationPropertyDefinitionsByType(AssocPropTyp relClass);
    LongArray GetAssociationPropertyDefinitionsUsageCounts(long[] propertyDefinitionIds);
    PropRestric[] GetDeleteAssociationPropertyDefinitionsRestrictions(long[] propertyDefIds);
    PropRestric[] GetDeletePropertyDefinitionsRestrictions(long[] propertyDefIds);
    EntAttr[] GetEntityAttributes(long entityId, string namespc);
    long GetEntityAttributeValueDuplicateCount(string namespc, string attribute);
    /// <summary>
    /// Works with GetEntityAttributeValueDuplicateCount to find attribute values shared by several
    /// entities; maxDuplicateGroups limits how many groups are asked for.
    /// </summary>
    StrLongTuple[] GetEntityAttributeValueTopDuplicatedEntityIds(string namespc, string attribute, int maxDuplicateGroups);
    /// <summary>
    /// Narrows GetPropertiesByEntityIds to chosen property definitions, given by id.
    /// </summary>
    PropInst[] GetProperties(string entityClassId, long[] entityIds, long[] propertyDefIds);
    PropInst[] GetPropertiesByEntityIds(string entityClassId, long[] entityIds);
    PropCompFail[] GetPropertyComplianceFailuresByEntityIds(string entityClassId, long[] entityIds, bool filterPending);
    PropDefInfo[] GetPropertyDefinitionInfosByEntityClassId(string entityClassId, long[] propertyDefIds);
    PropDef[] GetPropertyDefinitionsByContentSourceIdAndMoniker(long contentSourceId, string ctntSrcPropDefMoniker);
    PropDef[] GetPropertyDefinitionsByEntityClassId(string entityClassId);
    LongArray GetPropertyDefinitionsUsageCounts(long[] propertyDefinitionId);
    TripleSysNamePair[] GetSystemNamesByTriplicates(string[] triplicates);
    void SetEntityAttribute(long entityId, string namespc, string attribute, string val);
    AssocPropDefInfo UpdateAssociationPropertyDefinition(long propertyDefId, string displayName, bool isActive, object defaultValue);
    AssocPropDefInfo UpdateAssociationPropertyDefinitionInfo(AssocPropDef AssocPropDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, object[] listValues);
    /// <summary>
    /// Spreads the mappings over six separate arrays (entity class, definition, content source,
    /// moniker, direction and priority) rather than one record per mapping.
    /// </summary>
    void UpdateContentSourcePropertyDefinitionMappingPriorities(string[] entityClassIds, long[] propDefIds, long[] ctntSrcIds, string[] ctntSrcPropDefMonikers, MappingDirection[] mapDirs, int[] priorities);
    PropDefInfo UpdatePropertyDefinition(long propertyDefId, string displayName, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds);
    PropDefInfo UpdatePropertyDefinitionInfo(PropDef propDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, PropConstr[] constraints, object[] listValues);
    /// <summary>
    /// Unlike UpdatePropertyDefinition it takes no isActive flag, default value or mapped classes,
    /// and unlike UpdatePropertyDefinitionInfo no list values.
    /// </summary>
    PropDefInfo UpdateSystemPropertyDefinition(long propertyDefId, string displayName, bool isBasicSearchEnabled, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] constraints);
  }
}

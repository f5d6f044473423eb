/*
 * Gives callers the property contract as plain methods. Every operation method passes its
 * arguments, in the order received, to the Channel proxy inherited from
 * WebServiceBaseWCF<PropertyService> and returns the result unchanged. The operations cover
 * property definitions, association property definitions, property values and entity attributes,
 * and they share nothing but that channel. No argument is checked or converted here, and with no
 * try/catch any channel exception reaches the caller.
 */
namespace Autodesk.Connectivity.WebServices.WCF.PropertySvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the PropertyService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class PropertyServiceClient : WebServiceBaseWCF<PropertyService>, PropertyService
    {
        /// <summary>
        /// Leaves the binding and endpoint to the base type's parameterless constructor.
        /// </summary>
        public PropertyServiceClient()
        {
        }

        /// <summary>
        /// Passes both arguments to the base constructor without change.
        /// </summary>
        public PropertyServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            return Channel.CheckRolePermissions(svcMethods, entityClassId);
        }

        /// <summary>
        /// defaultValue and listValues are typed object, so the compiler does not tie them to
        /// dataType, and a value that does not match the declared data type is sent as given.
        /// mappedEntityClassIds is a string array of class ids.
        /// </summary>
        public PropDefInfo AddPropertyDefinition(string systemName, string displayName, DataType dataType, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] baseConstraints, object[] listValues)
        {
            return Channel.AddPropertyDefinition(systemName, displayName, dataType, isBasicSearchEnabled, isActive, defaultValue, mappedEntityClassIds, entityClassCtntSrcPropDefs, baseConstraints, listValues);
        }

        /// <summary>
        /// Differs from AddPropertyDefinition: there is no isBasicSearchEnabled,
        /// mappedEntityClassIds or baseConstraints, and relClass at the end of the list picks the
        /// association type.
        /// </summary>
        public AssocPropDefInfo AddAssociationPropertyDefinition(string systemName, string displayName, DataType dataType, bool isActive, object defaultValue, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, object[] listValues, AssocPropTyp relClass)
        {
            return Channel.AddAssociationPropertyDefinition(systemName, displayName, dataType, isActive, defaultValue, entityClassCtntSrcPropDefs, listValues, relClass);
        }

        public PropDef[] GetPropertyDefinitionsByEntityClassId(string entityClassId)
        {
            return Channel.GetPropertyDefinitionsByEntityClassId(entityClassId);
        }

        /// <summary>
        /// relClass alone selects which association property definitions come back; no entity class
        /// id is involved.
        /// </summary>
        public AssocPropDef[] GetAssociationPropertyDefinitionsByType(AssocPropTyp relClass)
        {
            return Channel.GetAssociationPropertyDefinitionsByType(relClass);
        }

        public LongArray GetPropertyDefinitionsUsageCounts(long[] propertyDefinitionId)
        {
            return Channel.GetPropertyDefinitionsUsageCounts(propertyDefinitionId);
        }

        public LongArray GetAssociationPropertyDefinitionsUsageCounts(long[] propertyDefinitionIds)
        {
            return Channel.GetAssociationPropertyDefinitionsUsageCounts(propertyDefinitionIds);
        }

        /// <summary>
        /// Looks up definitions by system name within one entity class, and forwards the names
        /// array unchanged.
        /// </summary>
        public PropDef[] FindPropertyDefinitionsBySystemNames(string entityClassId, string[] propDefSystemNames)
        {
            return Channel.FindPropertyDefinitionsBySystemNames(entityClassId, propDefSystemNames);
        }

        public TripleSysNamePair[] GetSystemNamesByTriplicates(string[] triplicates)
        {
            return Channel.GetSystemNamesByTriplicates(triplicates);
        }

        public TripleSysNamePair[] GetAllTripleSysNamePairs()
        {
            return Channel.GetAllTripleSysNamePairs();
        }

        public AssocPropDefInfo[] GetAllAssociationPropertyDefinitionInfos(AssocPropTyp relClass)
        {
            return Channel.GetAllAssociationPropertyDefinitionInfos(relClass);
        }

        public PropDefInfo[] GetPropertyDefinitionInfosByEntityClassId(string entityClassId, long[] propertyDefIds)
        {
            return Channel.GetPropertyDefinitionInfosByEntityClassId(entityClassId, propertyDefIds);
        }

        public AssocPropDefInfo[] GetAssociationPropertyDefinitionInfosByIds(long[] propertyDefIds)
        {
            return Channel.GetAssociationPropertyDefinitionInfosByIds(propertyDefIds);
        }

        public PropDef[] GetPropertyDefinitionsByContentSourceIdAndMoniker(long contentSourceId, string ctntSrcPropDefMoniker)
        {
            return Channel.GetPropertyDefinitionsByContentSourceIdAndMoniker(contentSourceId, ctntSrcPropDefMoniker);
        }

        /// <summary>
        /// Takes an id and plain values, whereas UpdatePropertyDefinitionInfo takes a whole PropDef
        /// along with its mappings, constraints and list values.
        /// </summary>
        public PropDefInfo UpdatePropertyDefinition(long propertyDefId, string displayName, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds)
        {
            return Channel.UpdatePropertyDefinition(propertyDefId, displayName, isBasicSearchEnabled, isActive, defaultValue, mappedEntityClassIds);
        }

        public AssocPropDefInfo UpdateAssociationPropertyDefinition(long propertyDefId, string displayName, bool isActive, object defaultValue)
        {
            return Channel.UpdateAssociationPropertyDefinition(propertyDefId, displayName, isActive, defaultValue);
        }

        public PropDefInfo UpdatePropertyDefinitionInfo(PropDef propDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, PropConstr[] constraints, object[] listValues)
        {
            return Channel.UpdatePropertyDefinitionInfo(propDef, eClsCtntSrcPropDefs, constraints, listValues);
        }

        public AssocPropDefInfo UpdateAssociationPropertyDefinitionInfo(AssocPropDef AssocPropDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, object[] listValues)
        {
            return Channel.UpdateAssociationPropertyDefinitionInfo(AssocPropDef, eClsCtntSrcPropDefs, listValues);
        }

        /// <summary>
        /// Has no isActive or defaultValue parameter, unlike UpdatePropertyDefinition; it takes
        /// constraints and source mappings instead.
        /// </summary>
        public PropDefInfo UpdateSystemPropertyDefinition(long propertyDefId, string displayName, bool isBasicSearchEnabled, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] constraints)
        {
            return Channel.UpdateSystemPropertyDefinition(propertyDefId, displayName, isBasicSearchEnabled, entityClassCtntSrcPropDefs, constraints);
        }

        public void EnableBasicSearchForPropertyDefinitions(long[] propertyDefIds, bool enable)
        {
            Channel.EnableBasicSearchForPropertyDefinitions(propertyDefIds, enable);
        }

        /// <summary>
        /// As with the other Enable methods here, one bool applies to the whole id array in a
        /// single call.
        /// </summary>
        public void EnablePropertyDefinitions(long[] propertyDefIds, bool enable)
        {
            Channel.EnablePropertyDefinitions(propertyDefIds, enable);
        }

        public void EnableAssociationPropertyDefinitions(long[] propertyDefIds, bool enable)
        {
            Channel.EnableAssociationPropertyDefinitions(propertyDefIds, enable);
        }

        /// <summary>
        /// Six parallel-looking arrays are forwarded as they are. Nothing here checks that
        /// entityClassIds, propDefIds, ctntSrcIds, ctntSrcPropDefMonikers, mapDirs and priorities
        /// have the same length, so a short array is sent as it is.
        /// </summary>
        public void UpdateContentSourcePropertyDefinitionMappingPriorities(string[] entityClassIds, long[] propDefIds, long[] ctntSrcIds, string[] ctntSrcPropDefMonikers, MappingDirection[] mapDirs, int[] priorities)
        {
            Channel.UpdateContentSourcePropertyDefinitionMappingPriorities(entityClassIds, propDefIds, ctntSrcIds, ctntSrcPropDefMonikers, mapDirs, priorities);
        }

        /// <summary>
        /// Takes the same long[] as GetDeletePropertyDefinitionsRestrictions, but the two are
        /// separate channel calls, so nothing here links a restriction check to a later delete.
        /// </summary>
        public void DeletePropertyDefinitions(long[] propertyDefIds)
        {
            Channel.DeletePropertyDefinitions(propertyDefIds);
        }

        public PropRestric[] GetDeletePropertyDefinitionsRestrictions(long[] propertyDefIds)
        {
            return Channel.GetDeletePropertyDefinitionsRestrictions(propertyDefIds);
        }

        public void DeleteAssociationPropertyDefinitions(long[] propertyDefIds)
        {
            Channel.DeleteAssociationPropertyDefinitions(propertyDefIds);
        }

        public PropRestric[] GetDeleteAssociationPropertyDefinitionsRestrictions(long[] propertyDefIds)
        {
            return Channel.GetDeleteAssociationPropertyDefinitionsRestrictions(propertyDefIds);
        }

        /// <summary>
        /// Takes a propertyDefIds array in addition to the entityClassId and entityIds that
        /// GetPropertiesByEntityIds takes.
        /// </summary>
        public PropInst[] GetProperties(string entityClassId, long[] entityIds, long[] propertyDefIds)
        {
            return Channel.GetProperties(entityClassId, entityIds, propertyDefIds);
        }

        public PropInst[] GetPropertiesByEntityIds(string entityClassId, long[] entityIds)
        {
            return Channel.GetPropertiesByEntityIds(entityClassId, entityIds);
        }

        /// <summary>
        /// filterPending is sent as given, alongside the same class id and entity id array that
        /// GetProperties takes.
        /// </summary>
        public PropCompFail[] GetPropertyComplianceFailuresByEntityIds(string entityClassId, long[] entityIds, bool filterPending)
        {
            return Channel.GetPropertyComplianceFailuresByEntityIds(entityClassId, entityIds, filterPending);
        }

        /// <summary>
        /// All four values, including val, are strings and there is no typed overload, so the
        /// caller must turn any other kind of value into text.
        /// </summary>
        public void SetEntityAttribute(long entityId, string namespc, string attribute, string val)
        {
            Channel.SetEntityAttribute(entityId, namespc, attribute, val);
        }

        public EntAttr[] GetEntityAttributes(long entityId, string namespc)
        {
            return Channel.GetEntityAttributes(entityId, namespc);
        }

        public EntAttr[] FindEntityAttributes(string namespc, string attribute)
        {
            return Channel.FindEntityAttributes(namespc, attribute);
        }

        public EntAttr[] FindAllEntityAttributes(string namespc)
        {
            return Channel.FindAllEntityAttributes(namespc);
        }

        /// <summary>
        /// Returns bare entity ids. namespc, attribute and val are all strings, so an argument in
        /// the wrong slot is not caught at compile time.
        /// </summary>
        public long[] FindEntitiesByAttributeValue(string namespc, string attribute, string val)
        {
            return Channel.FindEntitiesByAttributeValue(namespc, attribute, val);
        }

        public long GetEntityAttributeValueDuplicateCount(string namespc, string attribute)
        {
            return Channel.GetEntityAttributeValueDuplicateCount(namespc, attribute);
        }

        /// <summary>
        /// maxDuplicateGroups is an int sent unchanged, and zero or a negative number is not
        /// rejected here. The results come back as StrLongTuple values.
        /// </summary>
        public StrLongTuple[] GetEntityAttributeValueTopDuplicatedEntityIds(string namespc, string attribute, int maxDuplicateGroups)
        {
            return Channel.GetEntityAttributeValueTopDuplicatedEntityIds(namespc, attribute, maxDuplicateGroups);
        }
    }
}

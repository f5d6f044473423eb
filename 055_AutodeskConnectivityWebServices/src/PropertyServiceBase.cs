/*
 * Wraps a property service covering property definitions, association property definitions, entity
 * attributes, property values and compliance failures. Each public virtual method calls its
 * protected twin, and the twin calls the same-named member on the inherited Service with the same
 * arguments in the same order, returning what it returns. Nothing on this side checks, copies,
 * caches or catches, so nulls, empty or mismatched arrays and any exception from the service reach
 * the caller unchanged. No method calls another service method first, so any sequence, such as
 * checking restrictions before a delete, is the caller's to make.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class PropertyServiceBase : ServiceBase<IPropertyService>, IPropertyServiceWebService, IWebService, IPropertyService
    {
        /// <summary>
        /// The one argument fills both base parameters; its declared internal type is what lets the
        /// same object convert to each.
        /// </summary>
        protected PropertyServiceBase(IPropertyServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// defaultValue and listValues are typed object, so nothing on this side checks them
        /// against dataType before the service sees them.
        /// </summary>
        protected AssocPropDefInfo AddAssociationPropertyDefinition_(string systemName, string displayName, DataType dataType, bool isActive, object defaultValue, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, object[] listValues, AssocPropTyp relClass)
        {
            return Service.AddAssociationPropertyDefinition(systemName, displayName, dataType, isActive, defaultValue, entityClassCtntSrcPropDefs, listValues, relClass);
        }

        /// <summary>
        /// An override can add steps around the call and still reach the service through the
        /// non-virtual twin, which no subclass can replace.
        /// </summary>
        public virtual AssocPropDefInfo AddAssociationPropertyDefinition(string systemName, string displayName, DataType dataType, bool isActive, object defaultValue, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, object[] listValues, AssocPropTyp relClass)
        {
            return this.AddAssociationPropertyDefinition_(systemName, displayName, dataType, isActive, defaultValue, entityClassCtntSrcPropDefs, listValues, relClass);
        }

        /// <summary>
        /// Ten arguments go in the service's order; several share a type, such as the two names and
        /// the two bool flags, so a swap would still compile.
        /// </summary>
        protected PropDefInfo AddPropertyDefinition_(string systemName, string displayName, DataType dataType, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] baseConstraints, object[] listValues)
        {
            return Service.AddPropertyDefinition(systemName, displayName, dataType, isBasicSearchEnabled, isActive, defaultValue, mappedEntityClassIds, entityClassCtntSrcPropDefs, baseConstraints, listValues);
        }

        public virtual PropDefInfo AddPropertyDefinition(string systemName, string displayName, DataType dataType, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] baseConstraints, object[] listValues)
        {
            return this.AddPropertyDefinition_(systemName, displayName, dataType, isBasicSearchEnabled, isActive, defaultValue, mappedEntityClassIds, entityClassCtntSrcPropDefs, baseConstraints, listValues);
        }

        /// <summary>
        /// The bool array is returned as the service built it; nothing here lines its entries up
        /// with svcMethods.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods, string entityClassId)
        {
            return Service.CheckRolePermissions(svcMethods, entityClassId);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            return this.CheckRolePermissions_(svcMethods, entityClassId);
        }

        /// <summary>
        /// Never calls GetDeleteAssociationPropertyDefinitionsRestrictions_ first; a caller that
        /// wants those restrictions must ask for them itself before deleting.
        /// </summary>
        protected void DeleteAssociationPropertyDefinitions_(long[] propertyDefIds)
        {
            Service.DeleteAssociationPropertyDefinitions(propertyDefIds);
        }

        public virtual void DeleteAssociationPropertyDefinitions(long[] propertyDefIds)
        {
            this.DeleteAssociationPropertyDefinitions_(propertyDefIds);
        }

        /// <summary>
        /// Follows the same pattern as the association delete: no restriction lookup precedes it,
        /// and with a void result any error from the service arrives as the exception it throws.
        /// </summary>
        protected void DeletePropertyDefinitions_(long[] propertyDefIds)
        {
            Service.DeletePropertyDefinitions(propertyDefIds);
        }

        public virtual void DeletePropertyDefinitions(long[] propertyDefIds)
        {
            this.DeletePropertyDefinitions_(propertyDefIds);
        }

        /// <summary>
        /// One enable flag is sent along with the whole id array; nothing here splits the ids or
        /// sends them one at a time.
        /// </summary>
        protected void EnableAssociationPropertyDefinitions_(long[] propertyDefIds, bool enable)
        {
            Service.EnableAssociationPropertyDefinitions(propertyDefIds, enable);
        }

        public virtual void EnableAssociationPropertyDefinitions(long[] propertyDefIds, bool enable)
        {
            this.EnableAssociationPropertyDefinitions_(propertyDefIds, enable);
        }

        /// <summary>
        /// Goes to its own service member, separate from EnablePropertyDefinitions_, so switching
        /// basic search never passes through that call here.
        /// </summary>
        protected void EnableBasicSearchForPropertyDefinitions_(long[] propertyDefIds, bool enable)
        {
            Service.EnableBasicSearchForPropertyDefinitions(propertyDefIds, enable);
        }

        public virtual void EnableBasicSearchForPropertyDefinitions(long[] propertyDefIds, bool enable)
        {
            this.EnableBasicSearchForPropertyDefinitions_(propertyDefIds, enable);
        }

        protected void EnablePropertyDefinitions_(long[] propertyDefIds, bool enable)
        {
            Service.EnablePropertyDefinitions(propertyDefIds, enable);
        }

        public virtual void EnablePropertyDefinitions(long[] propertyDefIds, bool enable)
        {
            this.EnablePropertyDefinitions_(propertyDefIds, enable);
        }

        /// <summary>
        /// namespc is forwarded as given, and the attributes come back from the service without
        /// filtering here.
        /// </summary>
        protected EntAttr[] FindAllEntityAttributes_(string namespc)
        {
            return Service.FindAllEntityAttributes(namespc);
        }

        public virtual EntAttr[] FindAllEntityAttributes(string namespc)
        {
            return this.FindAllEntityAttributes_(namespc);
        }

        /// <summary>
        /// Returns bare entity ids; fetching their attributes or properties takes further calls.
        /// </summary>
        protected long[] FindEntitiesByAttributeValue_(string namespc, string attribute, string val)
        {
            return Service.FindEntitiesByAttributeValue(namespc, attribute, val);
        }

        public virtual long[] FindEntitiesByAttributeValue(string namespc, string attribute, string val)
        {
            return this.FindEntitiesByAttributeValue_(namespc, attribute, val);
        }

        /// <summary>
        /// Narrows FindAllEntityAttributes_ by an attribute name; the two are separate service
        /// calls and neither falls back on the other.
        /// </summary>
        protected EntAttr[] FindEntityAttributes_(string namespc, string attribute)
        {
            return Service.FindEntityAttributes(namespc, attribute);
        }

        public virtual EntAttr[] FindEntityAttributes(string namespc, string attribute)
        {
            return this.FindEntityAttributes_(namespc, attribute);
        }

        /// <summary>
        /// The result array is the service's own; nothing here matches its entries to
        /// propDefSystemNames or reports names that are missing.
        /// </summary>
        protected PropDef[] FindPropertyDefinitionsBySystemNames_(string entityClassId, string[] propDefSystemNames)
        {
            return Service.FindPropertyDefinitionsBySystemNames(entityClassId, propDefSystemNames);
        }

        public virtual PropDef[] FindPropertyDefinitionsBySystemNames(string entityClassId, string[] propDefSystemNames)
        {
            return this.FindPropertyDefinitionsBySystemNames_(entityClassId, propDefSystemNames);
        }

        /// <summary>
        /// Lists association definition infos by relClass alone, where
        /// GetAssociationPropertyDefinitionInfosByIds_ selects by ids.
        /// </summary>
        protected AssocPropDefInfo[] GetAllAssociationPropertyDefinitionInfos_(AssocPropTyp relClass)
        {
            return Service.GetAllAssociationPropertyDefinitionInfos(relClass);
        }

        public virtual AssocPropDefInfo[] GetAllAssociationPropertyDefinitionInfos(AssocPropTyp relClass)
        {
            return this.GetAllAssociationPropertyDefinitionInfos_(relClass);
        }

        /// <summary>
        /// Takes no arguments, so each call returns whatever full list the service holds at that
        /// moment; nothing is cached here.
        /// </summary>
        protected TripleSysNamePair[] GetAllTripleSysNamePairs_()
        {
            return Service.GetAllTripleSysNamePairs();
        }

        public virtual TripleSysNamePair[] GetAllTripleSysNamePairs()
        {
            return this.GetAllTripleSysNamePairs_();
        }

        /// <summary>
        /// Selects association definition infos by id; ids the service does not return are neither
        /// filtered nor reported here.
        /// </summary>
        protected AssocPropDefInfo[] GetAssociationPropertyDefinitionInfosByIds_(long[] propertyDefIds)
        {
            return Service.GetAssociationPropertyDefinitionInfosByIds(propertyDefIds);
        }

        public virtual AssocPropDefInfo[] GetAssociationPropertyDefinitionInfosByIds(long[] propertyDefIds)
        {
            return this.GetAssociationPropertyDefinitionInfosByIds_(propertyDefIds);
        }

        /// <summary>
        /// Returns AssocPropDef values, where the two info getters return AssocPropDefInfo; the
        /// types differ, so the results are not interchangeable.
        /// </summary>
        protected AssocPropDef[] GetAssociationPropertyDefinitionsByType_(AssocPropTyp relClass)
        {
            return Service.GetAssociationPropertyDefinitionsByType(relClass);
        }

        public virtual AssocPropDef[] GetAssociationPropertyDefinitionsByType(AssocPropTyp relClass)
        {
            return this.GetAssociationPropertyDefinitionsByType_(relClass);
        }

        /// <summary>
        /// Counts come back wrapped in a LongArray rather than a bare array, as in
        /// GetPropertyDefinitionsUsageCounts_.
        /// </summary>
        protected LongArray GetAssociationPropertyDefinitionsUsageCounts_(long[] propertyDefinitionIds)
        {
            return Service.GetAssociationPropertyDefinitionsUsageCounts(propertyDefinitionIds);
        }

        public virtual LongArray GetAssociationPropertyDefinitionsUsageCounts(long[] propertyDefinitionIds)
        {
            return this.GetAssociationPropertyDefinitionsUsageCounts_(propertyDefinitionIds);
        }

        /// <summary>
        /// Only asks; nothing here acts on the restrictions returned, and the delete twin does not
        /// consult them.
        /// </summary>
        protected PropRestric[] GetDeleteAssociationPropertyDefinitionsRestrictions_(long[] propertyDefIds)
        {
            return Service.GetDeleteAssociationPropertyDefinitionsRestrictions(propertyDefIds);
        }

        public virtual PropRestric[] GetDeleteAssociationPropertyDefinitionsRestrictions(long[] propertyDefIds)
        {
            return this.GetDeleteAssociationPropertyDefinitionsRestrictions_(propertyDefIds);
        }

        /// <summary>
        /// Pairs with DeletePropertyDefinitions_ only through the caller, which must run this query
        /// first if it needs the answer.
        /// </summary>
        protected PropRestric[] GetDeletePropertyDefinitionsRestrictions_(long[] propertyDefIds)
        {
            return Service.GetDeletePropertyDefinitionsRestrictions(propertyDefIds);
        }

        public virtual PropRestric[] GetDeletePropertyDefinitionsRestrictions(long[] propertyDefIds)
        {
            return this.GetDeletePropertyDefinitionsRestrictions_(propertyDefIds);
        }

        /// <summary>
        /// Reads the attributes of one entity in one namespace; through this member, each call
        /// handles a single entity.
        /// </summary>
        protected EntAttr[] GetEntityAttributes_(long entityId, string namespc)
        {
            return Service.GetEntityAttributes(entityId, namespc);
        }

        public virtual EntAttr[] GetEntityAttributes(long entityId, string namespc)
        {
            return this.GetEntityAttributes_(entityId, namespc);
        }

        /// <summary>
        /// Returns one long count for the namespace and attribute pair, both forwarded as given.
        /// </summary>
        protected long GetEntityAttributeValueDuplicateCount_(string namespc, string attribute)
        {
            return Service.GetEntityAttributeValueDuplicateCount(namespc, attribute);
        }

        public virtual long GetEntityAttributeValueDuplicateCount(string namespc, string attribute)
        {
            return this.GetEntityAttributeValueDuplicateCount_(namespc, attribute);
        }

        /// <summary>
        /// maxDuplicateGroups is an int passed without a range check here, so zero or a negative
        /// value reaches the service as given.
        /// </summary>
        protected StrLongTuple[] GetEntityAttributeValueTopDuplicatedEntityIds_(string namespc, string attribute, int maxDuplicateGroups)
        {
            return Service.GetEntityAttributeValueTopDuplicatedEntityIds(namespc, attribute, maxDuplicateGroups);
        }

        public virtual StrLongTuple[] GetEntityAttributeValueTopDuplicatedEntityIds(string namespc, string attribute, int maxDuplicateGroups)
        {
            return this.GetEntityAttributeValueTopDuplicatedEntityIds_(namespc, attribute, maxDuplicateGroups);
        }

        /// <summary>
        /// Takes an explicit propertyDefIds filter, whereas GetPropertiesByEntityIds_ takes none;
        /// neither twin falls back on the other.
        /// </summary>
        protected PropInst[] GetProperties_(string entityClassId, long[] entityIds, long[] propertyDefIds)
        {
            return Service.GetProperties(entityClassId, entityIds, propertyDefIds);
        }

        public virtual PropInst[] GetProperties(string entityClassId, long[] entityIds, long[] propertyDefIds)
        {
            return this.GetProperties_(entityClassId, entityIds, propertyDefIds);
        }

        protected PropInst[] GetPropertiesByEntityIds_(string entityClassId, long[] entityIds)
        {
            return Service.GetPropertiesByEntityIds(entityClassId, entityIds);
        }

        public virtual PropInst[] GetPropertiesByEntityIds(string entityClassId, long[] entityIds)
        {
            return this.GetPropertiesByEntityIds_(entityClassId, entityIds);
        }

        /// <summary>
        /// filterPending and the id array are forwarded untouched; each PropCompFail returned
        /// carries its own PropDefId for matching.
        /// </summary>
        protected PropCompFail[] GetPropertyComplianceFailuresByEntityIds_(string entityClassId, long[] entityIds, bool filterPending)
        {
            return Service.GetPropertyComplianceFailuresByEntityIds(entityClassId, entityIds, filterPending);
        }

        public virtual PropCompFail[] GetPropertyComplianceFailuresByEntityIds(string entityClassId, long[] entityIds, bool filterPending)
        {
            return this.GetPropertyComplianceFailuresByEntityIds_(entityClassId, entityIds, filterPending);
        }

        /// <summary>
        /// propertyDefIds narrows the infos returned for the class; it is forwarded as given, null
        /// included.
        /// </summary>
        protected PropDefInfo[] GetPropertyDefinitionInfosByEntityClassId_(string entityClassId, long[] propertyDefIds)
        {
            return Service.GetPropertyDefinitionInfosByEntityClassId(entityClassId, propertyDefIds);
        }

        public virtual PropDefInfo[] GetPropertyDefinitionInfosByEntityClassId(string entityClassId, long[] propertyDefIds)
        {
            return this.GetPropertyDefinitionInfosByEntityClassId_(entityClassId, propertyDefIds);
        }

        /// <summary>
        /// Looks definitions up by a content source id and moniker rather than by entity class;
        /// both go to the service as given.
        /// </summary>
        protected PropDef[] GetPropertyDefinitionsByContentSourceIdAndMoniker_(long contentSourceId, string ctntSrcPropDefMoniker)
        {
            return Service.GetPropertyDefinitionsByContentSourceIdAndMoniker(contentSourceId, ctntSrcPropDefMoniker);
        }

        public virtual PropDef[] GetPropertyDefinitionsByContentSourceIdAndMoniker(long contentSourceId, string ctntSrcPropDefMoniker)
        {
            return this.GetPropertyDefinitionsByContentSourceIdAndMoniker_(contentSourceId, ctntSrcPropDefMoniker);
        }

        /// <summary>
        /// Returns every definition the service gives for the class, with no filtering by IsAct or
        /// IsSys here.
        /// </summary>
        protected PropDef[] GetPropertyDefinitionsByEntityClassId_(string entityClassId)
        {
            return Service.GetPropertyDefinitionsByEntityClassId(entityClassId);
        }

        public virtual PropDef[] GetPropertyDefinitionsByEntityClassId(string entityClassId)
        {
            return this.GetPropertyDefinitionsByEntityClassId_(entityClassId);
        }

        /// <summary>
        /// propertyDefinitionId is a long array and goes to the service whole in one call.
        /// </summary>
        protected LongArray GetPropertyDefinitionsUsageCounts_(long[] propertyDefinitionId)
        {
            return Service.GetPropertyDefinitionsUsageCounts(propertyDefinitionId);
        }

        public virtual LongArray GetPropertyDefinitionsUsageCounts(long[] propertyDefinitionId)
        {
            return this.GetPropertyDefinitionsUsageCounts_(propertyDefinitionId);
        }

        /// <summary>
        /// The triplicates array is forwarded as is; the returned pairs are not matched to it here.
        /// </summary>
        protected TripleSysNamePair[] GetSystemNamesByTriplicates_(string[] triplicates)
        {
            return Service.GetSystemNamesByTriplicates(triplicates);
        }

        public virtual TripleSysNamePair[] GetSystemNamesByTriplicates(string[] triplicates)
        {
            return this.GetSystemNamesByTriplicates_(triplicates);
        }

        /// <summary>
        /// Returns nothing, so any failure of the write shows up only as an exception from the
        /// service.
        /// </summary>
        protected void SetEntityAttribute_(long entityId, string namespc, string attribute, string val)
        {
            Service.SetEntityAttribute(entityId, namespc, attribute, val);
        }

        public virtual void SetEntityAttribute(long entityId, string namespc, string attribute, string val)
        {
            this.SetEntityAttribute_(entityId, namespc, attribute, val);
        }

        /// <summary>
        /// Forwards just four settings, fewer than UpdateAssociationPropertyDefinitionInfo_, which
        /// also carries content-source configs and list values.
        /// </summary>
        protected AssocPropDefInfo UpdateAssociationPropertyDefinition_(long propertyDefId, string displayName, bool isActive, object defaultValue)
        {
            return Service.UpdateAssociationPropertyDefinition(propertyDefId, displayName, isActive, defaultValue);
        }

        public virtual AssocPropDefInfo UpdateAssociationPropertyDefinition(long propertyDefId, string displayName, bool isActive, object defaultValue)
        {
            return this.UpdateAssociationPropertyDefinition_(propertyDefId, displayName, isActive, defaultValue);
        }

        /// <summary>
        /// Sends a whole AssocPropDef object with configs and list values, where
        /// UpdateAssociationPropertyDefinition_ sends separate fields.
        /// </summary>
        protected AssocPropDefInfo UpdateAssociationPropertyDefinitionInfo_(AssocPropDef AssocPropDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, object[] listValues)
        {
            return Service.UpdateAssociationPropertyDefinitionInfo(AssocPropDef, eClsCtntSrcPropDefs, listValues);
        }

        public virtual AssocPropDefInfo UpdateAssociationPropertyDefinitionInfo(AssocPropDef AssocPropDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, object[] listValues)
        {
            return this.UpdateAssociationPropertyDefinitionInfo_(AssocPropDef, eClsCtntSrcPropDefs, listValues);
        }

        /// <summary>
        /// Six parallel arrays are forwarded as given, with no length comparison here; any pairing
        /// of entries across them by position is left to the service.
        /// </summary>
        protected void UpdateContentSourcePropertyDefinitionMappingPriorities_(string[] entityClassIds, long[] propDefIds, long[] ctntSrcIds, string[] ctntSrcPropDefMonikers, MappingDirection[] mapDirs, int[] priorities)
        {
            Service.UpdateContentSourcePropertyDefinitionMappingPriorities(entityClassIds, propDefIds, ctntSrcIds, ctntSrcPropDefMonikers, mapDirs, priorities);
        }

        public virtual void UpdateContentSourcePropertyDefinitionMappingPriorities(string[] entityClassIds, long[] propDefIds, long[] ctntSrcIds, string[] ctntSrcPropDefMonikers, MappingDirection[] mapDirs, int[] priorities)
        {
            this.UpdateContentSourcePropertyDefinitionMappingPriorities_(entityClassIds, propDefIds, ctntSrcIds, ctntSrcPropDefMonikers, mapDirs, priorities);
        }

        /// <summary>
        /// Takes six arguments, two of them bool flags side by side; keeping the service's order
        /// matters, since a swap would still compile.
        /// </summary>
        protected PropDefInfo UpdatePropertyDefinition_(long propertyDefId, string displayName, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds)
        {
            return Service.UpdatePropertyDefinition(propertyDefId, displayName, isBasicSearchEnabled, isActive, defaultValue, mappedEntityClassIds);
        }

        public virtual PropDefInfo UpdatePropertyDefinition(long propertyDefId, string displayName, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds)
        {
            return this.UpdatePropertyDefinition_(propertyDefId, displayName, isBasicSearchEnabled, isActive, defaultValue, mappedEntityClassIds);
        }

        /// <summary>
        /// Takes a whole PropDef plus configs, constraints and list values, unlike
        /// UpdatePropertyDefinition_, which takes separate fields.
        /// </summary>
        protected PropDefInfo UpdatePropertyDefinitionInfo_(PropDef propDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, PropConstr[] constraints, object[] listValues)
        {
            return Service.UpdatePropertyDefinitionInfo(propDef, eClsCtntSrcPropDefs, constraints, listValues);
        }

        public virtual PropDefInfo UpdatePropertyDefinitionInfo(PropDef propDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, PropConstr[] constraints, object[] listValues)
        {
            return this.UpdatePropertyDefinitionInfo_(propDef, eClsCtntSrcPropDefs, constraints, listValues);
        }

        /// <summary>
        /// Has no isActive or defaultValue argument, unlike UpdatePropertyDefinition_; it forwards
        /// the display name, basic-search flag, configs and constraints.
        /// </summary>
        protected PropDefInfo UpdateSystemPropertyDefinition_(long propertyDefId, string displayName, bool isBasicSearchEnabled, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] constraints)
        {
            return Service.UpdateSystemPropertyDefinition(propertyDefId, displayName, isBasicSearchEnabled, entityClassCtntSrcPropDefs, constraints);
        }

        public virtual PropDefInfo UpdateSystemPropertyDefinition(long propertyDefId, string displayName, bool isBasicSearchEnabled, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] constraints)
        {
            return this.UpdateSystemPropertyDefinition_(propertyDefId, displayName, isBasicSearchEnabled, entityClassCtntSrcPropDefs, constraints);
        }
    }
}

/*
 * Exposes the property web service through an internal interface, covering property definitions,
 * association property definitions, entity attributes and per-entity property values. Every method
 * follows one pattern. It opens a scope with WebServiceClientOperationWrapper.Create(this) in a
 * using block, calls the same-named method on the inherited Service with its arguments in the same
 * order, and returns the result from inside the block. Because of the using block, the scope is
 * disposed after the service call whether it returns or throws. The class holds no state and
 * performs no validation, so nulls, empty arrays and duplicate ids reach the service untouched.
 */
using System;
using Svc = Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServices.WCF.PropertySvc
{
    internal sealed class PropertyServiceClientWrapper : WebServiceClientWrapper<PropertyServiceClient, PropertyService>, IPropertyServiceWebServiceInternal
    {
        /// <summary>
        /// The factory delegate is handed to the base class unchanged and never invoked here, so
        /// client creation is left to the base.
        /// </summary>
        public PropertyServiceClientWrapper(Func<PropertyServiceClient> serviceCreator) : base(serviceCreator)
        {
        }

        /// <summary>
        /// The default value and list values are typed as object, so their runtime types are not
        /// checked against dataType here; the service receives them as passed.
        /// </summary>
        public Svc.AssocPropDefInfo AddAssociationPropertyDefinition(string systemName, string displayName, Svc.DataType dataType, bool isActive, object defaultValue, Svc.EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, object[] listValues, Svc.AssocPropTyp relClass)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.AddAssociationPropertyDefinition(systemName, displayName, dataType, isActive, defaultValue, entityClassCtntSrcPropDefs, listValues, relClass);
            }
        }

        /// <summary>
        /// Ten arguments are forwarded by position, and several neighbours share a type (two bools,
        /// two arrays of ids or configs). Swapping isBasicSearchEnabled and isActive would still
        /// compile, so keep the order matching the service signature.
        /// </summary>
        public Svc.PropDefInfo AddPropertyDefinition(string systemName, string displayName, Svc.DataType dataType, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds, Svc.EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, Svc.PropConstr[] baseConstraints, object[] listValues)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.AddPropertyDefinition(systemName, displayName, dataType, isBasicSearchEnabled, isActive, defaultValue, mappedEntityClassIds, entityClassCtntSrcPropDefs, baseConstraints, listValues);
            }
        }

        /// <summary>
        /// Unlike the package service's version, this permission check is scoped by an entity class
        /// id, which goes to the service together with the method names.
        /// </summary>
        public bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.CheckRolePermissions(svcMethods, entityClassId);
            }
        }

        /// <summary>
        /// Deletion is a single forwarded call that does not consult
        /// GetDeleteAssociationPropertyDefinitionsRestrictions first, so a caller wanting those
        /// restrictions must request them separately.
        /// </summary>
        public void DeleteAssociationPropertyDefinitions(long[] propertyDefIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.DeleteAssociationPropertyDefinitions(propertyDefIds);
            }
        }

        /// <summary>
        /// Likewise, GetDeletePropertyDefinitionsRestrictions is not called first; this method only
        /// forwards the id array.
        /// </summary>
        public void DeletePropertyDefinitions(long[] propertyDefIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.DeletePropertyDefinitions(propertyDefIds);
            }
        }

        /// <summary>
        /// One enable flag applies to the whole id array in a single call, so enabling some
        /// definitions and disabling others takes separate calls.
        /// </summary>
        public void EnableAssociationPropertyDefinitions(long[] propertyDefIds, bool enable)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.EnableAssociationPropertyDefinitions(propertyDefIds, enable);
            }
        }

        public void EnableBasicSearchForPropertyDefinitions(long[] propertyDefIds, bool enable)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.EnableBasicSearchForPropertyDefinitions(propertyDefIds, enable);
            }
        }

        public void EnablePropertyDefinitions(long[] propertyDefIds, bool enable)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.EnablePropertyDefinitions(propertyDefIds, enable);
            }
        }

        /// <summary>
        /// The namespace string is forwarded unchanged; no default is substituted here when it is
        /// null or empty.
        /// </summary>
        public Svc.EntAttr[] FindAllEntityAttributes(string namespc)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.FindAllEntityAttributes(namespc);
            }
        }

        public long[] FindEntitiesByAttributeValue(string namespc, string attribute, string val)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.FindEntitiesByAttributeValue(namespc, attribute, val);
            }
        }

        public Svc.EntAttr[] FindEntityAttributes(string namespc, string attribute)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.FindEntityAttributes(namespc, attribute);
            }
        }

        public Svc.PropDef[] FindPropertyDefinitionsBySystemNames(string entityClassId, string[] propDefSystemNames)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.FindPropertyDefinitionsBySystemNames(entityClassId, propDefSystemNames);
            }
        }

        /// <summary>
        /// The Info variants return AssocPropDefInfo objects, while
        /// GetAssociationPropertyDefinitionsByType returns AssocPropDef; each type is passed back
        /// without conversion.
        /// </summary>
        public Svc.AssocPropDefInfo[] GetAllAssociationPropertyDefinitionInfos(Svc.AssocPropTyp relClass)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetAllAssociationPropertyDefinitionInfos(relClass);
            }
        }

        public Svc.TripleSysNamePair[] GetAllTripleSysNamePairs()
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetAllTripleSysNamePairs();
            }
        }

        public Svc.AssocPropDefInfo[] GetAssociationPropertyDefinitionInfosByIds(long[] propertyDefIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetAssociationPropertyDefinitionInfosByIds(propertyDefIds);
            }
        }

        public Svc.AssocPropDef[] GetAssociationPropertyDefinitionsByType(Svc.AssocPropTyp relClass)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetAssociationPropertyDefinitionsByType(relClass);
            }
        }

        /// <summary>
        /// The counts come back wrapped in a LongArray object rather than a long[], exactly as the
        /// service returns them; no unpacking happens here.
        /// </summary>
        public Svc.LongArray GetAssociationPropertyDefinitionsUsageCounts(long[] propertyDefinitionIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetAssociationPropertyDefinitionsUsageCounts(propertyDefinitionIds);
            }
        }

        public Svc.PropRestric[] GetDeleteAssociationPropertyDefinitionsRestrictions(long[] propertyDefIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetDeleteAssociationPropertyDefinitionsRestrictions(propertyDefIds);
            }
        }

        public Svc.PropRestric[] GetDeletePropertyDefinitionsRestrictions(long[] propertyDefIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetDeletePropertyDefinitionsRestrictions(propertyDefIds);
            }
        }

        public Svc.EntAttr[] GetEntityAttributes(long entityId, string namespc)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetEntityAttributes(entityId, namespc);
            }
        }

        /// <summary>
        /// Returns a single long from the service, unlike
        /// GetEntityAttributeValueTopDuplicatedEntityIds below, which returns tuples limited by
        /// maxDuplicateGroups.
        /// </summary>
        public long GetEntityAttributeValueDuplicateCount(string namespc, string attribute)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetEntityAttributeValueDuplicateCount(namespc, attribute);
            }
        }

        /// <summary>
        /// maxDuplicateGroups is passed through without clamping, so zero or negative values reach
        /// the service as they are.
        /// </summary>
        public Svc.StrLongTuple[] GetEntityAttributeValueTopDuplicatedEntityIds(string namespc, string attribute, int maxDuplicateGroups)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetEntityAttributeValueTopDuplicatedEntityIds(namespc, attribute, maxDuplicateGroups);
            }
        }

        /// <summary>
        /// entityIds and propertyDefIds are two independent arrays sent in one call; nothing here
        /// limits or batches their sizes.
        /// </summary>
        public Svc.PropInst[] GetProperties(string entityClassId, long[] entityIds, long[] propertyDefIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetProperties(entityClassId, entityIds, propertyDefIds);
            }
        }

        public Svc.PropInst[] GetPropertiesByEntityIds(string entityClassId, long[] entityIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetPropertiesByEntityIds(entityClassId, entityIds);
            }
        }

        /// <summary>
        /// filterPending is forwarded as a plain flag, and its effect on which failures are
        /// returned is decided by the service.
        /// </summary>
        public Svc.PropCompFail[] GetPropertyComplianceFailuresByEntityIds(string entityClassId, long[] entityIds, bool filterPending)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetPropertyComplianceFailuresByEntityIds(entityClassId, entityIds, filterPending);
            }
        }

        public Svc.PropDefInfo[] GetPropertyDefinitionInfosByEntityClassId(string entityClassId, long[] propertyDefIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetPropertyDefinitionInfosByEntityClassId(entityClassId, propertyDefIds);
            }
        }

        public Svc.PropDef[] GetPropertyDefinitionsByContentSourceIdAndMoniker(long contentSourceId, string ctntSrcPropDefMoniker)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetPropertyDefinitionsByContentSourceIdAndMoniker(contentSourceId, ctntSrcPropDefMoniker);
            }
        }

        public Svc.PropDef[] GetPropertyDefinitionsByEntityClassId(string entityClassId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetPropertyDefinitionsByEntityClassId(entityClassId);
            }
        }

        /// <summary>
        /// Forwards the same way as the association counterpart above; the parameter, though
        /// singular in name, is an array of ids.
        /// </summary>
        public Svc.LongArray GetPropertyDefinitionsUsageCounts(long[] propertyDefinitionId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetPropertyDefinitionsUsageCounts(propertyDefinitionId);
            }
        }

        public Svc.TripleSysNamePair[] GetSystemNamesByTriplicates(string[] triplicates)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetSystemNamesByTriplicates(triplicates);
            }
        }

        /// <summary>
        /// Writes one attribute value per call, so setting several attributes on one entity takes
        /// one service call each.
        /// </summary>
        public void SetEntityAttribute(long entityId, string namespc, string attribute, string val)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.SetEntityAttribute(entityId, namespc, attribute, val);
            }
        }

        /// <summary>
        /// Takes only the id plus display name, active flag and default value, whereas
        /// UpdateAssociationPropertyDefinitionInfo below takes the whole AssocPropDef with content
        /// source configs and list values.
        /// </summary>
        public Svc.AssocPropDefInfo UpdateAssociationPropertyDefinition(long propertyDefId, string displayName, bool isActive, object defaultValue)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.UpdateAssociationPropertyDefinition(propertyDefId, displayName, isActive, defaultValue);
            }
        }

        public Svc.AssocPropDefInfo UpdateAssociationPropertyDefinitionInfo(Svc.AssocPropDef AssocPropDef, Svc.EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, object[] listValues)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.UpdateAssociationPropertyDefinitionInfo(AssocPropDef, eClsCtntSrcPropDefs, listValues);
            }
        }

        /// <summary>
        /// Six parallel arrays are forwarded as separate arguments, and nothing here checks that
        /// they have equal length. Keeping the entries at each index consistent across all six is
        /// left to the caller and the service.
        /// </summary>
        public void UpdateContentSourcePropertyDefinitionMappingPriorities(string[] entityClassIds, long[] propDefIds, long[] ctntSrcIds, string[] ctntSrcPropDefMonikers, Svc.MappingDirection[] mapDirs, int[] priorities)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.UpdateContentSourcePropertyDefinitionMappingPriorities(entityClassIds, propDefIds, ctntSrcIds, ctntSrcPropDefMonikers, mapDirs, priorities);
            }
        }

        /// <summary>
        /// mappedEntityClassIds is sent whole with the other fields; this method does not merge it
        /// with any existing mappings.
        /// </summary>
        public Svc.PropDefInfo UpdatePropertyDefinition(long propertyDefId, string displayName, bool isBasicSearchEnabled, bool isActive, object defaultValue, string[] mappedEntityClassIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.UpdatePropertyDefinition(propertyDefId, displayName, isBasicSearchEnabled, isActive, defaultValue, mappedEntityClassIds);
            }
        }

        public Svc.PropDefInfo UpdatePropertyDefinitionInfo(Svc.PropDef propDef, Svc.EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, Svc.PropConstr[] constraints, object[] listValues)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.UpdatePropertyDefinitionInfo(propDef, eClsCtntSrcPropDefs, constraints, listValues);
            }
        }

        /// <summary>
        /// Unlike UpdatePropertyDefinition, this method has no isActive or defaultValue parameter,
        /// but it does accept content source configs and constraints.
        /// </summary>
        public Svc.PropDefInfo UpdateSystemPropertyDefinition(long propertyDefId, string displayName, bool isBasicSearchEnabled, Svc.EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, Svc.PropConstr[] constraints)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.UpdateSystemPropertyDefinition(propertyDefId, displayName, isBasicSearchEnabled, entityClassCtntSrcPropDefs, constraints);
            }
        }
    }
}

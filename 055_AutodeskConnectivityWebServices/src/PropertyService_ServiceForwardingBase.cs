/*
 * Wraps an IPropertyServiceWebService so that each IPropertyService call made on a subclass
 * reaches that wrapped object. Every operation exists twice. The public virtual method satisfies
 * the interface and only calls its protected twin ending in an underscore. That twin calls the
 * same-named method on the ForwardTo member inherited from ServiceForwardingBase. A subclass
 * overrides the public method to add behaviour and calls the underscore twin to reach the wrapped
 * service, because calling the public method from its own override would recurse without end. No
 * try or catch appears here, so arguments, return values and exceptions pass through unchanged.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
	/// <summary>
	/// Abstract, so it is used only through a subclass, which must hand the wrapped web-service
	/// object to the protected constructor.
	/// </summary>
	public abstract class PropertyService_ServiceForwardingBase : ServiceForwardingBase<IPropertyServiceWebService>, IPropertyService
	{
		/// <summary>
		/// Passes forwardTo to the base class, which exposes it as ForwardTo; nothing here checks
		/// it, so the base decides what a null argument does.
		/// </summary>
		protected PropertyService_ServiceForwardingBase(IPropertyServiceWebService forwardTo) : base(forwardTo)
		{
		}

		/// <summary>
		/// All eight arguments are passed in their declared order; the arrays and defaultValue are
		/// handed over as the same references, not copies.
		/// </summary>
		protected AssocPropDefInfo AddAssociationPropertyDefinition_(String systemName, String displayName, DataType dataType, 
			Boolean isActive, Object defaultValue, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, Object[] listValues, 
			AssocPropTyp relClass)
		{
			return ForwardTo.AddAssociationPropertyDefinition(systemName, displayName, dataType, isActive, defaultValue, entityClassCtntSrcPropDefs, listValues, relClass);
		}

		/// <summary>
		/// Ten arguments are forwarded in order, and this method inspects none of them, so null or
		/// empty arrays for mappedEntityClassIds, entityClassCtntSrcPropDefs, baseConstraints or
		/// listValues reach the service as given.
		/// </summary>
		protected PropDefInfo AddPropertyDefinition_(String systemName, String displayName, DataType dataType, Boolean isBasicSearchEnabled, 
			Boolean isActive, Object defaultValue, string[] mappedEntityClassIds, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, 
			PropConstr[] baseConstraints, Object[] listValues)
		{
			return ForwardTo.AddPropertyDefinition(systemName, displayName, dataType, isBasicSearchEnabled, isActive, defaultValue, mappedEntityClassIds, entityClassCtntSrcPropDefs, baseConstraints, listValues);
		}

		/// <summary>
		/// Delete calls return nothing, so the caller learns of a refused deletion only through
		/// whatever the wrapped call throws; GetDeleteAssociationPropertyDefinitionsRestrictions_
		/// takes the same id array and can be called first.
		/// </summary>
		protected void DeleteAssociationPropertyDefinitions_(Int64[] propertyDefIds)
		{
			ForwardTo.DeleteAssociationPropertyDefinitions(propertyDefIds);
		}

		/// <summary>
		/// Has the same shape as the association delete above, with
		/// GetDeletePropertyDefinitionsRestrictions_ as its matching restrictions query.
		/// </summary>
		protected void DeletePropertyDefinitions_(Int64[] propertyDefIds)
		{
			ForwardTo.DeletePropertyDefinitions(propertyDefIds);
		}

		/// <summary>
		/// One enable flag covers the whole id array; for example, ids {5, 7} with enable false
		/// reach the service as that same array and false, in a single call.
		/// </summary>
		protected void EnableAssociationPropertyDefinitions_(Int64[] propertyDefIds, Boolean enable)
		{
			ForwardTo.EnableAssociationPropertyDefinitions(propertyDefIds, enable);
		}

		/// <summary>
		/// Toggles basic search for every id in the array with one flag, in one forwarded call.
		/// </summary>
		protected void EnableBasicSearchForPropertyDefinitions_(Int64[] propertyDefIds, Boolean enable)
		{
			ForwardTo.EnableBasicSearchForPropertyDefinitions(propertyDefIds, enable);
		}

		protected void EnablePropertyDefinitions_(Int64[] propertyDefIds, Boolean enable)
		{
			ForwardTo.EnablePropertyDefinitions(propertyDefIds, enable);
		}

		/// <summary>
		/// Returns whatever array the service returns, null included; no lookup or filtering of
		/// system names happens here.
		/// </summary>
		protected PropDef[] FindPropertyDefinitionsBySystemNames_(String entityClassId, String[] propDefSystemNames)
		{
			return ForwardTo.FindPropertyDefinitionsBySystemNames(entityClassId, propDefSystemNames);
		}

		/// <summary>
		/// The relClass value selects which association definitions the service reports; it is
		/// forwarded unchanged.
		/// </summary>
		protected AssocPropDefInfo[] GetAllAssociationPropertyDefinitionInfos_(AssocPropTyp relClass)
		{
			return ForwardTo.GetAllAssociationPropertyDefinitionInfos(relClass);
		}

		/// <summary>
		/// Takes no arguments, so every call forwards the same request and returns the service's
		/// full answer.
		/// </summary>
		protected TripleSysNamePair[] GetAllTripleSysNamePairs_()
		{
			return ForwardTo.GetAllTripleSysNamePairs();
		}

		protected AssocPropDefInfo[] GetAssociationPropertyDefinitionInfosByIds_(Int64[] propertyDefIds)
		{
			return ForwardTo.GetAssociationPropertyDefinitionInfosByIds(propertyDefIds);
		}

		protected AssocPropDef[] GetAssociationPropertyDefinitionsByType_(AssocPropTyp relClass)
		{
			return ForwardTo.GetAssociationPropertyDefinitionsByType(relClass);
		}

		/// <summary>
		/// Usage counts come back in the LongArray built by the service; this method neither
		/// reorders nor matches them to the input ids.
		/// </summary>
		protected LongArray GetAssociationPropertyDefinitionsUsageCounts_(Int64[] propertyDefinitionIds)
		{
			return ForwardTo.GetAssociationPropertyDefinitionsUsageCounts(propertyDefinitionIds);
		}

		protected PropRestric[] GetDeleteAssociationPropertyDefinitionsRestrictions_(Int64[] propertyDefIds)
		{
			return ForwardTo.GetDeleteAssociationPropertyDefinitionsRestrictions(propertyDefIds);
		}

		protected PropRestric[] GetDeletePropertyDefinitionsRestrictions_(Int64[] propertyDefIds)
		{
			return ForwardTo.GetDeletePropertyDefinitionsRestrictions(propertyDefIds);
		}

		/// <summary>
		/// Differs from GetPropertiesByEntityIds_ only by the extra propertyDefIds array, which is
		/// forwarded as given.
		/// </summary>
		protected PropInst[] GetProperties_(String entityClassId, Int64[] entityIds, Int64[] propertyDefIds)
		{
			return ForwardTo.GetProperties(entityClassId, entityIds, propertyDefIds);
		}

		protected PropInst[] GetPropertiesByEntityIds_(String entityClassId, Int64[] entityIds)
		{
			return ForwardTo.GetPropertiesByEntityIds(entityClassId, entityIds);
		}

		/// <summary>
		/// filterPending is passed straight through, so its meaning is decided entirely by the
		/// wrapped service.
		/// </summary>
		protected PropCompFail[] GetPropertyComplianceFailuresByEntityIds_(String entityClassId, Int64[] entityIds, Boolean filterPending)
		{
			return ForwardTo.GetPropertyComplianceFailuresByEntityIds(entityClassId, entityIds, filterPending);
		}

		protected PropDefInfo[] GetPropertyDefinitionInfosByEntityClassId_(String entityClassId, Int64[] propertyDefIds)
		{
			return ForwardTo.GetPropertyDefinitionInfosByEntityClassId(entityClassId, propertyDefIds);
		}

		/// <summary>
		/// Both the numeric content-source id and the moniker string go out unchanged in one call.
		/// </summary>
		protected PropDef[] GetPropertyDefinitionsByContentSourceIdAndMoniker_(Int64 contentSourceId, String ctntSrcPropDefMoniker)
		{
			return ForwardTo.GetPropertyDefinitionsByContentSourceIdAndMoniker(contentSourceId, ctntSrcPropDefMoniker);
		}

		protected PropDef[] GetPropertyDefinitionsByEntityClassId_(String entityClassId)
		{
			return ForwardTo.GetPropertyDefinitionsByEntityClassId(entityClassId);
		}

		protected LongArray GetPropertyDefinitionsUsageCounts_(Int64[] propertyDefinitionId)
		{
			return ForwardTo.GetPropertyDefinitionsUsageCounts(propertyDefinitionId);
		}

		protected TripleSysNamePair[] GetSystemNamesByTriplicates_(String[] triplicates)
		{
			return ForwardTo.GetSystemNamesByTriplicates(triplicates);
		}

		/// <summary>
		/// Takes a single id with scalar settings and returns the service's updated info object as
		/// is.
		/// </summary>
		protected AssocPropDefInfo UpdateAssociationPropertyDefinition_(Int64 propertyDefId, String displayName, Boolean isActive, Object defaultValue)
		{
			return ForwardTo.UpdateAssociationPropertyDefinition(propertyDefId, displayName, isActive, defaultValue);
		}

		/// <summary>
		/// The parameter shares its name with the AssocPropDef type; inside this body the simple
		/// name resolves to the parameter, so the caller's object is what gets forwarded.
		/// </summary>
		protected AssocPropDefInfo UpdateAssociationPropertyDefinitionInfo_(AssocPropDef AssocPropDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, Object[] listValues)
		{
			return ForwardTo.UpdateAssociationPropertyDefinitionInfo(AssocPropDef, eClsCtntSrcPropDefs, listValues);
		}

		/// <summary>
		/// Six arrays are forwarded side by side with no length or content checks here, so any
		/// mismatch between them is left for the wrapped service to handle.
		/// </summary>
		protected void UpdateContentSourcePropertyDefinitionMappingPriorities_(String[] entityClassIds, Int64[] propDefIds,
			Int64[] ctntSrcIds, String[] ctntSrcPropDefMonikers, MappingDirection[] mapDirs, Int32[] priorities)
		{
			ForwardTo.UpdateContentSourcePropertyDefinitionMappingPriorities(entityClassIds, propDefIds, ctntSrcIds, ctntSrcPropDefMonikers, mapDirs, priorities);
		}

		/// <summary>
		/// Mirrors AddPropertyDefinition_ for an existing id, minus the data type, constraints and
		/// list values, which UpdatePropertyDefinitionInfo_ carries instead.
		/// </summary>
		protected PropDefInfo UpdatePropertyDefinition_(Int64 propertyDefId, String displayName, Boolean isBasicSearchEnabled, Boolean isActive, Object defaultValue, string[] mappedEntityClassIds)
		{
			return ForwardTo.UpdatePropertyDefinition(propertyDefId, displayName, isBasicSearchEnabled, isActive, defaultValue, mappedEntityClassIds);
		}

		protected PropDefInfo UpdatePropertyDefinitionInfo_(PropDef propDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, PropConstr[] constraints, Object[] listValues)
		{
			return ForwardTo.UpdatePropertyDefinitionInfo(propDef, eClsCtntSrcPropDefs, constraints, listValues);
		}

		/// <summary>
		/// Takes no isActive or defaultValue, unlike UpdatePropertyDefinition_; the constraints
		/// array is forwarded unchanged.
		/// </summary>
		protected PropDefInfo UpdateSystemPropertyDefinition_(Int64 propertyDefId, String displayName, Boolean isBasicSearchEnabled, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] constraints)
		{
			return ForwardTo.UpdateSystemPropertyDefinition(propertyDefId, displayName, isBasicSearchEnabled, entityClassCtntSrcPropDefs, constraints);
		}

		/// <summary>
		/// From here on come the interface members; each is virtual so a subclass can intercept it,
		/// and each body only calls its underscore twin above.
		/// </summary>
		public virtual AssocPropDefInfo AddAssociationPropertyDefinition(String systemName, String displayName, DataType dataType, Boolean isActive, Object defaultValue, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, Object[] listValues, AssocPropTyp relClass)
		{
			return this.AddAssociationPropertyDefinition_(systemName, displayName, dataType, isActive, defaultValue, entityClassCtntSrcPropDefs, listValues, relClass);
		}

		public virtual PropDefInfo AddPropertyDefinition(String systemName, String displayName, DataType dataType, Boolean isBasicSearchEnabled, Boolean isActive, Object defaultValue, string[] mappedEntityClassIds, EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] baseConstraints, Object[] listValues)
		{
			return this.AddPropertyDefinition_(systemName, displayName, dataType, isBasicSearchEnabled, isActive, defaultValue, mappedEntityClassIds, entityClassCtntSrcPropDefs, baseConstraints, listValues);
		}

		/// <summary>
		/// An override that skips DeleteAssociationPropertyDefinitions_ stops the deletion from
		/// reaching the wrapped service.
		/// </summary>
		public virtual void DeleteAssociationPropertyDefinitions(Int64[] propertyDefIds)
		{
			this.DeleteAssociationPropertyDefinitions_(propertyDefIds);
		}

		public virtual void DeletePropertyDefinitions(Int64[] propertyDefIds)
		{
			this.DeletePropertyDefinitions_(propertyDefIds);
		}

		public virtual void EnableAssociationPropertyDefinitions(Int64[] propertyDefIds, Boolean enable)
		{
			this.EnableAssociationPropertyDefinitions_(propertyDefIds, enable);
		}

		public virtual void EnableBasicSearchForPropertyDefinitions(Int64[] propertyDefIds, Boolean enable)
		{
			this.EnableBasicSearchForPropertyDefinitions_(propertyDefIds, enable);
		}

		/// <summary>
		/// For example, EnablePropertyDefinitions(new long[] {5, 7}, true) goes to
		/// EnablePropertyDefinitions_ and then to ForwardTo with that same array and true.
		/// </summary>
		public virtual void EnablePropertyDefinitions(Int64[] propertyDefIds, Boolean enable)
		{
			this.EnablePropertyDefinitions_(propertyDefIds, enable);
		}

		public virtual PropDef[] FindPropertyDefinitionsBySystemNames(String entityClassId, String[] propDefSystemNames)
		{
			return this.FindPropertyDefinitionsBySystemNames_(entityClassId, propDefSystemNames);
		}

		public virtual AssocPropDefInfo[] GetAllAssociationPropertyDefinitionInfos(AssocPropTyp relClass)
		{
			return this.GetAllAssociationPropertyDefinitionInfos_(relClass);
		}

		public virtual TripleSysNamePair[] GetAllTripleSysNamePairs()
		{
			return this.GetAllTripleSysNamePairs_();
		}

		public virtual AssocPropDefInfo[] GetAssociationPropertyDefinitionInfosByIds(Int64[] propertyDefIds)
		{
			return this.GetAssociationPropertyDefinitionInfosByIds_(propertyDefIds);
		}

		public virtual AssocPropDef[] GetAssociationPropertyDefinitionsByType(AssocPropTyp relClass)
		{
			return this.GetAssociationPropertyDefinitionsByType_(relClass);
		}

		public virtual LongArray GetAssociationPropertyDefinitionsUsageCounts(Int64[] propertyDefinitionIds)
		{
			return this.GetAssociationPropertyDefinitionsUsageCounts_(propertyDefinitionIds);
		}

		public virtual PropRestric[] GetDeleteAssociationPropertyDefinitionsRestrictions(Int64[] propertyDefIds)
		{
			return this.GetDeleteAssociationPropertyDefinitionsRestrictions_(propertyDefIds);
		}

		public virtual PropRestric[] GetDeletePropertyDefinitionsRestrictions(Int64[] propertyDefIds)
		{
			return this.GetDeletePropertyDefinitionsRestrictions_(propertyDefIds);
		}

		/// <summary>
		/// Overriding this to filter results works by calling GetProperties_ and changing its
		/// returned array before returning it.
		/// </summary>
		public virtual PropInst[] GetProperties(String entityClassId, Int64[] entityIds, Int64[] propertyDefIds)
		{
			return this.GetProperties_(entityClassId, entityIds, propertyDefIds);
		}

		public virtual PropInst[] GetPropertiesByEntityIds(String entityClassId, Int64[] entityIds)
		{
			return this.GetPropertiesByEntityIds_(entityClassId, entityIds);
		}

		public virtual PropCompFail[] GetPropertyComplianceFailuresByEntityIds(String entityClassId, Int64[] entityIds, Boolean filterPending)
		{
			return this.GetPropertyComplianceFailuresByEntityIds_(entityClassId, entityIds, filterPending);
		}

		public virtual PropDefInfo[] GetPropertyDefinitionInfosByEntityClassId(String entityClassId, Int64[] propertyDefIds)
		{
			return this.GetPropertyDefinitionInfosByEntityClassId_(entityClassId, propertyDefIds);
		}

		public virtual PropDef[] GetPropertyDefinitionsByContentSourceIdAndMoniker(Int64 contentSourceId, String ctntSrcPropDefMoniker)
		{
			return this.GetPropertyDefinitionsByContentSourceIdAndMoniker_(contentSourceId, ctntSrcPropDefMoniker);
		}

		public virtual PropDef[] GetPropertyDefinitionsByEntityClassId(String entityClassId)
		{
			return this.GetPropertyDefinitionsByEntityClassId_(entityClassId);
		}

		public virtual LongArray GetPropertyDefinitionsUsageCounts(Int64[] propertyDefinitionId)
		{
			return this.GetPropertyDefinitionsUsageCounts_(propertyDefinitionId);
		}

		public virtual TripleSysNamePair[] GetSystemNamesByTriplicates(String[] triplicates)
		{
			return this.GetSystemNamesByTriplicates_(triplicates);
		}

		public virtual AssocPropDefInfo UpdateAssociationPropertyDefinition(Int64 propertyDefId, String displayName, Boolean isActive, Object defaultValue)
		{
			return this.UpdateAssociationPropertyDefinition_(propertyDefId, displayName, isActive, defaultValue);
		}

		public virtual AssocPropDefInfo UpdateAssociationPropertyDefinitionInfo(AssocPropDef AssocPropDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, Object[] listValues)
		{
			return this.UpdateAssociationPropertyDefinitionInfo_(AssocPropDef, eClsCtntSrcPropDefs, listValues);
		}

		/// <summary>
		/// The six arrays pass through both layers untouched, so the public and protected paths see
		/// identical data.
		/// </summary>
		public virtual void UpdateContentSourcePropertyDefinitionMappingPriorities(String[] entityClassIds, Int64[] propDefIds, Int64[] ctntSrcIds, String[] ctntSrcPropDefMonikers, MappingDirection[] mapDirs, Int32[] priorities)
		{
			this.UpdateContentSourcePropertyDefinitionMappingPriorities_(entityClassIds, propDefIds, ctntSrcIds, ctntSrcPropDefMonikers, mapDirs, priorities);
		}

		public virtual PropDefInfo UpdatePropertyDefinition(Int64 propertyDefId, String displayName, Boolean isBasicSearchEnabled, Boolean isActive, Object defaultValue, string[] mappedEntityClassIds)
		{
			return this.UpdatePropertyDefinition_(propertyDefId, displayName, isBasicSearchEnabled, isActive, defaultValue, mappedEntityClassIds);
		}

		public virtual PropDefInfo UpdatePropertyDefinitionInfo(PropDef propDef, EntClassCtntSrcPropCfg[] eClsCtntSrcPropDefs, PropConstr[] constraints, Object[] listValues)
		{
			return this.UpdatePropertyDefinitionInfo_(propDef, eClsCtntSrcPropDefs, constraints, listValues);
		}

		/// <summary>
		/// Like every member before it, overriding this without calling
		/// UpdateSystemPropertyDefinition_ keeps the call from reaching the wrapped service.
		/// </summary>
		public virtual PropDefInfo UpdateSystemPropertyDefinition(Int64 propertyDefId, String displayName, Boolean isBasicSearchEnabled,
			EntClassCtntSrcPropCfg[] entityClassCtntSrcPropDefs, PropConstr[] constraints)
		{
			return this.UpdateSystemPropertyDefinition_(propertyDefId, displayName, isBasicSearchEnabled, entityClassCtntSrcPropDefs, constraints);
		}
	}
}

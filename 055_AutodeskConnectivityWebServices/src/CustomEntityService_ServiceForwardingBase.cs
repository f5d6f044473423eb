/*
 * Forwards every custom-entity service call to the ForwardTo member inherited from
 * ServiceForwardingBase, using the same pattern as the other forwarding bases: a public virtual
 * method calls a protected non-virtual underscore twin, and the twin invokes the wrapped
 * ICustomEntityServiceWebService. Subclasses override the virtual methods to wrap or replace
 * calls, and use the twins to reach the wrapped service. Nothing is stored, checked or caught, so
 * arguments, results, out and ref values and exceptions all pass through unchanged.
 */
namespace Autodesk.Connectivity.WebServices
{
	/// <summary>
	/// Because it is abstract and implements the interface it wraps, a subclass instance can itself
	/// be handed to another wrapper's constructor, so forwarding layers can be stacked.
	/// </summary>
	public abstract class CustomEntityService_ServiceForwardingBase : ServiceForwardingBase<ICustomEntityServiceWebService>, ICustomEntityServiceWebService
	{
		/// <summary>
		/// Gives forwardTo to the base constructor; the wrapped service is reached afterwards only
		/// through the inherited ForwardTo.
		/// </summary>
		protected CustomEntityService_ServiceForwardingBase(ICustomEntityServiceWebService forwardTo) : base (forwardTo) 
		{ 
		}

		public virtual CustEnt AddCustomEntity(long custEntDefId, string name)
		{
			return AddCustomEntity_(custEntDefId, name);
		}
		protected CustEnt AddCustomEntity_(long custEntDefId, string name)
		{
			return ForwardTo.AddCustomEntity(custEntDefId, name);
		}

		/// <summary>
		/// The image, ACE array and names are forwarded as given. Any validation of the access list
		/// happens in the wrapped service.
		/// </summary>
		public virtual CustEntDef AddCustomEntityDefinition(string name, string dispName, string dispNamePlural, ByteArray image, ACE[] acl)
		{
			return AddCustomEntityDefinition_(name, dispName, dispNamePlural, image, acl);
		}
		protected CustEntDef AddCustomEntityDefinition_(string name, string dispName, string dispNamePlural, ByteArray image, ACE[] acl)
		{
			return ForwardTo.AddCustomEntityDefinition(name, dispName, dispNamePlural, image, acl);
		}

		/// <summary>
		/// Takes the same id array as DeleteCustomEntitiesUnconditional but reaches a different
		/// wrapped operation, so an override of one leaves the other untouched.
		/// </summary>
		public virtual void DeleteCustomEntities(long[] customEntityIds)
		{
			DeleteCustomEntities_(customEntityIds);
		}
		protected void DeleteCustomEntities_(long[] customEntityIds)
		{
			ForwardTo.DeleteCustomEntities(customEntityIds);
		}

		public virtual void DeleteCustomEntitiesUnconditional(long[] customEntityIds)
		{
			DeleteCustomEntitiesUnconditional_(customEntityIds);
		}
		protected void DeleteCustomEntitiesUnconditional_(long[] customEntityIds)
		{
			ForwardTo.DeleteCustomEntitiesUnconditional(customEntityIds);
		}

		public virtual void DeleteCustomEntityDefinition(long customEntityDefId)
		{
			DeleteCustomEntityDefinition_(customEntityDefId);
		}
		protected void DeleteCustomEntityDefinition_(long customEntityDefId)
		{
			ForwardTo.DeleteCustomEntityDefinition(customEntityDefId);
		}

		public virtual CustEnt[] FindCustomEntitiesByNumbers(string[] custEntNums)
		{
			return FindCustomEntitiesByNumbers_(custEntNums);
		}
		protected CustEnt[] FindCustomEntitiesByNumbers_(string[] custEntNums)
		{
			return ForwardTo.FindCustomEntitiesByNumbers(custEntNums);
		}

		/// <summary>
		/// bookmark is passed by ref through both layers, so whatever the wrapped call writes into
		/// it reaches the original caller. searchstatus is out and likewise comes only from the
		/// wrapped call.
		/// </summary>
		public virtual CustEnt[] FindCustomEntitiesBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus)
		{
			return FindCustomEntitiesBySearchConditions_(searchConditions, sortConditions, ref bookmark, out searchstatus);
		}
		/// <summary>
		/// An override that does not call this twin must still assign searchstatus and decide what
		/// bookmark holds on return, since the caller sees that value.
		/// </summary>
		protected CustEnt[] FindCustomEntitiesBySearchConditions_(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus)
		{
			return ForwardTo.FindCustomEntitiesBySearchConditions(searchConditions, sortConditions, ref bookmark, out searchstatus);
		}

		public virtual ACE[] GetACEsByCustomEntityDefinitionId(long custEntDefId)
		{
			return GetACEsByCustomEntityDefinitionId_(custEntDefId);
		}
		protected ACE[] GetACEsByCustomEntityDefinitionId_(long custEntDefId)
		{
			return ForwardTo.GetACEsByCustomEntityDefinitionId(custEntDefId);
		}

		public virtual CustEntDef[] GetAllCustomEntityDefinitions()
		{
			return GetAllCustomEntityDefinitions_();
		}
		protected CustEntDef[] GetAllCustomEntityDefinitions_()
		{
			return ForwardTo.GetAllCustomEntityDefinitions();
		}

		public virtual CustEnt[] GetCustomEntitiesByIds(long[] custEntDefIds)
		{
			return GetCustomEntitiesByIds_(custEntDefIds);
		}
		protected CustEnt[] GetCustomEntitiesByIds_(long[] custEntDefIds)
		{
			return ForwardTo.GetCustomEntitiesByIds(custEntDefIds);
		}

		/// <summary>
		/// Returns the wrapped service's ByteArray array unchanged; this layer does not line it up
		/// with the ids passed in.
		/// </summary>
		public virtual ByteArray[] GetCustomEntityDefinitionIcons(long[] custEntDefIds)
		{
			return GetCustomEntityDefinitionIcons_(custEntDefIds);
		}
		protected ByteArray[] GetCustomEntityDefinitionIcons_(long[] custEntDefIds)
		{
			return ForwardTo.GetCustomEntityDefinitionIcons(custEntDefIds);
		}

		public virtual CustEnt UpdateCustomEntity(long customEntityId, string newName)
		{
			return UpdateCustomEntity_(customEntityId, newName);
		}
		protected CustEnt UpdateCustomEntity_(long customEntityId, string newName)
		{
			return ForwardTo.UpdateCustomEntity(customEntityId, newName);
		}

		public virtual CustEnt[] UpdateCustomEntityCategories(long[] customEntityIds, long[] categoryIds)
		{
			return UpdateCustomEntityCategories_(customEntityIds, categoryIds);
		}
		protected CustEnt[] UpdateCustomEntityCategories_(long[] customEntityIds, long[] categoryIds)
		{
			return ForwardTo.UpdateCustomEntityCategories(customEntityIds, categoryIds);
		}

		public virtual CustEntDef UpdateCustomEntityDefinition(long custEntDefId, string dispName, string dispNamePlural, ByteArray image, ACE[] acl)
		{
			return UpdateCustomEntityDefinition_(custEntDefId, dispName, dispNamePlural, image, acl);
		}
		protected CustEntDef UpdateCustomEntityDefinition_(long custEntDefId, string dispName, string dispNamePlural, ByteArray image, ACE[] acl)
		{
			return ForwardTo.UpdateCustomEntityDefinition(custEntDefId, dispName, dispNamePlural, image, acl);
		}

		/// <summary>
		/// The three arrays are forwarded with no length check, so any pairing of entity ids with
		/// definition ids and state ids is left to the wrapped service.
		/// </summary>
		public virtual CustEnt[] UpdateCustomEntityLifeCycleDefinitions(long[] customEntityIds, long[] toLCDefIds, long[] toStateIds, string comment)
		{
			return UpdateCustomEntityLifeCycleDefinitions_(customEntityIds, toLCDefIds, toStateIds, comment);
		}
		protected CustEnt[] UpdateCustomEntityLifeCycleDefinitions_(long[] customEntityIds, long[] toLCDefIds, long[] toStateIds, string comment)
		{
			return ForwardTo.UpdateCustomEntityLifeCycleDefinitions(customEntityIds, toLCDefIds, toStateIds, comment);
		}

		public virtual CustEnt[] UpdateCustomEntityLifeCycleStates(long[] customEntityIds, long[] toStateIds, string comment)
		{
			return UpdateCustomEntityLifeCycleStates_(customEntityIds, toStateIds, comment);
		}
		protected CustEnt[] UpdateCustomEntityLifeCycleStates_(long[] customEntityIds, long[] toStateIds, string comment)
		{
			return ForwardTo.UpdateCustomEntityLifeCycleStates(customEntityIds, toStateIds, comment);
		}

		/// <summary>
		/// Returns nothing, unlike the neighbouring update methods that return CustEnt arrays, so
		/// an override has no result to replace here.
		/// </summary>
		public virtual void UpdateCustomEntityProperties(long[] customEntityIds, PropInstParamArray[] propValues)
		{
			UpdateCustomEntityProperties_(customEntityIds, propValues);
		}
		protected void UpdateCustomEntityProperties_(long[] customEntityIds, PropInstParamArray[] propValues)
		{
			ForwardTo.UpdateCustomEntityProperties(customEntityIds, propValues);
		}

		/// <summary>
		/// The added and removed id arrays are forwarded separately as given. Overlap between them,
		/// or empty input, is handled by the wrapped service.
		/// </summary>
		public virtual CustEnt[] UpdateCustomEntityPropertyDefinitions(long[] customEntityIds, long[] addedPropDefIds, long[] removedPropDefIds)
		{
			return UpdateCustomEntityPropertyDefinitions_(customEntityIds, addedPropDefIds, removedPropDefIds);
		}
		protected CustEnt[] UpdateCustomEntityPropertyDefinitions_(long[] customEntityIds, long[] addedPropDefIds, long[] removedPropDefIds)
		{
			return ForwardTo.UpdateCustomEntityPropertyDefinitions(customEntityIds, addedPropDefIds, removedPropDefIds);
		}

	}
}

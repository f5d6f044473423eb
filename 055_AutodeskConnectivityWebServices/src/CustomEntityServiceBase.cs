/*
 * Gives callers a layer over a custom entity service in which each operation passes through three
 * steps: a public virtual method, then its protected underscore twin, then the same-named method
 * on the inherited Service. Arguments, results and ref or out values go through unchanged. The
 * constructor passes its one argument to the base twice. The class holds no state of its own, and
 * it adds no checks, caching or reordering, so the wrapped service decides all rules and call
 * order. Subclasses change behavior by overriding the public members.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class CustomEntityServiceBase : ServiceBase<ICustomEntityService>, ICustomEntityServiceWebService, IWebService, ICustomEntityService
    {
        /// <summary>
        /// The single service object fills both base constructor parameters, and methods reach it
        /// again only through the inherited Service member. Because the class is abstract and this
        /// constructor is protected, only a derived constructor can call it.
        /// </summary>
        protected CustomEntityServiceBase(ICustomEntityServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// Both arguments reach the service unchanged, and a null or empty name is not checked
        /// here. The returned CustEnt, including its Id and CustEntDefId, is exactly what the
        /// service call produced.
        /// </summary>
        protected CustEnt AddCustomEntity_(long custEntDefId , string name)
        {
            return Service.AddCustomEntity(custEntDefId, name);
        }

        /// <summary>
        /// An override that still wants plain forwarding can call AddCustomEntity_ directly, so it
        /// does not re-enter itself through virtual dispatch.
        /// </summary>
        public virtual CustEnt AddCustomEntity(long custEntDefId , string name)
        {
            return this.AddCustomEntity_(custEntDefId, name);
        }

        /// <summary>
        /// The image and acl are passed on without copying or validation. The CustEntDef that comes
        /// back carries whatever Id, Name and display names the service assigned.
        /// </summary>
        protected CustEntDef AddCustomEntityDefinition_(string name , string dispName , string dispNamePlural , ByteArray image , ACE[] acl)
        {
            return Service.AddCustomEntityDefinition(name, dispName, dispNamePlural, image, acl);
        }

        public virtual CustEntDef AddCustomEntityDefinition(string name , string dispName , string dispNamePlural , ByteArray image , ACE[] acl)
        {
            return this.AddCustomEntityDefinition_(name, dispName, dispNamePlural, image, acl);
        }

        /// <summary>
        /// The bool array comes straight from the service, and this method does not check that it
        /// has one entry per name in svcMethods.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods)
        {
            return this.CheckRolePermissions_(svcMethods);
        }

        /// <summary>
        /// Returns nothing, so a failed delete can only show up as an exception from the service.
        /// Neither this method nor its public twin catches anything, so that exception reaches the
        /// caller.
        /// </summary>
        protected void DeleteCustomEntities_(long[] customEntityIds)
        {
            Service.DeleteCustomEntities(customEntityIds);
        }

        public virtual void DeleteCustomEntities(long[] customEntityIds)
        {
            this.DeleteCustomEntities_(customEntityIds);
        }

        /// <summary>
        /// Same shape as DeleteCustomEntities_, except that it calls the service's Unconditional
        /// method. The two differ only in which service call runs.
        /// </summary>
        protected void DeleteCustomEntitiesUnconditional_(long[] customEntityIds)
        {
            Service.DeleteCustomEntitiesUnconditional(customEntityIds);
        }

        public virtual void DeleteCustomEntitiesUnconditional(long[] customEntityIds)
        {
            this.DeleteCustomEntitiesUnconditional_(customEntityIds);
        }

        /// <summary>
        /// Takes one definition id. This class has no batch form for deleting definitions.
        /// </summary>
        protected void DeleteCustomEntityDefinition_(long customEntityDefId)
        {
            Service.DeleteCustomEntityDefinition(customEntityDefId);
        }

        public virtual void DeleteCustomEntityDefinition(long customEntityDefId)
        {
            this.DeleteCustomEntityDefinition_(customEntityDefId);
        }

        /// <summary>
        /// The lookup keys are number strings. The array that comes back, and its order, are
        /// exactly what the service returns.
        /// </summary>
        protected CustEnt[] FindCustomEntitiesByNumbers_(string[] custEntNums)
        {
            return Service.FindCustomEntitiesByNumbers(custEntNums);
        }

        public virtual CustEnt[] FindCustomEntitiesByNumbers(string[] custEntNums)
        {
            return this.FindCustomEntitiesByNumbers_(custEntNums);
        }

        /// <summary>
        /// Because bookmark is ref, the value the service writes replaces the caller's variable
        /// when the call ends. searchstatus is out and is assigned only by the inner call, which C#
        /// requires before a normal return.
        /// </summary>
        protected CustEnt[] FindCustomEntitiesBySearchConditions_(SrchCond[] searchConditions , SrchSort[] sortConditions , ref string bookmark , out SrchStatus searchstatus)
        {
            return Service.FindCustomEntitiesBySearchConditions(searchConditions, sortConditions, ref bookmark, out searchstatus);
        }

        /// <summary>
        /// The public twin passes bookmark by ref again, so the caller and the service work on the
        /// same storage through both layers.
        /// </summary>
        public virtual CustEnt[] FindCustomEntitiesBySearchConditions(SrchCond[] searchConditions , SrchSort[] sortConditions , ref string bookmark , out SrchStatus searchstatus)
        {
            return this.FindCustomEntitiesBySearchConditions_(searchConditions, sortConditions, ref bookmark, out searchstatus);
        }

        protected ACE[] GetACEsByCustomEntityDefinitionId_(long custEntDefId)
        {
            return Service.GetACEsByCustomEntityDefinitionId(custEntDefId);
        }

        public virtual ACE[] GetACEsByCustomEntityDefinitionId(long custEntDefId)
        {
            return this.GetACEsByCustomEntityDefinitionId_(custEntDefId);
        }

        /// <summary>
        /// Takes no input. Nothing is cached here, so each call goes to the service again.
        /// </summary>
        protected CustEntDef[] GetAllCustomEntityDefinitions_()
        {
            return Service.GetAllCustomEntityDefinitions();
        }

        public virtual CustEntDef[] GetAllCustomEntityDefinitions()
        {
            return this.GetAllCustomEntityDefinitions_();
        }

        protected CustEnt[] GetCustomEntitiesByIds_(long[] custEntIds)
        {
            return Service.GetCustomEntitiesByIds(custEntIds);
        }

        public virtual CustEnt[] GetCustomEntitiesByIds(long[] custEntIds)
        {
            return this.GetCustomEntitiesByIds_(custEntIds);
        }

        /// <summary>
        /// Any pairing of the returned ByteArray items with custEntDefIds is the service's doing;
        /// no mapping happens here.
        /// </summary>
        protected ByteArray[] GetCustomEntityDefinitionIcons_(long[] custEntDefIds)
        {
            return Service.GetCustomEntityDefinitionIcons(custEntDefIds);
        }

        public virtual ByteArray[] GetCustomEntityDefinitionIcons(long[] custEntDefIds)
        {
            return this.GetCustomEntityDefinitionIcons_(custEntDefIds);
        }

        protected CustEnt UpdateCustomEntity_(long customEntityId , string newName)
        {
            return Service.UpdateCustomEntity(customEntityId, newName);
        }

        public virtual CustEnt UpdateCustomEntity(long customEntityId , string newName)
        {
            return this.UpdateCustomEntity_(customEntityId, newName);
        }

        /// <summary>
        /// customEntityIds and categoryIds are two separate arrays handed over as they are. The
        /// service decides how they combine.
        /// </summary>
        protected CustEnt[] UpdateCustomEntityCategories_(long[] customEntityIds , long[] categoryIds)
        {
            return Service.UpdateCustomEntityCategories(customEntityIds, categoryIds);
        }

        public virtual CustEnt[] UpdateCustomEntityCategories(long[] customEntityIds , long[] categoryIds)
        {
            return this.UpdateCustomEntityCategories_(customEntityIds, categoryIds);
        }

        protected CustEntDef UpdateCustomEntityDefinition_(long custEntDefId , string dispName , string dispNamePlural , ByteArray image , ACE[] acl)
        {
            return Service.UpdateCustomEntityDefinition(custEntDefId, dispName, dispNamePlural, image, acl);
        }

        public virtual CustEntDef UpdateCustomEntityDefinition(long custEntDefId , string dispName , string dispNamePlural , ByteArray image , ACE[] acl)
        {
            return this.UpdateCustomEntityDefinition_(custEntDefId, dispName, dispNamePlural, image, acl);
        }

        /// <summary>
        /// Three id arrays are forwarded as parallel arrays with no length check, plus one comment
        /// string for the whole call.
        /// </summary>
        protected CustEnt[] UpdateCustomEntityLifeCycleDefinitions_(long[] customEntityIds , long[] toLCDefIds , long[] toStateIds , string comment)
        {
            return Service.UpdateCustomEntityLifeCycleDefinitions(customEntityIds, toLCDefIds, toStateIds, comment);
        }

        public virtual CustEnt[] UpdateCustomEntityLifeCycleDefinitions(long[] customEntityIds , long[] toLCDefIds , long[] toStateIds , string comment)
        {
            return this.UpdateCustomEntityLifeCycleDefinitions_(customEntityIds, toLCDefIds, toStateIds, comment);
        }

        /// <summary>
        /// Like the lifecycle-definition update, but without a definition array, so only the target
        /// state ids go with the entity ids.
        /// </summary>
        protected CustEnt[] UpdateCustomEntityLifeCycleStates_(long[] customEntityIds , long[] toStateIds , string comment)
        {
            return Service.UpdateCustomEntityLifeCycleStates(customEntityIds, toStateIds, comment);
        }

        public virtual CustEnt[] UpdateCustomEntityLifeCycleStates(long[] customEntityIds , long[] toStateIds , string comment)
        {
            return this.UpdateCustomEntityLifeCycleStates_(customEntityIds, toStateIds, comment);
        }

        /// <summary>
        /// Returns void even though it updates several entities. A caller that needs the new values
        /// must read them back, for example with GetCustomEntitiesByIds.
        /// </summary>
        protected void UpdateCustomEntityProperties_(long[] customEntityIds , PropInstParamArray[] propValues)
        {
            Service.UpdateCustomEntityProperties(customEntityIds, propValues);
        }

        public virtual void UpdateCustomEntityProperties(long[] customEntityIds , PropInstParamArray[] propValues)
        {
            this.UpdateCustomEntityProperties_(customEntityIds, propValues);
        }

        /// <summary>
        /// The added and removed property definition ids travel together in one service call rather
        /// than as two separate updates.
        /// </summary>
        protected CustEnt[] UpdateCustomEntityPropertyDefinitions_(long[] customEntityIds , long[] addedPropDefIds , long[] removedPropDefIds)
        {
            return Service.UpdateCustomEntityPropertyDefinitions(customEntityIds, addedPropDefIds, removedPropDefIds);
        }

        public virtual CustEnt[] UpdateCustomEntityPropertyDefinitions(long[] customEntityIds , long[] addedPropDefIds , long[] removedPropDefIds)
        {
            return this.UpdateCustomEntityPropertyDefinitions_(customEntityIds, addedPropDefIds, removedPropDefIds);
        }
    }
}

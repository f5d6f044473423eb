/*
 * Exposes the custom entity service operations through a sealed internal wrapper whose methods
 * each forward their arguments, unchanged and in the same order, to the same-named operation on
 * the inherited Service member, and hand back its result. Every call runs inside a using block
 * over the object returned by WebServiceClientOperationWrapper.Create(this), so that object is
 * disposed when the call returns or throws. The wrapper declares no state of its own. The client
 * factory given to the constructor goes to the generic base class, which takes the concrete client
 * type and the service contract type as its two type arguments.
 */
using System;

namespace Autodesk.Connectivity.WebServices.WCF.CustomEntitySvc
{
    internal sealed class CustomEntityServiceClientWrapper : WebServiceClientWrapper<CustomEntityServiceClient, CustomEntityService>, ICustomEntityServiceWebServiceInternal, IWebServiceInternal, IDisposable, ICustomEntityService
    {
        /// <summary>
        /// Hands the factory delegate to the base class without calling it here; when a client
        /// actually gets built is up to the base.
        /// </summary>
        public CustomEntityServiceClientWrapper(Func<CustomEntityServiceClient> serviceCreator) : base(serviceCreator)
        {
        }

        public CustEnt AddCustomEntity(Int64 custEntDefId, String name)
        {
            // The scope created for this wrapper encloses the remote call. Because the return sits
            // inside the using block, the result is read before the scope is disposed, and
            // disposal still runs if the call throws.
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.AddCustomEntity(custEntDefId, name);
            }
        }
        public CustEntDef AddCustomEntityDefinition(String name, String dispName, String dispNamePlural, ByteArray image, ACE[] acl)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.AddCustomEntityDefinition(name, dispName, dispNamePlural, image, acl);
            }
        }
        /// <summary>
        /// The method names are passed straight through, and no length check is made here between
        /// the names sent and the flags returned.
        /// </summary>
        public Boolean[] CheckRolePermissions(String[] svcMethods)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.CheckRolePermissions(svcMethods);
            }
        }
        /// <summary>
        /// Void operations use the same scope, so disposal follows the call whether or not it
        /// succeeds.
        /// </summary>
        public void DeleteCustomEntities(Int64[] customEntityIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                Service.DeleteCustomEntities(customEntityIds);
            }
        }
        /// <summary>
        /// This works the same way as DeleteCustomEntities; on this side the only difference is
        /// which remote operation is named.
        /// </summary>
        public void DeleteCustomEntitiesUnconditional(Int64[] customEntityIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                Service.DeleteCustomEntitiesUnconditional(customEntityIds);
            }
        }
        public void DeleteCustomEntityDefinition(Int64 customEntityDefId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                Service.DeleteCustomEntityDefinition(customEntityDefId);
            }
        }
        public CustEnt[] FindCustomEntitiesByNumbers(String[] custEntNums)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.FindCustomEntitiesByNumbers(custEntNums);
            }
        }
        /// <summary>
        /// bookmark is passed by ref and searchstatus by out, so whatever the service writes into
        /// them reaches the caller through the same variables.
        /// </summary>
        public CustEnt[] FindCustomEntitiesBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, ref String bookmark, out SrchStatus searchstatus)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.FindCustomEntitiesBySearchConditions(searchConditions, sortConditions, ref bookmark, out searchstatus);
            }
        }
        public ACE[] GetACEsByCustomEntityDefinitionId(Int64 custEntDefId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetACEsByCustomEntityDefinitionId(custEntDefId);
            }
        }
        public CustEntDef[] GetAllCustomEntityDefinitions()
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetAllCustomEntityDefinitions();
            }
        }
        public CustEnt[] GetCustomEntitiesByIds(Int64[] custEntIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetCustomEntitiesByIds(custEntIds);
            }
        }
        /// <summary>
        /// Icons come back as ByteArray values exactly as the service returns them, with no
        /// conversion here.
        /// </summary>
        public ByteArray[] GetCustomEntityDefinitionIcons(Int64[] custEntDefIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetCustomEntityDefinitionIcons(custEntDefIds);
            }
        }
        public CustEnt UpdateCustomEntity(Int64 customEntityId, String newName)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateCustomEntity(customEntityId, newName);
            }
        }
        public CustEnt[] UpdateCustomEntityCategories(Int64[] customEntityIds, Int64[] categoryIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateCustomEntityCategories(customEntityIds, categoryIds);
            }
        }
        public CustEntDef UpdateCustomEntityDefinition(Int64 custEntDefId, String dispName, String dispNamePlural, ByteArray image, ACE[] acl)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateCustomEntityDefinition(custEntDefId, dispName, dispNamePlural, image, acl);
            }
        }
        /// <summary>
        /// The three arrays and the comment are forwarded as given, and the wrapper does not
        /// compare their lengths or pair ids with target definitions or states.
        /// </summary>
        public CustEnt[] UpdateCustomEntityLifeCycleDefinitions(Int64[] customEntityIds, Int64[] toLCDefIds, Int64[] toStateIds, String comment)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateCustomEntityLifeCycleDefinitions(customEntityIds, toLCDefIds, toStateIds, comment);
            }
        }
        public CustEnt[] UpdateCustomEntityLifeCycleStates(Int64[] customEntityIds, Int64[] toStateIds, String comment)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateCustomEntityLifeCycleStates(customEntityIds, toStateIds, comment);
            }
        }
        /// <summary>
        /// This returns nothing, unlike UpdateCustomEntityPropertyDefinitions below, which hands
        /// back the updated entities.
        /// </summary>
        public void UpdateCustomEntityProperties(Int64[] customEntityIds, PropInstParamArray[] propValues)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                Service.UpdateCustomEntityProperties(customEntityIds, propValues);
            }
        }
        public CustEnt[] UpdateCustomEntityPropertyDefinitions(Int64[] customEntityIds, Int64[] addedPropDefIds, Int64[] removedPropDefIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return Service.UpdateCustomEntityPropertyDefinitions(customEntityIds, addedPropDefIds, removedPropDefIds);
            }
        }
    }
}

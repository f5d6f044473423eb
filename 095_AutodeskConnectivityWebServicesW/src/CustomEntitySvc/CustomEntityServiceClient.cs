/*
 * Exposes the custom entity operations as methods that pass their arguments straight to the WCF
 * Channel and return the channel's result. The operations cover definitions with their icons and
 * access lists, the entities themselves, and the entities' properties, categories and lifecycle.
 * Unlike the content client, each public method here implicitly implements a contract member with
 * the same signature. No request objects or argument reordering are involved.
 */
namespace Autodesk.Connectivity.WebServices.WCF.CustomEntitySvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the CustomEntityService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class CustomEntityServiceClient : WebServiceBaseWCF<CustomEntityService>, CustomEntityService
    {
        public CustomEntityServiceClient()
        {
        }

        /// <summary>
        /// Gives the binding and remote address to the base class unchanged.
        /// </summary>
        public CustomEntityServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        public CustEntDef AddCustomEntityDefinition(string name, string dispName, string dispNamePlural, ByteArray image, ACE[] acl)
        {
            return Channel.AddCustomEntityDefinition(name, dispName, dispNamePlural, image, acl);
        }

        public CustEntDef UpdateCustomEntityDefinition(long custEntDefId, string dispName, string dispNamePlural, ByteArray image, ACE[] acl)
        {
            return Channel.UpdateCustomEntityDefinition(custEntDefId, dispName, dispNamePlural, image, acl);
        }

        public CustEntDef[] GetAllCustomEntityDefinitions()
        {
            return Channel.GetAllCustomEntityDefinitions();
        }

        public ACE[] GetACEsByCustomEntityDefinitionId(long custEntDefId)
        {
            return Channel.GetACEsByCustomEntityDefinitionId(custEntDefId);
        }

        public ByteArray[] GetCustomEntityDefinitionIcons(long[] custEntDefIds)
        {
            return Channel.GetCustomEntityDefinitionIcons(custEntDefIds);
        }

        public void DeleteCustomEntityDefinition(long customEntityDefId)
        {
            Channel.DeleteCustomEntityDefinition(customEntityDefId);
        }

        public CustEnt AddCustomEntity(long custEntDefId, string name)
        {
            return Channel.AddCustomEntity(custEntDefId, name);
        }

        public CustEnt[] GetCustomEntitiesByIds(long[] custEntIds)
        {
            return Channel.GetCustomEntitiesByIds(custEntIds);
        }

        /// <summary>
        /// Passes bookmark by reference and searchstatus as out, so any values the channel call
        /// writes to them reach the caller's variables directly.
        /// </summary>
        public CustEnt[] FindCustomEntitiesBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus)
        {
            return Channel.FindCustomEntitiesBySearchConditions(searchConditions, sortConditions, ref bookmark, out searchstatus);
        }

        public CustEnt[] FindCustomEntitiesByNumbers(string[] custEntNums)
        {
            return Channel.FindCustomEntitiesByNumbers(custEntNums);
        }

        public void UpdateCustomEntityProperties(long[] customEntityIds, PropInstParamArray[] propValues)
        {
            Channel.UpdateCustomEntityProperties(customEntityIds, propValues);
        }

        public CustEnt[] UpdateCustomEntityPropertyDefinitions(long[] customEntityIds, long[] addedPropDefIds, long[] removedPropDefIds)
        {
            return Channel.UpdateCustomEntityPropertyDefinitions(customEntityIds, addedPropDefIds, removedPropDefIds);
        }

        public void DeleteCustomEntities(long[] customEntityIds)
        {
            Channel.DeleteCustomEntities(customEntityIds);
        }

        /// <summary>
        /// Takes the same id array as DeleteCustomEntities but calls a separate contract operation;
        /// how its effect differs is left to the service.
        /// </summary>
        public void DeleteCustomEntitiesUnconditional(long[] customEntityIds)
        {
            Channel.DeleteCustomEntitiesUnconditional(customEntityIds);
        }

        public CustEnt[] UpdateCustomEntityCategories(long[] customEntityIds, long[] categoryIds)
        {
            return Channel.UpdateCustomEntityCategories(customEntityIds, categoryIds);
        }

        public CustEnt UpdateCustomEntity(long customEntityId, string newName)
        {
            return Channel.UpdateCustomEntity(customEntityId, newName);
        }

        public CustEnt[] UpdateCustomEntityLifeCycleStates(long[] customEntityIds, long[] toStateIds, string comment)
        {
            return Channel.UpdateCustomEntityLifeCycleStates(customEntityIds, toStateIds, comment);
        }

        /// <summary>
        /// Forwards the three arrays as given without comparing their lengths, so any pairing of
        /// entity ids, lifecycle definitions and states is left to the service.
        /// </summary>
        public CustEnt[] UpdateCustomEntityLifeCycleDefinitions(long[] customEntityIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            return Channel.UpdateCustomEntityLifeCycleDefinitions(customEntityIds, toLCDefIds, toStateIds, comment);
        }
    }
}

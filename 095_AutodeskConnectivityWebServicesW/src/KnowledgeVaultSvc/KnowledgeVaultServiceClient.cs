/*
 * Forwards each KnowledgeVaultService operation (master database setup, vault creation, vault and
 * system options, persistent ids and site compatibility) to the Channel member from
 * WebServiceBaseWCF<KnowledgeVaultService>. Arguments and results pass through unchanged, nothing
 * is cached between calls, and channel exceptions reach the caller directly.
 */
namespace Autodesk.Connectivity.WebServices.WCF.KnowledgeVaultSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the KnowledgeVaultService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class KnowledgeVaultServiceClient : WebServiceBaseWCF<KnowledgeVaultService>, KnowledgeVaultService
    {
        /// <summary>
        /// The base class's parameterless constructor runs implicitly.
        /// </summary>
        public KnowledgeVaultServiceClient()
        {
        }

        /// <summary>
        /// binding and remoteAddress go straight to the base constructor.
        /// </summary>
        public KnowledgeVaultServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        /// <summary>
        /// dbUser and dbPassword are passed as call parameters only; this class keeps no copy of
        /// them after the call returns.
        /// </summary>
        public void CreateKnowledgeVaultMaster(string dbUser, string dbPassword)
        {
            Channel.CreateKnowledgeVaultMaster(dbUser, dbPassword);
        }

        public bool DoesKnowledgeVaultMasterExist(string dbUser, string dbPassword)
        {
            return Channel.DoesKnowledgeVaultMasterExist(dbUser, dbPassword);
        }

        public void UpdateDatabaseLogins(string dbUser, string dbPassword)
        {
            Channel.UpdateDatabaseLogins(dbUser, dbPassword);
        }

        public KnowledgeVault AddKnowledgeVault(string vaultName)
        {
            return Channel.AddKnowledgeVault(vaultName);
        }

        /// <summary>
        /// Options are plain string name and value pairs; the client does no parsing, so converting
        /// a value to another type is up to the caller.
        /// </summary>
        public string GetVaultOption(string optionName)
        {
            return Channel.GetVaultOption(optionName);
        }

        public void SetVaultOption(string optionName, string optionValue)
        {
            Channel.SetVaultOption(optionName, optionValue);
        }

        public string GetSystemOption(string optionName)
        {
            return Channel.GetSystemOption(optionName);
        }

        public void SetSystemOption(string optionName, string optionValue)
        {
            Channel.SetSystemOption(optionName, optionValue);
        }

        /// <summary>
        /// entityClass, entityIds and persistOpt are sent together in one call, and the returned
        /// string array comes back from the service untouched.
        /// </summary>
        public string[] GetPersistentIds(string entityClass, long[] entityIds, EntPersistOpt persistOpt)
        {
            return Channel.GetPersistentIds(entityClass, entityIds, persistOpt);
        }

        /// <summary>
        /// The string array is forwarded as is; the client does not check that each entry was
        /// produced by GetPersistentIds.
        /// </summary>
        public Ent[] ResolvePersistentIds(string[] persistantIds)
        {
            return Channel.ResolvePersistentIds(persistantIds);
        }

        public SiteCompat GetSiteCompatibilityWithKnowledgeMaster()
        {
            return Channel.GetSiteCompatibilityWithKnowledgeMaster();
        }

        public SiteCompat GetSiteCompatibilityWithKnowledgeVault(string vaultName)
        {
            return Channel.GetSiteCompatibilityWithKnowledgeVault(vaultName);
        }

        /// <summary>
        /// The long timeout and the int page size are returned exactly as the service reports them;
        /// this code fixes no unit for either.
        /// </summary>
        public long GetExecutionTimeout()
        {
            return Channel.GetExecutionTimeout();
        }

        public int GetSearchPagesize()
        {
            return Channel.GetSearchPagesize();
        }
    }
}

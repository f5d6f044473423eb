/*
 * Exposes vault administration as a web service surface. It covers adding vaults, creating and
 * probing the vault master database with given credentials, site compatibility checks, system and
 * vault options, persistent id mapping, the execution timeout and the search page size. Every
 * public method hands its arguments unchanged to the matching method on the inherited Service
 * member and returns that result unchanged. No member catches exceptions or checks for null, so
 * failures and null results from the wrapped service reach the caller as they are. The class is
 * abstract and must be subclassed before use.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class KnowledgeVaultServiceBase : ServiceBase<IKnowledgeVaultService>, IKnowledgeVaultServiceWebService, IWebService, IKnowledgeVaultService
    {
        /// <summary>
        /// The parameter is typed as the internal variant, which is both an IKnowledgeVaultService
        /// and an IWebServiceInternal, so the same object can fill both base parameters. A caller
        /// cannot pass the public IKnowledgeVaultServiceWebService here.
        /// </summary>
        protected KnowledgeVaultServiceBase(IKnowledgeVaultServiceWebServiceInternal service) : base(service, service) { }

        protected KnowledgeVault AddKnowledgeVault_(string vaultName)
        {
            return Service.AddKnowledgeVault(vaultName);
        }

        /// <summary>
        /// An override can, for example, reject an empty vaultName and otherwise call
        /// AddKnowledgeVault_ to reach the wrapped service; the protected twin keeps that path
        /// open.
        /// </summary>
        public virtual KnowledgeVault AddKnowledgeVault(string vaultName)
        {
            return this.AddKnowledgeVault_(vaultName);
        }

        /// <summary>
        /// Takes only method names, unlike the lifecycle service version, which also takes an
        /// entity class id.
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
        /// The database user and password pass straight through, and this class stores neither in a
        /// field.
        /// </summary>
        protected void CreateKnowledgeVaultMaster_(string dbUser, string dbPassword)
        {
            Service.CreateKnowledgeVaultMaster(dbUser, dbPassword);
        }

        public virtual void CreateKnowledgeVaultMaster(string dbUser, string dbPassword)
        {
            this.CreateKnowledgeVaultMaster_(dbUser, dbPassword);
        }

        protected bool DoesKnowledgeVaultMasterExist_(string dbUser, string dbPassword)
        {
            return Service.DoesKnowledgeVaultMasterExist(dbUser, dbPassword);
        }

        public virtual bool DoesKnowledgeVaultMasterExist(string dbUser, string dbPassword)
        {
            return this.DoesKnowledgeVaultMasterExist_(dbUser, dbPassword);
        }

        protected long GetExecutionTimeout_()
        {
            return Service.GetExecutionTimeout();
        }

        public virtual long GetExecutionTimeout()
        {
            return this.GetExecutionTimeout_();
        }

        /// <summary>
        /// ResolvePersistentIds further down takes a string array, the same element type this
        /// method returns.
        /// </summary>
        protected string[] GetPersistentIds_(string entityClass, long[] entityIds, EntPersistOpt persistOpt)
        {
            return Service.GetPersistentIds(entityClass, entityIds, persistOpt);
        }

        public virtual string[] GetPersistentIds(string entityClass, long[] entityIds, EntPersistOpt persistOpt)
        {
            return this.GetPersistentIds_(entityClass, entityIds, persistOpt);
        }

        protected int GetSearchPagesize_()
        {
            return Service.GetSearchPagesize();
        }

        public virtual int GetSearchPagesize()
        {
            return this.GetSearchPagesize_();
        }

        protected SiteCompat GetSiteCompatibilityWithKnowledgeMaster_()
        {
            return Service.GetSiteCompatibilityWithKnowledgeMaster();
        }

        public virtual SiteCompat GetSiteCompatibilityWithKnowledgeMaster()
        {
            return this.GetSiteCompatibilityWithKnowledgeMaster_();
        }

        protected SiteCompat GetSiteCompatibilityWithKnowledgeVault_(string vaultName)
        {
            return Service.GetSiteCompatibilityWithKnowledgeVault(vaultName);
        }

        public virtual SiteCompat GetSiteCompatibilityWithKnowledgeVault(string vaultName)
        {
            return this.GetSiteCompatibilityWithKnowledgeVault_(vaultName);
        }

        protected string GetSystemOption_(string optionName)
        {
            return Service.GetSystemOption(optionName);
        }

        public virtual string GetSystemOption(string optionName)
        {
            return this.GetSystemOption_(optionName);
        }

        /// <summary>
        /// System options and vault options use separate getter and setter pairs, each keyed by a
        /// string option name and carrying a string value.
        /// </summary>
        protected string GetVaultOption_(string optionName)
        {
            return Service.GetVaultOption(optionName);
        }

        public virtual string GetVaultOption(string optionName)
        {
            return this.GetVaultOption_(optionName);
        }

        protected Ent[] ResolvePersistentIds_(string[] persistantIds)
        {
            return Service.ResolvePersistentIds(persistantIds);
        }

        public virtual Ent[] ResolvePersistentIds(string[] persistantIds)
        {
            return this.ResolvePersistentIds_(persistantIds);
        }

        protected void SetSystemOption_(string optionName, string optionValue)
        {
            Service.SetSystemOption(optionName, optionValue);
        }

        public virtual void SetSystemOption(string optionName, string optionValue)
        {
            this.SetSystemOption_(optionName, optionValue);
        }

        protected void SetVaultOption_(string optionName, string optionValue)
        {
            Service.SetVaultOption(optionName, optionValue);
        }

        public virtual void SetVaultOption(string optionName, string optionValue)
        {
            this.SetVaultOption_(optionName, optionValue);
        }

        protected void UpdateDatabaseLogins_(string dbUser, string dbPassword)
        {
            Service.UpdateDatabaseLogins(dbUser, dbPassword);
        }

        /// <summary>
        /// Like the other void members here, this returns nothing, so a caller learns of a failure
        /// only from an exception thrown by the wrapped service.
        /// </summary>
        public virtual void UpdateDatabaseLogins(string dbUser, string dbPassword)
        {
            this.UpdateDatabaseLogins_(dbUser, dbPassword);
        }
    }
}

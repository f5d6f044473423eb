/*
 * Forwards every knowledge vault operation to a wrapped service reached through the base class's
 * ForwardTo member. The operations cover vault creation, master database checks, option storage,
 * persistent ids, timeouts and page sizes. A protected underscore method performs each actual
 * call. A matching public virtual method only delegates to it, so derived classes can override the
 * public entry and still reach the wrapped service. Credentials, option names and id arrays pass
 * through without inspection. No state is kept between calls, so calls can come in any order this
 * layer allows.
 */
namespace Autodesk.Connectivity.WebServices {
    public abstract class KnowledgeVaultService_ServiceForwardingBase : ServiceForwardingBase<IKnowledgeVaultServiceWebService>, IKnowledgeVaultServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IKnowledgeVaultService {
        /// <summary>
        /// The wrapped service is stored by the base class; this constructor adds nothing else.
        /// </summary>
        protected KnowledgeVaultService_ServiceForwardingBase(IKnowledgeVaultServiceWebService forwardTo) : 
                base(forwardTo) {
        }
        
        protected KnowledgeVault AddKnowledgeVault_(string vaultName) {
            return this.ForwardTo.AddKnowledgeVault(vaultName);
        }
        
        /// <summary>
        /// Credentials are forwarded as user then password. The same pair of strings appears on
        /// DoesKnowledgeVaultMasterExist_ and UpdateDatabaseLogins_, so a swapped pair would still
        /// compile in any of the three.
        /// </summary>
        protected void CreateKnowledgeVaultMaster_(string dbUser, string dbPassword) {
            this.ForwardTo.CreateKnowledgeVaultMaster(dbUser, dbPassword);
        }
        
        protected bool DoesKnowledgeVaultMasterExist_(string dbUser, string dbPassword) {
            return this.ForwardTo.DoesKnowledgeVaultMasterExist(dbUser, dbPassword);
        }
        
        protected long GetExecutionTimeout_() {
            return this.ForwardTo.GetExecutionTimeout();
        }
        
        /// <summary>
        /// The entity class name, id array and persistence option go through unchanged. The
        /// returned string array comes straight from the wrapped service, and nothing here checks
        /// that its length matches entityIds.
        /// </summary>
        protected string[] GetPersistentIds_(string entityClass, long[] entityIds, EntPersistOpt persistOpt) {
            return this.ForwardTo.GetPersistentIds(entityClass, entityIds, persistOpt);
        }
        
        protected int GetSearchPagesize_() {
            return this.ForwardTo.GetSearchPagesize();
        }
        
        protected SiteCompat GetSiteCompatibilityWithKnowledgeMaster_() {
            return this.ForwardTo.GetSiteCompatibilityWithKnowledgeMaster();
        }
        
        protected SiteCompat GetSiteCompatibilityWithKnowledgeVault_(string vaultName) {
            return this.ForwardTo.GetSiteCompatibilityWithKnowledgeVault(vaultName);
        }
        
        /// <summary>
        /// System and vault options are read and written as name/value strings. The getters return
        /// whatever string the wrapped service produces, including null if it produces one.
        /// </summary>
        protected string GetSystemOption_(string optionName) {
            return this.ForwardTo.GetSystemOption(optionName);
        }
        
        protected string GetVaultOption_(string optionName) {
            return this.ForwardTo.GetVaultOption(optionName);
        }
        
        protected Ent[] ResolvePersistentIds_(string[] persistantIds) {
            return this.ForwardTo.ResolvePersistentIds(persistantIds);
        }
        
        protected void SetSystemOption_(string optionName, string optionValue) {
            this.ForwardTo.SetSystemOption(optionName, optionValue);
        }
        
        protected void SetVaultOption_(string optionName, string optionValue) {
            this.ForwardTo.SetVaultOption(optionName, optionValue);
        }
        
        protected void UpdateDatabaseLogins_(string dbUser, string dbPassword) {
            this.ForwardTo.UpdateDatabaseLogins(dbUser, dbPassword);
        }
        
        /// <summary>
        /// The public virtual members repeat each protected signature and only delegate. An
        /// override that skips its underscore call stops that operation from reaching the wrapped
        /// service.
        /// </summary>
        public virtual KnowledgeVault AddKnowledgeVault(string vaultName) {
            return this.AddKnowledgeVault_(vaultName);
        }
        
        public virtual void CreateKnowledgeVaultMaster(string dbUser, string dbPassword) {
            this.CreateKnowledgeVaultMaster_(dbUser, dbPassword);
        }
        
        public virtual bool DoesKnowledgeVaultMasterExist(string dbUser, string dbPassword) {
            return this.DoesKnowledgeVaultMasterExist_(dbUser, dbPassword);
        }
        
        public virtual long GetExecutionTimeout() {
            return this.GetExecutionTimeout_();
        }
        
        public virtual string[] GetPersistentIds(string entityClass, long[] entityIds, EntPersistOpt persistOpt) {
            return this.GetPersistentIds_(entityClass, entityIds, persistOpt);
        }
        
        public virtual int GetSearchPagesize() {
            return this.GetSearchPagesize_();
        }
        
        public virtual SiteCompat GetSiteCompatibilityWithKnowledgeMaster() {
            return this.GetSiteCompatibilityWithKnowledgeMaster_();
        }
        
        public virtual SiteCompat GetSiteCompatibilityWithKnowledgeVault(string vaultName) {
            return this.GetSiteCompatibilityWithKnowledgeVault_(vaultName);
        }
        
        public virtual string GetSystemOption(string optionName) {
            return this.GetSystemOption_(optionName);
        }
        
        public virtual string GetVaultOption(string optionName) {
            return this.GetVaultOption_(optionName);
        }
        
        public virtual Ent[] ResolvePersistentIds(string[] persistantIds) {
            return this.ResolvePersistentIds_(persistantIds);
        }
        
        public virtual void SetSystemOption(string optionName, string optionValue) {
            this.SetSystemOption_(optionName, optionValue);
        }
        
        public virtual void SetVaultOption(string optionName, string optionValue) {
            this.SetVaultOption_(optionName, optionValue);
        }
        
        public virtual void UpdateDatabaseLogins(string dbUser, string dbPassword) {
            this.UpdateDatabaseLogins_(dbUser, dbPassword);
        }
    }
}

/*
 * Exposes knowledge vault lookups: the full list, or vaults by one id, one name, a list of ids or
 * a list of names. Each lookup goes unchanged to the inner service held by ServiceBase. Nothing
 * here checks or catches, so results, nulls and exceptions come back exactly as the inner service
 * gives them.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class FilestoreVaultServiceBase : ServiceBase<IFilestoreVaultService>, IFilestoreVaultServiceWebService, IWebService, IFilestoreVaultService
    {
        /// <summary>
        /// One object fills both ServiceBase constructor parameters.
        /// </summary>
        protected FilestoreVaultServiceBase(IFilestoreVaultServiceWebServiceInternal service) : base(service, service) { }

        protected KnowledgeVault[] GetAllKnowledgeVaults_()
        {
            return Service.GetAllKnowledgeVaults();
        }

        public virtual KnowledgeVault[] GetAllKnowledgeVaults()
        {
            return this.GetAllKnowledgeVaults_();
        }

        protected KnowledgeVault GetKnowledgeVaultById_(long id)
        {
            return Service.GetKnowledgeVaultById(id);
        }

        public virtual KnowledgeVault GetKnowledgeVaultById(long id)
        {
            return this.GetKnowledgeVaultById_(id);
        }

        protected KnowledgeVault GetKnowledgeVaultByName_(string name)
        {
            return Service.GetKnowledgeVaultByName(name);
        }

        public virtual KnowledgeVault GetKnowledgeVaultByName(string name)
        {
            return this.GetKnowledgeVaultByName_(name);
        }

        /// <summary>
        /// The ids array goes on as given, so its order, duplicates, and an empty or null array are
        /// left to the inner service.
        /// </summary>
        protected KnowledgeVault[] GetKnowledgeVaultsByIds_(long[] ids)
        {
            return Service.GetKnowledgeVaultsByIds(ids);
        }

        public virtual KnowledgeVault[] GetKnowledgeVaultsByIds(long[] ids)
        {
            return this.GetKnowledgeVaultsByIds_(ids);
        }

        /// <summary>
        /// Works the same way as the ids lookup but takes names, and any name matching rules belong
        /// to the inner service.
        /// </summary>
        protected KnowledgeVault[] GetKnowledgeVaultsByNames_(string[] names)
        {
            return Service.GetKnowledgeVaultsByNames(names);
        }

        public virtual KnowledgeVault[] GetKnowledgeVaultsByNames(string[] names)
        {
            return this.GetKnowledgeVaultsByNames_(names);
        }
    }
}

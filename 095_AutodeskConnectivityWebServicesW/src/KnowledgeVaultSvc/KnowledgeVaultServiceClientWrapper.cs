/*
 * Exposes knowledge-vault administration calls, such as options, persistent ids, database logins
 * and compatibility checks, through IKnowledgeVaultServiceWebServiceInternal by forwarding them to
 * the Service object from the WebServiceClientWrapper base class. Each method opens a scope with
 * WebServiceClientOperationWrapper.Create(this) in a using block, makes one Service call with its
 * arguments unchanged and returns the result unchanged. The scope is disposed after that call,
 * whether it returns or throws. The class keeps no fields of its own.
 */
using System;
using System.ServiceModel;

namespace Autodesk.Connectivity.WebServices.WCF.KnowledgeVaultSvc
{
    internal sealed class KnowledgeVaultServiceClientWrapper :
        WebServiceClientWrapper<KnowledgeVaultServiceClient, KnowledgeVaultService>,
        IKnowledgeVaultServiceWebServiceInternal
    {
        /// <summary>
        /// The factory delegate goes straight to the base constructor, which owns the client it
        /// produces.
        /// </summary>
        public KnowledgeVaultServiceClientWrapper(Func<KnowledgeVaultServiceClient> serviceCreator) : base(serviceCreator) { }
        public KnowledgeVault AddKnowledgeVault(string vaultName)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.AddKnowledgeVault(vaultName);
            }
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.CheckRolePermissions(svcMethods);
            }
        }

        public void CreateKnowledgeVaultMaster(string dbUser, string dbPassword)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // dbUser and dbPassword are forwarded in that order with no change or check in
                // this wrapper.
                Service.CreateKnowledgeVaultMaster(dbUser, dbPassword);
            }
        }

        public bool DoesKnowledgeVaultMasterExist(string dbUser, string dbPassword)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.DoesKnowledgeVaultMasterExist(dbUser, dbPassword);
            }
        }

        public long GetExecutionTimeout()
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // The long value is returned exactly as the service gives it; this wrapper does
                // not convert it to a TimeSpan or check its range.
                return Service.GetExecutionTimeout();
            }
        }

        public string[] GetPersistentIds(string entityClass, long[] entityIds, EntPersistOpt persistOpt)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // entityClass, entityIds and persistOpt are sent together in one call, and the
                // string array result is returned without changes.
                return Service.GetPersistentIds(entityClass, entityIds, persistOpt);
            }
        }

        public int GetSearchPagesize()
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetSearchPagesize();
            }
        }

        public SiteCompat GetSiteCompatibilityWithKnowledgeMaster()
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetSiteCompatibilityWithKnowledgeMaster();
            }
        }

        public SiteCompat GetSiteCompatibilityWithKnowledgeVault(string vaultName)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetSiteCompatibilityWithKnowledgeVault(vaultName);
            }
        }

        public string GetSystemOption(string optionName)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetSystemOption(optionName);
            }
        }

        public string GetVaultOption(string optionName)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                return Service.GetVaultOption(optionName);
            }
        }

        public Ent[] ResolvePersistentIds(string[] persistantIds)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // Takes a string array, the same shape that GetPersistentIds returns, so that
                // method's output can be passed straight in.
                return Service.ResolvePersistentIds(persistantIds);
            }
        }

        public void SetSystemOption(string optionName, string optionValue)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // This is the write counterpart of GetSystemOption, and it takes the option name
                // first and then the value.
                Service.SetSystemOption(optionName, optionValue);
            }
        }

        public void SetVaultOption(string optionName, string optionValue)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // Mirrors SetSystemOption but goes to the vault-level option call, the write side
                // of GetVaultOption.
                Service.SetVaultOption(optionName, optionValue);
            }
        }

        public void UpdateDatabaseLogins(string dbUser, string dbPassword)
        {
            using (var operation = WebServiceClientOperationWrapper.Create(this))
            {
                // The credentials are forwarded unchanged inside the same disposal scope as every
                // other call in this class.
                Service.UpdateDatabaseLogins(dbUser, dbPassword);
            }
        }
    }
}

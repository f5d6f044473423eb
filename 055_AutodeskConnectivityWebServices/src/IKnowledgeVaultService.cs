/*
 * Defines calls for creating knowledge vaults and the master database, reading and writing system-
 * and vault-level options as plain strings, converting between entity ids and persistent ids, and
 * querying timeout, search page size and site compatibility.
 */
namespace Autodesk.Connectivity.WebServices
{
  public interface IKnowledgeVaultService
  {
    KnowledgeVault AddKnowledgeVault(string vaultName);
    bool[] CheckRolePermissions(string[] svcMethods);
    void CreateKnowledgeVaultMaster(string dbUser, string dbPassword);
    bool DoesKnowledgeVaultMasterExist(string dbUser, string dbPassword);
    long GetExecutionTimeout();
    string[] GetPersistentIds(string entityClass, long[] entityIds, EntPersistOpt persistOpt);
    int GetSearchPagesize();
    SiteCompat GetSiteCompatibilityWithKnowledgeMaster();
    SiteCompat GetSiteCompatibilityWithKnowledgeVault(string vaultName);
    string GetSystemOption(string optionName);
    string GetVaultOption(string optionName);
    /// <summary>
    /// Takes the strings that GetPersistentIds hands out and turns them back into entities.
    /// </summary>
    Ent[] ResolvePersistentIds(string[] persistantIds);
    void SetSystemOption(string optionName, string optionValue);
    void SetVaultOption(string optionName, string optionValue);
    void UpdateDatabaseLogins(string dbUser, string dbPassword);
  }
}

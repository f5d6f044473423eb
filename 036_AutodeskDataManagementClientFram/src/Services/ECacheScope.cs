/*
 * Scopes a cached item per user or per vault; every IVaultCacheService method takes it.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
	internal enum ECacheScope
	{
		PerUser, PerVault
	}
}

/*
 * Offers one shared cache plus new instances on request; because FileIdentityCache keeps its
 * entries in a static dictionary, all of them see the same data.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation
{
    internal class FileIdentityCacheService : IFileIdentityCacheService
    {
        public IFileIdentityCache Cache
        {
            get
            {
                return m_cache;
            }
        }

        public IFileIdentityCache CreatePrivateCache()
        {
            return new FileIdentityCache();
        }

        private IFileIdentityCache m_cache = new FileIdentityCache();
    }
}

/*
 * Hands out negative placeholder IDs, one per pair of entity class and name, counting down from
 * -1; a repeated pair gets its first ID back.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation
{
    internal class EntityIDGenerationService : IEntityIDGenerationService
    {
        public long Generate(EntityClass entityClass, string entityName)
        {
            // Example: the first new key gets -1 and the next new key gets -2; asking for the
            // first key again returns -1.
            string key = string.Format("{0}:{1}", entityClass.Id, entityName);
            long ID;

            if (!m_generatedIDs.TryGetValue(key, out ID))
            {
                ID = m_nextID;
                m_nextID--;
                m_generatedIDs[key] = ID;
            }

            return ID;
        }

        private Dictionary<string, long> m_generatedIDs = new Dictionary<string, long>();
        private long m_nextID = -1;
    }
}

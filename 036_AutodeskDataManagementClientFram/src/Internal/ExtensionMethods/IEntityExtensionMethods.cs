/*
 * Helper extensions over IEntity values: collecting iteration ids, fetching one persistable id
 * through a connection, and grouping entities by their entity class.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods
{
    /// <summary>
    /// Contains helper methods for working with instances of IEntity.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class IEntityExtensionMethods
    {
        /// <summary>
        /// Takes and enumerator of IEntity or its descendants and returns their unique identifiers.
        /// </summary>
        /// <param name="entities">The object entities to retrieve unique indentifiers for.</param>
        /// <returns>The unique identifiers.</returns>
        public static long[] GetEntityIterationIds(this IEnumerable<IEntity> entities)
        {
            // Keeps input order and duplicates, so two entries for one iteration give two equal
            // ids in the array.
            List<long> iterationIds = new List<long>();
            foreach(IEntity entity in entities)
            {
                iterationIds.Add(entity.EntityIterationId);
            }
            return iterationIds.ToArray();
        }

        public static string GetEntityPersistableId(this IEntity entity, Connection vltConn, bool getLatest)
        {
            // Wraps the single entity in an array and reads the answer back using that same entity
            // as the dictionary key.
            return vltConn.EntityOperations.GetPersistableIds(new IEntity[] { entity }, getLatest)[entity];
        }

        public static Dictionary<string, List<IEntity>> BucketEntitiesByEntityClassName(this IEnumerable<IEntity> entities)
        {
            var buckets = new Dictionary<string, List<IEntity>>();

            foreach (IEntity entity in entities)
            {
                EntityClass entityClass = entity.EntityClass;

                // Entities without an entity class share the empty-string bucket. Otherwise
                // ServerId is preferred, and Id is used when ServerId is null or empty: ServerId A
                // gives key A, while an empty ServerId with Id X gives key X.
                string ecKey = string.Empty;
                if (entityClass != null)
                    ecKey = !string.IsNullOrEmpty(entityClass.ServerId) ? entityClass.ServerId : entity.EntityClass.Id;


                if (!buckets.ContainsKey(ecKey))
                    buckets[ecKey] = new List<IEntity>();

                buckets[ecKey].Add(entity);
            }

            return buckets;
        }
    }
}

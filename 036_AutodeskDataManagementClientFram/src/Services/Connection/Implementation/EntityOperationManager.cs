/*
 * Routes entity operations on a Vault connection to providers registered per entity class in
 * EntityOperationRegistration. Single-entity calls look up a provider by the entity's class id and
 * fall back to the class's server id. Multi-entity calls first group the entities into sets by
 * class id and call each provider once with its group. Persistable ids are built and resolved
 * through the knowledge vault web service, with a one-character prefix that records whether the id
 * follows the latest version or a specific one. Copy-design relationship gathering uses the same
 * grouping pipeline, hands each provider's copy-design part its group and merges the per-class
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using static Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.CopyDesignEntityDefinition;
using static Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.CopyDesignReference;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.PersistentId;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using static Autodesk.DataManagement.Client.Framework.Vault.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
    using Currency.Connections;
    
    /// <summary>
    /// One instance serves both interfaces. Its only state is the connection, which is passed to
    /// every provider call.
    /// </summary>
    class EntityOperationManager : IEntityOperationManager, ICopyDesignEntityOperationManager
	{
		/// <summary>
		/// Passed to every provider call and used for entity-class lookup and the web service
		/// manager; only the public constructor sets it.
		/// </summary>
		Connection m_conn;

		/// <summary>
		/// Put before ids fetched with EntPersistOpt.Latest; ResolvePersistableIds reads it back
		/// from the first character to set the latest flag.
		/// </summary>
		const string m_persistableIdLatestPrefix = "m";
		/// <summary>
		/// Put before ids fetched with EntPersistOpt.History. When resolving, input ids that start
		/// with neither prefix are skipped.
		/// </summary>
		const string m_persistableIdNonLatestPrefix = "v";

		/// <summary>
		/// Private, so an instance can't be built without a connection.
		/// </summary>
		private EntityOperationManager() { }

		public EntityOperationManager(Connection conn)
		{
			m_conn = conn;
		}

		/// <summary>
		/// Returns an empty list, not null, when no provider is found for the class id or its
		/// server id.
		/// </summary>
		public IEnumerable<IEntity> GetBrowseChildren(IEntity entity, bool showHidden = false)
		{
			IEnumerable<IEntity> result = new List<IEntity>();

			var provider = getProvider(entity.EntityClass.Id, true);
			if (provider != null)
			{
				result = provider.GetBrowseChildren(m_conn, entity, showHidden);
			}

			return result;
		}

		public bool CanBrowseChildren(IEntity entity)
		{
			bool result = false;

			var provider = getProvider(entity.EntityClass.Id, true);
			if (provider != null)
			{
                result = provider.CanBrowseChildren(m_conn, entity);
			}

			return result;
		}

		/// <summary>
		/// Returns null for a null entity or class, and also when no provider matches; otherwise
		/// returns the provider's answer.
		/// </summary>
		public IEntity GetParent(IEntity entity)
		{
			if (entity == null || entity.EntityClass == null)
			{
				return null;
			}

			IEntityOperationProvider provider = getProvider(entity.EntityClass.Id, true);

			//   if no provider was found.
			if (provider == null)
			{
				return null;
			}

			return provider.GetParent(m_conn, entity);
		}

		public IDictionary<Link, IEntity> ConvertLinksToEntities(IEnumerable<Link> links)
		{
			var result = new Dictionary<Link, IEntity>();

			// Links are grouped by target class so that each provider gets one batched call with
			// all of its links.
			var groupedLinks = new Dictionary<string, List<Link>>();

			foreach (Link link in links)
			{
				if (!groupedLinks.ContainsKey(link.TargetEntityClassId))
					groupedLinks[link.TargetEntityClassId] = new List<Link>();
				groupedLinks[link.TargetEntityClassId].Add(link);
			}

			foreach (string entityClassID in groupedLinks.Keys)
			{
				// Only an exact registration for the class id is used here, with no fallback to
				// the server class id as in getProvider.
				var entityProvider = EntityOperationRegistration.GetProvider(entityClassID);

				if (entityProvider != null)
				{
					// A provider that throws loses only its own links: the result has no keys for
					// them, so callers should check each link.
					try
					{				
						foreach (var keyKalue in entityProvider.ConvertLinksToEntities(m_conn, groupedLinks[entityClassID]))
						{
							// Assigning through the indexer lets a later entry overwrite a key
							// instead of throwing on a duplicate.
							result[keyKalue.Key] = keyKalue.Value;
						}
					}
					catch
					{
						//   Ignore exception and loop through
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns null for a null entity or an unmatched provider, unlike GetBrowseChildren, which
		/// returns an empty list.
		/// </summary>
		public IEnumerable<EntityRevision> GetSelectableRevisions(IEntity entity)
		{
			if (entity == null)
			{
				return null;
			}
			var eop = getProvider(entity.EntityClass.Id, true);
			if (eop == null)
			{
				return null;
			}

			return eop.GetSelectableRevisions(m_conn, entity);
		}

		public bool CanDownloadOrCheckoutEntities(IEnumerable<IEntity> entities)
		{
			if (entities == null)
				return false;

			// Groups use server class ids. Empty input yields no groups, so the answer is false.
			var entityGroupedByClass = getEntitiesGroupedByClass(entities, true);
			if (entityGroupedByClass == null || entityGroupedByClass.Count == 0)
				return false;

			// Every group needs a provider, and that provider must agree, so a single refusal
			// fails the whole set.
			foreach (var classId in entityGroupedByClass.Keys)
			{
				var provider = getProvider(classId, true);
				if (provider == null)
					return false;

				if (!provider.CanDownloadOrCheckoutEntities(m_conn, entityGroupedByClass[classId]))
					return false;
			}

			return true;
		}

		public IDictionary<IEntity, string> GetPersistableIds(IEnumerable<IEntity> entities, bool getLatest)
		{
			var result = new Dictionary<IEntity, string>();

			var entityGroupedByClass = getEntitiesGroupedByClass(entities, true);
			if (entityGroupedByClass == null || entityGroupedByClass.Count == 0)
				return result;

			foreach (var classId in entityGroupedByClass.Keys)
			{
				var entsForclass = entityGroupedByClass[classId];
				if (entsForclass == null || entsForclass.Count == 0)
					continue;

				// The set is copied into a list to fix an order, because the web service returns
				// ids by position: persistIds[i] belongs to orderedEnts[i].
				var orderedEnts = new List<IEntity>(entsForclass);
				var orderedIteratonIds = orderedEnts.ConvertAll(x => x.EntityIterationId);

				string[] persistIds = WebServiceManager.KnowledgeVaultService.GetPersistentIds(
					classId,
					orderedIteratonIds.ToArray(),
					getLatest ? EntPersistOpt.Latest : EntPersistOpt.History
				);

				for (int i = 0; i < orderedIteratonIds.Count; i++)
				{
					// Example: with getLatest true and a returned id "ABC", the stored id is
					// "mABC"; with getLatest false it is "vABC".
					string persistId = (getLatest ? m_persistableIdLatestPrefix : m_persistableIdNonLatestPrefix) + persistIds[i];
					result.Add(orderedEnts[i], persistId);
				}
			}

			return result;
		}

		public IDictionary<string, PersistableIdEntInfo> ResolvePersistableIds(IEnumerable<string> persistableIds)
		{
			var result = new Dictionary<string, PersistableIdEntInfo>();
			var orderedPersistIdentifiers = new List<string>();
			var isLatestIndicator = new List<bool>();

			//   We have to key off each Id that we resolve, in case we get a null back from the web service
			var orderedPersistIdentifierToFullPersistId = new List<string>();

			foreach (string persistentId in persistableIds)
			{
				// Null and empty ids are skipped before persistentId[0] is read, which would throw
				// on an empty string.
				if (persistentId == null || persistentId == string.Empty)
                    continue;
                

				// Example: "mABC" gives type "m", stripped id "ABC" and latest true; "xABC"
				// matches neither prefix and is dropped.
				string persistIdentifierType = persistentId[0].ToString();

				string noPrefixPersistId;
				if ((persistIdentifierType == m_persistableIdLatestPrefix) ||
					(persistIdentifierType == m_persistableIdNonLatestPrefix))
				{
					noPrefixPersistId = persistentId.Substring(1);
					orderedPersistIdentifiers.Add(noPrefixPersistId);
					isLatestIndicator.Add(persistIdentifierType == m_persistableIdLatestPrefix);
					// Each full id is kept at the same index as its stripped id, so inputs that
					// share the same id after the prefix, such as "mX" and "vX", both resolve.
					orderedPersistIdentifierToFullPersistId.Add(persistentId);
				}
			}

			// The three lists share indexes, so ents[i] is matched back to its prefix flag and
			// full input id by position.
			var persistIds = orderedPersistIdentifiers.ToArray();
			var ents = WebServiceManager.KnowledgeVaultService.ResolvePersistentIds(persistIds);
			if (ents != null)
			{
				for (var i = 0; i < persistIds.Length; i++)
				{
					var ent = ents[i];
					// A null entry means that id did not resolve; it is left out of the result
					// rather than mapped to null.
					if (ent != null)
					{
						var entInfo = new PersistableIdEntInfo(
							ent.EntClassId,
							ent.Id,
							isLatestIndicator[i],
							true);

						string persistId = persistIds[i];
						string fullPersistableId = orderedPersistIdentifierToFullPersistId[i];

						// Keyed by the full prefixed input id, so the caller can look up exactly
						// the string it passed in.
						result[fullPersistableId] = entInfo;
					}
				}
			}

			return result;
		}

		public IDictionary<PersistableIdEntInfo, IEntity> ConvertEntInfosToIEntities(IEnumerable<PersistableIdEntInfo> entInfos)
		{
			var result = new Dictionary<PersistableIdEntInfo, IEntity>();

			//   Group the PersistableIdEntInfos into dictionaries, keyed off of Entity Class - to make calling the web service quicker
			var groupedEntInfos = new Dictionary<string, List<PersistableIdEntInfo>>();

			// Same pattern as ConvertLinksToEntities: grouped by class, exact provider lookup
			// only, and a throwing provider only leaves its own infos out.
			foreach (var entInfo in entInfos)
			{
				if (!groupedEntInfos.ContainsKey(entInfo.EntityClass))
					groupedEntInfos[entInfo.EntityClass] = new List<PersistableIdEntInfo>();
				groupedEntInfos[entInfo.EntityClass].Add(entInfo);
			}

			foreach (string entityClassId in groupedEntInfos.Keys)
			{
				var entityOperationProvider = EntityOperationRegistration.GetProvider(entityClassId);

				if (entityOperationProvider != null)
				{
					try
					{
						foreach (var entKey in entityOperationProvider.ConvertEntInfosToEntities(m_conn, groupedEntInfos[entityClassId]))
						{
							result[entKey.Key] = entKey.Value;
						}
					}
					catch
					{
						//   Ignore exception and loop through
					}
				}
			}

			return result;
		}


		#region ICopyDesignEntityOperationsManager implementation
		/// <summary>
		/// Returns this instance, since the class implements the copy-design interface itself.
		/// </summary>
		public ICopyDesignEntityOperationManager CopyDesign
		{
			get
			{
				return this;
			}
		}

		#endregion

		/// <summary>
		/// Tries the exact class id first. When useParent is set and nothing is registered, it
		/// looks the class up in the connection's configuration and tries its ServerId, so a class
		/// can use the provider of its server class. Returns null when both fail.
		/// </summary>
		private IEntityOperationProvider getProvider(string eclassId, bool useParent)
		{
			IEntityOperationProvider eop = EntityOperationRegistration.GetProvider(eclassId);
            if (eop == null)
            {
                if (useParent)
                {
                    EntityClass classProperties = m_conn.ConfigurationManager.GetEntityClass(eclassId);
                    if (classProperties != null && !string.IsNullOrEmpty(classProperties.ServerId))
                    {
                        eop = EntityOperationRegistration.GetProvider(classProperties.ServerId);
                    }
                }
            }

		    return eop;
		}

		/// <summary>
		/// Using a HashSet per key means an entity that appears twice under one class is kept once,
		/// by the set's equality. Grouping by ServerId merges classes that share a server class.
		/// </summary>
		private Dictionary<string, HashSet<IEntity>> getEntitiesGroupedByClass(IEnumerable<IEntity> entities, bool groupByServerEntityClassId)
		{
			var result = new Dictionary<string, HashSet<IEntity>>();

			foreach (var entity in entities)
			{
				string entityClassId = (groupByServerEntityClassId) ? entity.EntityClass.ServerId : entity.EntityClass.Id;
				// This Add takes a single entity and adds it to the set for its key; it is an
				// extension overload, not Dictionary.Add, which takes a whole set.
				result.Add(entityClassId, entity);
			}

			return result;
		}

		/// <summary>
		/// Read from the connection on each access rather than cached in a field.
		/// </summary>
		private WebServiceManager WebServiceManager
		{
			get
			{
				return m_conn.GetWebServiceManagerOrThrow();
			}
		}


		private IEnumerable<TResult> DoForEachProvider<TResult>(
			IEnumerable<IEntity> entities, 
			bool groupByServerEntityClassId,
			bool useParentProvider,
			Func<IEntityOperationProvider, string, IEnumerable<IEntity>, TResult> func)
		{
			// Overload without cancellation.
			return DoForEachProvider<TResult>(entities, groupByServerEntityClassId, useParentProvider, func, CancellationToken.None);
	    }

        private IEnumerable<TResult> DoForEachProvider<TResult>(
            IEnumerable<IEntity> entities, 
            bool groupByServerEntityClassId,
            bool useParentProvider,
            Func<IEntityOperationProvider, string, IEnumerable<IEntity>, TResult> func,
            CancellationToken ct)
        {
            // ToArray runs the deferred iterator at once, so every provider is called, and any
            // null-argument, missing-provider or cancellation exception is thrown, before this
            // method returns. Callers may then enumerate the result many times without calling the
            // providers again.
            return DoForEachProvider_Deferred(entities, groupByServerEntityClassId, useParentProvider, func, ct).ToArray();
        }

        private IEnumerable<TResult> DoForEachProvider_Deferred<TResult>(
            IEnumerable<IEntity> entities, 
            bool groupByServerEntityClassId,
            bool useParentProvider,
            Func<IEntityOperationProvider, string, IEnumerable<IEntity>, TResult> func,
            CancellationToken ct)
        {
            // Inside an iterator this check runs only when enumeration begins, which the eager
            // wrapper above forces.
            if (entities == null)
                throw new ArgumentNullException("entities");

            var entitiesByClass = getEntitiesGroupedByClass(entities, groupByServerEntityClassId);

            foreach (var entry in entitiesByClass)
            {
                // Cancellation is checked before each class group, so a provider that is already
                // running is not interrupted here.
                ct.ThrowIfCancellationRequested();

                var entityClassId = entry.Key;
                var entitiesForProvider = entry.Value;

                var provider = getProvider(entityClassId, useParentProvider);
                // Unlike the public single-entity methods, a missing provider here is an error
                // rather than an empty answer.
                if (provider == null)
                    throw new InvalidOperationException(String.Format("EntityOperationProvider not provided for entity class {0}", entityClassId));

                var rval = func(provider, entityClassId, entitiesForProvider);
                
                yield return rval;
            }
        }

        #region ICopyDesignEntityOperationsManager implementation
		public CopyDesignGetRelationshipsResult GetRelationships(IEnumerable<IEntity> entities, CopyDesignRelationshipGatheringOptions gatheringOptions, bool drawingDesignMode, CancellationToken ct)
		{

			// The lambda captures the options, mode and token, so the generic pipeline only needs
			// to pass the provider, class id and entities.
			Func<ICopyDesignEntityOperationProvider, string, IEnumerable<IEntity>, CopyDesignGetRelationshipsResult> func = (cdop, eci, efp) => GetRelationships_(cdop, eci, efp, gatheringOptions, drawingDesignMode, ct);

			var getRelationshipResults = DoForEachCopyDesignProvider(entities, true, true, func, ct);

			// The results are an array, so these three passes reuse the same provider results.
			// Each per-class map is flattened into one dictionary.
			var fileToDefinitionMap = getRelationshipResults.SelectMany(r => r.EntityToDefinitionInfo).ToDictionary();

			// True if any class group reported a cloaked entity.
			var cloakedFileDetected = getRelationshipResults.Any(r => r.HasCloakedEntity);

			var fileRelationToReferenceMap = getRelationshipResults.SelectMany(r => r.EntityRelationshipToReferenceInfo).ToDictionary();

			return new CopyDesignGetRelationshipsResult(fileToDefinitionMap, fileRelationToReferenceMap, cloakedFileDetected);
		}

		private CopyDesignGetRelationshipsResult GetRelationships_(ICopyDesignEntityOperationProvider copyDesignOperationProvider, string entityClassId, IEnumerable<IEntity> entitiesForProvider, CopyDesignRelationshipGatheringOptions gatheringOptions, bool drawingDesignMode, CancellationToken ct)
		{
			return copyDesignOperationProvider.GetRelationships(m_conn, entitiesForProvider, gatheringOptions, drawingDesignMode, ct);
		}

		private IEnumerable<TResult> DoForEachCopyDesignProvider<TResult>(
			IEnumerable<IEntity> entities, 
			bool groupByServerEntityClassId, 
			bool useParentProvider,
			Func<ICopyDesignEntityOperationProvider, string, IEnumerable<IEntity>, TResult> func)
		{
			return DoForEachCopyDesignProvider<TResult>(entities, groupByServerEntityClassId, useParentProvider, func, CancellationToken.None);
		}

		private IEnumerable<TResult> DoForEachCopyDesignProvider<TResult>(
            IEnumerable<IEntity> entities, 
            bool groupByServerEntityClassId, 
            bool useParentProvider,
            Func<ICopyDesignEntityOperationProvider, string, IEnumerable<IEntity>, TResult> func,
            CancellationToken ct)
        {
            // Wraps the copy-design function so the general pipeline can drive it; the grouping,
            // fallback and token arguments pass straight through.
            Func<IEntityOperationProvider, string, IEnumerable<IEntity>, TResult> doForEntityOperationProviderFunc = (eop, eci, efp) => this.DoForCopyDesignProvider(eop, eci, efp, func);
            return DoForEachProvider(entities, groupByServerEntityClassId, useParentProvider, doForEntityOperationProviderFunc, ct);
		}

	    private TResult DoForCopyDesignProvider<TResult>(IEntityOperationProvider entityOperationProvider, string entityClassId, IEnumerable<IEntity> entitiesForProvider, Func<ICopyDesignEntityOperationProvider, string, IEnumerable<IEntity>, TResult> func)
	    {
            var copyDesignOperationProvider = entityOperationProvider.CopyDesign;

            // A provider with no copy-design part fails the whole call rather than having its
            // entities skipped.
            if (copyDesignOperationProvider == null)
                throw new InvalidOperationException(String.Format("EntityOperationProvider for type {0} does not implement CopyDesign", entityClassId));
	        
            return func(copyDesignOperationProvider, entityClassId, entitiesForProvider);
	    }

        #endregion
    }
}

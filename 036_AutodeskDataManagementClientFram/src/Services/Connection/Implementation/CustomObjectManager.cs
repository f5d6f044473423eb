/*
 * Fetches custom objects and manages custom object definitions through the custom entity web
 * service for one connection. Definitions are loaded once into a concurrent dictionary keyed by
 * id, along with their icons, which are requested in batches sized by the server's MTOM mime part
 * limit. Add, update and delete first call the service and then patch that dictionary. Lookups of
 * custom objects by id are not cached and are split into batches of at most CUSTENT_QUERY_LIMIT
 * ids. ConfigurationManager reads the definitions when it builds entity classes.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
	using Connection = Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection;

	internal class CustomObjectManager : ICustomObjectManager
	{
		private CustomObjectManager()
		{
		}

		public CustomObjectManager(Connection conn)
		{
			m_conn = conn;
		}

		/// <summary>
		/// Duplicate ids are dropped, ids the service does not return are simply absent, and empty
		/// input makes no calls. Example: 2500 distinct ids are sent as 1000, 1000 and 500.
		/// </summary>
		public IDictionary<long, CustomObject> GetCustomObjectsByIds(IEnumerable<long> coIds)
		{
			var retVal = new Dictionary<long, CustomObject>();
			var ids = new List<long>(coIds.Distinct());

			while (ids.Count > 0)
			{
				var count = Math.Min(CUSTENT_QUERY_LIMIT, ids.Count);
				var querySet = ids.GetRange(0, count);
				ids.RemoveRange(0, count);

				var customEntities = WebServiceManager.CustomEntityService.GetCustomEntitiesByIds(querySet.ToArray());
				if (customEntities != null)
				{
					foreach (var customEntity in customEntities)
					{
						// Keyed by the id the service returns, so a repeated entity overwrites the
						// earlier one.
						retVal[customEntity.Id] = new CustomObject(m_conn, customEntity);
					}
				}
			}

			return retVal;
		}

		public CustomObjectDefinition GetCustomObjectDefinitionById(long defId)
		{
			var cache = getCustomObjectDefinitionCache();
			CustomObjectDefinition retVal = null;
			// Leaves the result null when the id is unknown; the first call loads the whole cache.
			cache.TryGetValue(defId, out retVal);
			return retVal;
		}

		public IEnumerable<CustomObjectDefinition> GetCustomObjectDefinitions()
		{
			// The list is new, but its items are the cached definition instances.
			return new List<CustomObjectDefinition>(getCustomObjectDefinitionCache().Values);
		}

		private int getMaxMimeParts()
		{
			if (m_maxMimeParts < 0)
			{
				// Fetched once; the initial -1 marks it as not yet loaded.
				m_maxMimeParts = WebServiceManager.Internal.GetMtomMaxMimeParts() - 1; //We always need an additional mime part for the envelope.
			}
			return m_maxMimeParts;
		}

		private ConcurrentDictionary<long, CustomObjectDefinition> getCustomObjectDefinitionCache()
		{
			// Built on first access; later calls return the same dictionary.
			if (m_customObjectDefs == null)
			{
				var cache = new ConcurrentDictionary<long, CustomObjectDefinition>();
				var defs = WebServiceManager.CustomEntityService.GetAllCustomEntityDefinitions();
				// If the service returns null, the empty dictionary is stored and not reloaded.
				if (defs != null)
				{
					foreach (var d in defs)
					{
						var co = new CustomObjectDefinition(d.Id, d.Name, d.DispName, d.DispNamePlural);
						cache[co.Id] = co;
					}

					//We need to batch up our calls to the service so that the number of mime parts doesn't get exceeded
					//due to large number of icons, which are returned as CData mime parts.
					var count = cache.Count;
					var maxMimeParts = getMaxMimeParts();
					// Example: 250 definitions with 99 usable parts give 3 loops of 99, 99 and 52;
					// when the count divides evenly, the extra loop is stopped by the empty id
					// list.
					var maxLoops = (count / maxMimeParts) + 1;
					var defIds = new List<long>(cache.Keys);
					for (var i = 0; i < maxLoops && defIds.Count > 0; i++)
					{
						var querySet = Math.Min(defIds.Count, maxMimeParts);
						var subset = defIds.GetRange(0, querySet);
						defIds.RemoveRange(0, querySet);

						var iconService = WebServiceManager.CustomEntityService;
						var icons = iconService.GetCustomEntityDefinitionIcons(subset.ToArray());
						// Icons are matched to ids by position within the batch, so the returned
						// array must follow the order of the subset.
						for (var j = 0; j < subset.Count; j++)
						{
							if (icons != null && icons[j] != null && icons[j].Bytes != null)
							{
								using (var mem = new System.IO.MemoryStream(icons[j].Bytes))
								{
									try
									{
										// Bytes that are not a valid icon throw here and fall back
										// to the default icon.
										var icon = new Icon(mem);
										cache[subset[j]].Icon = icon;
									}
									catch
									{
										cache[subset[j]].Icon = Resource.DefaultCustomEntityIcon;
									}
								}
							}
							else
							{
								cache[subset[j]].Icon = Resource.DefaultCustomEntityIcon; //The bytes were null from the service, so use default.
							}
						}
					}
				}
				m_customObjectDefs = cache;
			}
			return m_customObjectDefs;
		}

		/// <summary>
		/// The server creates the definition from the icon bytes; the cache gets a clone, so the
		/// returned object and the cached entry are separate, and TryAdd keeps any entry already
		/// stored under that id.
		/// </summary>
		public CustomObjectDefinition AddCustomObjectDefinition(string name, string dispName, string dispNamePlural, Icon image, ACE[] proxyAcl)
		{
			var iconStream = new System.IO.MemoryStream();
			image.Save(iconStream);

			var bytes = new ByteArray();
			bytes.Bytes = iconStream.ToArray();

			var def = WebServiceManager.CustomEntityService.AddCustomEntityDefinition(name, dispName, dispNamePlural, bytes, proxyAcl);

			var retVal = new CustomObjectDefinition(def.Id, def.Name, def.DispName, def.DispNamePlural);
			retVal.Icon = (Icon)image.Clone();
			getCustomObjectDefinitionCache().TryAdd(retVal.Id, (CustomObjectDefinition)retVal.Clone());

			return retVal;
		}

		public void DeleteCustomObjectDefinition(long defId)
		{
			var service = WebServiceManager.CustomEntityService;
			// The cache entry is removed only if the service call returns without throwing; an id
			// that is not cached is ignored.
			service.DeleteCustomEntityDefinition(defId);
			CustomObjectDefinition cod = null;
			getCustomObjectDefinitionCache().TryRemove(defId, out cod);
		}

		/// <summary>
		/// Returns null without calling the service when there is no icon, since the icon bytes are
		/// part of the update. The name is not sent, and the returned one comes from the server.
		/// </summary>
		public CustomObjectDefinition UpdateCustomObjectDefinition(CustomObjectDefinition def, ACE[] proxyAcl)
		{
			if (def.Icon == null)
			{
				return null;
			}

			var iconStream = new System.IO.MemoryStream();
			def.Icon.Save(iconStream);

			var bytes = new ByteArray();
			bytes.Bytes = iconStream.ToArray();
			iconStream.Dispose();

			var updated = WebServiceManager.CustomEntityService.UpdateCustomEntityDefinition(def.Id, def.DisplayName, def.PluralDisplayName, bytes, proxyAcl);

			var retVal = new CustomObjectDefinition(updated.Id, updated.Name, updated.DispName, updated.DispNamePlural);
			// Shares the caller's Icon instance, whereas the add path clones it.
			retVal.Icon = def.Icon;
			
			CustomObjectDefinition cod = null;
			// Removing and then adding replaces the entry; lookups made between the two steps miss
			// it.
			getCustomObjectDefinitionCache().TryRemove(retVal.Id, out cod);
			getCustomObjectDefinitionCache().TryAdd(retVal.Id, (CustomObjectDefinition)retVal.Clone());

			return retVal;
		}

		private WebServiceManager WebServiceManager
		{
			get
			{
				return m_conn.GetWebServiceManagerOrThrow();
			}
		}

		/// <summary>
		/// Maximum ids per GetCustomEntitiesByIds call.
		/// </summary>
		private const int CUSTENT_QUERY_LIMIT = 1000;
		private Connection m_conn;
		private ConcurrentDictionary<long, CustomObjectDefinition> m_customObjectDefs;
		private int m_maxMimeParts = -1;
	}
}

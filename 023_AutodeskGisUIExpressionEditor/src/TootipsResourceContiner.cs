/*
 * Caches tooltip panel definitions by name in a hashtable, and fills misses lazily from a custom
 * resource provider when one was given to the constructor. The indexer stores each result from the
 * provider, using a bare object as a placeholder when the provider has nothing, so each name is
 * asked of the provider at most once. Count, CopyTo and enumeration read the table's values, so
 * they include these placeholders.
 */
using System;
using System.Collections;

namespace Autodesk.Gis.UI.ExpressionEditor
{
	public class TootipsResourceContiner : ICollection
	{
		#region Member Variables

		private Hashtable tootipDefinitions = new Hashtable();
		private CustomResourceProvider customResourceProvider;

		#endregion
		
		#region Constructors
		public TootipsResourceContiner() 
		{ }
    
		public TootipsResourceContiner(string assemblyName, string resourceName)
		{
			customResourceProvider = new CustomResourceProvider(assemblyName, resourceName);
		}
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Placeholder entries for names the provider could not supply count here too.
		/// </summary>
		public int Count
		{
			get { return tootipDefinitions.Count; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot 
		{
			get { return null; }
		}

		public void CopyTo(Array array, int index)
		{
			this.tootipDefinitions.Values.CopyTo(array, index);
		}

		public IEnumerator GetEnumerator()
		{
			return this.tootipDefinitions.Values.GetEnumerator();
		}

		public ProgressivePanelDefinition this[string name]
		{
			get
			{
				object obj = this.tootipDefinitions[name];

				if (obj == null && this.customResourceProvider != null)
				{
					// Only reached when a provider exists; otherwise the miss reads as null.
					ProgressivePanelDefinition pd = this.customResourceProvider[name];

					// Storing a placeholder for a miss makes later lookups of that name take the
					// else branch, where the as-cast turns it into null without asking the
					// provider again.
					if (pd != null)
						this.tootipDefinitions.Add(name, pd);
					else
						this.tootipDefinitions.Add(name, new object());

					return pd;
				}
				else
				{
					return obj as ProgressivePanelDefinition;
				}
			}
		}

		public void Add(ProgressivePanelDefinition value)
		{
			// Assignment through the indexer replaces any entry with the same key, including a
			// cached placeholder, instead of throwing as Hashtable.Add would.
			this.tootipDefinitions[value.Key] = value;
		}

		public void Clear()
		{
			this.tootipDefinitions.Clear();
		}

		public bool Contains(string key)
		{
			return this.tootipDefinitions.ContainsKey(key);
		}

		public void Remove(string key)
		{
			this.tootipDefinitions.Remove(key);
		}
		#endregion
	}
}

using System;
using System.Collections;

namespace Autodesk.MisaLor.Studio.Load
{
	/// <summary>
	/// A strongly typed collection for GeoReferenceOverride objects.
	/// </summary>
	[Serializable]
	public class GeoReferenceOverrideCollection : CollectionBase
	{
		/// <summary>
		/// Constructs an empty collection, intended for serialization.
		/// </summary>
		internal GeoReferenceOverrideCollection()
		{
		}

		/// <summary>
		/// The indexer overrides with ints.
		/// </summary>
		public GeoReferenceOverride this[int index]
		{
			get
			{
				return (GeoReferenceOverride)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Returns the GeoReferenceOverride object for a particular source file, or null if there is none.
		/// </summary>
		public GeoReferenceOverride this[string sourceFile]
		{
			get
			{
				// Linear scan; the first override whose SourceFile matches exactly
				// (case-sensitive) is returned, and null when none match.
				GeoReferenceOverride ret = null;
				foreach (GeoReferenceOverride o in List)
				{
					if (o.SourceFile == sourceFile) 
					{
						ret = o;
						break;
					}
				}
				return ret;
			}
		}

		/// <summary>
		/// Add an override to the collection.
		/// </summary>
		/// <param name="overrides">The override to add.</param>
		/// <returns>The index of the added override.</returns>
		public int Add(GeoReferenceOverride overrides)
		{
			// Keeps source files unique, so the string indexer never has to choose between two
			// overrides; a duplicate throws.
			if (this.Contains(overrides.SourceFile))
				throw new InvalidOperationException();

			return this.List.Add(overrides);
		}

		/// <summary>
		/// Indicates whether the collection contains an override for a particular source file.
		/// </summary>
		/// <param name="sourceFile">The source file to find.</param>
		/// <returns>True if the collection contains an override for the specified source file; otherwise, false.</returns>
		public bool Contains(string sourceFile)
		{
			return (this[sourceFile] != null);
		}

		/// <summary>
		/// Return the zero-based index of the override for a source file in the collection.
		/// </summary>
		/// <param name="sourceFile">The source file to find.</param>
		/// <returns>The zero-based index of the override for the specified source file; -1 if not found.</returns>
		public int IndexOf(string sourceFile)
		{
			// When no override exists this asks for the index of null, which yields -1.
			return this.List.IndexOf(this[sourceFile]);
		}

		/// <summary>
		/// Remove the override for a source file from the collection.
		/// </summary>
		/// <param name="sourceFile">The source file whose override is removed.</param>
		public void Remove(string sourceFile)
		{
			// Removing an absent source file passes null, which leaves the list unchanged.
			this.List.Remove(this[sourceFile]);
		}

		/// <summary>
		/// Gets called when the collection is modified.
		/// </summary>
		/// <param name="obj">An object to be verified.</param>
		protected override void OnValidate(object obj)
		{
			base.OnValidate(obj);
			// Runs on insert and set, so only GeoReferenceOverride instances reach the list and
			// the casts in the indexers hold.
			if (!(obj is GeoReferenceOverride))
			{
				throw new InvalidCastException();
			}
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// List of generic Feature Objects.
	/// </summary>
	public class FeatureList : Rows, IList<Feature>
	{
		#region constructors

		// when this FeatureList is sorted we can decide here if features are sorted by FeatureClasses or not
		private bool _sortByFIDs = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="FeatureList"/> class.
		/// </summary>
		public FeatureList()
			: base()
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="FeatureList"/> class.
		/// </summary>
		/// <param name="feature">The feature.</param>
		public FeatureList(Feature feature)
			: base(feature)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="FeatureList"/> class.
		/// </summary>
		/// <param name="features">The features.</param>
		public FeatureList(IEnumerable<Feature> features)
		{
			if (features == null)
			{
				throw new ArgumentNullException("features");
			}
			// An ICollection is added in one step; any other sequence is added one item at a time.
			if (features is ICollection)
			{
				this.rows.AddRange((ICollection)features);
			}
			else
			{
				foreach (Feature row in features)
				{
					this.rows.Add((object)row);
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FeatureList"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="FIDs">The FIDs.</param>
		/// <param name="withGeometry">if set to <c>true</c> [with geometry].</param>
		public FeatureList(TBConnection connection, IEnumerable<long> FIDs, bool withGeometry)
		{
			FeatureClasses featureClasses = connection.FeatureClasses;
			if (FIDs is ICollection) {
				// optimization: prevent unnecessary array resizing
				int count = ((ICollection)FIDs).Count;
				// Grows the capacity to the FID count or to double the current capacity, whichever
				// is larger, e.g. capacity 0 with 3 FIDs gives 4, and capacity 10 with 12 FIDs
				// gives 20.
				if (count > this.rows.Capacity) {
					int limit = this.rows.Capacity == 0 ? 4 : (this.rows.Capacity << 1);
					this.rows.Capacity = Math.Max(count, limit);
				}
			}
			// Features come back grouped per feature class, so the order of the result follows the
			// grouping, not the order of the FIDs passed in.
			IDictionary<FeatureClass, ICollection<long>> dictionary = featureClasses.GetFeatureClassesWithFIDs(FIDs);
			foreach (KeyValuePair<FeatureClass, ICollection<long>> pair in dictionary)
			{
				FeatureList fl = pair.Key.GetFeatures(withGeometry, pair.Value);
				AddRange(fl);
			}
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureList"/> class.
        /// </summary>
        /// <param name="rows">The rows.</param>
        public FeatureList(Rows rows)
		: this()
		{
			// Needs rows to be non-null, since Count is read before any check.
			this.rows.Capacity = rows.Count;
			foreach (Row row in rows) {
				this.rows.Add(new Feature(row));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FeatureList"/> class.
		/// </summary>
		/// <param name="features">The features.</param>
		public FeatureList(FeatureList features)
			: this()
		{
			if (features == null) {
				throw new ArgumentNullException("features");
			}
			// The references are shared, not cloned, so both lists hold the same Feature objects.
			rows.AddRange(features.rows);
		}
		#endregion


		#region IList<IFeature> methods
		// indexOf
		public int IndexOf(Feature item)
		{
			if (item == null)
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i] == null)
						return i;
				}
			}
			else
			{
				for (int i = 0; i < this.Count; i += 1)
				{
					Feature value = this[i];
					// Matching uses Feature.Equals, not FeatureIdEqualityComparer, so it may not
					// match by FID.
					if (item.Equals(value))
						return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserts the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The item.</param>
		/// <exception cref="System.ArgumentNullException">item</exception>
		public void Insert(int index, Feature item)
		{
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
			rows.Insert(index, item);            
		}

		/// <summary>
		/// Adds the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <exception cref="System.ArgumentNullException">item</exception>
		void ICollection<Feature>.Add(Feature item)
		{
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
			rows.Add(item);
		}

		/// <summary>
		/// Determines whether the list contains the specified feature.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>
		/// 	<c>true</c> if the list contains the item; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(Feature item)
		{
			return IndexOf(item) >= 0;
		}


		/// <summary>
		/// Copies to.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <param name="arrayIndex">Index of the array.</param>
		public void CopyTo(Feature[] array, int arrayIndex)
		{
			// Needs enough room from arrayIndex onward; an array that is too short throws part way
			// through, leaving the items copied so far in place.
			foreach (Feature item in this) {
				array[arrayIndex++] = item;
			}
		}

		/// <summary>
		/// Removes the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		public bool Remove(Feature item)
		{
			int index = IndexOf(item);
			if (index < 0) return false;
			RemoveAt(index);
			return true;
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// An enumerator that can be used to iterate through the collection.
		/// </returns>
		public new IEnumerator<Feature> GetEnumerator()
		{
			return new Enumerator(this);
		}

		/// <summary>
		/// Gets or sets the <see cref="Feature"/> at the specified index.
		/// </summary>
		/// <value>The <see cref="Feature"/>.</value>
		/// <returns>Feature object</returns>
		public new Feature this[int index]
		{
			get
			{
				// Returns null both for an empty slot and for a row that is not a Feature.
				return base[index] as Feature;
			}
			set
			{
				base[index] = value;
			}
		}
		#endregion

		#region IList methods

		/// <summary>
		/// Determines whether [contains] [the specified fid].
		/// </summary>
		/// <param name="fid">The fid.</param>
		/// <returns>
		/// 	<c>true</c> if [contains] [the specified fid]; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(long fid)
		{
			return ContainsKey(fid);
		}
		#endregion

		#region IComparer Methods

		/// <summary>
		/// Compares the specified x.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentException">parameter is not null and not of the Feature type</exception>
		public override int Compare(object x, object y)
		{
			if (x == null && y == null)
			{
				return 0;
			}

			var a = x as Feature;
			var b = y as Feature;

			if (x != null && a == null)
			{
				throw new ArgumentException("parameter is not null and not of the Feature type", "x");
			}
			if (y != null && b == null)
			{
				throw new ArgumentException("parameter is not null and not of the Feature type", "y");
			}
			if (x == null)
			{
				return -1;
			}
			if (y == null)
            {
                return 1;
            }

			// The values are compared directly, so any gap between them keeps a consistent order.
			return _sortByFIDs
					? a.FID.CompareTo(b.FID)
					: a.FeatureClass.ID.CompareTo(b.FeatureClass.ID);
		}
		#endregion

		/// <summary>
		/// Adds the specified feature.
		/// </summary>
		/// <param name="feature">The feature.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">feature</exception>
		private int Add(Feature feature)
		{
			if (feature == null) {
				throw new ArgumentNullException("feature");
			}
			return rows.Add(feature);
		}

		/// <summary>
		/// Adds the range.
		/// </summary>
		/// <param name="features">The features.</param>
		/// <exception cref="System.ArgumentNullException">features</exception>
		public void AddRange(FeatureList features)
		{
			if (features == null) {
				throw new ArgumentNullException("features");
			}
			this.rows.AddRange((ICollection)features);
		}

		public void RemoveRange(int index, int count)
		{
			this.rows.RemoveRange(index, count);
		}


		/// <summary>
		/// Sorts the specified sort by FI ds.
		/// </summary>
		/// <param name="sortByFIDs">if set to <c>true</c> [sort by F ids].</param>
		public void Sort(bool sortByFIDs)
		{
			this._sortByFIDs = sortByFIDs;
			// The list itself is the comparer, so the flag must be set before sorting begins.
			this.rows.Sort(this);
		}

		/// <summary>
		/// Removes the attribute features.
		/// </summary>
		public void RemoveAttributeFeatures()
		{
			// Walks backward so removing an item does not move the items still to be checked.
			for (int i = Count - 1; i > -1; i--) {
				Feature f = this[i];
				// Null entries are dropped along with attribute-table features.
				if ((f == null) || f.FeatureClass.IsAttributeTable) {
					this.RemoveAt(i);
				}
			}
	    }

		/// <summary>
		/// Deletes the features.
		/// </summary>
		private void DeleteFeatures()
		{
			foreach (Feature f in this) {
				if (f.FeatureClass != null) {
					f.FeatureClass.DeleteFeature(f.FID);
				}
			}
		}

		#region Properties
		public long[] FIDs
		{
            get
            {
                if (this.rows == null)
                {
                    return null;
                }

                int count = this.rows.Count;
                System.Collections.ArrayList al = new System.Collections.ArrayList(count);

                for (int i = 0; i < count; i++)
                {
                    Feature f = this[i];

                    // Null entries are skipped, so the array can be shorter than Count and its
                    // indexes need not match the list's indexes.
                    if (null == f)
                        continue;

                    al.Add(f.FID);
                }

                return (long[])al.ToArray(typeof(long));
            }
		}

		public long[] TIDs
		{
            get
            {
                if (null == this.rows)
                {
                    return null;
                }

                int count = this.rows.Count;
                System.Collections.ArrayList al = new System.Collections.ArrayList(count);

                for (int i = 0; i < count; i++)
                {
                    Feature f = this[i];

                    if (null == f)
                        continue;

                    // Reads f.FeatureClass with no null check, so a feature with no class throws
                    // here, unlike in DeleteFeatures.
                    al.Add(f.FeatureClass.ID);
                }

                return (long[])al.ToArray(typeof(long));
            }
		}
		#endregion

		#region Nested type: Enumerator

		private class Enumerator : IEnumerator<Feature>
		{
			readonly IEnumerator inner;
			public Enumerator(FeatureList list)
			{
				inner = list.rows.GetEnumerator();
			}

			#region IEnumerator<Feature> Members

			public Feature Current
			{
				// A row that is not a Feature throws InvalidCastException here, unlike the
				// indexer, which returns null for it.
				get { return (Feature) inner.Current; }
			}

			#endregion

			#region IDisposable Members

			/// <summary>
			/// Nothing to release, because the wrapped enumerator is non-generic and not
			/// disposable.
			/// </summary>
			public void Dispose() {}

			#endregion

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get { return inner.Current; }
			}

			public bool MoveNext()
			{
				return inner.MoveNext();
			}

			public void Reset()
			{
				inner.Reset();
			}
			#endregion
		}

		#endregion
	}
}

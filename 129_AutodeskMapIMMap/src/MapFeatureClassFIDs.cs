using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// An encapsulation of <see cref="FeatureClass"/>es and associated FIDs. This class allows to unambiguously refer to
	/// one or more Features that are contained in a TOPOBASE document. This class provides indexing that allows for querying
	/// the set of FIDs associated with a given FeatureClass.
	/// </summary>
	public class MapFeatureClassFIDs : IEnumerable<KeyValuePair<FeatureClass, ICollection<long>>>, ICloneable
	{
		#region construction
		/// <summary>
		/// Default constructor creates an empty FeatureClassFIDs map.
		/// </summary>
		public MapFeatureClassFIDs()
		{
			// FIDs of each feature class are kept in a BTreeSet ordered by Int64Comparer. Feature
			// classes are matched by their default equality.
			map = new MultiHashMap<FeatureClass, long, BTreeSet<long>>(
				EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, new ContainerManipulators.BTreeSetManipulator<long>(Comparers.Int64Comparer.Instance));
		}

		private MapFeatureClassFIDs(MapFeatureClassFIDs toClone)
		{
			// Reached only through Clone. How deep the copy goes is up to MultiHashMap.Clone.
			map = toClone.map.Clone();
		}
		#endregion

		#region public properties
		/// <summary>
		/// Gets a value indicating whether this instance maps to any <see cref="Feature"/>s or not.
		/// </summary>
		public bool IsEmpty
		{
			get { return 0 == map.Count; }
		}

		/// <summary>
		/// Gets the number of distinct feature classes contained in this instance.
		/// </summary>
		public int NumberOfFeatureClasses
		{
			get { return map.KeysCount; }
		}

		/// <summary>
		/// Gets the overall number of features.
		/// </summary>
		public int NumberOfFeatures
		{
			// Counts FIDs across all classes. For example, classes holding 3 and 2 fids give 5.
			get { return map.ValuesCount; }
		}
		#endregion

		#region public methods

		#region insertion
		/// <summary>
		/// Adds an fc-fid pair.
		/// </summary>
		public void Add(FeatureClass fc, long fid)
		{
			map.PutValue(fc, fid);
		}

		/// <summary>
		/// Adds an fc-fid pair.
		/// </summary>
		public void Add(FcFidPair item)
		{
			map.PutValue(item.FeatureClass, item.Fid);
		}

		/// <summary>
		/// Adds an fc-fids pair.
		/// </summary>
		public void Add(FeatureClass fc, ICollection<long> fids)
		{
			if (null == fids)
			{
				throw new ArgumentNullException("fids");
			}

			// An empty collection is skipped, so it never puts a class into the map without fids.
			if (0 != fids.Count)
			{
				map.PutValues(fc, fids);
			}
		}

		/// <summary>
		/// Adds a sequence of fc-fid pairs.
		/// </summary>
		public void Add(IEnumerable<FcFidPair> items)
		{
			if (null == items)
			{
				throw new ArgumentNullException("items");
			}

            foreach (FcFidPair item in items)
			{
				map.PutValue(item.FeatureClass, item.Fid);
			}
		}

		/// <summary>
		/// Adds a sequence of fc-fids pairs.
		/// </summary>
		public void Add(IEnumerable<KeyValuePair<FeatureClass, ICollection<long>>> fcsAndFids)
		{
			if (null == fcsAndFids)
			{
				throw new ArgumentNullException("fcsAndFids");
			}

            foreach (KeyValuePair<FeatureClass, ICollection<long>> pair in fcsAndFids)
			{
                FeatureClass fc = pair.Key;
                ICollection<long> fids = pair.Value;

				// A null fid collection throws after the earlier pairs were already added. Nothing
				// is rolled back.
				if (null == fids)
				{
					throw new ArgumentException();
				}

				if (0 != fids.Count)
				{
					map.PutValues(fc, fids);
				}
			}
		}

		/// <summary>
		/// Adds the feature.
		/// </summary>
		public void Add(Feature feature)
		{
			if (null == feature)
			{
				throw new ArgumentNullException("feature");
			}

			map.PutValue(feature.FeatureClass, feature.FID);
		}

		/// <summary>
		/// Adds the features.
		/// </summary>
		public void Add(IEnumerable<Feature> features)
		{
			if (null == features)
			{
				throw new ArgumentNullException("features");
			}

            foreach (Feature feature in features)
			{
				// A null element throws after the preceding features were already added, and they
				// stay in the map.
				if (null == feature)
				{
					throw new ArgumentException();
				}

				map.PutValue(feature.FeatureClass, feature.FID);
			}
		}
		#endregion // insertion

		/// <summary>
		/// Queries the FIDs (if any) for a given FeatureClass.
		/// </summary>
		/// <param name="fc">the feature class to query FIDs for</param>
		public ICollection<long> this[FeatureClass fc]
		{
			get
			{
                ICollection<long> ret;

				if (map.TryGetValue(fc, out ret))
				{
					return ret;
				}

				// An unknown class yields an empty array, never null. The array is fixed-size, so
				// adding to it throws.
				return new long[0];
			}
		}

		#region IEnumerable<KeyValuePair<FeatureClass, ICollection<long>>> Members

		/// <summary>
		/// The enumerator.
		/// </summary>
		public IEnumerator<KeyValuePair<FeatureClass, ICollection<long>>> GetEnumerator()
		{
			return map.GetEnumerator();
		}

		#endregion // IEnumerable<KeyValuePair<FeatureClass, ICollection<long>>> Members

		#region IEnumerable Members
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion // IEnumerable Members

		#endregion // public methods

		/// <summary>
		/// The typed Clone. The explicit ICloneable version returns the same copy as object.
		/// </summary>
		public MapFeatureClassFIDs Clone()
		{
			return new MapFeatureClassFIDs(this);
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		#region fields
		private MultiHashMap<FeatureClass, long, BTreeSet<long>> map;
		#endregion // fields
	} // MapFeatureClassFIDs
}

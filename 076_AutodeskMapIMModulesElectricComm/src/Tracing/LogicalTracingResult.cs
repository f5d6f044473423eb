using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing
{
	/// <summary>
	/// Tracing Result implementatoin that distinguishes between tracing result features and stop features and that loads
	/// all features that are referenced in the tracing result.
	/// </summary>
	public class LogicalTracingResult
	{
		/// <summary>
		/// Every added item goes here, stop features included, so stop features appear in both
		/// lists.
		/// </summary>
		private readonly LogicalTracingSubResult resultFeatures = new LogicalTracingSubResult();
		private readonly LogicalTracingSubResult stopFeatures = new LogicalTracingSubResult();

		public LogicalTracingResult()
		{
		}

		/// <summary>
		/// Clears all features from this instance.
		/// </summary>
		public void Clear()
		{
			this.resultFeatures.Clear();
			this.stopFeatures.Clear();
		}

		/// <summary>
		/// Number of all features in this tracing result (inlcuding stop features such as substations).
		/// </summary>
		public int Count
		{
			// Counts every added item, stop features included; stop features are also counted once
			// more in StopFeatures.
			get { return this.resultFeatures.Count; }
		}

		/// <summary>
		/// Features defining the tracing result path.
		/// </summary>
		public LogicalTracingSubResult ResultFeatures
		{
			get { return this.resultFeatures; }
		}

		/// <summary>
		/// Stop features causing tracing to cease.
		/// </summary>
		public LogicalTracingSubResult StopFeatures
		{
			get { return this.stopFeatures; }
		}

		/// <summary>
		/// Adds a feature to this tracing result, including the stop features etc.
		/// </summary>
		/// <param name="item"></param>
		public void Add(LogicalTracingResultFeature item)
		{
			this.resultFeatures.Add(item);
			// Stop features are kept in both sub-results, so the same instance is reachable from
			// each.
			if (item.IsStopFeature)
				this.stopFeatures.Add(item);
		}

		/// <summary>
		/// Reads all features missing from this tracing result from the database.
		/// </summary>
		/// <param name="connection">Database connection to load features from.</param>
		/// <param name="statusDisplay">The status display</param>
		/// <returns>Fids of all features that could not be found in the database (those will be those that are
		/// missing from the result).</returns>
		[NotNull]
		internal ICollection<long> ReadFeatures(
			[NotNull] TBConnection connection,
			[NotNull] IStatusDisplay statusDisplay)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");
			if (statusDisplay == null)
				throw new ArgumentNullException("statusDisplay");

			// Progress runs up to the total item count; each feature class group advances it by
			// its size after loading.
			statusDisplay.Maximum = this.Count;
			// Groups items by feature class so each class is queried once instead of once per
			// feature.
			var tracingFeaturesMap =
				new MultiHashMap<long, LogicalTracingResultFeature, List<LogicalTracingResultFeature>>(
					this.resultFeatures.Count,
					EqualityComparers.Int64EqualityComparer.Instance,
					ContainerManipulators.CollectingListManipulator<LogicalTracingResultFeature>.Instance);

			foreach (var item in this.resultFeatures.TracingFeatures)
			{
				tracingFeaturesMap.PutValue(item.FeatureClassId, item);
			}

			var featuresNotFound = new List<long>();

			foreach (var tracingFeaturesPair in tracingFeaturesMap)
			{
				// On cancel an empty array is returned, so the caller cannot tell a cancelled read
				// from one where nothing was missing.
				if (statusDisplay.IsCancelRequested())
					return new long[0]; // Indicate that everything is not missing in case the user canceled.

				var fc = connection.FeatureClasses.Get(tracingFeaturesPair.Key);
				// Fids that appear more than once in the result are queried once but reported per
				// class group, so a missing fid is listed once per class.
				featuresNotFound.AddRange(ReadFeaturesForFeatureClass(fc, tracingFeaturesPair.Value));

				statusDisplay.Value += tracingFeaturesPair.Value.Count;
			}

			return featuresNotFound;
		}

		/// <summary>
		/// Delegate informing the caller about features being read in the database.
		/// </summary>
		/// <param name="count">The number of features read so far (not necessarily for one feature class).</param>
		/// <returns><c>true</c> to keep reading, false is the user cancled. </returns>
		internal delegate bool ReadFeatureProgressDelegate(int count);

		/// <summary>
		/// Loads one feature class's features in a single query and attaches each loaded Feature to
		/// every item that shares its fid.
		/// </summary>
		[NotNull]
		private static ICollection<long> ReadFeaturesForFeatureClass(
			[NotNull] FeatureClass fc,
			[NotNull] ICollection<LogicalTracingResultFeature> tracingFeatures)
		{
			// Several items can share a fid, for example the same feature reached along two
			// branches, so fids map to lists of items.
			var tracingFeaturesForFidMap =
				new MultiHashMap<long, LogicalTracingResultFeature, List<LogicalTracingResultFeature>>(
					tracingFeatures.Count,
					EqualityComparers.Int64EqualityComparer.Instance,
					ContainerManipulators.CollectingListManipulator<LogicalTracingResultFeature>.Instance);

			foreach (var item in tracingFeatures)
			{
				tracingFeaturesForFidMap.PutValue(item.Fid, item);
			}

			FeatureList featureList = fc.GetFeatures(
				false,
				tracingFeaturesForFidMap.Keys);
			if (featureList == null)
				throw new KeyNotFoundException("Unable to get feature list given specific criteria");
			ICollection<LogicalTracingResultFeature> matchingFeatures;
			foreach (Feature feature in featureList)
			{
				if (tracingFeaturesForFidMap.TryGetValue(feature.FID, out matchingFeatures))
				{
					foreach (var item in matchingFeatures)
					{
						item.Feature = feature;
					}
					// Found fids are removed, so the keys left at the end are exactly the fids the
					// database did not return.
					tracingFeaturesForFidMap.Remove(feature.FID);
				}
			}

			// Returns an empty array when everything was found, otherwise a copy of the remaining
			// fids.
			return tracingFeaturesForFidMap.Count == 0 
				? new long[0] 
				: new List<long>(tracingFeaturesForFidMap.Keys);
		}
	}

	/// <summary>
	/// A feature in a tracing result.
	/// </summary>
	[DebuggerDisplay(
		"{" + nameof(Fid) + "}, {" + nameof(Feature) + "!=null?" + nameof(Feature) + "." + nameof(Feature.FeatureClass) + "." + nameof(Feature.FeatureClass.Name) +
		":\"Feature not found\", nq}, " +
		"IsStopFaeture: {" + nameof(IsStopFeature) + "}, " +
		nameof(Parent) + ": {" + nameof(Parent) + "!=null?" + nameof(Parent) + "." + nameof(Parent.Fid) + ":-1}, " +
		nameof(Children) + ": {" + nameof(Children) + "!=null?" + nameof(Children) + "." + nameof(Children.Length) + ":-1}")]
	public class LogicalTracingResultFeature
	{
		private readonly double costToRoot;
		private readonly BaseFeature baseFeature;
		private readonly LogicalTracingResultFeature parent;
		private readonly LogicalTracingResultFeature[] children;
		private Feature feature;

		/// <summary>
		/// Builds the whole subtree at once: each child is constructed recursively with this
		/// instance as its parent.
		/// </summary>
		internal LogicalTracingResultFeature([NotNull] TracingResult tracingResult, double costToRoot, LogicalTracingResultFeature parent)
		{
			if (tracingResult == null)
				throw new ArgumentNullException("tracingResult");

			this.costToRoot = costToRoot;
			// Throws if the item is not a BaseFeature; a null item leaves baseFeature null, which
			// marks a dummy node such as the head.
			this.baseFeature = (BaseFeature)tracingResult.Item;
			this.parent = parent;
			this.children = InitializeChildrenList(tracingResult, costToRoot);
		}

		public double CostToRoot
		{
			get { return this.costToRoot; }
		}

		public LogicalTracingResultFeature Parent
		{
			get { return this.parent; }
		}

		/// <summary>
		/// Children that are connected to this feature (could be empty).
		/// </summary>
		public LogicalTracingResultFeature[] Children
		{
			get { return this.children; }
		}

		/// <summary>
		/// The FID of this feature.
		/// </summary>
		public long Fid
		{
			get { return this.baseFeature.Fid; }
		}

		/// <summary>
		/// Feature class ID of this feature.
		/// </summary>
		public long FeatureClassId
		{
			get { return this.baseFeature.FeatureClassId; }
		}

		/// <summary>
		/// Whether this is a stop feature and thus causing tracing to cease.
		/// </summary>
		public bool IsStopFeature
		{
			get { return this.baseFeature.IsStopFeature; }
		}

		/// <summary>
		/// The actual feature if present.
		/// </summary>
		public Feature Feature
		{
			get { return this.feature; }
			internal set
			{
				// Null is rejected so that once a feature is loaded it cannot be unset; an item
				// that was never found keeps a null Feature.
				if (value == null)
					throw new ArgumentNullException("value");
				this.feature = value;
			}
		}

		/// <summary>
		/// Returns wheter this instance is a real feature (<c>true</c>) or a dummy feature like "head" (<c>false</c>). Feature
		/// data can be loaded via <see cref="LogicalTracingResult.ReadFeatures(TBConnection, IStatusDisplay)"/>.
		/// </summary>
		public bool IsRealFeature
		{
			get { return this.baseFeature != null; }
		}

		[NotNull]
		private LogicalTracingResultFeature[] InitializeChildrenList(TracingResult tracingResult, double costToRootParam)
		{
			// Children inherit the parent's accumulated cost plus this item's cost; a null item
			// adds nothing. Example: parent cost 2, item cost 3, so children get 5.
			var costToRoot = tracingResult.Item != null ? costToRootParam + tracingResult.Item.Cost : costToRootParam;
			var size = tracingResult.Children.Length;
			var result = new List<LogicalTracingResultFeature>(size);
			foreach (var item in tracingResult.Children)
			{
				if (item.Item is BaseFeature)
					result.Add(new LogicalTracingResultFeature(item, costToRoot, this));
				else if (item.Children.Length == 1)
				{
					result.Add(new LogicalTracingResultFeature(
						item.Children[0],
						costToRoot,
						this));
				}
				// Do not add others.
			}

			return result.ToArray();
		}

		/// <summary>
		/// FID of this instance's item is <see cref="Object.Equals(Object,Object)">equal</see>.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as LogicalTracingResultFeature;
			if (other == null)
				return false;
			// Equality and hashing use only the fid, so two items for the same feature compare
			// equal regardless of position in the tree.
			return this.baseFeature.Fid.Equals(other.baseFeature.Fid);
		}

		/// <summary>
		/// Returns the <see cref="Object.GetHashCode">hashcode</see> of <see cref="Fid"/>.
		/// </summary>
		public override int GetHashCode()
		{
			return this.baseFeature.Fid.GetHashCode();
		}
	}

	/// <summary>
	/// A subset of features contained in a <see cref="LogicalTracingResult">tracing result</see>.
	/// </summary>
	public class LogicalTracingSubResult
	{
		private readonly List<LogicalTracingResultFeature> tracingFeatures = new List<LogicalTracingResultFeature>();
		private List<Feature> cachedFeatures;
		private List<long> cachedFids;
		private MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>> cachedFidMap;

		internal LogicalTracingSubResult()
		{
		}

		public int Count
		{
			get { return this.tracingFeatures.Count; }
		}

		public ICollection<LogicalTracingResultFeature> TracingFeatures
		{
			// Returns a read-only wrapper over the live list, so later Add or Clear calls are
			// visible through it.
			get { return this.tracingFeatures.AsReadOnly(); }
		}

		public ReadOnlyCollection<Feature> Features
		{
			// Lazily built and cached until the next Add or Clear; items whose Feature has not
			// been loaded yet are left out.
			get
			{
				if (this.cachedFeatures == null)
				{
					var features = new List<Feature>(this.tracingFeatures.Count);
					foreach (var item in this.tracingFeatures)
					{
						if (item.Feature != null)
							features.Add(item.Feature);
					}

					this.cachedFeatures = features;
				}

				return this.cachedFeatures.AsReadOnly();
			}
		}

		public ReadOnlyCollection<long> Fids
		{
			get
			{
				if (this.cachedFids == null)
				{
					var fids = new List<long>(this.tracingFeatures.Count);

					foreach (var item in this.tracingFeatures)
					{
						fids.Add(item.Fid);
					}

					this.cachedFids = fids;
				}

				return this.cachedFids.AsReadOnly();
			}
		}

		/// <summary>
		/// The Fids of this object grouped by feature class ID.
		/// </summary>
		public MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>> FidMap
		{
			get
			{
				if (this.cachedFidMap == null)
				{
					// Groups fids by feature class; the hash set drops a fid added more than once.
					this.cachedFidMap =
						new MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(
							this.tracingFeatures.Count,
							ContainerManipulators.HashSetManipulator<long>.Instance);

					foreach (var item in this.tracingFeatures)
					{
						this.cachedFidMap.PutValue(item.FeatureClassId, item.Fid);
					}
				}

				return this.cachedFidMap;
			}
		}

		/// <summary>
		/// Adds <paramref name="item"/> to this result.
		/// </summary>
		/// <param name="item"></param>
		internal void Add(LogicalTracingResultFeature item)
		{
			// The cache is invalidated first so no cached view can miss the new item.
			ClearCache();

			this.tracingFeatures.Add(item);
		}

		/// <summary>
		/// Removes all features from this result.
		/// </summary>
		internal void Clear()
		{
			ClearCache();

			this.tracingFeatures.Clear();
		}

		private void ClearCache()
		{
			this.cachedFeatures = null;
			this.cachedFids = null;
			this.cachedFidMap = null;
		}
	}
}

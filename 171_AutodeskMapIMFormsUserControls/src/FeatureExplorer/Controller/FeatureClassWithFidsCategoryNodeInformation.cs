/*
 * Describes a feature-class category node that carries its own set of feature IDs, held in a
 * BTreeSet ordered by Int64Comparer. While that set exists, counts, FcFidPair lists and
 * HasSubnodes are answered from it. GetSubnodes takes the set exactly once and turns each ID into
 * a child node; afterwards the field is null and those members defer to the base class. The
 * nullable enableHighlightZoom flag works as a three-way switch: true or false forces
 * highlight/zoom on or off for every ID, and null means it is decided per feature from whether the
 * feature's geometry is non-null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using Api = Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	public class FeatureClassWithFidsCategoryNodeInformation : FeatureClassCategoryNodeInformation
	{
		/// <summary>
		/// Set to null by GetSubnodes once the IDs have been turned into child nodes.
		/// </summary>
		private BTreeSet<long> fids;
		/// <summary>
		/// Null means "decide from the geometry"; true or false applies to all IDs.
		/// </summary>
		private bool? enableHighlightZoom;

		#region Initialization

		[Api.DelegationMethod]
		public FeatureClassWithFidsCategoryNodeInformation(FeatureClass fc, IEnumerable<long> fids) : this(fc, fids, fc.Caption, FeatureNodeInformation.GetImageName(fc.Type), null) { }

		[Api.DelegationMethod]
		public FeatureClassWithFidsCategoryNodeInformation(FeatureClass fc, IEnumerable<long> fids, bool? enableHighlightZoom) : this(fc, fids, fc.Caption, FeatureNodeInformation.GetImageName(fc.Type), enableHighlightZoom) { }
		
		/// <summary>
		/// The base flag disableHighlightZoom is true only when enableHighlightZoom is explicitly
		/// false. A null fids argument leaves an empty set, so the node reports NoFeatures and no
		/// subnodes.
		/// </summary>
		public FeatureClassWithFidsCategoryNodeInformation(FeatureClass fc, IEnumerable<long> fids, string caption, string imageName, bool? enableHighlightZoom) : base (fc, caption, imageName, enableHighlightZoom != null && !enableHighlightZoom.Value)
		{
			this.fids = new BTreeSet<long>(Comparers.Int64Comparer.Instance);
			if (fids != null)
			{
				foreach(long fid in fids)
				{
					this.fids.Put(fid);
				}
			}
			this.enableHighlightZoom = enableHighlightZoom;
		}

		#endregion

		public override Amount GetAmountOfFeatures()
		{
			// Reads the field once into a local, so a concurrent GetSubnodes that nulls the field
			// cannot change the branch halfway through.
			ICollection<long> fids = this.fids;
			if (fids != null)
			{
				switch (fids.Count)
				{
					case 0:
						return Amount.NoFeatures;
					case 1:
						return Amount.OneFeature;
					default:
						return Amount.MultipleFeatures;
				}
			}
			return base.GetAmountOfFeatures();
		}

		public override void GetFcFidPairs(IList<FcFidPair> list)
		{
			ICollection<long> fids = this.fids;
			if (fids != null)
			{
				var fc = this.FeatureClass;
				foreach (long fid in fids)
				{
					list.Add(new FcFidPair(fc, fid));
				}
			}
			else
			{
				base.GetFcFidPairs(list);
			}
		}

		public override Amount GetAmountOfFeaturesForHighlightOrZoom()
		{
			var fids = this.fids;
			if (fids != null)
			{
				var enableHighlightZoom = this.enableHighlightZoom;
				// With no explicit setting and no geometry attribute on the class, nothing can be
				// shown, so this is treated as false. With no setting but a geometry attribute,
				// the flag stays null and the base class answers.
				if (enableHighlightZoom == null && FeatureClass.Attributes.Geometry == null) 
				{ enableHighlightZoom = false; }

				if (enableHighlightZoom != null)
				{
					// An explicit false gives NoFeatures whatever the number of IDs.
					if (!enableHighlightZoom.Value)
					{
						return Amount.NoFeatures;
					}

					switch (fids.Count)
					{
						case 0:
							return Amount.NoFeatures;
						case 1:
							return Amount.OneFeature;
						default:
							return Amount.MultipleFeatures;
					}
				}
			}
			return base.GetAmountOfFeaturesForHighlightOrZoom();
		}

		public override void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list)
		{
			var fids = this.fids;
			if (fids != null)
			{
				var enableHighlightZoom = this.enableHighlightZoom;
				var fc = FeatureClass;

				if (enableHighlightZoom == null && fc.Attributes.Geometry == null)
				{ enableHighlightZoom = false; }

				if (enableHighlightZoom != null)
				{
					if (enableHighlightZoom.Value)
					{
						foreach (long fid in fids)
						{
							list.Add(new FcFidPair(fc, fid));
						}
					}
					// Returns once a decision exists, so the base is not consulted; when the
					// decision is false, nothing is added.
					return;
				}
			}
			base.GetFcFidPairsForHighlightOrZoom(list);
		}

		public override bool HasSubnodes
		{
			get
			{
				ICollection<long> fids = this.fids;
				if (fids != null)
				{
					return fids.Count > 0;
				}
				return base.HasSubnodes;
			}
		}

		public override IList<INodeInformation> GetSubnodes()
		{
			var subnodes = base.GetSubnodes();
			// Interlocked.Exchange takes the set and leaves null in one atomic step, so the
			// children are created at most once even under concurrent calls; later calls return
			// only the base subnodes.
			ICollection<long> fids = Interlocked.Exchange(ref this.fids, null);
			if (fids != null)
			{
				CreateSubnodes(subnodes, fids);
			}
			return subnodes;
		}

		/// <summary>
		/// Factory for each child node; subclasses can override it to return a different node type.
		/// </summary>
		protected virtual INodeInformation CreateChildNode(FeatureClass fc, long fid, string representation, bool enableHighlightZoom)
		{
			return new FcFidPairNodeInformation(new FcFidPair(fc, fid), representation, enableHighlightZoom);
		}

		private void CreateSubnodes(IList<INodeInformation> subnodes, ICollection<long> fidsToLoad)
		{
			if (fidsToLoad.Count != 0)
			{
				var fc = this.FeatureClass;

				// Display strings for all IDs are fetched in one call; an ID missing from the
				// result gets an empty text.
				var stringForUser = fc.GetStringForUser(fidsToLoad);
				var enableHighlightZoom = this.enableHighlightZoom;
				if (enableHighlightZoom != null)
				{
					foreach (var fid in fidsToLoad)
					{
						string text;
						if (stringForUser.TryGetValue(fid, out text))
						{
							subnodes.Add(CreateChildNode(fc, fid, text, enableHighlightZoom.Value));
						}
						else
						{
							subnodes.Add(CreateChildNode(fc, fid, string.Empty, enableHighlightZoom.Value));
						}
					}
				}
				else
				{
					// Without an explicit setting, each child is enabled only if its ID is in this
					// set. The set stays empty when the class has no geometry attribute, so every
					// child then gets false.
					var hasGeometry = new BTreeSet<long>(Comparers.Int64Comparer.Instance);
					var geometryAttribute = fc.Attributes.Geometry;
					if (geometryAttribute != null)
					{
						var buildMultipleInConditions =
							fc.Connection.BuildMultipleInConditionsEnumerable(fidsToLoad, fc.Attributes.PrimaryKey);
						foreach (var builtCondition in buildMultipleInConditions)
						{
							// For a geometry attribute GEOM and the condition "FID in (1,2)", this
							// gives "not GEOM is null and (FID in (1,2))".
							string whereClause = string.Format("not {0} is null and ({1})", geometryAttribute.Name, builtCondition.Key);
							foreach (var fid in fc.GetFeatureIDs(whereClause, builtCondition.Value))
							{
								hasGeometry.Add(fid);
							}
						}
					}

					foreach (var fid in fidsToLoad)
					{
						string text;
						if (stringForUser.TryGetValue(fid, out text))
						{
							subnodes.Add(CreateChildNode(fc, fid, text, hasGeometry.Contains(fid)));
						}
						else
						{
							subnodes.Add(CreateChildNode(fc, fid, string.Empty, hasGeometry.Contains(fid)));
						}
					}
				}
			}
		}
	}
}

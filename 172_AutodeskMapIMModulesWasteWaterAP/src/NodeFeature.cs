/*
 * Wraps a wastewater utility point and loads related data from it on demand: covers, markers, the
 * site, and the lines that leave and enter the node, grouped into sections. Create returns the
 * feature item already found for a point, or otherwise builds a generic subclass, but only when
 * the point's topology is named "WW" in any letter case. The Feature overload first maps a point
 * or attribute feature to its utility point. Each related list is fetched on first access and kept
 * in a private field that nothing here resets. Input and output sections are computed together by
 * one private method.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;

#nullable enable
namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	public abstract class NodeFeature : UtilityFeatureItem
	{
		#region Variables

		/// <summary>
		/// These caches use null to mean "not yet loaded".
		/// </summary>
		private IList<Cover>? _coverList;
		private List<Section>? _outputSections;
		private List<Section>? _inputSections;
		private WWSite? _site;
		private IList<Marker>? _markerList;

		#endregion

		#region Constructors

		protected NodeFeature([NotNull] UtilityPoint utilityPoint)
			: base(utilityPoint)
		{
		}

		[NotNull]
		public static NodeFeature Create([NotNull] UtilityPoint utilityPoint)
		{
			if (utilityPoint == null)
				throw new ArgumentNullException(nameof(utilityPoint));

			// Prefers the feature item that GetFeatureItemFromFeature finds for the point, and
			// builds a new wrapper only when it yields null.
			NodeFeature nodeFeature = (NodeFeature) GetFeatureItemFromFeature(utilityPoint);
			if (nodeFeature != null)
				return nodeFeature;

			// Points from any other topology are rejected here rather than wrapped as
			// UnknownNodeFeature.
			if (!string.Equals(utilityPoint.UtilityFeatureClass.Utility.Topology.Name, "WW", StringComparison.InvariantCultureIgnoreCase))
				throw new ArgumentException(Properties.Resources.ExceptionTextArgumentNotNodeFeature, nameof(utilityPoint));

			return new UnknownNodeFeature(utilityPoint);
		}

		[CanBeNull]
		public static NodeFeature? Create([NotNull] Feature feature)
		{
			if (feature == null)
				throw new ArgumentNullException(nameof(feature));

			// Line features and all other class types are refused before any utility lookup.
			if (feature.FeatureClass.Type != FeatureClassType.Attribute && feature.FeatureClass.Type != FeatureClassType.Point)
				throw new ArgumentException("The type of the feature has to be point or attribute.", nameof(feature));

			UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(feature);
			if (utilityFeatureClass == null)
				throw new ArgumentException("Feature doesn't belong to a utility model.", nameof(feature));

			UtilityPoint utilityPoint;
			if (feature.FeatureClass.Type == FeatureClassType.Attribute)
			{
				// An attribute feature may map to several utility features, and only the first is
				// used; the cast assumes it is a point. None found gives null.
				UtilityFeature[] utilityFeatures = utilityFeatureClass.GetUtilityFeatures(feature);
				if (utilityFeatures.Length == 0)
					return null;

				utilityPoint = (UtilityPoint) utilityFeatures[0];
			}
			else
			{
				// For point features, a result that is not a UtilityPoint yields null instead of
				// throwing.
				utilityPoint = utilityFeatureClass.GetUtilityFeature(feature) as UtilityPoint;
				if (utilityPoint == null)
					return null;
			}

			return Create(utilityPoint);
		}

		#endregion

		#region Properties

		[NotNull]
		public UtilityPoint UtilityPoint
		{
			get
			{
				return (UtilityPoint) UtilityFeature;
			}
		}

		[NotNull]
		public List<Section> OutputSections
		{
			get
			{
				// Both section lists are filled by the same call, so reading either one also loads
				// the other.
				if (_outputSections == null)
					RetrieveInputOutputSections();

				return _outputSections!;
			}
		}

		[NotNull]
		public List<Section> InputSections
		{
			get
			{
				if (_inputSections == null)
					RetrieveInputOutputSections();

				return _inputSections!;
			}
		}

		/// <summary>
		/// Returns the first cover feature with a Z value, otherwise the first cover feature. Returns null if there are no covers.
		/// </summary>
		[CanBeNull]
		public Feature? FirstCoverFeatureWithZValue
		{
			get
			{
				// A three-dimensional class qualifies through a point geometry, and any other
				// class through a non-null "Z" attribute. A 3D cover without point geometry is
				// skipped and never checked for Z.
				foreach (var cover in CoverList)
				{
					if (cover.Feature.FeatureClass.Dimensions == 3)
					{
						if (cover.Feature.Geometry != null && cover.Feature.Geometry is Autodesk.Map.IM.Graphic.Point)
						{
							return cover.Feature;
						}
						continue;
					}

					var attr = cover.Feature.Attributes.Get("Z");
					if (!attr.IsDBNull)
					{
						return cover.Feature;
					}
				}

				// default return first feature
				if (CoverList.Count > 0)
				{
					return CoverList[0].Feature;
				}

				// if there are no covers return a null
				return null;
			}
		}

		[NotNull]
		public IList<Cover> CoverList
		{
			get
			{
				// Loaded once per instance through Cover.GetCoverList.
				if (_coverList == null)
					_coverList = Cover.GetCoverList(Connection, UtilityPoint);

				return _coverList;
			}
		}

		[NotNull]
		public IList<Feature> CoverFeatureList
		{
			get
			{
				// A new list is built on each call, so changing it does not touch CoverList.
				List<Feature> coverFeatureList = new List<Feature>();
				foreach (Cover cover in CoverList)
				{
					coverFeatureList.Add(cover.Feature);
				}

				return coverFeatureList;
			}
		}

		[CanBeNull]
		public virtual WWSite? Site
		{
			get
			{
				// A site is cached only when FID_SITE has a value, so a missing site is looked up
				// again on every access.
				if (_site == null && UtilityPoint.GeomFeature != null)
				{
					Autodesk.Map.IM.Data.Attribute attribute = UtilityPoint.GeomFeature.Attributes.Get("FID_SITE");
					if (!attribute.IsDBNull)
						_site = new WWSite(Connection, attribute.ValueLong);
				}

				return _site;
			}
		}

		[NotNull]
		public IList<Marker> MarkerList
		{
			get
			{
				if (_markerList == null)
				{
					// Without an attribute feature an empty list is cached, so markers are not
					// looked up again.
					if (AttrFeature != null)
					{
						_markerList = Marker.GetMarkers(Connection, AttrFeature.FID);
					}
					else
					{
						_markerList = new List<Marker>();
					}
				}

				return _markerList;
			}
		}

		#endregion

		#region Private Methods

		private void RetrieveInputOutputSections()
		{
			// Lines starting at this node become output sections, and lines ending here become
			// input sections.
			UtilityPoint.GetConnectedStartingEndingLines(out var allFNodeLines, out var allTNodeLines);

			// Keying attribute features by FID removes lines that appear in both sets. Lines with
			// no attribute feature are dropped entirely.
			var attributeFeatures = new HashMap<long, Feature>(Int64EqualityComparer.Instance);

			var fNodeLineFidList = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Int64EqualityComparer.Instance);
			foreach (var fNodeLine in allFNodeLines)
			{
				if (fNodeLine.AttrFeature != null)
				{
					attributeFeatures.Put(fNodeLine.AttrFeature.FID, fNodeLine.AttrFeature);
					fNodeLineFidList.Put(fNodeLine.AttrFeature.FID);
				}
			}

			var tNodeLineFidList = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Int64EqualityComparer.Instance);
			foreach (var tNodeLine in allTNodeLines)
			{
				if (tNodeLine.AttrFeature != null)
				{
					attributeFeatures.Put(tNodeLine.AttrFeature.FID, tNodeLine.AttrFeature);
					tNodeLineFidList.Put(tNodeLine.AttrFeature.FID);
				}
			}

			// Several utility lines can share one attribute FID. Grouping them gives one Section
			// per FID.
			var fidTOUtilityLineList = new MultiHashMap<long, UtilityLine, List<UtilityLine>>(Int64EqualityComparer.Instance, ContainerManipulators.CollectingListManipulator<UtilityLine>.Instance);

			// sort the utility lines into a list of lists, one list per FID
			foreach (UtilityLine utilityLine in UtilityFeatureClass.CreateUtilityFeaturesFromMixedAttrFeatures(attributeFeatures.Values))
			{
				if (utilityLine.AttrFeature != null)
					fidTOUtilityLineList.PutValue(utilityLine.AttrFeature.FID, utilityLine);
			}

			var outputSections = new List<Section>();
			var inputSections = new List<Section>();
			foreach (var combinedUtilityLine in fidTOUtilityLineList)
			{
				Section? currentSection = null;

				if (fNodeLineFidList.Contains(combinedUtilityLine.Key))
				{
					currentSection = new Section(combinedUtilityLine.Value, false);
					outputSections.Add(currentSection);
				}

				if (tNodeLineFidList.Contains(combinedUtilityLine.Key))
				{
					// A FID found in both sets, such as a line that starts and ends at this node,
					// puts the same Section object into both lists.
					currentSection = currentSection ?? new Section(combinedUtilityLine.Value, false);
					inputSections.Add(currentSection);
				}
			}

			// The fields are assigned only after both lists are complete, so a getter never sees
			// one list filled and the other still null.
			_inputSections = inputSections;
			_outputSections = outputSections;
		}
		#endregion

		#region Private Types

		private class UnknownNodeFeature : NodeFeature
		{
			internal UnknownNodeFeature([NotNull] UtilityPoint utilityPoint)
				: base(utilityPoint)
			{
			}

			/// <summary>
			/// Any feature class is accepted, since Create builds this type only after the topology
			/// check.
			/// </summary>
			protected override bool IsValidFeatureClass(FeatureClass featureClass)
			{
				return true;
			}
		}

		#endregion
	}
}

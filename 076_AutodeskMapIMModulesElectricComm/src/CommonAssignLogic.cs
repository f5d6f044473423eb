/*
 * Chooses which of several new parent features a child feature should follow after its parent is
 * split, and returns that parent's index or null. AssignChildFeature gets feature items for the
 * new parents and tries three strategies in a fixed order: segment split, duct split, then
 * conductor split. It keeps the first answer that is not null. The instance registers itself with
 * the DeleteChildFeaturesRules plugin when rules attach and unregisters when they detach;
 * AttachRules keeps no reference, so only the engine's event handlers hold it. The geometric
 * strategies prefer a parent that touches the child's cross-section points, and otherwise take the
 * nearest one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using LineString = Autodesk.Map.IM.Graphic.LineString;
using Point = Autodesk.Map.IM.Graphic.Point;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
	/// <summary>
	/// Logic for assigning child core feature of a component to a new parent object
	/// </summary>
	public class CommonAssignLogic : DefaultFeatureAssignLogic
	{
		/// <summary>
		/// Default priority
		/// </summary>
		public new const int DefaultPriority = Int32.MaxValue - 2;

		/// <summary>
		/// <see cref="IFeatureAssignLogic.Priority"/>
		/// </summary>
		public override int Priority
		{
			// Returns the constant declared here, which hides the base class DefaultPriority
			// through new, so the base value plays no part in this class.
			get { return DefaultPriority; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="engine">engine which is used to attach the logic</param>
		private CommonAssignLogic(FeatureRules.RuleEngine engine)
		{
			//attach rules to the engine
			Engine_RulesAttached(engine, EventArgs.Empty);

			//register event after attach
			engine.RulesAttached += Engine_RulesAttached;
			// The direct call above handles rules that are already attached at construction; these
			// subscriptions make every later attach register again and every detach unregister.
			engine.RulesDetached += Engine_RulesDetached;
		}

		/// <summary>
		/// Attach rules to engine
		/// </summary>
		/// <param name="engine">engine which is used to attach the logic</param>
		public static void AttachRules(FeatureRules.RuleEngine engine)
		{
			// stay alive until engine is disposed
			// ReSharper disable once ObjectCreationAsStatement
			new CommonAssignLogic(engine);
		}

		/// <summary>
		/// Casts sender to RuleEngine, so it must be raised by the engine; the constructor passes
		/// the engine itself as sender. If the DeleteChildFeaturesRules plugin is not loaded,
		/// nothing is registered.
		/// </summary>
		private void Engine_RulesAttached(object sender, EventArgs e)
		{
			var engine = (FeatureRules.RuleEngine)sender;

			FeatureRules.FeatureRulePlugIn plugin;
			if (engine.TryGetFeatureRulePlugin(typeof (DeleteChildFeaturesRules), out plugin))
				((DeleteChildFeaturesRules) plugin).Register(this);
		}

		/// <summary>
		/// Mirrors Engine_RulesAttached: it removes this instance from the plugin only when the
		/// plugin is present.
		/// </summary>
		private void Engine_RulesDetached(object sender, EventArgs e)
		{
			var engine = (FeatureRules.RuleEngine)sender;

			FeatureRules.FeatureRulePlugIn plugin;
			if (engine.TryGetFeatureRulePlugin(typeof(DeleteChildFeaturesRules), out plugin))
				((DeleteChildFeaturesRules)plugin).UnRegister(this);
		}

		/// <summary>
		/// <see cref="IFeatureAssignLogic.AssignChildFeature"/>
		/// </summary>
		public override int? AssignChildFeature([NotNull] Relation relation, [NotNull] Feature oldParentFeature,
			[NotNull] IList<Feature> newParentFeatures, [NotNull] Feature childFeature)
		{
			if (oldParentFeature == null) throw new ArgumentNullException("oldParentFeature");
			if (newParentFeatures == null) throw new ArgumentNullException("newParentFeatures");
			if (childFeature == null) throw new ArgumentNullException("childFeature");

			// The fetcher is looked up on each call from the child's own connection, and the
			// method fails at once if it cannot be found.
			var fetcher = FeatureItemFetcher.GetInstance(childFeature.FeatureClass.Connection, "ElectricFeatureFetcher", true);
			if (fetcher == null)
				throw new InvalidOperationException("feature item fetcher not available");

			var newParentItems = newParentFeatures.GetFeatureItems(fetcher);

			// Each strategy returns null when its case does not apply, which hands the decision to
			// the next one; a null result overall means none of them could choose.
			int? result = SegmentSplitted(relation, oldParentFeature, newParentFeatures, childFeature, newParentItems);
			if (result == null)
				result = DuctSplitted(relation, oldParentFeature, newParentFeatures, childFeature, newParentItems);
			if (result == null)
				result = ConductorSplitted(relation, oldParentFeature, newParentFeatures, childFeature, newParentItems);

		    return result;
		}

		/// <summary>
		/// Has two cases. In the first, the old parent is a segment and the child a cross section,
		/// and the first two new items are read directly as segments, so at least two items must
		/// exist. In the second, the child is a cross-section duct or conductor link and each new
		/// item must be a segment duct or segment conductor, which is mapped to its segment; any
		/// other item type gives null.
		/// </summary>
		private int? SegmentSplitted([NotNull] Relation relation, [NotNull] Feature oldParentFeature,
			[NotNull] IList<Feature> newParentFeatures, [NotNull] Feature childFeature,
		    FeatureItemCollection<IFeatureItem> newParentItems)
		{
			if (oldParentFeature == null) throw new ArgumentNullException("oldParentFeature");
			if (newParentFeatures == null) throw new ArgumentNullException("newParentFeatures");
			if (childFeature == null) throw new ArgumentNullException("childFeature");

			if (newParentItems.Count == 0)
				return null;

			var newSegments = new List<ISegment>(newParentItems.Count);
			CrossSection splitCrossSection;
			if (Segment.IsValidFeature(oldParentFeature) && CrossSection.IsValidFeature(childFeature))
			{
				// ReSharper disable once TooWideLocalVariableScope
				newSegments.Add((ISegment)newParentItems[0]);
				newSegments.Add((ISegment)newParentItems[1]);

				splitCrossSection = CrossSection.Get(childFeature);
			}
			else
			{
				foreach (var featureItem in newParentItems)
				{
					if (featureItem is SegmentDuct)
						newSegments.Add(((SegmentDuct)featureItem).GetSegment());
					else if (featureItem is SegmentConductor)
						newSegments.Add(((SegmentConductor)featureItem).GetSegment());
					else
						return null;
				}

				// The duct link is tried first and the conductor link is the fallback; if the
				// child is neither, this strategy does not apply.
				var csd = CrossSectionDuct.Get(childFeature) ??
						  (ICrossSectionSubitem)CrossSectionConductor.Get(childFeature);
				if (csd == null)
					return null;

				splitCrossSection = csd.GetCrossSection();
			}

			if (newSegments.Count == 0)
				return null;

			if (splitCrossSection == null)
				return null;

			// Scores each segment by the ends of the cross section's decoration lines and then by
			// the cross-section point. A point lying on a segment returns that segment at once;
			// otherwise the smallest distance wins. Example: with no decoration lines, the point
			// is 2.0 from segment 0 and 0.5 from segment 1, so 1 is returned.
			int retVal = -1;
			double minDist = double.MaxValue;
			int idx = 0;
			foreach (var segment in newSegments)
			{
				if (splitCrossSection.GetCrossSectionDecorationLinesCount() > 0)
				{
					foreach (CrossSectionDecorationLine line in
						splitCrossSection.GetCrossSectionDecorationLines())
					{
						foreach (var point in new[] { line.Start, line.End })
						{
							Point pointOnSegment;
							if (segment.IsPointOnSegment(point, out pointOnSegment))
								return idx;

							// The out point from IsPointOnSegment is used as the nearest point on
							// the segment, so the 3D distance is measured from there.
							var dist = pointOnSegment.Distance3D(point);
							if (dist < minDist)
							{
								minDist = dist;
								retVal = idx;
							}
						}
					}
				}

				Point closestPoint;

				if (segment.IsPointOnSegment(splitCrossSection.Geometry, out closestPoint))
				{
					return idx;
				}

				double distance = closestPoint.Distance3D(splitCrossSection.Geometry);
				if (distance < minDist)
				{
					minDist = distance;
					retVal = idx;
				}

				// idx only advances at the end of the loop body, so the early returns above give
				// the index of the segment being tested.
				idx++;
			}
			return retVal;
		}

		/// <summary>
		/// Handles three cases. A segment-duct child is matched by geometry against the new parent
		/// items. Duct-duct or duct-conductor parents are mapped to their ducts and scored against
		/// the cross section, much like SegmentSplitted. Parents that are ducts themselves are
		/// chosen by the child's geometry or, failing that, by size.
		/// </summary>
		private int? DuctSplitted([NotNull] Relation relation, [NotNull] Feature oldParentFeature,
			[NotNull] IList<Feature> newParentFeatures, [NotNull] Feature childFeature,
			FeatureItemCollection<IFeatureItem> newParentItems)
		{
			if (newParentItems.Count == 0)
				return null;

			if (SegmentDuct.IsValidFeature(childFeature))
			{
				var segmentDuct = SegmentDuct.Get(childFeature);
				if (segmentDuct == null) throw new InvalidOperationException(string.Format("Feature ({0}) is not a valid segment duct", childFeature.FID));

				var segment = segmentDuct.GetSegment();
				if (segment == null) throw new InvalidOperationException(string.Format("Feature ({0}) is not assigend to a segment", childFeature.FID));

				// FindClosestFeature gives null when no item matches, which lets ConductorSplitted
				// try next.
				return FindClosestFeature(segment, newParentItems.ToArray());
			}

			var ducts = new List<IDuct>(newParentItems.Count);
			foreach (var featureItem in newParentItems)
			{
				if (featureItem is DuctDuct)
					ducts.Add(((DuctDuct)featureItem).GetDuct());
				else if (featureItem is DuctConductor)
					ducts.Add(((DuctConductor)featureItem).GetDuct());
			}

			if (ducts.Count == 0)
			{
				// Only the first item's type is checked here; every item is then cast to IDuct and
				// has its geometry loaded.
				if (newParentItems[0] is IDuct)
				{
					var newGeoms = new List<Geometry>(newParentItems.Count);
					for (int i = 0; i < newParentItems.Count; i++)
					{
						var newDuct = (IDuct)newParentItems[i];
						newDuct.LoadGeometry();
						newGeoms.Add(newDuct.Geometry);
					}

					// Attribute-table features carry no geometry, so in that case, or when the
					// geometry is null, the largest new duct is chosen.
					if (childFeature.FeatureClass.IsAttributeTable == false && childFeature.Geometry != null)
					{
						return FindClosestFeature(childFeature.Geometry, newGeoms);
					}

					return FindLargestFeature(newGeoms);
				}
				return null;
			}
			var csd = CrossSectionDuct.Get(childFeature) ??
					  (ICrossSectionSubitem)CrossSectionConductor.Get(childFeature);
			if (csd == null)
				return null;

			CrossSection crossSection = csd.GetCrossSection();

			if (crossSection == null)
				return null;

			int retVal = -1;
			double minDist = double.MaxValue;
			int idx = 0;
			foreach (var duct in ducts)
			{
				foreach (CrossSectionDecorationLine crossSectionDecorationLine in crossSection.GetCrossSectionDecorationLines())
				{
					foreach (var point in new[] { crossSectionDecorationLine.Start, crossSectionDecorationLine.End })
					{
						double singleMin;

						((IGeometryFeatureItem)duct).LoadGeometry();

						if (!((IGeometryFeatureItem)duct).HasGeometry)
						{
							throw new InvalidOperationException(
								String.Format("Duct ({0}) has no geometry", duct.FID));
						}

						// The duct's dimension picks both the tolerance test and whether the
						// closest-point distance below is computed in 2D or in 3D.
						int dimension = ((IGeometryFeatureItem) duct).Dimensions;

						if (duct.IsPointOnLine(point, Tolerance.Create(duct.Tolerance), dimension, true))
						{
							return idx;
						}

						if (dimension == 2)
						{
							Point2D p = point.ToPoint2D();
							Point2D pOnLine = duct.Geometry.ToLine2D().CalculateClosestPoint(p);
							singleMin = pOnLine.DistanceTo(p);
						}
						else
						{
							Point3D p = point.ToPoint3D();
							Point3D pOnLine = duct.Geometry.ToLine3D().CalculateClosestPoint(p);
							singleMin = pOnLine.DistanceTo(p);
						}
						if (singleMin < minDist)
						{
							minDist = singleMin;
							retVal = idx;
						}
					}
				}
				// The cross-section point is tested with the duct's dimensions, while the distance
				// below is computed with the cross section's own dimensions.
				if (duct.IsPointOnLine(crossSection.Geometry, Tolerance.Create(duct.Tolerance), duct.Dimensions, true))
				{
					return idx;
				}

				double singleDist;

				if (crossSection.Geometry == null)
				{
					throw new InvalidOperationException(String.Format("Crosssection ({0}) has no geometry", crossSection.FID));
				}

				if (crossSection.Dimensions == 2)
				{
					Point2D p = crossSection.Geometry.ToPoint2D();
					Point2D pOnLine = duct.Geometry.ToLine2D().CalculateClosestPoint(p);
					singleDist = pOnLine.DistanceTo(p);
				}
				else
				{
					Point3D p = crossSection.Geometry.ToPoint3D();
					Point3D pOnLine = duct.Geometry.ToLine3D().CalculateClosestPoint(p);
					singleDist = pOnLine.DistanceTo(p);
				}
				if (singleDist < minDist)
				{
					minDist = singleDist;
					retVal = idx;
				}

				idx++;
			}

			return retVal;
		}

		/// <summary>
		/// Applies only when the old parent is a conductor. It takes the child's linked duct or
		/// segment, collects the ducts and segments of the old and new conductors, and checks that
		/// exactly two new line items meet at a shared endpoint lying on one of those parts. It
		/// then returns the new item matching the linked part.
		/// </summary>
		private int? ConductorSplitted([NotNull] Relation relation, [NotNull] Feature oldParentFeature,
			[NotNull] IList<Feature> newParentFeatures,
			[NotNull] Feature childFeature, FeatureItemCollection<IFeatureItem> newParentItems)
		{
			if (newParentItems.Count == 0)
				return null;

			var oldConductor = Conductor.Get(oldParentFeature);
			if (oldConductor == null)
				return null;

			var newItems = new List<ILineStringFeatureItem>();

			// A value of -1 means the child is neither a duct-conductor nor a segment-conductor
			// link; then no collected item normally matches and the method returns null further
			// down. DuctFID and SegmentFID must have values, because .Value is read directly.
			long parentFID = -1;
			if (DuctConductor.IsValidFeature(childFeature))
			{
				var ductConductor = DuctConductor.Get(childFeature);
				parentFID = ductConductor.DuctFID.Value;
			}
			else if (SegmentConductor.IsValidFeature(childFeature))
			{
				var segmentConductor = SegmentConductor.Get(childFeature);
				parentFID = segmentConductor.SegmentFID.Value;
			}

			var conductors = new List<IConductor>();
			conductors.Add(oldConductor);

			// New parents are added only when they are conductors themselves, judged by the first
			// item.
			if (newParentItems[0] is IConductor)
			{
				foreach (var conductor in newParentItems)
				{
					conductors.Add((IConductor)conductor);
				}
			}
			foreach (var conductor in conductors)
			{
				foreach (IDuct duct in conductor.GetDucts(true))
				{
					if (duct.IsStandaloneDuct())
					{
						// A standalone duct on any conductor ends the search, and the choice goes
						// to FindLargestFeature over the new parent features.
						return FindLargestFeature(newParentFeatures);
					}

					newItems.Add(duct);
				}
				newItems.AddRange(conductor.GetSegments(true));
			}

			if (newItems.Count == 0)
				return null;

			ILineStringFeatureItem parent = null;
			foreach (var item in newItems)
			{
				// Loads every geometry before the endpoint and interior tests below, and remembers
				// the item whose FID equals the linked parent FID.
				item.LoadGeometry();
				// ReSharper disable once PossibleNullReferenceException
				if (parentFID == item.FID)
					parent = item;

				if (!item.HasGeometry)
				{
					throw new InvalidOperationException(String.Format("{0} has no geometry", item.Feature.GetStringForUser()));
				}
			}

			if (parent == null)
				return null;

			var lines = newParentItems.OfType<ILineStringFeatureItem>().ToArray();
			if (lines.Length == 0)
				return null;

			if (lines.Length != 2)
				throw new ArgumentException("Two new items are required for the split");

			var l1 = lines[0].Geometry;
			var l2 = lines[1].Geometry;
			Point intersection = null;

			var tolerance = lines[0].Tolerance;

			// Finds the split point as an endpoint shared by the two new lines within tolerance.
			// Example: l1 runs from (0,0) to (5,0) and l2 from (5,0) to (9,0); l1's end equals
			// l2's start, so the point is (5,0).
			if (lines[0].Dimensions == 2)
			{
				if (l1.StartPoint.Tolerance2DEquals(l2.StartPoint, tolerance) || l1.StartPoint.Tolerance2DEquals(l2.EndPoint, tolerance))
				{
					intersection = l1.StartPoint;
				}
				else if (l1.EndPoint.Tolerance2DEquals(l2.StartPoint, tolerance) || l1.EndPoint.Tolerance2DEquals(l2.EndPoint, tolerance))
				{
					intersection = l1.EndPoint;
				}
			}
			else
			{
				if (l1.StartPoint.Tolerance3DEquals(l2.StartPoint, tolerance) || l1.StartPoint.Tolerance3DEquals(l2.EndPoint, tolerance))
				{
					intersection = l1.StartPoint;
				}
				else if (l1.EndPoint.Tolerance3DEquals(l2.StartPoint, tolerance) || l1.EndPoint.Tolerance3DEquals(l2.EndPoint, tolerance))
				{
					intersection = l1.EndPoint;
				}
			}

			bool isIntersectionOnParent = false;
			foreach (var item in newItems)
			{
				var t = Tolerance.Create(item.Tolerance);
				// The split point must be an end of at least one collected item. If it lies inside
				// an item instead, that segment or duct was not split along with the conductor,
				// and a type-specific exception is thrown.
				if (item.Start.Tolerance2DEquals(intersection, item.Tolerance) || item.End.Tolerance2DEquals(intersection, item.Tolerance))
					isIntersectionOnParent = true;
				else if (item.IsPointOnLine(intersection, t, item.Dimensions, false))
				{
					if (item is ISegment)
					{
						throw new SegmentNotSplitException();
					}
					if (item is IDuct)
					{
						throw new DuctNotSplitException();
					}
					throw new NotSupportedException(string.Format("Type {0} not supported", item.GetType()));
				}
			}

			if (!isIntersectionOnParent)
			{
				throw new InvalidOperationElectricException(Resources.Exception_TheSplitPointIsNotLocatedOnAParentItemCheckTheGeometryOfTheFeatures);
			}

			// Picks the new conductor item whose geometry matches the linked duct or segment.
			return FindClosestFeature(parent, newParentItems.ToArray());
		}

		/// <summary>
		/// Finds the closest feature (distance between geometry and testFeature.geometry)
		/// </summary>
		/// <param name="testItem"></param>
		/// <param name="otherItems"></param>
		/// <returns>
		/// The index of the closest feature in the given collection relative to the custom geometry
		/// </returns>
		protected int? FindClosestFeature(IGeometryFeatureItem testItem, IList<IFeatureItem> otherItems)
		{
			// Despite its name, it measures no distance. It builds 2D equals, covered-by and
			// inside predicates from the test geometry with the test item's tolerance, and returns
			// the index of the first other item whose geometry satisfies any of them. Items that
			// are not geometry items are skipped, and null means none matched.
			testItem.LoadGeometry();
			var testCompare = testItem.Geometry.Equals2DPredicate(testItem.Tolerance);
			var testInside = testItem.Geometry.Inside2DPredicate(testItem.Tolerance);
			var testCover = testItem.Geometry.CoveredBy2DPredicate(testItem.Tolerance);
			int? closestFeatureIndex = null;

			for (int i = 0; i < otherItems.Count; i++)
			{
				var otherFeatureItem = otherItems[i];

				// ReSharper disable once SuspiciousTypeConversion.Global
				var gfi = otherFeatureItem as IGeometryFeatureItem;
				if (gfi != null)
				{
					gfi.LoadGeometry();
					if (testCompare(gfi.Geometry) || testCover(gfi.Geometry) || testInside(gfi.Geometry))
					{
						closestFeatureIndex = i;
						break;
					}
				}
			}
			if (closestFeatureIndex != null)
			{
				return closestFeatureIndex.Value;
			}
			return null;
		}
	}
}

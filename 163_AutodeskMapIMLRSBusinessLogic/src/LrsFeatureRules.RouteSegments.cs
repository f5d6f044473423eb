/*
 * Enforces feature rules for LRS route segments. Before insert or update, one rule rejects
 * segments whose measures fall outside the segment ranges of their axis. Another fills in missing
 * measures, recomputes each segment's geometry through an API axis and attaches the result to the
 * event args as RouteSegmentData. After insert or update, the matching rule reads that data back
 * and writes only changed geometry, with route segment geometry update and prevention disabled for
 * the write. Both geometry rules first check the RouteSegmentGeomUpdateDisabled flag in the
 * recursion context and return at once when it is set. UpdateAssets and GetAxes are helpers for
 * moving axis assets and collecting axes from event args.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.LRS.BusinessLogic.Properties;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using log4net;
// using UnitConverterExtensionMethods = Autodesk.Map.IM.Graphic.UnitConverterExtensionMethods; (no part holds it; nothing here uses it)
using Axis = Autodesk.Map.IM.LRS.DataModel.DataAccess.Axis;

using LrsInvalidOperationException = Autodesk.Map.IM.LRS.DataModel.LrsInvalidOperationException;
using PointAsset = Autodesk.Map.IM.LRS.DataModel.DataAccess.PointAsset;
namespace Autodesk.Map.IM.LRS.BusinessLogic
{
	/// <summary>
	/// Specifies a set of rules that are triggered dynamically when the data manager
	/// tries to insert data in a feature class.
	/// </summary>
	public partial class LrsFeatureRules : FeatureRulePlugIn
	{
		#region Rule definitions

		[RuleFeatureClassType(FeatureClassType.LineString)]
		[BeforeInsertUpdateFeatureRuleDef(31, "LrsRouteSegmentFeature_PreventSegmentsOutOfAxisBoundaries_BIU", "FeatureRuleDescription_RouteSegmentFeaturePreventMeasuresOutOfAxisBoundaries_BIU", RuleTriggerEvent.BeforeInsertUpdate, "1.00.00")]
		[UsedImplicitly]
		private void RouteSegmentFeaturePreventSegmentsOutOfAxisBoundariesBiu(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// Features that are not route segments make RouteSegment.Get return null and are
			// dropped. Grouping by axis FID lets each axis and its segment table be looked up once
			// per batch.
			var segments = eventArgs.Select(a => RouteSegment.Get(a.Feature)).Where(rs => rs != null);
			var groupedSegments = segments.GroupBy(rs => rs.AxisFID);

			foreach (var grouping in groupedSegments)
				if (Connection.FeatureClasses.GetFeatureClassesWithFIDs(new[] { grouping.Key }).TryGetFirst(out var kv)) {
					// The axis feature class is the first class found holding the axis FID; if
					// none is found, the whole group goes unchecked.
					var axisFc = kv.Key;

					// The LRS definition of that class names the axis segment table queried below;
					// with no definition the group is skipped.
					if (Connection.LrsDefinitions.GetWithFC(axisFc, null).TryGetFirst(out var lrs)) {
						var segmentTable = Connection.FeatureClasses.Get(lrs.AxisSegmentTableName);

						foreach (var routeSegment in grouping) {
							// Segments with neither measure set are not checked here; the geometry
							// rule fills them from the axis extent.
							if ((routeSegment.MeasureStartSet || routeSegment.MeasureEndSet)) {
								// Start may only exceed end when one of the two is unset, because
								// then the missing one is filled from the other.
								if (routeSegment.MeasureStartSet && routeSegment.MeasureEndSet && routeSegment.MeasureStart > routeSegment.MeasureEnd)
									throw new LrsInvalidOperationException(Resources.Exception_RouteSegmentMeasureStartCannotBeLargerThanMeasureEnd);
								var tolerance = Expression.Constant(routeSegment.Tolerance);
								var minSegmentMeasureColumnName = new QField("MEASURE_START");
								var maxSegmentMeasureColumnName = new QField("MEASURE_END");
								// A lone measure stands in for the missing one, so a segment with
								// only end = 40 is checked as the point 40..40.
								var startMeasure = routeSegment.MeasureStartSet ? routeSegment.MeasureStart : routeSegment.MeasureEnd;
								var endMeasure = routeSegment.MeasureEndSet ? routeSegment.MeasureEnd : routeSegment.MeasureStart;
								// Takes the lowest MEASURE_START and highest MEASURE_END over the
								// axis segments whose range, widened by the tolerance on both
								// sides, contains the start or the end measure. For segments 0–50
								// and 50–100 and a route 30..80, both segments match, giving min 0
								// and max 100.
								var minMaxMeasure = new Query().Select(Expression.MinOf(minSegmentMeasureColumnName), Expression.MaxOf(maxSegmentMeasureColumnName))
									.From(segmentTable)
									.Where(
										new QField("FID_AXIS") == grouping.Key
										& (
											Expression.Constant(startMeasure.Value)
												.Between(
													new QField("MEASURE_START") - tolerance,
													new QField("MEASURE_END") + tolerance)
											|
											Expression.Constant(endMeasure.Value)
												.Between(
													new QField("MEASURE_START") - tolerance,
													new QField("MEASURE_END") + tolerance)
										)).Execute(Connection).Select(r => new {
										Min = r.GetDouble(0),
										Max = r.GetDouble(1)
									}).First();
								// A null Min means no segment contains either endpoint. Otherwise
								// the matched span must cover the route: with one segment 0–100, a
								// route 30..120 matches on 30 only, and max 100 < 120 throws.
								if (minMaxMeasure.Min == null || minMaxMeasure.Min > startMeasure || minMaxMeasure.Max < endMeasure)
									throw new LrsInvalidOperationException(Resources.Exception_RouteSegmentStartOrEndHaveToBeWithinAxisBoundaries);
							}
						}
					}
				}
		}

		[RuleFeatureClassType(FeatureClassType.LineString)]
		[BeforeInsertUpdateFeatureRuleDef(35, "LrsRouteSegmentFeature_UpdateGeometry_BIU", "FeatureRuleDescription_RouteSegmentFeature_UpdateGeometry", RuleTriggerEvent.BeforeInsertUpdate, "1.00.00")]
		[UsedImplicitlyAttribute]
		private void RouteSegmentFeatureUpdateGeometryBiu(FeatureCancelEventArgs[] eventArgs, params string[] parameters) {
			// When the recursion flag is set, recalculation is skipped so that nested saves do not
			// recompute geometry again.
			using (var context = GetRecursionContext(RecursionContextName)) {
				bool disableUpdate = context.GetValue<bool>(RouteSegmentGeomUpdateDisabled);

				if (disableUpdate) // ignore deep recursion
					return;
			}

			// Keyed by FID so results can be attached to the right event args; duplicate FIDs in
			// one batch make ToDictionary throw.
			var eventArgsDict = eventArgs.ToDictionary(e => e.Feature.FID);
			var routeSegments = eventArgs.Select(arg => RouteSegment.Get(arg.Feature)).Where(r => r != null).GroupBy(r => r.AxisFID);
			var infeasibleRouteSegmentsList = new List<RouteSegment>();
			foreach (var group in routeSegments) {
				long nextAxisGroup = group.Key;
				// Segments of an axis that cannot be loaded are logged and left unchanged, without
				// raising an error.
				if (!Axis.TryGet(this.Connection, nextAxisGroup, out Axis axis)) {
					Log.WarnFormat("Failed to fetch axis {0}", nextAxisGroup);
					continue;
				}

				var api_axis = new Autodesk.Map.IM.LRS.API.Axis(true);
				// The API axis is built from the data axis's segments; segments whose API
				// conversion returns null are left out.
				api_axis.Segments.Add(axis.GetSegments().Select(seg => seg.GetAPISegment(false)).Where(apiSeg => apiSeg != null));
				foreach (RouteSegment routeSegment in group) {
					// With no measures set, the route segment spans the whole axis. For example,
					// axis segments 0–50 and 50–120 give 0..120. A null start measure means the
					// axis has no segments, so the end measure is then assumed to be non-null.
					if (!routeSegment.MeasureStartSet && !routeSegment.MeasureEndSet) {
						var minMeasure = axis.GetMeasureStart();
						var maxMeasure = axis.GetMeasureEnd();
						if (minMeasure == null)
							throw new LrsInvalidOperationException(Resources.LrsFeatureRules_RouteSegmentFeatureUpdateGeometryBiu_AxisHasNoSegments(axis.FID));
						routeSegment.MeasureStart = (DoubleWithTolerance)minMeasure.Value; // start and end are union of axis segments
						routeSegment.MeasureEnd = (DoubleWithTolerance)maxMeasure!.Value;  // (start and end are union of segments)
					} else if (!routeSegment.MeasureStartSet && routeSegment.MeasureEndSet) {
						// With only one measure set, the segment collapses to that single measure.
						routeSegment.MeasureStart = routeSegment.MeasureEnd;
					} else if (routeSegment.MeasureStartSet && !routeSegment.MeasureEndSet) {
						routeSegment.MeasureEnd = routeSegment.MeasureStart;
					}

					// Only segments the update reports as handled get new geometry. Infeasible
					// ones are collected so that all offending FIDs are reported together after
					// every group has been processed.
					if (routeSegment.UpdateRouteSegmentMeasuresAndGeometry(axis, api_axis, out bool infeasibleMeasures)) {
						if (infeasibleMeasures)
							infeasibleRouteSegmentsList.Add(routeSegment);

						// The new geometry travels to the after-rule as RouteSegmentData on the
						// same event args.
						if (eventArgsDict.TryGetValue(routeSegment.FID, out var args))
							args.SetValue(new RouteSegmentData(routeSegment.Geometry));
					}
				}
			}

			// The message lists the FIDs comma-separated, e.g. "12, 15".
			if (infeasibleRouteSegmentsList.Count != 0)
				throw new LrsInvalidOperationException(Resources.LrsFeatureRules_RouteSegmentFeatureUpdateGeometryBiu_MeasureForRouteSegmentIsOutSideOfAxis(
					infeasibleRouteSegmentsList.Select(rs => rs.FID).JoinToString(", ")
				));
		}

		[RuleFeatureClassType(FeatureClassType.LineString)]
		[AfterInsertUpdateFeatureRuleDef(150, "LrsRouteSegmentFeature_UpdateGeometry_AIU", "FeatureRuleDescription_RouteSegmentFeature_UpdateGeometry", RuleTriggerEvent.Insert | RuleTriggerEvent.Update, "1.00.00")]
		[UsedImplicitlyAttribute]
		private void RouteSegmentFeatureUpdateGeometryAiu(FeatureEventArgs[] eventArgs, params string[] parameters) {
			using (var context = GetRecursionContext(RecursionContextName)) {
				bool disableUpdate = context.GetValue<bool>(RouteSegmentGeomUpdateDisabled);

				if (disableUpdate) // ignore deep recursion
					return;
			}

			// An empty batch has nothing to compare or write.
			if (eventArgs.Length == 0)
				return;

			var updateList = new List<Feature>();
			foreach (FeatureEventArgs args in eventArgs) {
                // Only features for which the before-rule stored RouteSegmentData are considered.
                if (args.TryGetValue(out RouteSegmentData rsData)) {
					bool geometryEqual;
					// A null current geometry counts as equal only when the new geometry is also
					// null.
					if (args.Feature.Geometry == null) {
						geometryEqual = rsData.NewGeometry == null;
					} else {
						// The comparison uses the feature class tolerance in 2D or 3D to match the
						// class dimensions; any other dimension count throws.
						switch (args.Feature.FeatureClass.Dimensions) {
							case 2:
								geometryEqual = args.Feature.Geometry.Tolerance2DEquals(rsData.NewGeometry, args.FeatureClass.Tolerance);
								break;
							case 3:
								geometryEqual = args.Feature.Geometry.Tolerance3DEquals(rsData.NewGeometry, args.FeatureClass.Tolerance);
								break;
							default:
								throw new InvalidOperationException($"Dimensions {args.Feature.FeatureClass.Dimensions} is not supported");
						}
					}
					// Unchanged features are not written again, which avoids a needless update
					// round.
					if (!geometryEqual) {
						args.Feature.Geometry = rsData.NewGeometry;
						updateList.Add(args.Feature);
					}
				}
			}
			if (updateList.Count > 0) {
				// chances are that all features belong to the same FC
				using (DisableRouteSegmentGeomUpdate()) {
					// The write is done with route segment geometry update and prevention
					// disabled, so that saving this geometry does not trigger recalculation again.
					using (DisableRouteSegmentGeomPrevention()) {
						// The whole batch is written through the feature class of the first
						// feature.
						FeatureClass fc = updateList[0].FeatureClass;

						fc.UpdateFeatures(updateList, true);
					}
				}
			}
		}

		/// <summary>
		/// Rule for rounding values in BiU
		/// </summary>
		/// <param name="eventArgs">Event args</param>
		/// <param name="parameters">Parameters</param>
		[RuleFeatureClassType(FeatureClassType.Attribute)]
		[BeforeInsertUpdateFeatureRuleDef(50, "LrsRouteSegmentFeature_RoundValues_BIU", "FeatureRuleDescription_RouteSegmentFeatureRoundValues_Biu", RuleTriggerEvent.BeforeInsertUpdate, "1.00.00")]
		[UsedImplicitly]
		private void RouteSegmentFeatureRoundValuesBiu(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// RouteSegment.Get is passed as a method group; features that are not route segments
			// are filtered out as null.
			var routeSegments = eventArgs.Select(e => e.Feature).Select(RouteSegment.Get).Where(r => r != null);
			// Count() only enumerates the sequence from RoundValues so that rounding runs; the
			// count itself is discarded.
			routeSegments.RoundValues().Count();
		}

		#endregion

		#region FeatureRule Helpers

		/// <summary>
		/// Update geometric and measurement extent of an <paramref name="apiAxis"/> and update
		/// the assets and associated <paramref name="axis"/>
		/// </summary>
		/// <remarks>
		/// When <paramref name="minMeasure"/> and <paramref name="maxMeasure"/> are provided, only assets in the provided
		/// range are updated/adjusted.
		///
		/// <paramref name="axis"/> and <paramref name="apiAxis"/> must be the same entity.
		/// </remarks>
		/// <param name="axis">Axis</param>
		/// <param name="apiAxis">Internal <see cref="Autodesk.Map.IM.LRS.API.Axis"/></param>
		/// <param name="minMeasure">Minimum measure (nullable)</param>
		/// <param name="maxMeasure">Maximum measure (nullable)</param>
		private void UpdateAssets([NotNull] Axis axis, [NotNull] Autodesk.Map.IM.LRS.API.Axis apiAxis, double? minMeasure, double? maxMeasure) {
			if (axis == null)
				throw new ArgumentNullException("axis");
			if (apiAxis == null)
				throw new ArgumentNullException("apiAxis");
			// An API axis that does not monitor segment changes is rejected before any asset is
			// touched.
			if (!apiAxis.MonitorSegmentChanges)
				throw new ArgumentException("MonitorSegmentChanges is not enabled on api axis.");

			// The assets are copied into a list before the loop, because the loop updates and
			// deletes them.
			var assets = axis.GetAssets(minMeasure, maxMeasure).ToList(); // NOTE - ToList so it won't become dirty

			// The all-users setting decides what happens to an asset whose geometry no longer
			// exists on the axis.
			var lrsSettings = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);

			foreach (LRSGeometryFeatureItem generalAsset in assets) {
				// NOTE - This both pointAsset and lineString, because the DB has added other columns to view:
				//                        pointasset:   MEASURE, POINT, ORIENTATION
				//                        line string: MEASURE_START, POINT_START, DIRECTION_START, MEASURE_END, POINT_END, DIRECTION_END, MEASURE_DIRECTION
				//            When we query asset with asset.Points, we auto updated the new columns. Those columns are the source of the truth

				if (generalAsset is PointAsset) {
					var asset = (PointAsset)generalAsset;

					var api_asset = asset.GetAPIAsset();

					// UpdateAsset returning false leaves the asset as it is. A null geometry
					// afterwards means the asset lost its place on the axis.
					if (apiAxis.UpdateAsset(api_asset)) {
						if (api_asset.Geometry == null) {
							if (lrsSettings.AfterDeleteSegmentBehavior ==
									AfterDeleteSegmentBehavior.DeleteChildAssets) {
								// DeleteChildAssets removes the asset itself, while
								// DetachChildAssets below removes only its AxisAsset link. Any
								// other setting throws.
								asset.Delete();
							} else if (lrsSettings.AfterDeleteSegmentBehavior ==
									AfterDeleteSegmentBehavior.DetachChildAssets) {
								asset.AxisAsset.Delete();
							} else {
								throw new NotSupportedException("Behavior not supported");
							}
						} else {
							// Geometry, measure and offset come from the API asset; orientation is
							// converted from mathematical to document orientation.
							asset.Geometry = api_asset.Geometry;
							asset.Measure = api_asset.Measure;
							asset.OffsetMathematical = api_asset.Offset;
							asset.DocumentOrientation = DocumentOrientation.FromMathOrientation(Connection, api_asset.Orientation);
							// Save changes
							using (this.DisableAssetGeomPrevention()) {
								using (this.DisableAssetMeasureUpdate()) {
									// The save runs with asset geometry prevention and measure
									// update disabled, so the values just taken from the API asset
									// are stored as they are.
									asset.Update(false);
								}
							}
						}
					}
				} else {
					// Every asset that is not a PointAsset is cast to LineStringAsset; any other
					// type makes the cast throw.
					var asset = (LineStringAsset)generalAsset;

					var api_asset = asset.GetAPIAsset();

					if (apiAxis.UpdateAsset(api_asset)) {
						if (api_asset.Geometry == null) {
							if (lrsSettings.AfterDeleteSegmentBehavior ==
									AfterDeleteSegmentBehavior.DeleteChildAssets) {
								asset.Delete();
							} else if (lrsSettings.AfterDeleteSegmentBehavior ==
									AfterDeleteSegmentBehavior.DetachChildAssets) {
								asset.AxisAsset.Delete();
							} else {
								throw new NotSupportedException("Behavior not supported");
							}
						} else {
							asset.Geometry = api_asset.Geometry;
							// For a reversed asset the geometry is flipped and MeasureDirection
							// becomes false, so both describe the same direction.
							if (api_asset.Reversed)
								asset.Geometry.Reverse();
							asset.MeasureStart = api_asset.StartPoint.Measure;
							asset.DirectionStart = api_asset.StartPoint.Direction;
							asset.MeasureEnd = api_asset.EndPoint.Measure;
							asset.DirectionEnd = api_asset.EndPoint.Direction;
							// The offset of the start point is used for the whole line asset.
							asset.OffsetMathematical = api_asset.StartPoint.Offset;
							asset.MeasureDirection = !api_asset.Reversed;

							// Save changes
							using (this.DisableAssetGeomPrevention()) {
								using (this.DisableAssetMeasureUpdate()) {
									// This is the same guarded save as for point assets.
									asset.Update(false);
								}
							}
						}
					}
				}

			}


		}


		/// <summary>
		/// Identify <see cref="Axis"/>es in <paramref name="eventArgs"/>
		/// </summary>
		/// <remarks>
		/// Any event args which don't have a <see cref="Autodesk.Map.IM.LRS.DataModel.DataAccess.Axis"/> set will not have an item in the returned items.
		/// Also, only distinct axes are returned - one event can result in multiple event types (event for insert *and* update)
		/// </remarks>
		/// <param name="eventArgs">Event args</param>
		/// <returns>Dictionary of FID (of axis) to Axis</returns>
		/// <exception cref="ArgumentNullException">If <paramref name="eventArgs"/> is null</exception>
		private IDictionary<long, Axis> GetAxes([NotNull] IEnumerable<FeatureEventArgs> eventArgs) {
			if (eventArgs == null)
				throw new ArgumentNullException(nameof(eventArgs));
			// Args without an AxesKeyName value, or with a value that is not an Axis, drop out.
			// Distinct removes the same axis seen in both insert and update events, but two
			// different Axis objects with one FID would make ToDictionary throw.
			return eventArgs.Select(args => {
				args.TryGetValue(AxesKeyName, out var axis);
				return axis as Axis;
			}).Where(a => a != null).Distinct().ToDictionary(a => a.FID);
		}
		#endregion
	}
}

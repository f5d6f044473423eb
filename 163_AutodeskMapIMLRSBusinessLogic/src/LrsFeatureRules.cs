/*
 * Keeps linear referencing data consistent when segment line geometries are inserted or updated,
 * and stops feature classes under the "Linear Referencing Systems" topic tree from being cloned.
 * The before-insert/update rule groups the saved segments by axis and attaches one AxisInfo per
 * axis to each matching event argument. The two after-insert/update rules read that AxisInfo back.
 * One rebuilds and saves the axis geometry. The other re-derives segment measures if the LRS
 * settings ask for it, then refreshes the asset geometries. The after-rules do nothing for event
 * arguments that received no AxisInfo, so they rely on the before-rule having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
// using Autodesk.Map.IM.Genuine.Diagnostics; (no part holds it; nothing here uses it)
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API;
// using Autodesk.Map.IM.LRS.API.AxisAssets; (no part holds it; nothing here uses it)
using Autodesk.Map.IM.LRS.API.Tracing;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
// using Autodesk.Map.IM.LRS.DataModel.DataAccess.Events; (no part holds it; nothing here uses it)
using Autodesk.Map.IM.LRS.DataModel.Properties;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Utilities;
// using Autodesk.Map.IM.Utilities.Extensions; (no part holds it; nothing here uses it)
// using Autodesk.Map.IM.Utilities.Pooling; (no part holds it; nothing here uses it)
using JetBrains.Annotations;
using log4net;
using Axis = Autodesk.Map.IM.LRS.API.Axis;

using Segment = Autodesk.Map.IM.LRS.DataModel.DataAccess.Segment;
namespace Autodesk.Map.IM.LRS.BusinessLogic
{
	// Feature Events Rules
	public partial class LrsFeatureRules : FeatureRulePlugIn
	{
		#region private constants

		private const string AxesKeyName = "axes";
		private const string RecursionContextName = "LRSContext";
		private const string UpdateSegmentMeasureDisabled = "UpdateAxisSegmentMeasureDisabled";
		private const string DeleteSegmentFeatureRulesDisabled = "DeleteSegmentFeatureRulesDisabled";
		private const string UpdateAssetMeasureDisabled = "UpdateAssetMeasureDisabled";
		private const string InsertAxisAssetValidateDataDisabled = "InsertAxisAssetValidateDataDisabled";
		private const string InsertAxisSegmentValidateDataDisabled = "InsertAxisSegmentValidateDataDisabled";
		private const string AxisFeaturePreventGeomEditDisabled = "AxisFeaturePreventGeomEditDisabled";

		private const string RouteSegmentGeomUpdateDisabled = "RouteSegmentsGeomUpdateDisabled";
		private const string RouteSegmentFeaturePreventGeomEditDisabled = "RouteSegmentFeaturePreventGeomEditDisabled";

		private const string AssetFeaturePreventGeomEditDisabled = "AssetFeaturePreventGeomEditDisabled";
		private const string DeleteAxisSegmentFeatureRulesDisabled = "DeleteAxisSegmentFeatureRulesDisabled";

		#endregion private constants

		#region constructors

		public LrsFeatureRules()
		{
			// The cloning handler is attached on Load and detached on Unload, so it is active only
			// while the plug-in is loaded.
			Load += LrsFeatureRules_Load;
			Unload += LrsFeatureRules_Unload;
		}

		#endregion constructors

		#region load/unload

		private void LrsFeatureRules_Load(object sender, EventArgs e)
		{
			Connection.CloningAllowed += Connection_CloningAllowed;
		}

		private void LrsFeatureRules_Unload(object sender, EventArgs e)
		{
			Connection.CloningAllowed -= Connection_CloningAllowed;
		}

		#endregion load/unload

		#region private methods

		private void Connection_CloningAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
		{
			// A request already refused by another handler is left as it is; this handler can only
			// turn a permission off.
			if (!e.Allowed)
			{
				return;
			}

			var topics = new List<Topic>();
			var names = new List<string>() { "Linear Referencing Systems" };

			foreach (var name in names)
			{
				// A topic name that is not present yields null and is skipped, so an empty topic
				// list never blocks cloning.
				var topic = Connection.Topics[name];
				if (topic != null)
				{
					topics.Add(topic);
					// Only the direct child topics are added, so a class two or more levels below
					// the LRS topic is still allowed.
					topics.AddRange(topic.ChildTopics);
				}
			}

			foreach (var topic in topics)
			{
				if (e.FeatureClass.ParentTopic.Equals(topic))
				{
					e.Allowed = false;
					return;
				}
			}
		}

		#endregion privateMethods

		#region methods for feature rules

		/// <summary>
		/// Runs for LineString feature classes only. It does no edits and just records, per axis,
		/// which segments exist and which are being saved, for the after-rules to use.
		/// </summary>
		[BeforeInsertUpdateFeatureRuleDef(30, "LrsSegmentFeatureGeometry_UpdateAxisAssetRouteGeometries_BIU",
			"FeatureRuleDescription_SegmentFeatureGeometry_UpdateAxisAssetRouteGeometries", RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		[UsedImplicitly]
		private void SegmentFeatureGeometryUpdateAxisAssetRouteGeometriesBiu(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// One feature can map to several segments, and null results are dropped.
			var updatedSegments = eventArgs
				.SelectMany(args => Segment.Get(args.Feature))
				.Where(s => s != null)
				.ToList();
			// Indexed by feature FID so that each segment can find the event argument of its own
			// geometry feature; a duplicate FID in the batch makes ToDictionary throw.
			var originalSegmentPerGeomId = eventArgs.ToDictionary(arg => arg.Feature.FID);

			IEnumerable<IGrouping<Int64, Segment>> segmentsPerAxis = updatedSegments.GroupBy(s => s.AxisFID);

			foreach (var grouping in segmentsPerAxis)
			{
				var axisId = grouping.Key;
				DataModel.DataAccess.Axis axis = null;
				// If the axis cannot be loaded, a warning is logged and its event arguments get no
				// AxisInfo, so both after-rules skip them.
				if (!DataModel.DataAccess.Axis.TryGet(Connection, axisId, out axis))
				{
					Log.WarnFormat("Failed to fetch axis {0}", axisId);
					continue;
				}

				// The axis's stored segments are the baseline, and the segments built from the
				// features being saved are the replacements.
				var originalSegments = axis.GetSegments().Select(s => s.GetAPISegment()).ToList();
				var updatedSegmentList = grouping.ToList();
				var axisInfo = new AxisInfo(axis, originalSegments,
					updatedSegmentList.Select(s => s.GetAPISegment()).ToList());
				foreach (var segment in updatedSegmentList)
				{
					// The same AxisInfo instance is attached to every argument of this axis; the
					// segment's FIDGeom must have a value or .Value throws.
					if (originalSegmentPerGeomId.TryGetValue(segment.FIDGeom.Value, out var originalArg))
					{
						originalArg.SetValue(axisInfo);
					}
				}
			}
		}

		/// <summary>
		/// Needs the AxisInfo attached by the before-rule; Distinct collapses the repeated instance
		/// so each axis is rebuilt once per batch.
		/// </summary>
		[AfterInsertUpdateFeatureRuleDef(150, "LrsSegmentFeatureGeometry_UpdateAxisGeometry_AIU",
			"FeatureRuleDescription_SegmentFeatureGeometry_UpdateAxis", RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		[UsedImplicitly]
		private void SegmentFeatureGeometryUpdateAxesGeometryAiu(FeatureEventArgs[] eventArgs, params string[] parameters)
		{
			var axesPerSegment = eventArgs.Select(arg =>
			{
				arg.TryGetValue<AxisInfo>(out var value);
				return value;
			}).Where(a => a != null).Distinct(); ;

			foreach (var axisInfo in axesPerSegment)
			{
				// determine the axis geometry from it's underlying segments.
				// transform the 2d/3d geometries to dotNet Framework geometries
				var is3D = false;
				// The axis feature class dimension decides whether 2D or 3D line segments are used
				// to build the geometry.
				if (axisInfo.Axis.FeatureClass.Dimensions == 3)
				{
					is3D = true;
				}

				var axisBuilder = new Axis(false, null);
				foreach (var originalSegment in axisInfo.OriginalSegments)
				{
					// The stored segment order is kept, and a modified segment replaces the stored
					// one with the same ID.
					if (axisInfo.ModifiedSegmentsDictionary.ContainsKey(originalSegment.ID))
					{
						axisBuilder.Segments.Add(axisInfo.ModifiedSegmentsDictionary[originalSegment.ID]);
					}
					else
					{
						axisBuilder.Segments.Add(originalSegment);
					}
				}

				var axisTolerance = Tolerance.Create(axisInfo.Axis.Tolerance);

				// Segments is enumerated as groups of segments; each group is flattened to line
				// segments, cleaned up with the axis tolerance and built into one geometry.
				var axisGeometries = axisBuilder.Segments.Select(cs =>
				{
					if (!is3D)
					{
						return GeomFactoryExtensionMethods.BuildGeometry(cs.SelectMany(s => s.LineString.ToLineSegments2D())
							.GetCleanedUp(axisTolerance));
					}
					else
					{
						return GeomFactoryExtensionMethods.BuildGeometry(cs.SelectMany(s => s.LineString.ToLineSegments3D())
							.GetCleanedUp(axisTolerance, true));
					}
				});

				// Only results that are LineString go into the axis MultiLineString; any other
				// geometry type is dropped.
				var builtAxisGeom = new MultiLineString(axisGeometries.OfType<LineString>());
				axisInfo.Axis.Geometry = builtAxisGeom;

				// The update runs inside the scope returned by DisableAxisGeomPrevention, which is
				// disposed as soon as the update returns.
				using (DisableAxisGeomPrevention())
				{
					axisInfo.Axis.Update();
				}
			}
		}

		/// <summary>
		/// Uses the same AxisInfo as the axis geometry rule. It rebuilds a working axis from the
		/// stored segments with the new geometries, fixes measures if configured, then updates the
		/// assets.
		/// </summary>
		[AfterInsertUpdateFeatureRuleDef(151, "LrsSegmentFeatureGeometry_UpdateAssetGeometry_AIU",
			"FeatureRuleDescription_SegmentFeatureGeometry_UpdateAssetGeometries", RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		[UsedImplicitly]
		private void SegmentFeatureGeometryUpdateAssetGeometryAiu(FeatureEventArgs[] eventArgs, params string[] parameters)
		{
			// Gather up all affected axes and List of modified segments
			var affectedAxes = eventArgs.Select(arg =>
			{
				arg.TryGetValue<AxisInfo>(out var value);
				return value;
			}).Where(a => a != null).Distinct();

			//// step 3. Fix all Assets on the Axis:
			using (var enumerator = affectedAxes.GetEnumerator())
			while (enumerator.MoveNext())
			{
				var axisInfo = enumerator.Current;
				var newAxis = new Axis(true, null);

				foreach (var originalSegment in axisInfo.OriginalSegments)
				{
					// Edits below go to the clone placed in newAxis, and the segment in AxisInfo
					// is not assigned a new line string.
					var originalSegmentClone = (ISegment)originalSegment.Clone();
					newAxis.Segments.Add(originalSegmentClone);

					if (axisInfo.ModifiedSegmentsDictionary.TryGetValue(originalSegment.ID, out var changedSegment))
					{
						// A modified API segment must carry its data-access segment, because its
						// saved geometry is the source of the new line string.
						if (!changedSegment.TryGetDataSegment(out var segment))
						{
							throw new InvalidOperationException("Api segment was not created as expected");
						}

						var newLineString = segment.Geometry;

						if (originalSegmentClone.GeometryReversed)
							newLineString.Reverse();

						originalSegmentClone.LineString = newLineString;

						if (originalSegmentClone.GeometryReversed)
							originalSegmentClone.LineString.Reverse();
					}
				}
				// re-calculate the measures on all segments whose underlying geometry have been modified.

				var lrsSettings = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);
				var afterMeasureModifiedBehavior = lrsSettings.AfterMeasureChangedBehavior;
				// Measures are only recalculated for KeepFollowingMeasures; with any other setting
				// the assets are updated against the new geometry alone.
				if (afterMeasureModifiedBehavior == AfterMeasureChangedBehavior.KeepFollowingMeasures)
				{
					newAxis.Segments.ReSortItems(true);

					// Working from the highest start measure down means the shift applied for a
					// segment does not move segments that are handled later.
					var modifiedSegments = axisInfo.ModifiedSegments
						.OrderByDescending(s => s.MeasureStart);

					var segmentsToUpdate = Enumerable.Empty<ISegment>();
					foreach (var modifiedSegment in modifiedSegments)
					{
						ISegment segmentToFix;

						if (newAxis.Segments.SelectMany(s => s).TryGetFirst(out segmentToFix, s => s.Equals(modifiedSegment)))
						{
							segmentsToUpdate = segmentsToUpdate.Concat(new[] { segmentToFix });
							var originalMeasureEnd = segmentToFix.MeasureEnd;

							DoubleWithTolerance? segmentLengthRatio;

							// The measure-per-length ratio comes from the pre-edit segment in the
							// "SegmentClone" tag; without that tag no ratio is computed and the
							// segment keeps its measures. Example: measures 0 to 200 over length
							// 100 give ratio 2.
							if (segmentToFix.Tags.TryGetValue("SegmentClone", out var cloned))
							{
								var originalSegment = (ISegment)cloned;
								var originalLength = originalSegment.Length;
								var computedFixMeasure =
									originalSegment.MeasureEnd - originalSegment.MeasureStart;
								segmentLengthRatio = computedFixMeasure / originalLength;
							}
							else
							{
								continue;
							}

							// With ratio 2 and a new length of 120, the span becomes 240, so a
							// segment starting at 0 now ends at 240.
							var fixMeasureFor = segmentToFix.Length * segmentLengthRatio;

							segmentToFix.MeasureEnd = segmentToFix.MeasureStart + fixMeasureFor;

							ISegment nextSegment;
							if (newAxis.Segments.GetAllSegments(segmentToFix, true).Skip(1).TryGetFirst(out nextSegment))
							{
								// The old gap to the next segment is kept. Example: old end 200
								// and next start 205 give a gap of 5, so with the new end 240 the
								// following measures restart at 245.
								var measureDiff = nextSegment.MeasureStart - originalMeasureEnd;
								var newMeasureStart = segmentToFix.MeasureEnd + measureDiff;

								newAxis.Segments.GetAllSegments(segmentToFix, true).UpdateMeasures(newMeasureStart.Value.Value, true, true, 1, 0);

								// We need to update the underlying segments with the corrected measures.
								var newModifiedSegments = newAxis.Segments.SelectMany(s => s)
									.Where(s => s.MeasureModified);

								segmentsToUpdate = segmentsToUpdate.Concat(newModifiedSegments);
							}
						}
					}

					// ForEach is what runs the lazy Select, so every write-back and
					// AxisSegment.Update happens while the DisableSegmentMeasureUpdate scope is
					// open.
					using (DisableSegmentMeasureUpdate())
					{
						segmentsToUpdate.Select(s =>
						{
							ISegment originalSegment;
							// The instance from ModifiedSegmentsDictionary is preferred because it
							// is linked to the data segment being saved; for any other segment, s
							// itself is used.
							if (!axisInfo.ModifiedSegmentsDictionary.TryGetValue(s.ID, out originalSegment))
							{
								originalSegment = s;
							}

							if (originalSegment.TryGetDataSegment(out var dataSegment))
							{
								dataSegment.MeasureStart = s.MeasureStart.Value;
								dataSegment.MeasureEnd = s.MeasureEnd.Value;
								// The measure direction is stored as the inverse of the API
								// Reversed flag.
								dataSegment.MeasureDirection = !s.Reversed;
								return dataSegment;
							}
							else
							{
								return null;
							}
						}).Where(s => s != null).ForEach(s => s.AxisSegment.Update());
					}
				}

				// update the asset geometries for each asset on the axis.
				UpdateAssets(axisInfo.Axis, newAxis, null, null);
			}
		}


		#endregion methods for feature rules
	}
}

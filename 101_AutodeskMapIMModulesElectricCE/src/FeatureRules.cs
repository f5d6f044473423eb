/*
 * Feature rules that keep dependent electric features in step with the ones users edit.
 * Before-delete rules on structure lines and electric lines delete the related segment or
 * conductor, and they cancel the edit if that delete fails. Duct-area and segment-border deletes
 * are split in two: a before-delete rule records data on the event with SetValue, and an
 * after-delete rule reads it back with GetValue, because the source row is gone by then. Insert
 * and update rules on segments and structure lines all end in CreateOrUpdateSegmentBorders, which
 * keeps two border lines for a segment that has geometry and a non-zero width, and removes them
 * otherwise. Three of the rules first check a suspend flag on FeatureRulesHelper.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Schematics.Core;
using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting;
using log4net;
using System.Collections.Generic;
using Autodesk.Map.IM.Modules.ElectricCE.API;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
	/// <include file="Autodesk.Map.IM.Modules.ElectricCE.Code.Doc.xml"      path='Classes/Class[@name="FeatureRules"]/*' />
	public class FeatureRules : CommonFeatureRules
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(FeatureRules));

		#region Base

		//Struct
		#region DeleteStructureLine

		/// <include file="Autodesk.Map.IM.Modules.ElectricCE.Code.Doc.xml"      path='Classes/Class[@name="FeatureRules"]/Methods/Method[@name="DeleteStructureLine_BD"]/*' />
		[BeforeDeleteFeatureRuleDef(70, "EL_DeleteStructureLine_BD", "FeatureRuleDescrDeleteStructureLine", "1.00.00",
			Group = "EL_DeleteStructureLine")]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		public void DeleteStructureLine_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
		{
			//If the Suspend property is enabled, don't start delete event.
			if (FeatureRulesHelper.IsDeleteSegmentSuspended)
			{
				// Returns before looking at any event, so while segment deletion is suspended no
				// structure line in the batch touches its segment.
				Log.Debug("suspend");
				return;
			}

			foreach (FidCancelEventArgs args in eventArgs)
			{
				// Compares each new piece's FID_ATTR with the first piece's value, and any match
				// aborts the whole batch with an exception. For example, pieces carrying 42 and 42
				// throw, while pieces carrying 42 and 43 pass on and are then skipped as part of a
				// split.
				if (args.IsPartOfSplit && args.FeatureClass.Attributes.Contains("FID_ATTR"))
				{
					long firstFid = args.SplitEventArgs.NewFeatures[0].Attributes.Get("FID_ATTR").ValueLong;
					for (int index = 1; index < args.SplitEventArgs.NewFeatures.Count; index++)
					{
						if (firstFid ==
						    args.SplitEventArgs.NewFeatures[index].Attributes.Get("FID_ATTR").ValueLong)
						{
							throw new InvalidOperationElectricException(Resources
								.ExceptionTextTheElectricModuleDoesNotSupportSoftSplit);
						}
					}
				}

				//Execute only if it's not part of a merge or split is happening. No support for soft merge/split.
				if (args.IsPartOfJoin || args.IsPartOfSplit)
				{
					// Joins and splits that pass the check are left alone, so the segment is not
					// deleted when its line is split or merged.
					continue;
				}

				long fid = args.FID;
				FeatureClass featureClass = args.FeatureClass;

				Log.DebugFormat("Before Delete Structure Line {0}", fid);

				if (featureClass == null)
				{
					Log.Debug("FeatureClass is null");
					continue;
				}

				// Only EL_STR_LINE features are handled; any other class is logged and skipped.
				if (!featureClass.Name.Equals("EL_STR_LINE",
					System.StringComparison.InvariantCultureIgnoreCase))
				{
					Log.ErrorFormat("Wrong feature class {0}", featureClass.Name);
					continue;
				}

				//delete object
				Feature feature = featureClass.GetFeature(fid);
				Electric.Common.API.ISegment segment = Segment.Get(feature);
				if (segment != null)
				{
					// The line's own delete depends on the segment delete: if DeleteFeature
					// returns false, Cancel becomes true and the structure line stays. When no
					// segment is found, Cancel is left unchanged.
					args.Cancel = !((IFeatureItem)segment).FeatureClass.DeleteFeature(((IFeatureItem)segment).FID);
				}
			}
		}

		#endregion

		//Line
		#region DeleteElLine

		/// <include file="Autodesk.Map.IM.Modules.ElectricCE.Code.Doc.xml"      path='Classes/Class[@name="FeatureRules"]/Methods/Method[@name="DeleteElLine_BD"]/*' />
		[BeforeDeleteFeatureRuleDef(70, "EL_DeleteElLine_BD", "FeatureRuleDescrDeleteElLine", "1.00.00",
			Group = "EL_DeleteElLine")]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		public void DeleteElLine_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
		{
			//If the Suspend property is enabled, don't start delete event.
			if (FeatureRulesHelper.IsDeleteConductorSuspended)
			{
				Log.Debug("suspend");
				return;
			}

			foreach (FidCancelEventArgs args in eventArgs)
			{
				// The same FID_ATTR repeat check as in the structure-line rule, here applied to
				// electric lines.
				if (args.IsPartOfSplit && args.FeatureClass.Attributes.Contains("FID_ATTR"))
				{
					long firstFid = args.SplitEventArgs.NewFeatures[0].Attributes.Get("FID_ATTR").ValueLong;
					for (int index = 1; index < args.SplitEventArgs.NewFeatures.Count; index++)
					{
						if (firstFid ==
						    args.SplitEventArgs.NewFeatures[index].Attributes.Get("FID_ATTR").ValueLong)
						{
							throw new InvalidOperationElectricException(Resources
								.ExceptionTextTheElectricModuleDoesNotSupportSoftSplit);
						}
					}
				}

				//Execute only if it's not part of a merge or split is happening. No support for soft merge/split.
				if (args.IsPartOfJoin || args.IsPartOfSplit)
				{
					continue;
				}

				long fid = args.FID;
				FeatureClass featureClass = args.FeatureClass;

				if (featureClass == null)
				{
					continue;
				}

				if (!featureClass.Name.Equals("EL_LINE",
					System.StringComparison.InvariantCultureIgnoreCase))
				{
					Log.ErrorFormat("Wrong feature class {0}", featureClass.Name);
					continue;
				}

				//delete object
				Feature feature = featureClass.GetFeature(fid);
				// A feature that cannot be loaded is skipped before Conductor.Get is called.
				if (feature == null)
				{
					continue;
				}

				Electric.Common.API.IConductor conductor = Conductor.Get(feature);
				if (conductor != null)
				{
					// A failed conductor delete cancels the electric line's delete.
					args.Cancel = !((IFeatureItem)conductor).FeatureClass.DeleteFeature(((IFeatureItem)conductor).FID);
				}
			}
		}

		#endregion

		//duct area

		#region DeleteDuctArea

		/// <include file="Autodesk.Map.IM.Modules.ElectricCE.Code.Doc.xml"      path='Classes/Class[@name="FeatureRules"]/Methods/Method[@name="DeleteDuctAreat_BD"]/*' />
		[BeforeDeleteFeatureRuleDef(70, "EL_DeleteDuctArea_BD", "FeatureRuleDescrDeleteDuctArea", "1.00.00",
			Group = "EL_DeleteDuctArea")]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		public void DeleteDuctAreat_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// The suspend flag is checked for each event. While it is set, every event is skipped,
			// so no duct FID is stored for the after-delete rule to act on.
			foreach (FidCancelEventArgs args in eventArgs)
			{
				long fid = args.FID;
				FeatureClass featureClass = args.FeatureClass;

				Log.DebugFormat("Before Delete Duct {0}", fid);

				//If the Suspend property is enabled, don't start delete event.
				if (FeatureRulesHelper.IsDeleteDuctSuspended)
				{
					Log.Debug("suspend");
					continue;
				}

				if (!featureClass.Name.Equals("EL_DUCT_AREA",
					System.StringComparison.InvariantCultureIgnoreCase))
				{
					Log.ErrorFormat("Wrong feature class {0}", featureClass.Name);
					continue;
				}

				// The duct area is loaded while its row still exists, because its DuctFID must be
				// read before the delete goes through.
				API.DuctArea ductArea = API.DuctArea.Get(this.Connection, fid);
				if (ductArea == null)
				{
					Log.ErrorFormat("Duct {0} not found", fid);
					continue;
				}

				//Store Duct from object.
				SetValue(args, ductArea.DuctFID);
			}
		}

		#endregion


		#region DeleteDuctArea

		/// <include file="Autodesk.Map.IM.Modules.ElectricCE.Code.Doc.xml"      path='Classes/Class[@name="FeatureRules"]/Methods/Method[@name="DeleteDuctAreat_AD"]/*' />
		[AfterDeleteFeatureRuleDef(135, "EL_DeleteDuctArea_AD", "FeatureRuleDescrDeleteDuctArea", "1.00.00",
			Group = "EL_DeleteDuctArea")]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		public void DeleteDuctAreat_AD(FidEventArgs[] eventArgs, params string[] parameters)
		{
			// Runs after the delete at priority 135 and acts only on events whose stored value is
			// a long, which is the duct FID recorded by DeleteDuctAreat_BD.
			foreach (FidEventArgs args in eventArgs)
			{
				long fid = args.FID;
				FeatureClass featureClass = args.FeatureClass;
				Log.DebugFormat("After Delete Duct Area {0}", fid);

				if (!featureClass.Name.Equals("EL_DUCT_AREA",
					System.StringComparison.InvariantCultureIgnoreCase))
				{
					Log.ErrorFormat("Wrong feature class {0}", featureClass.Name);
					continue;
				}

				//restore duct from object
				if (GetValue(args) is long ductFid)
				{
					//delete object
					IDuct duct = Electric.Common.API.Duct.Get(this.Connection, ductFid);
					// If no duct is found for the stored FID, Get returns null and nothing is
					// deleted.
					if (duct != null)
					{
						((IFeatureItem)duct).Delete();
					}
				}
			}
		}

		#endregion

		#endregion

		#region Sementbrorder

		#region UpdateSegmentBorders_StrLine_BU

		///<include file="Autodesk.Map.IM.Modules.ElectricCE.Code.Doc.xml"       path='Classes/Class[@name="FeatureRules"]/Methods/Method[@name="UpdateSegmentBorders_StrLine_BU"]/*' />
		[BeforeInsertUpdateFeatureRuleDef(
			70,
			"EL_UpdateSegmentBorders_StrLine_BU",
			"FeatureRuleDescrUpdateSegmentBorders",
			RuleTriggerEvent.BeforeUpdate,
			"1.00.00",
			Column = "GEOM"
		)]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		public void UpdateSegmentBorders_StrLine_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// Fires before a GEOM update, so the border lines are rebuilt from the structure
			// line's new geometry.
			foreach (FeatureCancelEventArgs args in eventArgs)
			{
				Feature feature = args.Feature;
				if (feature == null)
				{
					Log.Debug("Feature is null");
					continue;
				}

				FeatureClass featureClass = feature.FeatureClass;
				if (featureClass == null)
				{
					Log.Debug("FeatureClass is null");
					continue;
				}

				if (!featureClass.Name.Equals("EL_STR_LINE",
					System.StringComparison.InvariantCultureIgnoreCase))
				{
					Log.ErrorFormat("Wrong feature class {0}", featureClass.Name);
					continue;
				}

				Electric.Common.API.ISegment structureLine = Electric.Common.API.Segment.Get(feature);
				if (structureLine == null)
				{
					Log.ErrorFormat("Only attribute feature exists: {0}", feature.FID);
					continue;
				}

				// A missing width and a zero width both skip here, so on a geometry edit of a
				// zero-width line the existing borders are left untouched.
				if (!structureLine.Width.HasValue || structureLine.Width.Value == 0)
				{
					Log.ErrorFormat("Updated {0} feature has no value in {1} attribute. Segment Borders can't be updated",
						featureClass.Name, "WIDTH");
					continue;
				}

				if (!((IGeometryFeatureItem)structureLine).HasGeometry)
				{
					Log.ErrorFormat("Updated {0} feature has no geometry. Segment Borders can't be updated",
						featureClass.Name);
					continue;
				}

				CreateOrUpdateSegmentBorders(structureLine);
			}
		}

		#endregion

		#region UpdateSegmentBorders_Segment_BU

		///<include file="Autodesk.Map.IM.Modules.ElectricCE.Code.Doc.xml"       path='Classes/Class[@name="FeatureRules"]/Methods/Method[@name="UpdateSegmentBorders_Segment_BU"]/*' />
		[BeforeInsertUpdateFeatureRuleDef(
			70,
			"EL_UpdateSegmentBorders_Segment_BU",
			"FeatureRuleDescrUpdateSegmentBorders",
			RuleTriggerEvent.BeforeUpdate,
			"1.00.00",
			Column = "WIDTH"
		)]
		[RuleFeatureClassType(FeatureClassType.Attribute)]
		public void UpdateSegmentBorders_Segment_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// Fires before a WIDTH update on EL_SEGMENT attribute features.
			foreach (FeatureCancelEventArgs args in eventArgs)
			{
				Feature feature = args.Feature;
				if (feature == null)
				{
					Log.Debug("Feature is null");
					continue;
				}

				FeatureClass featureClass = feature.FeatureClass;
				if (featureClass == null)
				{
					Log.Debug("FeatureClass is null");
					continue;
				}

				if (!featureClass.Name.Equals("EL_SEGMENT",
					System.StringComparison.InvariantCultureIgnoreCase))
				{
					Log.ErrorFormat("Wrong feature class {0}", featureClass.Name);
					continue;
				}

				Electric.Common.API.ISegment segment = Electric.Common.API.Segment.Get(feature);
				if (segment == null)
				{
					Log.ErrorFormat("Only attribute feature exists: {0}", feature.FID);
					continue;
				}

				// Only a missing width is rejected here. A width of 0 goes on to
				// CreateOrUpdateSegmentBorders, which then deletes the existing borders; for
				// example, changing WIDTH from 1.5 to 0 removes both border lines.
				if (!segment.Width.HasValue)
				{
					Log.ErrorFormat("Newly created {0} feature has no value in {1} attribute. Segment Borders can't be created",
						featureClass.Name, "WIDTH");
					continue;
				}

				if (!((IGeometryFeatureItem)segment).HasGeometry)
				{
					Log.ErrorFormat("Newly created {0} feature has no geometry. Segment Borders can't be created",
						featureClass.Name);
					continue;
				}

				CreateOrUpdateSegmentBorders(segment);
			}
		}

		#endregion

		#region DeleteSegmentBorders

		///<include file="Autodesk.Map.IM.Modules.ElectricCE.Code.Doc.xml"       path='Classes/Class[@name="FeatureRules"]/Methods/Method[@name="DeleteSegmentBorders_BD"]/*' />
		[BeforeDeleteFeatureRuleDef(
			70,
			"EL_DeleteSegmentBorders_BD",
			"FeatureRuleDescrDeleteSegmentBorders",
			"1.00.00"
		)]
		public void DeleteSegmentBorders_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// There is no feature-class check: each FID is looked up as a segment on the
			// connection, and FIDs with no segment are logged and skipped.
			foreach (FidCancelEventArgs args in eventArgs)
			{
				long fid = args.FID;

				Segment segment = (Segment)Electric.Common.API.Segment.Get(this.Connection, fid);
				if (segment == null)
				{
					Log.ErrorFormat("Segment API object could not be retrieved for fid: {0}. Segment Borders can't be deleted",
						fid);
					continue;
				}

				FeatureItemCollection<SegmentBorder> segmentBorders = segment.GetSegmentBorders();

				//since this is called before deleting happens, 
				//collection need to be stored, 
				//since segment no longer exists after deletion is handled
				SetValue(args, segmentBorders);
			}
		}

		///<include file="Autodesk.Map.IM.Modules.ElectricCE.Code.Doc.xml"       path='Classes/Class[@name="FeatureRules"]/Methods/Method[@name="DeleteSegmentBorders_AD"]/*' />
		[AfterDeleteFeatureRuleDef(
			135,
			"EL_DeleteSegmentBorders_AD",
			"FeatureRuleDescrDeleteSegmentBorders",
			"1.00.00"
		)]
		public void DeleteSegmentBorders_AD(FidEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (FidEventArgs args in eventArgs)
			{
				//since the segment no longer exists, deleting it's related border lines needs to be handled manually
				//since this is called after deleting happens, get collection from container
				if (GetValue(args) is FeatureItemCollection<SegmentBorder> segmentBorders)
				{
					// Deletes from the last index down, so the remaining indexes stay valid if
					// each Delete removes its item from the collection.
					for (int index = segmentBorders.Count - 1; index >= 0; index--)
					{
						segmentBorders[index].Delete();
					}
				}
			}
		}

		#endregion


		/// <summary>
		/// Reads the segment's current borders first so that every branch can remove or reuse them.
		/// If the geometry is missing or the width is null or 0, all borders are deleted. With
		/// exactly 2 borders, both are moved onto new geometry. Any other count (0, 1, 3 and so on)
		/// is deleted and two new borders are inserted. For example, a new segment with width 2 and
		/// no borders gets two inserted borders whose SegmentFID is the segment's FID.
		/// </summary>
		private void CreateOrUpdateSegmentBorders(Electric.Common.API.ISegment segment)
		{
			FeatureItemCollection<SegmentBorder> segmentBorders = segment.GetSegmentBorders();

			LineString geometry = segment.Geometry;

			// if segment has not geometry, delete if exist
			if (geometry == null)
			{
				DeleteSegmentBorders(segmentBorders);
				return;
			}

			// if segment has not width, delete if exist
			if (!segment.Width.HasValue || segment.Width.Value == 0)
			{
				DeleteSegmentBorders(segmentBorders);
				return;
			}

			if (segmentBorders.Count == 2)
			{
				// MultiplyGeometry is asked for 2 geometries from the segment line, using the
				// width and Symmetric distribution. The result is read at indexes 0 and 1, so it
				// must hold at least two items.
				LeftRightOffset layoutingProfile = new LeftRightOffset();
				List<Geometry> newGeometry = Facade.Instance.MultiplyGeometry(
					geometry,
					2,
					ref layoutingProfile,
					segment.Width.Value,
					MultilineDistribution.Symmetric
				);

				// Reusing the two existing borders keeps their FIDs; each one gets its new
				// geometry and is written with Update.
				for (int index = 0; index < 2; index++)
				{
					segmentBorders[index].Geometry = newGeometry[index];
					segmentBorders[index].Update();
				}
			}
			else
			{
				// Any other count, such as 1 or 3, is cleared first, so after the inserts the
				// segment has exactly two borders.
				DeleteSegmentBorders(segmentBorders);

				LeftRightOffset layoutingProfile = new LeftRightOffset();
				List<Geometry> newGeometry = Facade.Instance.MultiplyGeometry(
					geometry,
					2,
					ref layoutingProfile,
					segment.Width.Value,
					MultilineDistribution.Symmetric
				);

				//creating new segment borders
				for (int index = 0; index < 2; index++)
				{
					SegmentBorder segmentBorder = SegmentBorder.CreateNew(this.Connection);
					// SegmentFID links the border to its segment before Insert writes it.
					segmentBorder.SegmentFID = segment.FID;
					segmentBorder.Geometry = newGeometry[index];
					segmentBorder.Insert();
				}
			}
		}

		#region CreateSegmentBorders

		///<include file="Autodesk.Map.IM.Modules.ElectricCE.Code.Doc.xml"       path='Classes/Class[@name="FeatureRules"]/Methods/Method[@name="CreateSegmentBorders_BI"]/*' />
		[BeforeInsertUpdateFeatureRuleDef(
			70,
			"EL_CreateSegmentBorders_BI",
			"FeatureRuleDescrCreateSegmentBorders",
			RuleTriggerEvent.BeforeInsert,
			"1.00.00"
		)]
		[RuleFeatureClassType(FeatureClassType.Attribute)]
		public void CreateSegmentBorders_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// Fires before insert on EL_SEGMENT attribute features. Segments with a missing or
			// zero width, or with no geometry, are logged and inserted without borders.
			foreach (FeatureCancelEventArgs args in eventArgs)
			{
				Feature feature = args.Feature;
				if (feature == null)
				{
					Log.Debug("Feature is null");
					continue;
				}

				FeatureClass featureClass = feature.FeatureClass;
				if (featureClass == null)
				{
					Log.Debug("FeatureClass is null");
					continue;
				}

				if (!featureClass.Name.Equals("EL_SEGMENT",
					System.StringComparison.InvariantCultureIgnoreCase))
				{
					Log.ErrorFormat("Wrong feature class {0}", featureClass.Name);
					continue;
				}

				Electric.Common.API.ISegment segment = Electric.Common.API.Segment.Get(feature);
				if (segment == null)
				{
					Log.ErrorFormat("Only attribute feature exists: {0}", feature.FID);
					continue;
				}

				if (!segment.Width.HasValue || segment.Width.Value == 0)
				{
					Log.ErrorFormat("Newly created {0} feature has no value in {1} attribute. Segment Borders can't be created",
						featureClass.Name, "WIDTH");
					continue;
				}

				if (!((IGeometryFeatureItem)segment).HasGeometry)
				{
					Log.ErrorFormat("Newly created {0} feature has no geometry. Segment Borders can't be created",
						featureClass.Name);
					continue;
				}

				CreateOrUpdateSegmentBorders(segment);
			}
		}

		#endregion

		#region Helper

		/// <summary>
		/// A null collection does nothing; otherwise borders are deleted back to front, as in
		/// DeleteSegmentBorders_AD.
		/// </summary>
		private static void DeleteSegmentBorders(FeatureItemCollection<SegmentBorder> segmentBorders)
		{
			if (segmentBorders != null)
			{
				for (int index = segmentBorders.Count - 1; index >= 0; index--)
				{
					segmentBorders[index].Delete();
				}
			}
		}
		#endregion
		#endregion
	}
}

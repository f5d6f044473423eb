/*
 * Rejects a feature whose geometry fails validation or whose bounds leave the extents of a named
 * feature class. The rule reads that class name from its first parameter and looks it up on the
 * connection. It does nothing if the lookup returns null. For each feature with a geometry it
 * first validates against the class tolerance. It then checks the geometry's bounding corners
 * against the class extents in two or three dimensions. The first failure throws
 * FeatureIsInvalidException, so the remaining features in the batch are not checked.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;

using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.BaseFeatureRules {
	/// <summary>
	/// Validates geometry and throws exception if geometry is invalid.
	/// </summary>
	public class ValidateGeometry : ServerSideReplacement {

		private const string RuleVersion = "8.00.09";
		private const long validateGeomRuleDefID = 50L;
		#region BeforeInsertUpdate

		[BeforeInsertUpdateFeatureRuleDef(10, "Validate geometry", "descrValidateGeometry", RuleTriggerEvent.Insert | RuleTriggerEvent.Update, RuleVersion,Column="GEOM", FixedRuleDefId = validateGeomRuleDefID)]
		[RuleParameter(1, "feature class name")]
		[RuleFeatureClassType(FeatureClassType.Point)]
		[RuleFeatureClassType(FeatureClassType.CompoundLineString)]
		[RuleFeatureClassType(FeatureClassType.Polygon)]
		[RuleFeatureClassType(FeatureClassType.CompoundPolygon)]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		private void ValidateGeometry_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters) {
			string fcName = ParseStringParameterValue(parameters, 0);
			FeatureClass fc = Connection.FeatureClasses[fcName];
			if (fc == null) {
				return;
			}
			// Built once from the class extents and reused for every feature in the batch.
			Graphic.BoundingCube cube = new Graphic.BoundingCube(fc.MinX, fc.MinY, fc.MinZ, fc.MaxX, fc.MaxY, fc.MaxZ);
			foreach (FeatureCancelEventArgs eventArg in eventArgs) {
				Feature feature = eventArg.Feature;
				if (feature != null) {
					Graphic.Geometry geometry = feature.Geometry;
					if (geometry != null) {
						if (!geometry.ValidateGeometry(fc.Tolerance)) {
							// The formatted message, naming the feature through GetStringForUser,
							// travels as the inner DummyException.
							throw new Exception.DbException.FeatureIsInvalidException(new DummyException(string.Format(Properties.Resources.InvalidGeometryFound, eventArg.Feature.GetStringForUser())));
						}
						Graphic.BoundingCube c = geometry.Bounds;
						// Only the minimum and maximum corners of the bounds are tested, and both
						// must lie inside; any Dimensions value other than 2 also checks Z.
						if (fc.Dimensions == 2) {
							if (!cube.LiesWithin(c.MinX, c.MinY) || !cube.LiesWithin(c.MaxX, c.MaxY)) {
								throw new Exception.DbException.FeatureIsInvalidException(new DummyException(string.Format(Properties.Resources.GeometryOutOfExtents, eventArg.Feature.GetStringForUser())));
							}
						} else {
							if (!cube.LiesWithin(c.MinX, c.MinY, c.MinZ) || !cube.LiesWithin(c.MaxX, c.MaxY, c.MaxZ)) {
								throw new Exception.DbException.FeatureIsInvalidException(new DummyException(string.Format(Properties.Resources.GeometryOutOfExtents, eventArg.Feature.GetStringForUser())));
							}
						}
					}
				}
			}
		}

		[Serializable]
		private class DummyException : System.Exception, Exception.IWrapperException {
			internal DummyException(string message) : base(message) { }
		}
		#endregion
	}
}

using Autodesk.Map.IM.BaseFeatureRules.Properties;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.BaseFeatureRules
{
    /// <summary>
    /// This file contains validate intersection geometry rules for the smp.
    /// </summary>
    public class ValidateIntersectionGeometryRules : ServerSideReplacement
    {
        /// <summary>
        /// This version string is passed to every rule definition in this class.
        /// </summary>
        private const string RuleVersion = "8.00.10";

        #region Intersection polygon feature rules

        #region Constants

        /// <summary>
        /// The constant representing the fixed rule def id of the BI intersection polygon rule def.
        /// </summary>
        private const long RULE_DEF_ID_POLYGON_BI = 29L;
        /// <summary>
        /// The constant representing the fixed rule def id of the AD intersection polygon rule def.
        /// </summary>
        private const long RULE_DEF_ID_POLYGON_AD = 31L;
        /// <summary>
        /// The constant representing the fixed rule def id of the BD intersection polygon rule def.
        /// </summary>
        private const long RULE_DEF_ID_POLYGON_BD = 35L;
        /// <summary>
        /// The constant representing the fixed rule def id of the BI intersection line rule def.
        /// </summary>
        private const long RULE_DEF_ID_LINE_BI = 33L;
        /// <summary>
        /// The constant representing the fixed rule def id of the AD intersection line rule def.
        /// </summary>
        private const long RULE_DEF_ID_LINE_AD = 34L;
        /// <summary>
        /// The constant representing the fixed rule def id of the BD intersection line rule def.
        /// </summary>
        private const long RULE_DEF_ID_LINE_BD = 36L;
        /// <summary>
        /// The constant representing the name of the FID_PRIM attribute.
        /// </summary>
        private const string ATTR_FID_PRIM = "FID_PRIM";
        /// <summary>
        /// The constant representing the name of the FID_SEC attribute.
        /// </summary>
        private const string ATTR_FID_SEC = "FID_SEC";
        /// <summary>
        /// The constant representing the name of the AREA attribute.
        /// </summary>
        private const string ATTR_AREA = "AREA";
        /// <summary>
        /// The constant representing the name of the poly rule group.
        /// </summary>
        private const string POLY_RULE_GROUP = "Validate intersection polygon";
        /// <summary>
        /// The constant representing the name of the BI poly rule.
        /// </summary>
        private const string POLY_RULE_NAME_BI = "Validate Intersection Polygon BI";
        /// <summary>
        /// The constant representing the name of the BD poly rule.
        /// </summary>
        private const string POLY_RULE_NAME_BD = "Validate Intersection Polygon BD";
        /// <summary>
        /// The constant representing the name of the AD poly rule.
        /// </summary>
        private const string POLY_RULE_NAME_AD = "Validate Intersection Polygon AD";
        /// <summary>
        /// The constant representing the name of the poly rule description resource.
        /// </summary>
        private const string POLY_RULE_DESCR = "descrValidateIntersectionPolygon";
        /// <summary>
        /// The constant representing the name of the line rule group.
        /// </summary>
        private const string LINE_RULE_GROUP = "Validate intersection line";
        /// <summary>
        /// The constant representing the name of the BI line rule.
        /// </summary>
        private const string LINE_RULE_NAME_BI = "Validate Intersection Line BI";
        /// <summary>
        /// The constant representing the name of the BD line rule.
        /// </summary>
        private const string LINE_RULE_NAME_BD = "Validate Intersection Line BD";
        /// <summary>
        /// The constant representing the name of the AD line rule.
        /// </summary>
        private const string LINE_RULE_NAME_AD = "Validate Intersection Line AD";
        /// <summary>
        /// The constant representing the name of the line rule description resource.
        /// </summary>
        private const string LINE_RULE_DESCR = "descrValidateIntersectionLine";

        #endregion

        #region BI/U (BeforeInsertUpdate)

        /// <summary>
        /// Validates polygon geometries to remove geometries which are not valid or result in polygons with too
        /// small areas.
        /// </summary>
        /// <param name="eventArgs">An array of FeatureCancelEventArgs.</param>
        /// <param name="parameters">The rule parameters object defined in the GUI:
        /// <list type="bullet">
        ///     <item>[0] The name of the error feature class to write information about what geometries are invalid.
        ///     </item>
        ///     <item>[1] The name of the intersection whose intersection feature we should validate.</item>
        ///     <item>[2] The number of decimals to round the geometry to.</item>
        /// </list></param>
        [BeforeInsertUpdateFeatureRuleDef(30, POLY_RULE_NAME_BI, POLY_RULE_DESCR, RuleTriggerEvent.Insert |
                                                                  RuleTriggerEvent.Update,
                                                                   RuleVersion,
                                                                   Group = POLY_RULE_GROUP,
                                                                   FixedRuleDefId = RULE_DEF_ID_POLYGON_BI)]
        [RuleParameter(1, "error feature class name", DefaultValue = "_TSER")]
        [RuleParameter(2, "name of the intersection")]
        [RuleParameter(3, "number of decimals to round", DefaultValue = "3")]
        [RuleFeatureClassType(FeatureClassType.Polygon)]
        private void ValidateIntersectionPolygon_BI(FeatureCancelEventArgs[] eventArgs,
            params string[] parameters)
        {
            string errorFcName = ParseStringParameterValue(parameters, 0);
            string intersectionName = ParseStringParameterValue(parameters, 1);
            // If no decimals value is given, rounding uses 3 decimals.
            int decimals = ParseIntParameterValue(parameters, 2, 3);

            // If the named intersection cannot be found, the whole batch is left unvalidated. No
            // error records are written and no event is cancelled.
            Intersection intersection = this.Connection.Intersections[intersectionName];
            if (intersection == null)
            {
                return;
            }

            // Without the error feature class, nothing in the batch is checked, not even the area
            // cut-off.
            FeatureClass errorFc = this.Connection.FeatureClasses[errorFcName];
            if (errorFc == null)
            {
                return;
            }

            // The tolerance is the larger of the intersection's tolerance and its result feature
            // class's tolerance. With 0.001 and 0.005, validation, simplification and the
            // small-area cut-off all use 0.005.
            double linearTolerance = Math.Max(intersection.Tolerance,
                intersection.IntersectionFeatureClass.Tolerance);

            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Feature insertedFeature = args.Feature;
                if (insertedFeature == null)
                {
                    continue;
                }
                Autodesk.Map.IM.Graphic.Geometry geometry = insertedFeature.Geometry;
                if (geometry == null)
                {
                    continue;
                }
                // Geometries that are not polygons pass through untouched.
                Autodesk.Map.IM.Graphic.Polygon polygon = geometry as Autodesk.Map.IM.Graphic.Polygon;
                if (polygon == null)
                {
                    continue;
                }

                // The flag starts true and only turns false when the first validation fails. A
                // geometry that is valid as received is never simplified or rounded.
                bool isValid = true;

                // Make geometry valid.
                if (!geometry.ValidateGeometry(linearTolerance))
                {
                    isValid = false;

                    try
                    {
                        Autodesk.Map.IM.PlaneGeometry.Polygon2D polygon2D = polygon.ToPolygon2D();
                        // The polygon is simplified on a plane-geometry copy. A null result leaves
                        // isValid false, so the feature goes down the error path.
                        polygon2D = polygon2D.GetSimplified(Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(linearTolerance));
                        if (polygon2D != null)
                        {
                            Autodesk.Map.IM.Graphic.Polygon simpledPolygon = polygon2D.ToPolygon();
                            // Rounding runs after simplification, and the result is validated
                            // again because rounding moves vertices. With 3 decimals, 1234.56789
                            // becomes 1234.568.
                            simpledPolygon.RoundGeometry(decimals);
                            if (simpledPolygon.ValidateGeometry(linearTolerance))
                            {
                                // The repaired polygon replaces the local variable as well as the
                                // feature's geometry, so the area fallback below measures the
                                // repaired shape.
                                polygon = simpledPolygon;
                                insertedFeature.Geometry = polygon;
                                isValid = true;
                            }
                        }
                    }
                    catch (Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException)
                    {
                        // Failed to validate geometry
                    }
                }

                // Add invalid features to error feature class.
                if (!isValid)
                {
                    // A geometry that stays invalid is not rejected. The feature is still saved,
                    // only without geometry, and the error record below is what marks it.
                    insertedFeature.Geometry = null;
                    long fidPrim = insertedFeature.Attributes.Get(ATTR_FID_PRIM).ValueLong;
                    long fidSec = insertedFeature.Attributes.Get(ATTR_FID_SEC).ValueLong;
                    // Existing error records for this FID_PRIM/FID_SEC pair are removed first, so
                    // repeated inserts or updates of the same result leave one record from this
                    // rule rather than piling up duplicates.
                    errorFc.DeleteFeatures(String.Format("{0} = {1} and {2} = {3}", ATTR_FID_PRIM,
                                                                         fidPrim, ATTR_FID_SEC, fidSec));
                    Feature feature = errorFc.CreateFeature();
                    feature.Attributes.Get(ATTR_FID_PRIM).Value = fidPrim;
                    feature.Attributes.Get(ATTR_FID_SEC).Value = fidSec;
                    errorFc.InsertFeature(ref feature);

                }

                // An AREA of exactly 0 is taken as not yet computed, and the area is then measured
                // from the geometry instead.
                double area = insertedFeature.Attributes.Get(ATTR_AREA).ValueDouble;
                if (area == 0)
                {
                    // The polygon variable still holds the simplified geometry if the repair
                    // succeeded, or the original one otherwise, even when the feature's geometry
                    // was cleared above.
                    area = polygon.ToPolygon2D().CalculateArea();
                }
                // The area is compared against the linear tolerance value itself, so with a
                // tolerance of 0.005 a polygon of area 0.004 loses its geometry. This check also
                // runs for features already handled as invalid above.
                if (area < linearTolerance)
                {
                    insertedFeature.Geometry = null;
                }
            }
        }

        #endregion

        #region BD (BeforeDelete)

        /// <summary>
        /// Makes sure that the delete flags for prim and sec fid can be checked by the AD rule.
        /// </summary>
        /// <param name="eventArgs">An array of FidCancelEventArgs.</param>
        /// <param name="parameters">The rule parameters object defined in the GUI:
        /// </param>
        [BeforeDeleteFeatureRuleDef(50, POLY_RULE_NAME_BD, POLY_RULE_DESCR,
                                                                   RuleVersion,
                                                                   Group = POLY_RULE_GROUP,
                                                                   FixedRuleDefId = RULE_DEF_ID_POLYGON_BD)]
        [RuleFeatureClassType(FeatureClassType.Polygon)]
        private void ValidateIntersectionPolygon_BD(FidCancelEventArgs[] eventArgs,
            params string[] parameters)
        {
            foreach (FidCancelEventArgs args in eventArgs)
            {
                // The feature is read before the delete happens, because after the delete its
                // FID_PRIM and FID_SEC can no longer be fetched. The after-delete rule depends on
                // this pair being stored here.
                Feature deletedFeature = args.FeatureClass.GetFeature(args.FID);
                if (deletedFeature == null)
                {
                    // When the feature cannot be found, no value is stored, and the after-delete
                    // rule then skips this FID.
                    continue;
                }
                long fidPrim = deletedFeature.Attributes.Get(ATTR_FID_PRIM).ValueLong;
                long fidSec = deletedFeature.Attributes.Get(ATTR_FID_SEC).ValueLong;
                // The pair is stored against this event so that ValidateIntersectionPolygon_AD can
                // find the error records once the row is gone.
                SetValue(args, new KeyValuePair<long, long>(fidPrim, fidSec));
            }
        }

        #endregion

        #region AD (AfterDelete)

        /// <summary>
        /// Deletes features dependent on the deleted feature.
        /// </summary>
        /// <param name="eventArgs">An array of FidEventArgs.</param>
        /// <param name="parameters">The rule parameters object defined in the GUI:
        /// </param>
        [AfterDeleteFeatureRuleDef(130, POLY_RULE_NAME_AD, POLY_RULE_DESCR,
                                                                   RuleVersion,
                                                                   Group = POLY_RULE_GROUP,
                                                                   FixedRuleDefId = RULE_DEF_ID_POLYGON_AD)]
        [RuleParameter(1, "error feature class name", DefaultValue = "_TSER")]
        [RuleFeatureClassType(FeatureClassType.Polygon)]
        private void ValidateIntersectionPolygon_AD(FidEventArgs[] eventArgs,
            params string[] parameters)
        {
            string errorFcName = ParseStringParameterValue(parameters, 0);
            // If the error feature class is missing, the error records of deleted results are left
            // in place.
            FeatureClass errorFc = this.Connection.FeatureClasses[errorFcName];
            if (errorFc == null)
            {
                return;
            }
            foreach (FidEventArgs args in eventArgs)
            {
                // The value is null when the before-delete rule stored nothing for this event.
                object valueObj = GetValue(args);
                if (valueObj != null)
                {
                    // The stored object is always the boxed pair set in the before-delete rule,
                    // with FID_PRIM as Key and FID_SEC as Value.
                    KeyValuePair<long, long> valuePair = (KeyValuePair<long, long>)valueObj;
                    // Every error record for the deleted result's pair is removed, whichever rule
                    // wrote it.
                    errorFc.DeleteFeatures(String.Format("{0} = {1} and {2} = {3}", ATTR_FID_PRIM,
                        valuePair.Key, ATTR_FID_SEC, valuePair.Value));
                }
            }
        }

        #endregion

        #endregion

        #region Intersection line feature rules

        #region BI/U (BeforeInsertUpdate)

        /// <summary>
        /// Validates line geometries to remove geometries which are not valid.
        /// </summary>
        /// <param name="eventArgs">An array of FeatureCancelEventArgs.</param>
        /// <param name="parameters">The rule parameters object defined in the GUI:
        /// <list type="bullet">
        ///     <item>[0] The name of the error feature class to write information about what geometries are invalid.
        ///     </item>
        ///     <item>[1] The name of the intersection whose intersection feature we should validate.</item>
        ///     <item>[2] The number of decimals to round the geometry to.</item>
        /// </list></param>
        [BeforeInsertUpdateFeatureRuleDef(30, LINE_RULE_NAME_BI, POLY_RULE_DESCR, RuleTriggerEvent.Insert |
                                                                  RuleTriggerEvent.Update,
                                                                   RuleVersion,
                                                                   Group = LINE_RULE_GROUP,
                                                                   FixedRuleDefId = RULE_DEF_ID_LINE_BI)]
        [RuleParameter(1, "error feature class name", DefaultValue = "_TSER")]
        [RuleParameter(2, "name of the intersection")]
        [RuleParameter(3, "number of decimals to round", DefaultValue = "3")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        private void ValidateIntersectioLine_BI(FeatureCancelEventArgs[] eventArgs,
            params string[] parameters)
        {
            string errorFcName = ParseStringParameterValue(parameters, 0);
            string intersectionName = ParseStringParameterValue(parameters, 1);
            int decimals = ParseIntParameterValue(parameters, 2, 3);

            Intersection intersection = this.Connection.Intersections[intersectionName];
            if (intersection == null)
            {
                return;
            }

            FeatureClass errorFc = this.Connection.FeatureClasses[errorFcName];
            if (errorFc == null)
            {
                return;
            }

            // This uses the same combined tolerance as the polygon rule, the larger of the
            // intersection's and the result class's tolerance.
            double linearTolerance = Math.Max(intersection.Tolerance,
                intersection.IntersectionFeatureClass.Tolerance);

            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Feature insertedFeature = args.Feature;
                if (insertedFeature == null)
                {
                    continue;
                }
                Autodesk.Map.IM.Graphic.Geometry geometry = insertedFeature.Geometry;
                if (geometry == null)
                {
                    continue;
                }

                Autodesk.Map.IM.Graphic.LineString lineString = geometry as Autodesk.Map.IM.Graphic.LineString;
                if (lineString == null)
                {
                    continue;
                }

                // The flag only turns false when the line fails validation as received. Valid
                // lines are left unrounded.
                bool isValid = true;

                // Make geometry valid.
                if (!lineString.ValidateGeometry(linearTolerance))
                {
                    isValid = false;

                    try
                    {
                        Autodesk.Map.IM.PlaneGeometry.Line2D line2D = lineString.ToLine2D();
                        // A null result from simplification keeps the line on the error path.
                        line2D = line2D.GetSimplified(Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(linearTolerance));
                        if (line2D != null)
                        {
                            Autodesk.Map.IM.Graphic.LineString simpledLine = line2D.ToLineString();
                            // Rounding happens after simplification, and the line is validated
                            // again because the rounded vertices can differ from the simplified
                            // ones.
                            simpledLine.RoundGeometry(decimals);
                            if (simpledLine.ValidateGeometry(linearTolerance))
                            {
                                lineString = simpledLine;
                                // Only a line that passes validation after both simplification and
                                // rounding is written back to the feature.
                                insertedFeature.Geometry = lineString;
                                isValid = true;
                            }
                        }
                    }
                    catch (Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException)
                    {
                        // Failed to validate geometry
                    }
                }

                // Add invalid features to error feature class.
                if (!isValid)
                {
                    // An invalid line is saved without geometry and tracked by the error record
                    // below. Unlike polygons, lines have no size cut-off.
                    insertedFeature.Geometry = null;
                    long fidPrim = insertedFeature.Attributes.Get(ATTR_FID_PRIM).ValueLong;
                    long fidSec = insertedFeature.Attributes.Get(ATTR_FID_SEC).ValueLong;
                    // Earlier error records for this pair are deleted first, so one record from
                    // this rule stands for the current state.
                    errorFc.DeleteFeatures(String.Format("{0} = {1} and {2} = {3}", ATTR_FID_PRIM,
                                                                         fidPrim, ATTR_FID_SEC, fidSec));
                    Feature feature = errorFc.CreateFeature();
                    feature.Attributes.Get(ATTR_FID_PRIM).Value = fidPrim;
                    feature.Attributes.Get(ATTR_FID_SEC).Value = fidSec;
                    errorFc.InsertFeature(ref feature);
                }
            }
        }

        #endregion

        #region BD (BeforeDelete)

        /// <summary>
        /// Makes sure that the delete flags for prim and sec fid can be checked by the AD rule.
        /// </summary>
        /// <param name="eventArgs">An array of FidCancelEventArgs.</param>
        /// <param name="parameters">The rule parameters object defined in the GUI:
        /// </param>
        [BeforeDeleteFeatureRuleDef(50, LINE_RULE_NAME_BD, LINE_RULE_DESCR,
                                                                   RuleVersion,
                                                                   Group = LINE_RULE_GROUP,
                                                                   FixedRuleDefId = RULE_DEF_ID_LINE_BD)]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        private void ValidateIntersectionLine_BD(FidCancelEventArgs[] eventArgs,
            params string[] parameters)
        {
            foreach (FidCancelEventArgs args in eventArgs)
            {
                // The pair has to be read while the row still exists. The after-delete rule only
                // sees the FID.
                Feature deletedFeature = args.FeatureClass.GetFeature(args.FID);
                if (deletedFeature == null)
                {
                    continue;
                }
                long fidPrim = deletedFeature.Attributes.Get(ATTR_FID_PRIM).ValueLong;
                long fidSec = deletedFeature.Attributes.Get(ATTR_FID_SEC).ValueLong;
                // This value is read back by ValidateIntersectionLine_AD to delete the matching
                // error records.
                SetValue(args, new KeyValuePair<long, long>(fidPrim, fidSec));
            }
        }

        #endregion

        #region AD (AfterDelete)

        /// <summary>
        /// Deletes features dependent on the deleted feature.
        /// </summary>
        /// <param name="eventArgs">An array of FidEventArgs.</param>
        /// <param name="parameters">The rule parameters object defined in the GUI:
        /// </param>
        [AfterDeleteFeatureRuleDef(130, LINE_RULE_NAME_AD, LINE_RULE_DESCR,
                                                                   RuleVersion,
                                                                   Group = LINE_RULE_GROUP,
                                                                   FixedRuleDefId = RULE_DEF_ID_LINE_AD)]
        [RuleParameter(1, "error feature class name", DefaultValue = "_TSER")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        private void ValidateIntersectionLine_AD(FidEventArgs[] eventArgs,
            params string[] parameters)
        {
            string errorFcName = ParseStringParameterValue(parameters, 0);
            FeatureClass errorFc = this.Connection.FeatureClasses[errorFcName];
            if (errorFc == null)
            {
                return;
            }
            foreach (FidEventArgs args in eventArgs)
            {
                // The value is null when no feature was found before the delete, and then nothing
                // is removed.
                object valueObj = GetValue(args);
                if (valueObj != null)
                {
                    KeyValuePair<long, long> valuePair = (KeyValuePair<long, long>)valueObj;
                    // All error records for the pair are deleted, including ones written for the
                    // polygon result of the same pair.
                    errorFc.DeleteFeatures(String.Format("{0} = {1} and {2} = {3}", ATTR_FID_PRIM,
                        valuePair.Key, ATTR_FID_SEC, valuePair.Value));
                }
            }
        }

        #endregion

        #endregion

    }
}

/*
 * Fills a feature's AREA attribute from its geometry whenever a feature is inserted or updated.
 * The rule method skips features without that attribute and picks a planar or spatial area
 * calculation from the feature class's dimension count. It then compares the result with the
 * largest value the attribute's numeric column can hold. The area helpers return NaN for geometry
 * they cannot measure, and NaN fails that comparison, so both unmeasurable and oversized areas
 * leave AREA null.
 */
using log4net;
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.BaseFeatureRules
{
    /// <summary>
    /// This rule plug in contains rules for polygon area calculations.
    /// </summary>
    public class PolygonAreaRules : FeatureRulePlugIn
    {
        public override bool LicenseAvailable()
        {
            return true;
        }

        /// <summary>
        /// Also registered for point and label classes; geometry there that is neither Polygon nor
        /// MultiPolygon yields NaN below and therefore ends as a null AREA.
        /// </summary>
        [BeforeInsertUpdateFeatureRuleDef(39, "PolygonArea_BIU", "CalculatePolygonAreaBeforeInsertOrUpdate",
            RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, "6.00.30",
            Column = "GEOM", IsDefaultRule = true)]
        [RuleFeatureClassType(FeatureClassType.Polygon)]
        [RuleFeatureClassType(FeatureClassType.Label)]
        [RuleFeatureClassType(FeatureClassType.Point)]
        private void CalculatePolygonArea_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Feature featureToSave = args.Feature;
                Attribute attributeToModify = featureToSave.Attributes["AREA"];

                // Feature classes without an AREA attribute are left untouched, and the loop moves
                // on to the next feature.
                if (attributeToModify == null)
                {
                    continue;
                }

                FeatureClass fc = args.Feature.FeatureClass;
                double area;

                // Dimension 2 uses the planar Polygon2D calculation and 3 uses Polygon3D; any
                // other dimension count gives NaN.
                switch (fc.Dimensions)
                {
                    case 2:
                        area = CalculateArea2D(featureToSave);
                        break;

                    case 3:
                        area = CalculateArea3D(featureToSave);
                        break;

                    default:
                        area = Double.NaN;
                        break;
                }

                // A comparison with NaN is always false, so an unmeasurable geometry takes the
                // null branch, as does an area larger than the column could store.
                if (area <= CalculateMaxValue(attributeToModify))
                {
                    attributeToModify.Value = area;
                }
                else
                {
                    attributeToModify.Value = null;
                }
            }
        }

        private double CalculateArea2D(Feature feature)
        {
            // A single polygon whose conversion fails is logged with the feature's user string and
            // reported as NaN instead of throwing into the save.
            Polygon polygon = feature.Geometry as Polygon;

            if (polygon != null)
            {
                Polygon2D polygon2D;

                try
                {
                    polygon2D = polygon.ToPolygon2D();
                }
                catch (System.Exception e)
                {
                    ILog log = LogManager.GetLogger(GetType());
                    log.Warn("Unable to convert Polygon: " +
                             feature.GetStringForUser(), e);

                    return Double.NaN;
                }

                return polygon2D.CalculateArea();
            }

            MultiPolygon multiPolygon = feature.Geometry as MultiPolygon;

            if (multiPolygon != null)
            {
                // Parts are summed and null parts add nothing. An empty multipolygon yields 0, and
                // one part that fails to convert makes the whole result NaN rather than a partial
                // sum.
                double totalArea = 0;

                foreach (Polygon p in multiPolygon)
                {
                    if (p != null)
                    {
                        Polygon2D polygon2d;

                        try
                        {
                            polygon2d = p.ToPolygon2D();
                        }
                        catch (System.Exception e)
                        {
                            ILog log = LogManager.GetLogger(GetType());
                            log.Warn("Unable to convert MultiPolygon part: " + feature.GetStringForUser(), e);
                            return Double.NaN;
                        }

                        totalArea += polygon2d.CalculateArea();
                    }
                }

                return totalArea;
            }

            return Double.NaN;
        }

        /// <summary>
        /// Mirrors CalculateArea2D step for step but converts to Polygon3D; conversion failures,
        /// null parts and multipolygon sums are handled the same way.
        /// </summary>
        private double CalculateArea3D(Feature feature)
        {
            Polygon polygon = feature.Geometry as Polygon;

            if (polygon != null)
            {
                Polygon3D polygon3D;

                try
                {
                    polygon3D = polygon.ToPolygon3D();
                }
                catch (System.Exception e)
                {
                    ILog log = LogManager.GetLogger(GetType());
                    log.Warn("Unable to convert Polygon: " + feature.GetStringForUser(), e);
                    return Double.NaN;
                }

                return polygon3D.CalculateArea();
            }

            MultiPolygon multiPolygon = feature.Geometry as MultiPolygon;

            if (multiPolygon != null)
            {
                double totalArea = 0;

                foreach (Polygon p in multiPolygon)
                {
                    if (p != null)
                    {
                        Polygon3D polygon3d;

                        try
                        {
                            polygon3d = p.ToPolygon3D();
                        }
                        catch (System.Exception e)
                        {
                            ILog log = LogManager.GetLogger(GetType());
                            log.Warn("Unable to convert MultiPolygon part: " + feature.GetStringForUser(), e);
                            return Double.NaN;
                        }

                        totalArea += polygon3d.CalculateArea();
                    }
                }

                return totalArea;
            }

            return Double.NaN;
        }

        /// <summary>
        /// Gives the upper bound an AREA value may reach before CalculatePolygonArea_BIU stores
        /// null instead.
        /// </summary>
        private double CalculateMaxValue(Attribute attribute)
        {
            // check if our Attribute is of type Decimal and don't return the Max as a discontinuing Jump.
            if (attribute.Type != DataType.Number)
            {
                // Non-number attributes impose no limit, so every finite area passes and only NaN
                // is nulled.
                return Double.MaxValue;
            }

            // if the precision and scale are 0 the backend doesn't support decimal fields
            // so we max out at 10^12
            if (attribute.Precision == 0 && attribute.Scale == 0)
            {
                return 1000000000000;
            }

            // Largest value with Precision digits, Scale of them decimals; for example, Precision
            // 10 and Scale 2 give 10^8 - 0.01 = 99999999.99.
            int exponent = attribute.Precision - attribute.Scale;
            return Math.Pow(10, exponent) - Math.Pow(0.1, attribute.Scale);
        }
    }
}

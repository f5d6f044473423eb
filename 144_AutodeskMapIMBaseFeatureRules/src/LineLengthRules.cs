/*
 * Feature rules for line feature classes. One rule keeps the stored length attributes in step with
 * the geometry before an insert or update. Two other rules split lines where a new or edited line
 * touches existing lines of the same class. The length rule converts each LineString or
 * MultiLineString to plane-geometry lines and sums their lengths, writing each value only when it
 * fits the column and null otherwise. The split rules collect the edited line's vertices, query
 * interacting features, and let AnalyseAndSplit2D or AnalyseAndSplit3D decide which lines are cut
 * where, building pieces with SplitLineWithGivenPoints2D/3D. InsertSplitFeatures then writes the
 * pieces, registering the FIDs of the edited line's extra pieces in a shared set while they are
 * inserted, so that this rule skips them if it is run for them.
 */
using Autodesk.Map.IM.Data;
using static Autodesk.Map.IM.Data.Spatial_Mask;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Graphic.Exceptions;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Tools;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using InvalidGeometryException = Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException;

namespace Autodesk.Map.IM.BaseFeatureRules
{
    /// <summary>
    /// Sets the length attributes of line and multi-line features.
    /// </summary>
    public class LineLengthRules : FeatureRulePlugIn
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public LineLengthRules() : base() { }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Available with all licenses
        /// </summary>
        /// <returns>Always true</returns>
        public override bool LicenseAvailable()
        {
            // No license check is made, so the length and split rules are offered whatever license
            // is in use.
            return true;
        }

        #endregion

        #region Rule defined methods

        /// <summary>
        /// Calculate the line length before inserting or updating the feature.
        /// </summary>
        /// <param name="eventArgs">Event arguments: features</param>
        [BeforeInsertUpdateFeatureRuleDef(39, "LineLength_BIU", "CalculateLineLengthBeforeInsertOrUpdate", RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, "6.00.30", Column = "GEOM", IsDefaultRule = true)]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [RuleFeatureClassType(FeatureClassType.Basic)]
        private void CalculateLineLength_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Each event is handled on its own. A class with Dimensions other than 2 or 3 falls
            // through the switch and its feature is left unchanged.
            foreach (FeatureCancelEventArgs arg in eventArgs)
            {
                Feature feature = arg.Feature;
                FeatureClass featureClass = arg.Feature.FeatureClass;

                switch (featureClass.Dimensions)
                {
                    case 2:
                        // 2D classes keep one LENGTH attribute; if the class has none, nothing is
                        // written.
                        Attribute length2D = feature.Attributes["LENGTH"];
                        if (length2D != null)
                        {
                            double value = CalculateLength2D(feature);
                            // A NaN length from an unconvertible or non-line geometry fails this
                            // comparison and clears the attribute. So does every length when the
                            // attribute is not Double, because the bound is then negative
                            // infinity.
                            if (value < CalculateMaxValue(length2D))
                                length2D.Value = value;
                            else
                                length2D.Value = null;
                        }
                        break;
                    case 3:
                        // 3D classes need both LENGTH2D and LENGTH3D; if either is missing,
                        // neither is touched.
                        Attribute length2D2 = feature.Attributes["LENGTH2D"];
                        Attribute length3D2 = feature.Attributes["LENGTH3D"];
                        if ((length2D2 != null) && (length3D2 != null))
                        {
                            double value2D;
                            double value3D;
                            CalculateLength2DAnd3D(feature, out value2D, out value3D);

                            // Each value is checked against its own column's bound, so one can be
                            // stored while the other is set to null; NaN again yields null.
                            if (value2D <= CalculateMaxValue(length2D2))
                                length2D2.Value = value2D;
                            else
                                length2D2.Value = null;

                            if (value3D <= CalculateMaxValue(length3D2))
                                length3D2.Value = value3D;
                            else
                                length3D2.Value = null;
                        }
                        break;
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns the plan length of a LineString, or the sum over the non-null parts of a
        /// MultiLineString, which is 0.0 if no part is non-null. A failing conversion of any part
        /// logs a warning with the feature's user text and returns NaN for the whole feature rather
        /// than a partial sum. Any other geometry, null included, also gives NaN.
        /// </summary>
        private double CalculateLength2D(Feature feature)
        {
            if (feature.Geometry is LineString lineString)
            {
                Line2D line2D;
                try
                {
                    line2D = lineString.ToLine2D();
                }
                catch (System.Exception ex)
                {
                    // The logger is fetched only on this failure path, keyed by the runtime type
                    // of the plug-in.
                    ILog logger = LogManager.GetLogger(GetType());
                    logger.Warn("Unable to convert LineString: " + feature.GetStringForUser(), ex);
                    return Double.NaN;
                }
                return line2D.CalculateLength();
            }
            else if (feature.Geometry is MultiLineString multiLineString)
            {
                double value = 0.0;
                foreach (LineString part in multiLineString)
                {
                    if (part != null)
                    {
                        Line2D partLine2D;
                        try
                        {
                            partLine2D = part.ToLine2D();
                        }
                        catch (System.Exception ex)
                        {
                            ILog logger = LogManager.GetLogger(GetType());
                            logger.Warn("Unable to convert MultiLineString part: " + feature.GetStringForUser(), ex);
                            return Double.NaN;
                        }
                        value += partLine2D.CalculateLength();
                    }
                }
                return value;
            }
            return Double.NaN;
        }

        /// <summary>
        /// Same walk as CalculateLength2D, but each line is converted to both Line2D and Line3D, so
        /// the 2D value ignores heights and the 3D value includes them. Both outputs are set on
        /// every path. A failure in either conversion makes both NaN, so one bad part voids both
        /// lengths.
        /// </summary>
        private void CalculateLength2DAnd3D(Feature feature, out double length2D, out double length3D)
        {
            if (feature.Geometry is LineString lineString)
            {
                Line2D line2D;
                Line3D line3D;
                try
                {
                    line2D = lineString.ToLine2D();
                    line3D = lineString.ToLine3D();
                }
                catch (System.Exception ex)
                {
                    ILog logger = LogManager.GetLogger(GetType());
                    logger.Warn("Unable to convert LineString: " + feature.GetStringForUser(), ex);
                    length2D = Double.NaN;
                    length3D = Double.NaN;
                    return;
                }
                length2D = line2D.CalculateLength();
                length3D = line3D.CalculateLength();
            }
            else if (feature.Geometry is MultiLineString multiLineString)
            {
                double value2D = 0.0;
                double value3D = 0.0;
                foreach (LineString part in multiLineString)
                {
                    if (part != null)
                    {
                        Line2D partLine2D;
                        Line3D partLine3D;
                        try
                        {
                            partLine2D = part.ToLine2D();
                            partLine3D = part.ToLine3D();
                        }
                        catch (System.Exception ex)
                        {
                            ILog logger = LogManager.GetLogger(GetType());
                            logger.Warn("Unable to convert MultiLineString part: " + feature.GetStringForUser(), ex);
                            length2D = Double.NaN;
                            length3D = Double.NaN;
                            return;
                        }
                        value2D += partLine2D.CalculateLength();
                        value3D += partLine3D.CalculateLength();
                    }
                }
                length2D = value2D;
                length3D = value3D;
            }
            else
            {
                length2D = Double.NaN;
                length3D = Double.NaN;
            }
        }

        /// <summary>
        /// Largest value that fits a Double column of the given precision and scale:
        /// 10^(precision-scale) minus one unit of the last decimal place. Example: precision 10 and
        /// scale 3 give 10^7 - 0.001 = 9999999.999. With precision and scale both 0 the bound is
        /// 1e12. A non-Double attribute gets negative infinity, so no length is ever stored in it.
        /// </summary>
        private double CalculateMaxValue(Attribute attribute)
        {
            if (attribute.Type != DataType.Double)
                return Double.NegativeInfinity;

            if ((attribute.Precision == 0) && (attribute.Scale == 0))
                return 1.0e12;

            double value = attribute.Precision - attribute.Scale;
            return System.Math.Pow(10.0, value) - System.Math.Pow(0.1, attribute.Scale);
        }

        #endregion

        #region Split - Iteration 1 - simplified model

        [BeforeInsertUpdateFeatureRuleDef(72, "AutomaticLineSplit_BIU", "FeatureRuleDescrAutomaticLineSplitExistingLinesOnAllPositions", RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, "1.00.00", Column = "GEOM")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        public void AutomaticLineSplit_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // The edited line's vertices may touch existing lines anywhere along them.
            AutoSplitLineString(eventArgs, false);
        }

        [BeforeInsertUpdateFeatureRuleDef(72, "AutomaticLineSplitAtVertex_BIU", "FeatureRuleDescrAutomaticLineSplitExistingLinesOnlyAtVertexPositions", RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, "1.00.00", Column = "GEOM")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        public void AutomaticLineSplitAtVertex_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Existing lines are cut only where an edited vertex coincides with one of their
            // interior vertices.
            AutoSplitLineString(eventArgs, true);
        }

        /// <summary>
        /// Runs the split analysis for each edited LineString and writes its results before moving
        /// on to the next event. onlyVertex selects vertex-only matching in place of matching
        /// anywhere along an existing line.
        /// </summary>
        private void AutoSplitLineString(FeatureCancelEventArgs[] eventArgs, bool onlyVertex)
        {
            // Built once, from the first feature class that reaches the analysis, and reused for
            // every later event in this batch.
            Tolerance tolerance2D = null;

            foreach (FeatureCancelEventArgs arg in eventArgs)
            {
                Feature mainFeature = arg.Feature;
                FeatureClass mainFeatureClass = mainFeature.FeatureClass;

                // Skips features produced by a split or join, pieces this rule is inserting right
                // now (tracked in modifiedSplitFeatureFID), and edits that left the geometry
                // unchanged. Attribute-only updates therefore never cause splitting.
                if (arg.IsPartOfSplit || arg.IsPartOfJoin || IsFeatureModifiedSplitFeature(mainFeature) || !mainFeature.Attributes.Geometry.Modified)
                    continue;

                // Only 2D and 3D classes are handled; every other dimension count is skipped.
                bool is3D = false;
                if (mainFeatureClass.Dimensions == 3)
                {
                    is3D = true;
                }
                else if (mainFeatureClass.Dimensions != 2)
                {
                    continue;
                }

                // Only single LineString geometries are split; multi-lines and other geometries
                // are skipped.
                if (!(mainFeature.Geometry is LineString newLine))
                    continue;

                List<Point2D> newVertexPoints2D = null;
                List<Point3D> newVertexPoints3D = null;
                if (!is3D)
                    newVertexPoints2D = new List<Point2D>();
                else
                    newVertexPoints3D = new List<Point3D>();
                MultiPoint newVertices = new MultiPoint();
                // Arc midpoints are not treated as vertices, so neither the spatial query nor the
                // split tests use them. The MultiPoint and the point list hold the same points in
                // line order.
                foreach (LinePoint tmpPoint in newLine)
                {
                    if (tmpPoint.Interpretation != Interpretations.ArcMidpoint)
                    {
                        newVertices.Add(tmpPoint);
                        if (!is3D)
                        {
                            newVertexPoints2D.Add(tmpPoint.ToPoint2D());
                        }
                        else
                        {
                            newVertexPoints3D.Add(tmpPoint.ToPoint3D());
                        }
                    }
                }
                // A line with no points other than arc midpoints has nothing to test.
                if ((!is3D ? (newVertexPoints2D.Count == 0) : (newVertexPoints3D.Count == 0)))
                    continue;
                // find the relevant existing features
                Spatial_Mask.Struct mask = new Spatial_Mask.Struct();
                mask.AnyInteract = true;
                // Candidates come only from the edited feature's own class and must interact with
                // one of the vertex points, so a line crossed between vertices is not a candidate.
                FeatureList existingFeatureList = mainFeatureClass.GetFeatures(true, mask, newVertices);
                if (existingFeatureList.Count == 0)
                    continue;

                SplitPair featureSplitPair = null;
                List<SplitPair> existingFeatureSplitPairs = null;
                if (tolerance2D == null)
                    tolerance2D = Tolerance.CreateFromSDOTolerance(mainFeatureClass.SDOTolerance);

                if (!is3D)              
                {
                    AnalyseAndSplit2D(mainFeature, newLine, mainFeatureClass, newVertexPoints2D, existingFeatureList,
                                                      tolerance2D, onlyVertex, out featureSplitPair, out existingFeatureSplitPairs);
                }
                else
                {
                    AnalyseAndSplit3D(mainFeature, newLine, mainFeatureClass, newVertexPoints3D, existingFeatureList,
                                                      tolerance2D, onlyVertex, out featureSplitPair, out existingFeatureSplitPairs);
                }
                // Writing happens only when something is to be split. The draw burst and topology
                // burst wrap all inserts and splits caused by this one edited feature.
                if (featureSplitPair != null || existingFeatureSplitPairs != null)
                {
                    using (base.MapLogic.InitiateDrawBurst())
                    using (base.Connection.StartTopologyBurst(mainFeatureClass))
                    InsertSplitFeatures(featureSplitPair, existingFeatureSplitPairs);
                }
            }
        }

        /// <summary>
        /// Pairs one feature with the features that replace it. For the edited feature itself
        /// FeatureToSplit is null and the list holds only its extra pieces, because its first piece
        /// becomes its own geometry.
        /// </summary>
        private class SplitPair
        {
            internal Feature FeatureToSplit;
            internal List<Feature> SplitSegmentFeatureCollection = new List<Feature>();

            internal SplitPair(Feature featureToSplit)
            {
                this.FeatureToSplit = featureToSplit;
            }
        }

        /// <summary>
        /// Tests each vertex of the edited line against every other LineString in
        /// existingFeatureList. Points at which an existing line is to be cut go into that line's
        /// own intersectedPoints. Interior edited vertices that touch any existing line go into
        /// createdPoints, which is shared across all existing lines and used at the end to cut the
        /// edited line. Both outputs stay null when nothing is cut.
        /// </summary>
        private void AnalyseAndSplit2D(Feature feature, LineString newLine, FeatureClass featureClass,
            List<Point2D> newVertexPoints2D, FeatureList existingFeatureList,
            Tolerance tolerance, bool onlyVertex, out SplitPair featureSplitPair, out List<SplitPair> existingFeatureSplitPairs)
        {
            featureSplitPair = null;
            existingFeatureSplitPairs = null;
            List<Point2D> createdPoints = null;

            foreach (Feature existingFeature in existingFeatureList)
            {
                // On update the query can return the edited feature itself, which must not be
                // tested against itself.
                if (feature.FID == existingFeature.FID)
                    continue;

                if (!(existingFeature.Geometry is LineString existingFeatureLine))
                    continue;

                Line2D existingLine = null;
                try
                {
                    // Existing lines that cannot be converted are passed over rather than failing
                    // the rule.
                    existingLine = existingFeatureLine.ToLine2D();
                }
                catch (InvalidGeometryException)
                {
                    continue;
                }

                // Check for each new feature vertex
                List<Point2D> intersectedPoints = null;
                int vertexCounter = -1;
                foreach (Point2D vertex2D in newVertexPoints2D)
                {
                    vertexCounter++;

                    // True for every vertex except the first and the last; with four vertices,
                    // indices 1 and 2. Only such vertices are added to createdPoints, so the
                    // edited line is cut at its interior vertices alone.
                    bool pointIsNoEndpoint = vertexCounter != 0 && vertexCounter != (newVertexPoints2D.Count - 1);

                    // The vertex lies on an end of the existing line. The existing line stays
                    // whole, but an interior edited vertex here still cuts the edited line, so the
                    // lines meet end to end.
                    if (existingLine.Start.Equals(vertex2D, tolerance) || existingLine.End.Equals(vertex2D, tolerance))
                    {
                        if (pointIsNoEndpoint)
                        {
                            if (createdPoints == null)
                                createdPoints = new List<Point2D>();
                            if (!createdPoints.Contains(vertex2D))
                                createdPoints.Add(vertex2D);
                        }
                    }
                    else if (onlyVertex)
                    {
                        // Check if existing line contains vertex of new feature but not as endpoint
                        for (int i = 0; i < existingLine.Count - 1; i++)
                        {
                            // Segments up to the last but one are walked, so only ends that are
                            // interior vertices of the existing line are compared; its own end
                            // points were tested above.
                            LineSegment2D lineSegment = existingLine[i];
                            if (lineSegment.End.Equals(vertex2D, tolerance))
                            {
                                if (intersectedPoints == null)
                                    intersectedPoints = new List<Point2D>();
                                intersectedPoints.Add(lineSegment.End);

                                // An end vertex of the edited line that sits on an existing vertex
                                // cuts the existing line, making a T junction, but does not cut
                                // the edited line.
                                if (!pointIsNoEndpoint)
                                    break;

                                if (createdPoints == null)
                                    createdPoints = new List<Point2D>();
                                // createdPoints is shared by all existing lines, so a vertex
                                // touching several lines is stored once.
                                if (createdPoints.Contains(vertex2D))
                                    break;
                                createdPoints.Add(vertex2D);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Default mode: the vertex may touch the existing line anywhere along it,
                        // not only at a vertex.
                        Point2D closestPoint = existingLine.CalculateClosestPoint(vertex2D);
                        if (closestPoint.Equals(vertex2D, tolerance))
                        {
                            if (intersectedPoints == null)
                                intersectedPoints = new List<Point2D>();
                            // The closest point, not the vertex, is stored, so the cut lies on the
                            // existing line itself.
                            intersectedPoints.Add(closestPoint);
                            if (pointIsNoEndpoint)
                            {
                                if (createdPoints == null)
                                    createdPoints = new List<Point2D>();
                                if (!createdPoints.Contains(vertex2D))
                                    createdPoints.Add(vertex2D);
                            }
                        }
                    }
                }
                if (intersectedPoints != null)
                {
                    // split the existing feature into segments along internal vertex points
                    List<Line2D> splitParts = SplitLineWithGivenPoints2D(existingLine, intersectedPoints, tolerance);
                    // Fewer than two parts means no point produced a cut, for example because
                    // every point fell on an end, so the existing feature stays unchanged.
                    if (splitParts.Count > 1)
                    {
                        if (existingFeatureSplitPairs == null)
                            existingFeatureSplitPairs = new List<SplitPair>();

                        SplitPair tmpPair = new SplitPair(existingFeature);
                        existingFeatureSplitPairs.Add(tmpPair);
                        for (int pos = 0; pos < splitParts.Count; pos++)
                        {
                            // create a new feature for each segment based on the original line
                            Feature createdFeature = featureClass.CreateFeature(existingFeature);
                            // Every piece, the first included, becomes a new feature created from
                            // the existing one. The existing feature is later replaced through
                            // SplitFeature in InsertSplitFeatures.
                            createdFeature.Geometry = GeomFactory.Default.BuildGeometry(splitParts[pos]);
                            // Store the created segment
                            tmpPair.SplitSegmentFeatureCollection.Add(createdFeature);
                        }
                        continue;
                    }
                }
            }
            // The edited line is cut only after all existing lines were checked, once, at every
            // collected interior vertex.
            if (createdPoints != null)
            {
                // split the new feature into segments along internal vertex points
                Line2D newLine2D = null;
                try
                {
                    // A conversion failure leaves newLine2D null and the edited line uncut, while
                    // the cuts of existing lines still go ahead.
                    newLine2D = newLine.ToLine2D();
                }
                catch (InvalidGeometryException)
                {

                }
                if (newLine2D != null)
                {
                    List<Line2D> splitParts = SplitLineWithGivenPoints2D(newLine2D, createdPoints, tolerance);
                    if (splitParts.Count > 1)
                    {
                        // Piece 0 is the entry SplitLineWithGivenPoints2D only ever replaces with
                        // the first half of a split, and it becomes the edited feature's own
                        // geometry.
                        featureSplitPair = new SplitPair(null);
                        // the first piece is the new geometry of the new feature
                        feature.Geometry = GeomFactory.Default.BuildGeometry(splitParts[0]);
                        // the rest of the pieces are build as new geometries of new features
                        for (int pos = 1; pos < splitParts.Count; pos++)
                        {
                            // The extra pieces are created from the edited feature after its
                            // geometry was already replaced by piece 0.
                            Feature createdFeature = featureClass.CreateFeature(feature);
                            createdFeature.Geometry = GeomFactory.Default.BuildGeometry(splitParts[pos]);
                            featureSplitPair.SplitSegmentFeatureCollection.Add(createdFeature);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as AnalyseAndSplit2D, done on Line3D and Point3D with the same tolerance, so
        /// both methods must change together for the 2D and 3D rules to agree.
        /// </summary>
        private void AnalyseAndSplit3D(Feature feature, LineString newLine, FeatureClass featureClass,
            List<Point3D> newVertexPoints3D, FeatureList existingFeatureList,
            Tolerance tolerance, bool onlyVertex, out SplitPair featureSplitPair, out List<SplitPair> existingFeatureSplitPairs)
        {
            featureSplitPair = null;
            existingFeatureSplitPairs = null;
            List<Point3D> createdPoints = null;

            foreach (Feature existingFeature in existingFeatureList)
            {
                if (feature.FID == existingFeature.FID)
                    continue;

                if (!(existingFeature.Geometry is LineString existingFeatureLine))
                    continue;

                Line3D existingLine = null;
                try
                {
                    existingLine = existingFeatureLine.ToLine3D();
                }
                catch (InvalidGeometryException)
                {
                    continue;
                }

                // Check for each new feature vertex
                List<Point3D> intersectedPoints = null;
                int vertexCounter = -1;
                foreach (Point3D vertex3D in newVertexPoints3D)
                {
                    vertexCounter++;

                    // Interior test as in 2D: only vertices other than the first and last are
                    // added to createdPoints.
                    bool pointIsNoEndpoint = vertexCounter != 0 && vertexCounter != (newVertexPoints3D.Count - 1);

                    if (existingLine.Start.Equals(vertex3D, tolerance) || existingLine.End.Equals(vertex3D, tolerance))
                    {
                        if (pointIsNoEndpoint)
                        {
                            if (createdPoints == null)
                                createdPoints = new List<Point3D>();
                            if (!createdPoints.Contains(vertex3D))
                                createdPoints.Add(vertex3D);
                        }
                    }
                    else if (onlyVertex)
                    {
                        // Check if existing line contains vertex of new feature but not as endpoint
                        for (int i = 0; i < existingLine.Count - 1; i++)
                        {
                            LineSegment3D lineSegment = existingLine[i];
                            if (lineSegment.End.Equals(vertex3D, tolerance))
                            {
                                if (intersectedPoints == null)
                                    intersectedPoints = new List<Point3D>();
                                intersectedPoints.Add(lineSegment.End);

                                if (!pointIsNoEndpoint)
                                    break;

                                if (createdPoints == null)
                                    createdPoints = new List<Point3D>();
                                if (createdPoints.Contains(vertex3D))
                                    break;
                                createdPoints.Add(vertex3D);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Anywhere-along-the-line test, using the closest point on the 3D line.
                        Point3D closestPoint = existingLine.CalculateClosestPoint(vertex3D);
                        if (closestPoint.Equals(vertex3D, tolerance))
                        {
                            if (intersectedPoints == null)
                                intersectedPoints = new List<Point3D>();
                            intersectedPoints.Add(closestPoint);
                            if (pointIsNoEndpoint)
                            {
                                if (createdPoints == null)
                                    createdPoints = new List<Point3D>();
                                if (!createdPoints.Contains(vertex3D))
                                    createdPoints.Add(vertex3D);
                            }
                        }
                    }
                }
                if (intersectedPoints != null)
                {
                    // split the existing feature into segments along internal vertex points
                    List<Line3D> splitParts = SplitLineWithGivenPoints3D(existingLine, intersectedPoints, tolerance);
                    if (splitParts.Count > 1)
                    {
                        if (existingFeatureSplitPairs == null)
                            existingFeatureSplitPairs = new List<SplitPair>();

                        SplitPair tmpPair = new SplitPair(existingFeature);
                        existingFeatureSplitPairs.Add(tmpPair);
                        for (int pos = 0; pos < splitParts.Count; pos++)
                        {
                            // create a new feature for each segment based on the original line
                            Feature createdFeature = featureClass.CreateFeature(existingFeature);
                            createdFeature.Geometry = GeomFactory.Default.BuildGeometry(splitParts[pos]);
                            // Store the created segment
                            tmpPair.SplitSegmentFeatureCollection.Add(createdFeature);
                        }
                        continue;
                    }
                }
            }
            if (createdPoints != null)
            {
                // split the new feature into segments along internal vertex points
                Line3D newLine3D = null;
                try
                {
                    // As in 2D, a failed conversion leaves the edited line uncut, while the
                    // existing lines are still cut.
                    newLine3D = newLine.ToLine3D();
                }
                catch (InvalidGeometryException)
                {

                }
                if (newLine3D != null)
                {
                    List<Line3D> splitParts = SplitLineWithGivenPoints3D(newLine3D, createdPoints, tolerance);
                    if (splitParts.Count > 1)
                    {
                        // The first piece becomes the edited feature's geometry; the others become
                        // new features.
                        featureSplitPair = new SplitPair(null);
                        // the first piece is the new geometry of the new feature
                        feature.Geometry = GeomFactory.Default.BuildGeometry(splitParts[0]);
                        // the rest of the pieces are build as new geometries of new features
                        for (int pos = 1; pos < splitParts.Count; pos++)
                        {
                            Feature createdFeature = featureClass.CreateFeature(feature);
                            createdFeature.Geometry = GeomFactory.Default.BuildGeometry(splitParts[pos]);
                            featureSplitPair.SplitSegmentFeatureCollection.Add(createdFeature);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the results of one analysis. The edited line's extra pieces are inserted as new
        /// features, then each existing line is replaced by its pieces. Either argument may be
        /// null.
        /// </summary>
        private void InsertSplitFeatures(SplitPair featureSplitPair, List<SplitPair> existingFeatureSplitPairs)
        {
            if ((featureSplitPair != null) && (featureSplitPair.SplitSegmentFeatureCollection.Count > 0))
            {
                // FIDs are registered before InsertFeatures, so that this rule, if run for these
                // inserts, skips them through IsFeatureModifiedSplitFeature. The finally block
                // removes them even if the insert throws, so later edits of these features are
                // split normally.
                AddFeaturesToModifiedSplitFeatures(featureSplitPair.SplitSegmentFeatureCollection);
                try
                {
                    // All pieces were created in the edited feature's class, so the first piece's
                    // class serves for the whole list.
                    FeatureClass tmpFeatureClass = featureSplitPair.SplitSegmentFeatureCollection[0].FeatureClass;
                    tmpFeatureClass.InsertFeatures(featureSplitPair.SplitSegmentFeatureCollection);
                }
                finally
                {
                    RemoveFeaturesFromModifiedSplitFeatures(featureSplitPair.SplitSegmentFeatureCollection);
                }
            }
            if ((existingFeatureSplitPairs != null) && (existingFeatureSplitPairs.Count > 0))
            {
                foreach (SplitPair tmpPair in existingFeatureSplitPairs)
                {
                    FeatureList tmpList = new FeatureList(tmpPair.SplitSegmentFeatureCollection);
                    // Each existing feature is handed with its own pieces to its class's
                    // SplitFeature, one feature per call.
                    tmpPair.FeatureToSplit.FeatureClass.SplitFeature(tmpPair.FeatureToSplit, ref tmpList, false, false);
                }
            }
        }

        /// <summary>
        /// FIDs of pieces being inserted right now. The set is shared by every call on this plug-in
        /// instance, and changes to it are made under a lock on the set itself.
        /// </summary>
        private Autodesk.Map.IM.Collections.Generic.HashSet<long> modifiedSplitFeatureFID = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

        private void AddFeaturesToModifiedSplitFeatures(List<Feature> featuresToPersistent)
        {
            lock (modifiedSplitFeatureFID)
            {
                foreach (Feature feature in featuresToPersistent)
                {
                    modifiedSplitFeatureFID.Add(feature.FID);
                }
            }
        }

        private void RemoveFeaturesFromModifiedSplitFeatures(List<Feature> featuresToPersistent)
        {
            lock (modifiedSplitFeatureFID)
            {
                foreach (Feature feature in featuresToPersistent)
                {
                    modifiedSplitFeatureFID.Remove(feature.FID);
                }
            }
        }

        /// <summary>
        /// A null feature counts as not registered.
        /// </summary>
        private bool IsFeatureModifiedSplitFeature(Feature feature)
        {
            if (feature == null)
                return false;

            return modifiedSplitFeatureFID.Contains(feature.FID);
        }

        /// <summary>
        /// Starts from the whole line and, for each point in turn, cuts the first current piece
        /// whose closest point matches within tolerance, so every point cuts one piece at most. The
        /// pieces come back in creation order, not in order along the line. Example on A-B-C-D with
        /// points C then B: C gives [A-C, C-D], then B cuts piece 0, giving [A-B, C-D, B-C].
        /// </summary>
        private List<Line2D> SplitLineWithGivenPoints2D(Line2D lineToSplit, List<Point2D> pointsToSplitWith, Tolerance tolerance)
        {
            List<Line2D> result = new List<Line2D>();
            result.Add(lineToSplit);
            foreach (Point2D splitPoint in pointsToSplitWith)
            {
                for (int resultCount = 0; resultCount < result.Count; resultCount++)
                {
                    Line2D actualLine = result[resultCount];
                    // Calculate closest point, to be sure that the point is at the right position
                    Point2D closestPointToPoint = actualLine.CalculateClosestPoint(splitPoint);
                    if (closestPointToPoint.Equals(splitPoint, tolerance))
                    {
                        Line2D[] splitResult = actualLine.GetSplit(closestPointToPoint, tolerance);
                        // An empty half means the point lies on an end of this piece, for example
                        // on an earlier cut, so this point is dropped. A point that matches no
                        // piece also leaves the result unchanged.
                        if ((splitResult[0].Count <= 0) || (splitResult[1].Count <= 0))
                            break;
                        // The first half stays at the same index and the second half is appended,
                        // so index 0 only ever receives first halves.
                        result[resultCount] = splitResult[0];
                        result.Add(splitResult[1]);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 3D counterpart of SplitLineWithGivenPoints2D, with the same order of pieces and the same
        /// handling of end points.
        /// </summary>
        private List<Line3D> SplitLineWithGivenPoints3D(Line3D lineToSplit, List<Point3D> pointsToSplitWith, Tolerance tolerance)
        {
            List<Line3D> result = new List<Line3D>();
            result.Add(lineToSplit);
            foreach (Point3D splitPoint in pointsToSplitWith)
            {
                for (int resultCount = 0; resultCount < result.Count; resultCount++)
                {
                    Line3D actualLine = result[resultCount];
                    // Calculate closest point, to be sure that the point is at the right position
                    Point3D closestPointToPoint = actualLine.CalculateClosestPoint(splitPoint);
                    if (closestPointToPoint.Equals(splitPoint, tolerance))
                    {
                        Line3D[] splitResult = actualLine.GetSplit(closestPointToPoint, tolerance);
                        // A cut at a piece's end gives an empty half and is dropped, as in 2D.
                        if ((splitResult[0].Count <= 0) || (splitResult[1].Count <= 0))
                            break;
                        result[resultCount] = splitResult[0];
                        result.Add(splitResult[1]);
                        break;
                    }
                }
            }
            return result;
        }

        #endregion
    }
}

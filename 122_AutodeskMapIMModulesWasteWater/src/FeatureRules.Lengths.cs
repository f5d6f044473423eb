/*
 * Keeps wastewater section features in step with their line geometry and point attributes.
 * TOTAL_LENGTH is the summed length of a section's utility lines. PIPE_LENGTH is that total minus
 * the stretches that lie beyond WW_INTERMEDIATE_POINT features near either end. Both values are
 * worked out by CalculateTotalLength, which loads the utility features once and hands them back
 * through a ref array so that CalculatePipeLength can reuse them. Handlers that receive
 * FeatureCancelEventArgs only change attribute values on the event's feature, while the
 * FeatureEventArgs handlers that change a section save it with UpdateFeature. The code also copies
 * INPUT_Z and OUTPUT_Z into START_Z and END_Z when the wastewater option allows it, and sends
 * topology-change records on to CalculateSectionAttributes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Utilities;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater
{
    public partial class FeatureRules : FeatureRulePlugIn
    {
        /// <summary>
        /// Calculates the and copies Length of Sections
        /// </summary>
        public void CopyLengthSection_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Events for any class other than WW_SECTION are ignored, and a section class without
            // a TOTAL_LENGTH attribute is left unchanged.
            foreach (FeatureCancelEventArgs featureCancelEventArgs in eventArgs)
            {
                Feature feature = featureCancelEventArgs.Feature;
                FeatureClass featureClass = feature.FeatureClass;

                if (string.Compare(featureClass.Name, "WW_SECTION", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Attribute attribute = feature.Attributes["TOTAL_LENGTH"];

                    if (attribute != null)
                    {
                        // A null array makes CalculateTotalLength look up the section's utility
                        // features itself.
                        UtilityFeature[] utilityFeatures = null;
                        double totalLength = CalculateTotalLength(feature, ref utilityFeatures);

                        // The comparison here is exact, unlike the tolerance test in
                        // CopyLengthLine_AU. The value is set on the event's own feature, and no
                        // UpdateFeature call is made.
                        if (attribute.IsDBNull || attribute.ValueDouble != totalLength)
                        {
                            attribute.Value = totalLength;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares and copies Length of Sections
        /// </summary>
        public void CopyLengthLine_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            // Maps each section (the attribute feature) to one of its edited WW_LINE geometries.
            // Put keeps one entry per key, so a section reached through several edited lines is
            // recalculated only once, with the last line seen as its value.
            HashMap<Feature, Feature> modffedGeometryFeatures = new HashMap<Feature, Feature>();

            /*
             * Collect the modifyed geometry features.
             */
            foreach (FeatureEventArgs eventArg in eventArgs)
            {
                Feature feature = eventArg.Feature;

                if (String.Equals(feature.FeatureClass.Name, "WW_LINE", StringComparison.OrdinalIgnoreCase))
                {
                    /* Get the utility feature of input feature */

                    UtilityFeature utilityFeature = GetUtilityFeatureFromGeomFeature(feature);

                    // Lines that have no utility feature, or whose utility feature has no
                    // attribute feature, are skipped, because there is no section to update.
                    if (utilityFeature != null)
                    {
                        Feature attributeFeature = utilityFeature.AttrFeature;

                        if (attributeFeature != null)
                        {
                            modffedGeometryFeatures.Put(attributeFeature, feature);
                        }
                    }
                }
            }

            /*
             * Calculate the length and compare it with the stored one.
             */
            foreach (KeyValuePair<Feature, Feature> pair in modffedGeometryFeatures)
            {
                Feature sectionFeature = pair.Key;
                Attribute attribute = sectionFeature.Attributes["TOTAL_LENGTH"];

                // Sections whose class has no TOTAL_LENGTH attribute are skipped.
                if (!(attribute == null))
                {
                    UtilityFeature[] utilityFeatures = null;

                    double newLength = CalculateTotalLength(sectionFeature, ref utilityFeatures);
                    // The tolerance comes from the edited line's feature class. For example, with
                    // a tolerance of 0.005 and a stored value of 120.000, a new length of 120.003
                    // is not written, but 120.01 is written and saved.
                    double tolerance = pair.Value.FeatureClass.SDOTolerance;

                    if (attribute.IsDBNull || System.Math.Abs(attribute.ValueDouble - newLength) > tolerance)
                    {
                        attribute.Value = newLength;
                        // The section is a different feature from the edited line, so its change
                        // has to be saved explicitly here.
                        sectionFeature.FeatureClass.UpdateFeature(ref sectionFeature);
                    }
                }
            }
        }

        /// <summary>
        /// Sums the lengths of the section's utility lines. If utilityFeatures is null, it first
        /// fills the array from the section's utility class, and the caller keeps the filled array
        /// through the ref. If a non-null array is passed in, no lookup is made.
        /// </summary>
        private double CalculateTotalLength(Feature sectionFeature, ref UtilityFeature[] utilityFeatures)
        {
            double totalLength;
            int len;

            if (utilityFeatures == null)
            {
                UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(sectionFeature);

                // When no utility class exists for the section, an empty array is used, so the
                // result is 0.
                if (ufc == null)
                {
                    utilityFeatures = new UtilityFeature[0];
                }
                else
                {
                    utilityFeatures = ufc.GetUtilityFeatures(sectionFeature, true);
                }
            }

            /*
             * Get the total length.
             */
            totalLength = 0;
            len = utilityFeatures.Length;

            // Only UtilityLine entries that have a geometry feature and a LineString count. Points
            // and lines without geometry add nothing, so three lines of 10, 25 and 5 give a total
            // of 40.
            for (int i = 0; i < len; i++)
            {
                UtilityLine utilityLine = utilityFeatures[i] as UtilityLine;

                if (utilityLine != null && utilityLine.GeomFeature != null)
                {
                    LineString lineString = utilityLine.Line;

                    if (lineString != null)
                    {
                        totalLength += lineString.Length;
                    }
                }
            }

            return totalLength;
        }

        /// <summary>
        /// Copies values of input featur to start z and of output feature to end z. Necessary for section featur were start and end feature are different featur classes and do share this properties.
        /// </summary>
        public void CopyInputOutputZ_AI(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureEventArgs featureEventArgs in eventArgs)
            {
                Feature feature = featureEventArgs.Feature;
                FeatureClass featureClass = feature.FeatureClass;
                // The options are read again for every event in the batch.
                WasteWaterOptions wasteWaterOptions = new WasteWaterOptions(Connection);

                // The copy runs only when the wastewater option is on and the feature is a
                // WW_SECTION.
                if (wasteWaterOptions.CopyInputZtoStartZandOutputZtoEndZ && string.Compare(featureClass.Name, "WW_SECTION", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Attribute inputZattribute = feature.Attributes["INPUT_Z"];
                    Attribute outputZattribute = feature.Attributes["OUTPUT_Z"];
                    Attribute startZattribute = feature.Attributes["START_Z"];
                    Attribute endZattribute = feature.Attributes["END_Z"];
                    bool modified = false;

                    // START_Z must be DBNull here, so this only fills an empty START_Z and never
                    // overwrites a stored one. For example, INPUT_Z 12.5 with START_Z empty sets
                    // START_Z to 12.5.
                    if (inputZattribute != null && !inputZattribute.IsDBNull && startZattribute != null && !inputZattribute.Value.Equals(startZattribute.Value) && startZattribute.IsDBNull)
                    {
                        startZattribute.Value = inputZattribute.Value;
                        modified = true;
                    }

                    // This is the same rule for the outlet side: OUTPUT_Z fills END_Z only while
                    // END_Z is still empty.
                    if (outputZattribute != null && !outputZattribute.IsDBNull && endZattribute != null && !outputZattribute.Value.Equals(endZattribute.Value) && endZattribute.IsDBNull)
                    {
                        endZattribute.Value = outputZattribute.Value;
                        modified = true;
                    }

                    // A single UpdateFeature call saves both copies when both are made.
                    if (modified)
                    {
                        featureClass.UpdateFeature(ref feature);
                    }
                }
            }
        }

        /// <summary>
        /// Copies values of input featur to start z and of output featur to end z. Necessary for section featur were start and end featur are different featur classes and do share this properties.
        /// </summary>
        public void CopyInputOutputZ_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureCancelEventArgs featureEventArgs in eventArgs)
            {
                Feature feature = featureEventArgs.Feature;
                FeatureClass featureClass = feature.FeatureClass;
                // As in the AI variant, the options are read again for each event.
                WasteWaterOptions wasteWaterOptions = new WasteWaterOptions(Connection);

                if (wasteWaterOptions.CopyInputZtoStartZandOutputZtoEndZ && string.Compare(featureClass.Name, "WW_SECTION", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Attribute inputZattribute = feature.Attributes["INPUT_Z"];
                    Attribute outputZattribute = feature.Attributes["OUTPUT_Z"];
                    Attribute startZattribute = feature.Attributes["START_Z"];
                    Attribute endZattribute = feature.Attributes["END_Z"];

                    // Unlike the AI variant, START_Z may already hold a value. The copy happens
                    // when INPUT_Z was changed in this edit and START_Z was not, so a START_Z the
                    // user set in the same edit wins.
                    if (inputZattribute != null && !inputZattribute.IsDBNull && inputZattribute.Modified && startZattribute != null && !inputZattribute.Value.Equals(startZattribute.Value) && !startZattribute.Modified)
                    {
                        startZattribute.Value = inputZattribute.Value;
                    }

                    // The same rule applies to END_Z: it follows a changed OUTPUT_Z unless END_Z
                    // was edited too. No UpdateFeature call is made, because the event's feature
                    // is changed in place.
                    if (outputZattribute != null && !outputZattribute.IsDBNull && outputZattribute.Modified && endZattribute != null && !outputZattribute.Value.Equals(endZattribute.Value) && !endZattribute.Modified)
                    {
                        endZattribute.Value = outputZattribute.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the length of the pipe sections if fittings are attached to intermediate points
        /// </summary>
        public void CalculatePipeLengthPoint_AI(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureEventArgs featureEventArgs in eventArgs)
            {
                Feature pointFeature = featureEventArgs.Feature;
                FeatureClass featureClass = pointFeature.FeatureClass;

                // Only intermediate points trigger this. Each section that touches the point gets
                // its PIPE_LENGTH recalculated, because the point may now mark where the pipe
                // starts or ends.
                if (string.Equals(featureClass.Name, "WW_INTERMEDIATE_POINT", StringComparison.OrdinalIgnoreCase))
                {
                    var utilityFeatures = GetUtilityFeatureFromAttrFeature(pointFeature);

                    if (utilityFeatures != null && utilityFeatures.Length > 0)
                    {
                        // The first utility feature of the point's attribute feature is used as
                        // the point.
                        UtilityPoint utilityPoint = (UtilityPoint)utilityFeatures[0];

                        // A point without geometry has no connected lines, so nothing is
                        // recalculated.
                        if (utilityPoint.GeomFeature != null)
                        {
                            UtilityLine[] utilityLines = utilityPoint.GetConnectedLines();

                            // Keyed by section FID, so a section whose lines meet at this point on
                            // both sides is recalculated only once.
                            Dictionary<long, Feature> intermediateSections = new Dictionary<long, Feature>();

                            for (int i = 0; i < utilityLines.Length; i++)
                            {
                                if (utilityLines[i].AttrFeature != null && !intermediateSections.ContainsKey(utilityLines[i].AttrFeature.FID))
                                {
                                    intermediateSections.Add(utilityLines[i].AttrFeature.FID, utilityLines[i].AttrFeature);
                                }
                            }

                            foreach (Feature sectionFeature in intermediateSections.Values)
                            {
                                Attribute attribute = sectionFeature.Attributes["PIPE_LENGTH"];

                                if (attribute != null)
                                {
                                    UtilityFeature[] utilityLineFeatures = null;
                                    // A null array makes CalculatePipeLength load the section's
                                    // lines fresh.
                                    double pipeLength = CalculatePipeLength(sectionFeature, ref utilityLineFeatures);

                                    if (attribute.IsDBNull || attribute.ValueDouble != pipeLength)
                                    {
                                        attribute.Value = pipeLength;
                                        // A foreach iteration variable cannot be passed by ref, so
                                        // it is copied to a local first.
                                        Feature section = sectionFeature;
                                        sectionFeature.FeatureClass.UpdateFeature(ref section);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares and calculates the length of the pipe sections if the geometry changes.
        /// </summary>
        public void CalculatePipeLengthLine_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            // This collects edited WW_LINE geometries per section in the same way as
            // CopyLengthLine_AU, but for PIPE_LENGTH.
            HashMap<Feature, Feature> modffedGeometryFeatures = new HashMap<Feature, Feature>();

            /*
             * Collect the modifyed geometry features.
             */
            foreach (FeatureEventArgs eventArg in eventArgs)
            {
                Feature feature = eventArg.Feature;

                if (String.Equals(feature.FeatureClass.Name, "WW_LINE", StringComparison.OrdinalIgnoreCase))
                {
                    /* Get the utility feature of input feature */

                    UtilityFeature utilityFeature = GetUtilityFeatureFromGeomFeature(feature);

                    if (utilityFeature != null)
                    {
                        Feature attributeFeature = utilityFeature.AttrFeature;

                        if (attributeFeature != null)
                        {
                            modffedGeometryFeatures.Put(attributeFeature, feature);
                        }
                    }
                }
            }

            /*
             * Calculate the length and compare it with the stored one.
             */
            foreach (KeyValuePair<Feature, Feature> pair in modffedGeometryFeatures)
            {
                Feature sectionFeature = pair.Key;
                Attribute attribute = sectionFeature.Attributes["PIPE_LENGTH"];

                // Section classes without PIPE_LENGTH are skipped.
                if (attribute == null)
                {
                    continue;
                }

                UtilityFeature[] utilityFeatures = null;

                double newLength = CalculatePipeLength(sectionFeature, ref utilityFeatures);
                double tolerance = pair.Value.FeatureClass.SDOTolerance;

                // A change is written only when the stored value is empty or differs by more than
                // the edited line's SDOTolerance.
                if (attribute.IsDBNull || System.Math.Abs(attribute.ValueDouble - newLength) > tolerance)
                {
                    attribute.Value = newLength;
                    sectionFeature.FeatureClass.UpdateFeature(ref sectionFeature);
                }
            }
        }

        /// <summary>
        /// Calculates the length of the pipe sections if attributes of WW_SECTION changes.
        /// </summary>
        public void CalculatePipeLengthSection_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Only the features are needed, so that they can be grouped by feature class.
            var nn = from fce in eventArgs select fce.Feature;

            foreach (var item in nn.GroupByFeatureClass())
            {
                FeatureClass featureClass = item.Key;

                if (string.Equals(featureClass.Name, "WW_SECTION", StringComparison.OrdinalIgnoreCase))
                {
                    var utilityManager = UtilityFeatureClassFactory.GetInstance(featureClass);

                    // Only a utility class with line geometry has sections whose length can be
                    // calculated.
                    if (utilityManager != null && utilityManager.GeometryType == FeatureClassType.LineString)
                    {
                        // The utility features for all sections in the group are fetched in one
                        // call, then split per section by the attribute feature's FID.
                        foreach (var utilityGroup in utilityManager.GetUtilityFeaturesFromAttrFeatures(item.Value).GroupBy(uf => uf.AttrFeature.FID))
                        {
                            var utilityFeatures = utilityGroup.ToArray();
                            // A LINQ group always has at least one element, so index 0 exists, and
                            // all entries share this section.
                            Feature sectionFeature = utilityFeatures[0].AttrFeature;

                            // Calculate pipe length attribute values.
                            Attribute attribute = sectionFeature.Attributes["PIPE_LENGTH"];

                            if (attribute == null)
                            {
                                continue;
                            }

                            // Passing the group's array as non-null stops CalculateTotalLength
                            // from querying the utility features a second time.
                            double pipeLength = CalculatePipeLength(sectionFeature, ref utilityFeatures);

                            if (attribute.IsDBNull || attribute.ValueDouble != pipeLength)
                            {
                                // The value is set on the feature being inserted. No UpdateFeature
                                // call is made.
                                attribute.Value = pipeLength;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the total line length. It scans the lines forward up to the first
        /// intermediate point and backward up to the last one, then subtracts each outer stretch
        /// that is shorter than half the total. For example, with lines of 10 (ending at a point),
        /// 80, and 10 (starting at a point), the total is 100, both stretches are 10, and the
        /// result is 80. The filled utilityLines array is handed back to the caller.
        /// </summary>
        private double CalculatePipeLength(Feature sectionFeature, ref UtilityFeature[] utilityLines)
        {
            double totalLength = CalculateTotalLength(sectionFeature, ref utilityLines);

            double pipeLength = totalLength;

            // With no utility features the total is 0, so 0 is returned without any scanning.
            if (utilityLines.Length == 0)
            {
                return pipeLength;
            }

            // Check start point.
            UtilityPoint startPointAttribute = null;

            // Length from start to begin of pipe.
            double startToPipeLength = 0;

            // Contains the first line and its start and end points. This way, not all utility lines must be calculated,
            // but only those that are needed to decide if a intermediate point is the start or end point of this pipe.
            // If neither is the case, the complete pipe is used.
            // FID of the line -> (start-point, end-point)
            HashMap<long, KeyValuePair<UtilityPoint, UtilityPoint>> pipeStartUtilityLines = new HashMap<long, KeyValuePair<UtilityPoint, UtilityPoint>>(EqualityComparers.Int64EqualityComparer.Instance);

            // The forward scan runs in array order and adds up line lengths until a line touches
            // an intermediate point.
            int len = utilityLines.Length;

            for (int i = 0; i < len; i++)
            {
                UtilityLine utilityLine = utilityLines[i] as UtilityLine;

                if (utilityLine != null && utilityLine.GeomFeature != null)
                {
                    /*
                     * FIRST CHECK IF START POINT IS A INTERMEDIATE POINT
                     */

                    UtilityPoint utilityPoint = null;
                    UtilityPoint end = null;
                    utilityLine.GetStartEndPoints(out utilityPoint, out end);

                    // The start and end points of each line are cached by geometry FID, so the
                    // backward scan does not ask for them again.
                    pipeStartUtilityLines.Put(utilityLine.GeomFeature.FID, new KeyValuePair<UtilityPoint, UtilityPoint>(utilityPoint, end));

                    /* Check if the end is intermediate point and than calculate the Pipe length */
                    if (end != null && string.Equals(end.UtilityFeatureClass.AttrFeatureClass.Name, "WW_INTERMEDIATE_POINT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The line ends at the intermediate point, so the whole line lies before
                        // the pipe and its length belongs to the start stretch.
                        startPointAttribute = end;

                        startToPipeLength += utilityLine.Line.Length;

                        break; // Break here, because there is no need to check further loop
                    }

                    /* If intermediate Point is not found check the Start is and Intermediate point */

                    if (utilityPoint != null && string.Equals(utilityPoint.UtilityFeatureClass.AttrFeatureClass.Name, "WW_INTERMEDIATE_POINT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The line begins at the intermediate point, so nothing of it is added to
                        // the start stretch.
                        startPointAttribute = utilityPoint;

                        break; // Break here, because there is no need to check further loop.
                    }

                    // No intermediate point is on this line, so the whole line is part of the
                    // start stretch and the scan continues.
                    if (utilityLine.Line != null)
                    {
                        startToPipeLength += utilityLine.Line.Length;
                    }
                }
            }

            // Check End point
            UtilityPoint endPointAttribute = null;

            // Length from end of pipe to end.
            double endToPipeLength = 0;

            // The backward scan mirrors the forward one from the last line, building the stretch
            // between the last intermediate point and the end.
            for (int i = len - 1; i >= 0; i--)
            {
                UtilityLine utilityLine = utilityLines[i] as UtilityLine;

                if (utilityLine != null && utilityLine.GeomFeature != null)
                {
                    // Lines after the one where the forward scan stopped are not in the cache yet,
                    // so their points are fetched and added here.
                    if (!pipeStartUtilityLines.TryGetValue(utilityLine.GeomFeature.FID, out KeyValuePair<UtilityPoint, UtilityPoint> lineEnds))
                    {
                        UtilityPoint startPoint = null;
                        UtilityPoint endPoint = null;
                        utilityLine.GetStartEndPoints(out startPoint, out endPoint);
                        lineEnds = new KeyValuePair<UtilityPoint, UtilityPoint>(startPoint, endPoint);

                        pipeStartUtilityLines.Add(utilityLine.GeomFeature.FID, lineEnds);
                    }

                    // Key is the line's start point. A line that starts at an intermediate point
                    // lies beyond it, so its length counts toward the end stretch.
                    UtilityPoint rPoint = lineEnds.Key;

                    if (rPoint != null && string.Equals(rPoint.UtilityFeatureClass.AttrFeatureClass.Name, "WW_INTERMEDIATE_POINT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        endPointAttribute = rPoint;
                        endToPipeLength += utilityLine.Line.Length;

                        break;
                    }

                    // Value is the end point. A line that ends at an intermediate point lies
                    // before it, so nothing is added.
                    rPoint = lineEnds.Value;

                    if (rPoint != null && string.Equals(rPoint.UtilityFeatureClass.AttrFeatureClass.Name, "WW_INTERMEDIATE_POINT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        endPointAttribute = rPoint;

                        break;
                    }

                    if (utilityLine.Line != null)
                    {
                        endToPipeLength += utilityLine.Line.Length;
                    }
                }
            }

            // A stretch is removed only if a point was found and the stretch is under half the
            // total. For example, with one point at 70 of 100, the start stretch is 70 and is
            // kept, while the end stretch is 30 and is removed, giving 70. If no point is found,
            // nothing is subtracted.
            if (startPointAttribute != null && startToPipeLength < totalLength / 2)
            {
                pipeLength -= startToPipeLength;
            }

            if (endPointAttribute != null && endToPipeLength < totalLength / 2)
            {
                pipeLength -= endToPipeLength;
            }

            return pipeLength;
        }
        /// <summary>
        /// Groups the events by feature class, then reads F_CLASS_ID_FROM and F_CLASS_ID_TO of each
        /// event feature to find the line it references. Every referenced line is loaded in a
        /// single query, and CalculateSectionAttributes is called for each line's utility feature.
        /// </summary>
        public void CalculateSectionTopoChange_AI(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            /**
             * Iterate events, grouped by nodes
             */
            foreach (var item in eventArgs.GroupBy(e => e.FeatureClass))
            {
                // Get the node feature class
                FeatureClass featureClass = item.Key;
                // Feature classes for which GetUtility returns null are skipped.
                Utility utility = GetUtility(featureClass);

                if (utility != null)
                {
                    FeatureClass lineFeatureClass = utility.LineFeatureClass;

                    HashMap<long, long> sectionLines = new HashMap<long, long>();

                    // The group's features are loaded by their FIDs so that the FROM and TO
                    // columns can be read.
                    foreach (Feature feature in featureClass.GetFeatures(true, item.Select(e => e.FID).ToList()))
                    {
                        // The FROM side is checked first. When both sides point to the line class,
                        // FID_FROM is used.
                        if (feature.Attributes["F_CLASS_ID_FROM"].ValueLong == lineFeatureClass.ID)
                        {
                            sectionLines.Put(feature.FID, feature.Attributes["FID_FROM"].ValueLong);
                        }
                        else if (feature.Attributes["F_CLASS_ID_TO"].ValueLong == lineFeatureClass.ID)
                        {
                            sectionLines.Put(feature.FID, feature.Attributes["FID_TO"].ValueLong);
                        }
                    }

                    // Groups in which no feature references the line class make no query.
                    if (sectionLines.Count > 0)
                    {
                        // The distinct line FIDs are collected, so a line referenced by several
                        // features is fetched only once.
                        Autodesk.Map.IM.Collections.Generic.HashSet<long> lineFIDs = Autodesk.Map.IM.Collections.Generic.HashSet<long>.Items(sectionLines.Comparer, sectionLines.Values);
                        HashMap<long, Feature> lineFeatures = new HashMap<long, Feature>();

                        // Get the line features for fast detection, with a single query
                        foreach (Feature lineFeature in lineFeatureClass.GetFeatures(true, lineFIDs))
                        {
                            // Each line is mapped by its FID, so each event can be resolved
                            // without a further query.
                            lineFeatures.Add(lineFeature.FID, lineFeature);
                        }

                        // Iterate through the section features.
                        foreach (FeatureEventArgs fea in eventArgs)
                        {
                            // Get the line FID of the section
                            if (sectionLines.TryGetValue(fea.FID, out long lineFID))
                            {
                                // Get the line feature
                                if (lineFeatures.TryGetValue(lineFID, out Feature lineFeature))
                                {
                                    // Get the utility
                                    UtilityFeature uf = GetUtilityFeatureFromGeomFeature(lineFeature);

                                    // Lines that have no utility feature are skipped, and no
                                    // section attributes are calculated for them.
                                    if (uf != null)
                                    {
                                        CalculateSectionAttributes(uf, false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using API;

    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.DAL.Queries;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.Modules.Common.API;
    using Autodesk.Map.IM.Modules.WasteWater.Classification;
    using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;

    using JetBrains.Annotations;

    using log4net;

    using Attribute = Autodesk.Map.IM.Data.Attribute;

    /// <summary>
    /// Provides capabilities to recalculate the position of an observation geometry based on its observation data.
    /// </summary>
    /// <remarks>
    /// Run the <see cref="CreateGeometryForObservation"/> for each observation,
    /// use the <see cref="SectionGeometryAvailable"/> and <see cref="GetSectionAndInspectionLengths"/>
    /// methods to retrieve information.
    /// </remarks>
    internal class SectionObservationGeometryCreator
    {
        /// <summary>
        /// The logger instance.
        /// </summary>
        [NotNull]
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The inspection to work with.
        /// </summary>
        [NotNull]
        private readonly SectionInspection inspection;

        /// <summary>
        /// A classifier.
        /// </summary>
        [NotNull]
        private readonly IClassifier classifier;

        /// <summary>
        /// The multi section helper.
        /// </summary>
        [NotNull]
        private readonly MultiSectionHelper multiSectionHelper;

        /// <summary>
        /// A value indicating the length of the inspection - calculated by looking at various INSPECTION_DISTANCE fields
        /// in the first inspection stage and multiplying by the appropriate distance metric.
        /// </summary>
        private double? inspectionLength;

        /// <summary>
        /// A value indicating the total length of the inspection - calculated by looking at various INSPECTION_DISTANCE
        /// fields on multiple inspection stages and multiplying by the appropriate distance metric.
        /// May be different from <see cref="inspectionLength"/> if the complete inspection was split into multiple stages.
        /// </summary>
        private double? combinedInspectionLength;

        /// <summary>
        /// Indicates if the result of the inspection allows us to stretch the scale factor beyond 1.
        /// </summary>
        private bool lengthCorrectionAllowed;

        /// <summary>
        /// A scale factor used to properly position the observations in the inspection.
        /// </summary>
        private double? scaleFactor;

        /// <summary>
        /// A shift value used to properly position the observations in the inspection.
        /// </summary>
        private double? shiftValue;

        /// <summary>
        /// A value indicating the maximum position an observation can have.
        /// </summary>
        private double? maxAbsolutePosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="SectionObservationGeometryCreator"/> class.
        /// </summary>
        /// <param name="inspection">The inspection to work on.</param>
        /// <param name="classifier">A classifier.</param>
        /// <param name="matchesMap">
        /// Matches mapping between incoming feature object ids and matched object ids.
        /// Use null if no matches are available.
        /// </param>
        public SectionObservationGeometryCreator(
            [NotNull] SectionInspection inspection,
            [NotNull] IClassifier classifier,
            [CanBeNull] Collections.Generic.HashMap<long, IFeatureToMatch> matchesMap)
        {
            if (inspection == null)
            {
                throw new ArgumentNullException("inspection");
            }

            if (classifier == null)
            {
                throw new ArgumentNullException("classifier");
            }

            this.inspection = inspection;
            this.classifier = classifier;

            // The two direction flips cancel: an upstream-restart or total abort reverses once,
            // and a recorded direction differing from the expected one reverses again.
            bool reverseLine = IsReverseLineNeeded(inspection, classifier);

            // The helper is built once here; every later position and length query reads from it,
            // so the chosen sections and reversal are fixed for the life of this instance.
            GetMultiSectionHelper(inspection.Sections, reverseLine, matchesMap, out this.multiSectionHelper);
        }

        /// <summary>
        /// Gets a value indicating whether a section geometry is available.
        /// </summary>
        /// <value>
        /// <c>true</c> if a section geometry is available; otherwise, <c>false</c>.
        /// </value>
        internal bool SectionGeometryAvailable
        {
            get
            {
                return this.MultiSectionHelper.GeomAvailable;
            }
        }

        /// <summary>
        /// Gets the multi section helper.
        /// </summary>
        /// <value>The multi section helper.</value>
        [NotNull]
        private MultiSectionHelper MultiSectionHelper
        {
            get
            {
                return this.multiSectionHelper;
            }
        }

        /// <summary>
        /// Creates the geometry for an observation, based on its observation data.
        /// </summary>
        /// <param name="observation">The observation for which a geometry needs to be created.</param>
        /// <returns><c>true</c> if the geometry was changed, <c>false</c> if not.</returns>
        internal bool CreateGeometryForObservation([NotNull] SectionObservation observation)
        {
            // Line values are computed lazily on the first call and cached; if the inspection has
            // no usable length, every observation is left unchanged.
            if (!this.CalculateInspectionLineValues())
            {
                logger.WarnFormat(
                    CultureInfo.CurrentCulture,
                    "No inspection length is set for the inspection '{0}'. Can't create geometries for this inspection.",
                    this.inspection.Feature.GetStringForUser());

                return false;
            }

            Geometry newGeometry;
            ObservationType observationType = observation.GetObservationType(this.classifier);

            switch (observationType)
            {
                case ObservationType.LongitudinalDamageStart:
                    newGeometry = this.CreateLongitudinalObservation(observation);
                    break;
                // (172's observation types have no summarized observation, which got no geometry.)
                default:
                    newGeometry = this.CreateObservationPoint(observation, observationType);
                    break;
            }

            Geometry oldGeometry = observation.Geometry;

            double threshold = observation.FeatureClass.Tolerance;
            Predicate<Geometry> comparePredicate;
            // Choose a comparison so the geometry is only assigned when it really differs within
            // the feature class tolerance, which keeps unchanged features unmodified.
            if (oldGeometry == null && newGeometry == null)
            {
                comparePredicate = (Geometry geometry) => { return true; };
            }
            else if (newGeometry == null || oldGeometry == null)
            {
                comparePredicate = (Geometry geometry) => { return false; };
            }
            else if (observation.FeatureClass.Dimensions == 2)
            {
                comparePredicate = oldGeometry.Equals2DPredicate(threshold);
            }
            else
            {
                comparePredicate = (Geometry geometry) => { return geometry.Tolerance3DEquals(oldGeometry, threshold); };
            }

            if (!comparePredicate(newGeometry))
            {
                observation.Geometry = newGeometry;
            }

            // Reports the feature's modified flag, so earlier changes such as the orientation
            // attributes also count as a change.
            return observation.Feature.Attributes.Modified;
        }

        /// <summary>
        /// Gets the section and inspection lengths.
        /// </summary>
        /// <param name="sectionLength">Length of the section.</param>
        /// <param name="totalInspectionLength">Total length of the inspection.</param>
        /// <param name="inspectionCoversTotalSectionLength">
        /// Indicates if the complete section length is covered by the inspection.
        /// Only valid for inspection stages.
        /// </param>
        /// <returns><c>true</c> if the call was sucessful <c>false</c> if not.</returns>
        internal bool GetSectionAndInspectionLengths(
            out double? sectionLength,
            out double? totalInspectionLength,
            out bool? inspectionCoversTotalSectionLength)
        {
            if (!this.CalculateInspectionLineValues())
            {
                sectionLength = null;
                totalInspectionLength = null;
                inspectionCoversTotalSectionLength = null;
                return false;
            }

            sectionLength = this.MultiSectionHelper.ConcatLineLength;
            // A 2D line ignores the height drop; when both end heights are known the slope length
            // is used instead, e.g. 30 m plan length with a 4 m drop gives sqrt(900 + 16) ≈ 30.27
            // m.
            if (this.MultiSectionHelper.Dimensions == 2)
            {
                double? startZ = this.MultiSectionHelper.StartZ;
                double? endZ = this.MultiSectionHelper.EndZ;
                if (startZ.HasValue && endZ.HasValue)
                {
                    double diff = startZ.Value - endZ.Value;
                    sectionLength = (sectionLength.Value * sectionLength.Value) + (diff * diff);
                    sectionLength = Math.Sqrt(sectionLength.Value);
                }
            }

            totalInspectionLength = this.combinedInspectionLength;
            inspectionCoversTotalSectionLength = this.lengthCorrectionAllowed;

            return true;
        }

        /// <summary>
        /// Creates a multi section helper based on the given feature to match map.
        /// </summary>
        /// <param name="sections">The sections to concat.</param>
        /// <param name="reverseLine">If set to <c>true</c>, the line is reversed.</param>
        /// <param name="matchesMap">The matching mapping. May be null.</param>
        /// <param name="sectionHelper">The section helper.</param>
        private static void GetMultiSectionHelper(
            [NotNull] ICollection<Section> sections,
            bool reverseLine,
            [CanBeNull] Collections.Generic.HashMap<long, IFeatureToMatch> matchesMap,
            [NotNull] out MultiSectionHelper sectionHelper)
        {
            // Without matches every section is used as given.
            if (matchesMap == null)
            {
                sectionHelper = MultiSectionHelper.Create(sections, reverseLine);
                return;
            }

            List<Section> matchingSections = new List<Section>();
            foreach (Section section in sections)
            {
                IFeatureToMatch sectionToMatch;
                // Sections that are unmatched, new, or lack a matching feature keep their incoming
                // geometry.
                if (!matchesMap.TryGetValue(section.FID, out sectionToMatch))
                {
                    matchingSections.Add(section);
                    continue;
                }

                if (sectionToMatch.IsNewFeature)
                {
                    matchingSections.Add(section);
                    continue;
                }

                if (sectionToMatch.MatchingFeature == null)
                {
                    matchingSections.Add(section);
                    continue;
                }

                // Search all segments that belong to the current segment and check if the vertex-count was changed.
                List<long> segmentFids = new List<long>();

                Query q = new Query();
                q.Select(new QField("FID"))
                    .Distinct
                    .From(section.UtilityFeatureClass.GeomFeatureClass)
                    .Where(new QField("FID_ATTR") == section.FID);

                foreach (Record r in q.Execute(section.Connection))
                {
                    segmentFids.Add(r.GetInt64(0).Value);
                }

                // With no geometry segments found the existing feature is used; otherwise a
                // segment that is new or unmatched keeps the incoming section and stops the scan.
                bool signalMerge = (segmentFids.Count == 0);
                foreach (long segmentFid in segmentFids)
                {
                    IFeatureToMatch segmentToMatch;
                    if (!matchesMap.TryGetValue(segmentFid, out segmentToMatch))
                    {
                        signalMerge = true;
                        continue;
                    }

                    if (segmentToMatch.IsExcluded)
                    {
                        signalMerge = true;
                        continue;
                    }

                    if (segmentToMatch.IsNewFeature)
                    {
                        // Signal to keep new section
                        signalMerge = false;
                        break;
                    }

                    if (segmentToMatch.MatchingFeature == null)
                    {
                        // Signal to keep new section
                        signalMerge = false;
                        break;
                    }

                    Attribute geo = segmentToMatch.Feature.Attributes.Geometry;
                    AttributeComparison conflictResult = segmentToMatch.CompareAttribute(
                        segmentToMatch.MatchingFeature,
                        segmentToMatch.Feature,
                        geo.Name);
                    // Only a geometry conflict resolved (or defaulting) to keep the old value
                    // forces the existing feature's geometry.
                    if (conflictResult != AttributeComparison.Equal)
                    {
                        AttributeComparison resolvedResult;
                        if (segmentToMatch.IsConflictResolved(geo.Name, out resolvedResult))
                        {
                            conflictResult = resolvedResult;
                        }

                        if (conflictResult == AttributeComparison.KeepOld)
                        {
                            // Geometry change, keep old geometry
                            signalMerge = true;
                            continue;
                        }
                    }
                }

                // If no geometry change is found, use m, z, and x and y lines of the incoming feature (= keep new geometry)
                matchingSections.Add(signalMerge ? new Section(sectionToMatch.MatchingFeature) : section);
            }

            sectionHelper = MultiSectionHelper.Create(matchingSections, reverseLine);
        }

        /// <summary>
        /// Determines whether the reverse line is needed.
        /// </summary>
        /// <param name="inspection">The inspection to check.</param>
        /// <param name="classifier">The classifier to use.</param>
        /// <returns>
        /// <c>true</c> if the reverse line is needed, otherwise <c>false</c>.
        /// </returns>
        private static bool IsReverseLineNeeded([NotNull] SectionInspection inspection, [NotNull] IClassifier classifier)
        {
            bool reverse = false;

            InspecitonDirection expectedDirection = InspecitonDirection.Downstream;
            ObservationType? observationType = inspection.GetInspectionAbortObservationType(classifier);
            if (observationType != null)
            {
                if ((observationType == ObservationType.OppositeSideNotReached) ||
                    (observationType == ObservationType.InspectionStop))
                {
                    reverse = !reverse;
                    expectedDirection = InspecitonDirection.Upstream;
                }
            }

            if (inspection.InspectionDirection != null)
            {
                if (inspection.InspectionDirection.Value != expectedDirection)
                {
                    reverse = !reverse;
                }
            }

            return reverse;
        }

        /// <summary>
        /// Calculates the absolute position of the given observation.
        /// </summary>
        /// <param name="observation">The observation to get the absolute position of.</param>
        /// <returns>The absolute position of the observation.</returns>
        private double CalculateAbsolutePositionOfObservation([NotNull] SectionObservation observation)
        {
            double calculatedPosition;
            // Positions beyond the inspection length are not scaled but pinned to the inspection
            // length, then clamped like any other value.
            if (observation.Position.Value <= this.inspectionLength.Value)
            {
                calculatedPosition = (observation.Position.Value * this.scaleFactor.Value) + this.shiftValue.Value;
            }
            else
            {
                calculatedPosition = this.inspectionLength.Value;
                logger.WarnFormat(
                    CultureInfo.InvariantCulture,
                    "The position of '{0}' is higher than the inspection length. " +
                    "Observation position = {1}, inspection length = {2}",
                    observation.Feature.GetStringForUser(),
                    observation.Position.Value,
                    this.inspectionLength.Value);
            }

            // The result is clamped to 0..maxAbsolutePosition and finally to the concatenated line
            // length, so GetPointAt and GetClippedLine always receive a position on the line.
            if (calculatedPosition < 0)
            {
                calculatedPosition = 0;
            }
            else if (calculatedPosition > this.maxAbsolutePosition.Value)
            {
                calculatedPosition = (double)this.maxAbsolutePosition;
            }

            // this check has to be done here because of the complex position calculations in this algorithm.
            if (calculatedPosition > this.MultiSectionHelper.ConcatLineLength)
            {
                calculatedPosition = this.MultiSectionHelper.ConcatLineLength;
            }

            return calculatedPosition;
        }

        /// <summary>
        /// Calculates the inspection line values.
        /// </summary>
        /// <returns><c>true</c> if the calculation is successful. <c>false</c> if not.</returns>
        private bool CalculateInspectionLineValues()
        {
            // shiftValue is set last by the calculation, so a non-null value means all cached
            // values were already computed.
            if (this.shiftValue != null)
            {
                if (this.scaleFactor == null || this.inspectionLength == null || this.maxAbsolutePosition == null)
                {
                    // this indicates a major coding fault.
                    throw new InvalidOperationException(
                        "At this point of the algorithm all internal values need to be set, not just a few.");
                }

                return true;
            }

            bool tmpLengthCorrectionAllowed;
            double tmpInspectionLength;
            double tmpCombinedInspectionLength;
            if (!this.GetInspectionLength(out tmpInspectionLength, out tmpCombinedInspectionLength, out tmpLengthCorrectionAllowed))
            {
                return false;
            }

            this.inspectionLength = tmpInspectionLength;
            this.combinedInspectionLength = tmpCombinedInspectionLength;
            this.lengthCorrectionAllowed = tmpLengthCorrectionAllowed;

            // Wall reference skips the InspectionStart observation; every other reference point,
            // including an unknown one, uses the centre calculation.
            InspectionReferencePointType referencePointType = this.inspection.RefPointPosition;

            switch (referencePointType)
            {
                case InspectionReferencePointType.CenterOfStartingManhole:
                    this.CalculateInspectionValuesStartingAtManholeCenter();
                    break;
                case InspectionReferencePointType.InsideOfStartPointAtWall:
                    this.CalculateInspectionValuesStartingAtWall();
                    break;
                case InspectionReferencePointType.SoffitOfEndPipelineInsideStartingNode:
                    this.CalculateInspectionValuesStartingAtSoffitOfEndPipeline();
                    break;
                case InspectionReferencePointType.MidPointBetweenIncomingAndOutgoing:
                    this.CalculateInspectionValuesStartingAtMidPointOfStartManhole();
                    break;
                default:
                    // logging the warning because it may indicate a bigger problem.
                    logger.WarnFormat(
                        CultureInfo.CurrentCulture,
                        "No reference point is set for the inspection '{0}'. Observation geometries will be created with the fallback case.",
                        this.inspection.Feature.GetStringForUser());

                    // fall back to the most obvious use-case: starting at the manhole centrepoint.
                    this.CalculateInspectionValuesStartingAtManholeCenter();
                    break;
            }

            return true;
        }

        /// <summary>
        /// Gets the length of the inspection.
        /// </summary>
        /// <param name="tmpInspectionLength">Length of this inspection.</param>
        /// <param name="tmpCombinedInspectionLength">Length of all inspections.</param>
        /// <param name="tmpLengthCorrectionAllowed">Indicates if the inspection length can be corrected.</param>
        /// <returns>TRUE if the length is valid.</returns>
        private bool GetInspectionLength(out double tmpInspectionLength, out double tmpCombinedInspectionLength, out bool tmpLengthCorrectionAllowed)
        {
            // Correction (scale factor above 1) stays allowed unless an abort rules it out.
            tmpLengthCorrectionAllowed = true;

            ObservationType? correctionObservationType = this.inspection.GetInspectionAbortObservationType(this.classifier);
            if (correctionObservationType != null)
            {
                // in case of an abort, setting the position to higher positions doesn't make sense.
                if (correctionObservationType.Value == ObservationType.InspectionStop)
                {
                    tmpLengthCorrectionAllowed = false;
                }
            }

            tmpInspectionLength = 0.0;
            tmpCombinedInspectionLength = 0.0;

            // For a later stage the group inspection length is added to this stage's length to
            // give the combined length, e.g. 20 m + 15 m = 35 m.
            if (this.inspection.GroupInspection != null)
            {
                if (this.inspection.GroupInspection.LengthOfInspection != null)
                {
                    tmpCombinedInspectionLength = this.inspection.GroupInspection.LengthOfInspection.Value;
                }
                else
                {
                    return false;
                }

                // if the inspection length cannot already set to 1 due to an abort on this stage...
                if (tmpLengthCorrectionAllowed)
                {
                    // check the previous stage.
                    correctionObservationType = this.inspection.GroupInspection.GetInspectionAbortObservationType(
                        this.classifier);
                    if (correctionObservationType != null)
                    {
                        // in case of an abort on the previous inspection, setting the length to higher positions doesn't make sense.
                        if (correctionObservationType.Value == ObservationType.InspectionStop)
                        {
                            tmpLengthCorrectionAllowed = false;
                        }
                    }
                }
            }
            else
            {
                // if there's no stage above this one, setting the length to higher positions doesn't make sense.
                if (correctionObservationType != null)
                {
                    tmpLengthCorrectionAllowed = false;
                }
            }

            if (this.inspection.LengthOfInspection != null)
            {
                // either the inspection itself is the second stage, or no previous stage exists.
                tmpInspectionLength = this.inspection.LengthOfInspection.Value;
                tmpCombinedInspectionLength += tmpInspectionLength;
            }
            else
            {
                return false;
            }

            // A zero length would give no usable scale, so it is treated as missing.
            if (tmpInspectionLength == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Calculates the inspection values starting at manhole center.
        /// </summary>
        private void CalculateInspectionValuesStartingAtManholeCenter()
        {
            this.CalculateInspectionValuesGenericStartPoint(false);
        }

        /// <summary>
        /// Calculates the inspection values starting at a wall of a manhole.
        /// </summary>
        private void CalculateInspectionValuesStartingAtWall()
        {
            this.CalculateInspectionValuesGenericStartPoint(true);
        }

        /// <summary>
        /// Calculates the inspection values starting at the soffit of the end pipeline.
        /// </summary>
        private void CalculateInspectionValuesStartingAtSoffitOfEndPipeline()
        {
            // As for now there's no difference in calculation needed compared
            // to the case starting at the manhole centerpoint.
            this.CalculateInspectionValuesStartingAtManholeCenter();
        }

        /// <summary>
        /// Calculates the inspection values starting at the midpoint of the start manhole.
        /// </summary>
        private void CalculateInspectionValuesStartingAtMidPointOfStartManhole()
        {
            // As for now there's no difference in calculation needed compared
            // to the case starting at the manhole centerpoint.
            this.CalculateInspectionValuesStartingAtManholeCenter();
        }

        /// <summary>
        /// Calculates the inspection values like it should be done for all cases,
        /// beside the specific reference points.
        /// </summary>
        /// <param name="skipInspectionStartObservationType">if set to <c>true</c> the InspectionStart observation type is skipped.</param>
        private void CalculateInspectionValuesGenericStartPoint(bool skipInspectionStartObservationType)
        {
            // Defaults give an identity mapping: position in = position on the line.
            this.scaleFactor = 1.0;
            this.shiftValue = 0.0;

            bool isInspectionAbort = false;

            ObservationType? correctionObservationType = this.inspection.GetInspectionAbortObservationType(this.classifier);
            if (correctionObservationType != null)
            {
                isInspectionAbort = true;
            }

            double intermediatePointPosition = 0.0;
            double concatLineLength = this.MultiSectionHelper.ConcatLineLength;

            double startPosition = 0.0;
            double endPosition = this.combinedInspectionLength.Value;

            SectionObservation startObservation = null;
            if (!skipInspectionStartObservationType)
            {
                startObservation = this.GetObservation(ObservationType.InspectionStart);
            }

            if (startObservation != null)
            {
                if (startObservation.Position != null)
                {
                    startPosition = startObservation.Position.Value;
                }

                // On stage one the end position comes from the stage-one stop observation, or the
                // first stopping observation if that comes earlier.
                SectionObservation stopInspectionOnStage1Observation = this.GetObservation(ObservationType.InspectionStop, true);
                if (stopInspectionOnStage1Observation != null)
                {
                    if (stopInspectionOnStage1Observation.Position != null)
                    {
                        endPosition = stopInspectionOnStage1Observation.Position.Value;
                    }
                }
            }
            else
            {
                SectionObservation pipelineBeginObservation = this.GetObservation(ObservationType.PipeStart);
                // With returnOnInspectionStops the first stopping observation may be returned
                // instead of TotalInspectionEnded; its position is then used as the end.
                SectionObservation endObservation = this.GetObservation(ObservationType.InspectionEnd, true);

                if (pipelineBeginObservation != null)
                {
                    if (pipelineBeginObservation.Position != null)
                    {
                        startPosition = pipelineBeginObservation.Position.Value;
                        // When the pipeline begins at an intermediate point, observation positions
                        // map from that point onward rather than from the line start.
                        if (this.MultiSectionHelper.StartIntermediatePointPosition != null)
                        {
                            intermediatePointPosition = this.MultiSectionHelper.StartIntermediatePointPosition.Value;
                        }
                    }
                }

                if (endObservation != null)
                {
                    if (endObservation.Position != null)
                    {
                        endPosition = endObservation.Position.Value;
                        if (!isInspectionAbort)
                        {
                            if (this.MultiSectionHelper.EndIntermediatePointPosition != null)
                            {
                                concatLineLength = this.MultiSectionHelper.EndIntermediatePointPosition.Value;
                            }
                        }
                    }
                }
            }

            if (isInspectionAbort)
            {
                // this indicates that the inspection contains all manholes, but some parts of the collector are not covered
                if (this.inspectionLength.Value < this.combinedInspectionLength.Value)
                {
                    concatLineLength *= this.inspectionLength.Value / this.combinedInspectionLength.Value;
                }
            }

            double diffConcatLineLengthIntermediateLength = concatLineLength - intermediatePointPosition;
            double diffSequenceLength = endPosition - startPosition;

            // Scale maps the recorded span onto the line span, e.g. line 50 m, recorded 2..42 m
            // gives 50/40 = 1.25; non-positive spans keep 1.
            if ((diffConcatLineLengthIntermediateLength > 0) && (diffSequenceLength > 0))
            {
                this.scaleFactor = diffConcatLineLengthIntermediateLength / diffSequenceLength;
            }

            if (!this.lengthCorrectionAllowed)
            {
                // When correction is not allowed the positions may be compressed but never
                // stretched.
                if (this.scaleFactor > 1)
                {
                    this.scaleFactor = 1;
                }
            }

            this.maxAbsolutePosition = concatLineLength;

            // Shift aligns the recorded start with the line start: with start 2 m and scale 1.25
            // the shift is -2.5, so position 2 maps to 0.
            this.shiftValue = intermediatePointPosition - (startPosition * this.scaleFactor);
        }

        /// <summary>
        /// Gets the observation with the given observation type.
        /// </summary>
        /// <param name="observationType">The observation type.</param>
        /// <returns>The observation. May be null.</returns>
        [CanBeNull]
        private SectionObservation GetObservation(ObservationType observationType)
        {
            return this.GetObservation(observationType, false);
        }

        /// <summary>
        /// Gets the observation with the given observation type.
        /// </summary>
        /// <param name="observationType">The observation type.</param>
        /// <param name="returnOnInspectionStops">if set to <c>true</c> returns when an observation type is found where the inspection is stopped.</param>
        /// <returns>The observation. May be null.</returns>
        [CanBeNull]
        private SectionObservation GetObservation(ObservationType observationType, bool returnOnInspectionStops)
        {
            return GetObservation(this.inspection.SortedSectionObservations, this.classifier, observationType, returnOnInspectionStops);
        }

        /// <summary>
        /// Gets the observation with the specified observation type.
        /// </summary>
        /// <param name="observations">The observations.</param>
        /// <param name="classifier">Thr classifier.</param>
        /// <param name="observationType">Type of the observation.</param>
        /// <param name="returnOnInspectionStops">if set to <c>true</c> returns when an observation type is found where the inspection is stopped.</param>
        /// <returns>The observation. May be null.</returns>
        [CanBeNull]
        private static SectionObservation GetObservation(
            [NotNull] IEnumerable<SectionObservation> observations,
            [NotNull] IClassifier classifier,
            ObservationType observationType,
            bool returnOnInspectionStops)
        {
            foreach (SectionObservation sectionObservation in observations)
            {
                ObservationType foundObservationType = sectionObservation.GetObservationType(classifier);
                if (foundObservationType == observationType)
                {
                    return sectionObservation;
                }

                // Used to take an inspection stop as the end when the wanted type does not come
                // first in the sorted list.
                if (returnOnInspectionStops)
                {
                    switch (foundObservationType)
                    {
                        case ObservationType.InspectionStop:
                        case ObservationType.OppositeSideNotReached:
                            return sectionObservation;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a point for the given observation.
        /// </summary>
        /// <param name="observation">The observation for which the point is to be created.</param>
        /// <param name="observationType">The observation type of the given observation.</param>
        /// <returns>The new point.</returns>
        [CanBeNull]
        private Point CreateObservationPoint([NotNull] SectionObservation observation, ObservationType observationType)
        {
            if (observation.Position == null)
            {
                return null;
            }

            double calculatedPosition = this.CalculateAbsolutePositionOfObservation(observation);

            Point pointGeometry = this.MultiSectionHelper.GetPointAt(calculatedPosition);

            // Orientation attributes are written as a side effect even though only the point is
            // returned.
            this.CalculatePointOrientation(observation, observationType, calculatedPosition);

            return pointGeometry;
        }

        /// <summary>
        /// Calculates the point orientation.
        /// </summary>
        /// <param name="observation">The observation.</param>
        /// <param name="observationType">Type of the observation.</param>
        /// <param name="calculatedPosition">The calculated position.</param>
        private void CalculatePointOrientation([NotNull] SectionObservation observation, ObservationType observationType, double calculatedPosition)
        {
            Attribute orientationAttribute = observation.Feature.Attributes["ORIENTATION"];
            Attribute relativeSymbolOrientationAttribute = observation.Feature.Attributes["RELATIVE_SYMBOL_ORIENTATION"];

            if (null == orientationAttribute)
            {
                logger.WarnFormat(
                    "The observation feature class '{0}' doesn't contain the standard attribute '{1}'. Cannot compute the orientation.",
                    observation.FeatureClass.Name,
                    "ORIENTATION");
                return;
            }

            if (null == relativeSymbolOrientationAttribute)
            {
                logger.WarnFormat(
                    "The observation feature class '{0}' doesn't contain the standard attribute '{1}'. Cannot compute the relative symbol orientation.",
                    observation.FeatureClass.Name,
                    "RELATIVE_SYMBOL_ORIENTATION");
                return;
            }

            double sectionOrientation = 0.0;
            switch (observationType)
            {
                // (172's observation types have no "observation not possible" and no manhole offset,
                // which took their side from the start clock position.)
                case ObservationType.PipeProfileChanged:
                case ObservationType.PipeDiameterChanged:
                case ObservationType.PipeMaterialChange:
                    if (observation.PositionFrom != null)
                    {
                        if (observation.PositionTo != null)
                        {
                            double angleFromClockPosition1 = GetAngleFromClockPosition(observation.PositionFrom.Value);
                            double angleFromClockPosition2 = GetAngleFromClockPosition(observation.PositionTo.Value);
                            // The pipe change gets a side angle only when both clock positions map
                            // to the same angle within 0.001 rad.
                            if (Math.Abs(angleFromClockPosition1 - angleFromClockPosition2) <= 0.001)
                            {
                                sectionOrientation = angleFromClockPosition1;
                            }
                        }
                    }

                    break;
            }

            double direction = this.MultiSectionHelper.GetDirectionAt(calculatedPosition);

            double orientation = Autodesk.Map.IM.Data.UnitSupport.Conversion.ToAzimuth(direction, orientationAttribute.Unit.Unit, Math.PI / 2);
            orientation = Autodesk.Map.IM.Data.UnitSupport.Conversion.NormalizeAzimuth(orientation, orientationAttribute.Unit);
            if (orientation != orientationAttribute.ValueNullableDouble)
            {
                orientationAttribute.Value = orientation;
            }

            double observationOrientation = Autodesk.Map.IM.Data.UnitSupport.Conversion.FromInternalUnit(sectionOrientation, relativeSymbolOrientationAttribute.Unit.Unit);
            if (observationOrientation != relativeSymbolOrientationAttribute.ValueNullableDouble)
            {
                relativeSymbolOrientationAttribute.Value = observationOrientation;
            }
        }

        /// <summary>
        /// Gets the angle from a clock position.
        /// </summary>
        /// <param name="clockPosition">The clock position.</param>
        /// <returns>The internal angle.</returns>
        private static double GetAngleFromClockPosition(double clockPosition)
        {
            // Clock hours 1..5 give -90°, 7..11 give +90°, and 12/0 and 6 (or values between
            // ranges, e.g. 5.5) give 0; 13 maps like 1.
            double mappedPosition = clockPosition % 12;
            if ((mappedPosition >= 1) && (mappedPosition <= 5))
            {
                return -1.5707963267948966; // (=-90 degree)
            }

            if ((mappedPosition >= 7) && (mappedPosition <= 11))
            {
                return 1.5707963267948966;  // (=90 degree)
            }

            return 0;
        }

        /// <summary>
        /// Creates a longitudinal observation for the given observation.
        /// </summary>
        /// <param name="observation">The observation for which the geometry is to be created.</param>
        /// <returns>The new geometry.</returns>
        [CanBeNull]
        private LineString CreateLongitudinalObservation([NotNull] SectionObservation observation)
        {
            if (observation.Position == null)
            {
                return null;
            }

            SectionObservation endObservation = observation.EndObservation;
            // With no end observation recorded, a temporary feature placed at the maximum position
            // makes the line run to the end of the inspection.
            if (observation.EndObservationFID == null)
            {
                logger.InfoFormat(
                    CultureInfo.CurrentCulture,
                    "No end observation is found for the longitudinal observation '{0}': The end of the observation will be at the end of the inspection.",
                    observation.Feature.GetStringForUser());

                endObservation = new SectionObservation(observation.FeatureClass.CreateFeature(-1));
                endObservation.Position = this.maxAbsolutePosition.Value;
            }
            else if (endObservation == null || endObservation.Position == null)
            {
                logger.WarnFormat(
                    CultureInfo.CurrentCulture,
                    "Invalid longitudinal observation data '{0}': The end observation can't be found or no position is stored.",
                    observation.Feature.GetStringForUser());
                return null;
            }

            double calculatedStartPosition = this.CalculateAbsolutePositionOfObservation(observation);
            double calculatedEndPosition = observation.EndObservationFID == null
                ? Math.Min(this.maxAbsolutePosition.Value, this.MultiSectionHelper.ConcatLineLength)
                : this.CalculateAbsolutePositionOfObservation(endObservation);

            // Zero-length or reversed lines get no geometry; the warning is only logged when a
            // real end observation exists.
            if (calculatedStartPosition >= calculatedEndPosition)
            {
                if (observation.EndObservation != null)
                {
                    logger.WarnFormat(
                        CultureInfo.CurrentCulture,
                        "Invalid observation data '{0}': End position (= {1}) is equal or before the start position (= {2}). " +
                        "It may possible that these values differ. If this is the case check the inspection length and also the section length.",
                        observation.Feature.GetStringForUser(),
                        observation.Position.Value,
                        endObservation.Position.Value);
                }

                return null;
            }

            LineString result = this.MultiSectionHelper.GetClippedLine(calculatedStartPosition, calculatedEndPosition);
            return result;
        }
    }
}

/*
 * Runs post-import steps on waste-water data: it pairs section inspections that carry
 * complementary abort observations, and it links longitudinal damage start observations to their
 * end observations. The public CreateInspectionPairs reads WW_IMPORTED_FEATURE to find sections
 * that received more than one inspection in one import, building a map from section FID to
 * inspection FIDs. A private overload loads those inspections, groups them by inspection
 * collection and picks a classifier for each group. The final overload then writes a shared group
 * ID when it finds a valid stop/opposite pair. CreateEndObservation works on each section's
 * inspections independently, and both paths fall back to the registry's default classifier when an
 * inspection contract yields none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    /// <summary>
    /// Static helpers whose only shared state is the lazily created logger.
    /// </summary>
    public class AfterImportHelper
    {
        [CanBeNull]
        private static ILog logger;

        /// <summary>
        /// The logger is created on first use and then reused by every method in the class.
        /// </summary>
        [NotNull]
        private static ILog Logger => logger ??= LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The import must not be null. A null status is replaced by a dummy display so the later
        /// progress and cancel calls need no null checks. A cancel before any work returns with
        /// nothing written.
        /// </summary>
        public static void CreateInspectionPairs([NotNull] Import import, [CanBeNull] IStatusDisplay status)
        {
            if (import == null) throw new ArgumentNullException(nameof(import));

            if (status == null)
                status = new DummyStatusDisplay();

            if (status.CancelRequested)
                return;

            var connection = import.Connection;
            // The sequence splits progress into successive tasks, each advanced by NextTask:
            // building the query, reading its records, and pairing the inspections.
            StatusDisplaySequence statusSeq = new StatusDisplaySequence(status, 0.1, 0.3);


            // (1) get feature which are imported and have a duplicate for the current import;
            // (2) group by F_CLASS_ID, FID_TARGET_ASSET, as I'm interessted in features of the same FID.
            Condition condition = Condition.FromSql(@"a.FID_FEATURE in (
select b.FID_FEATURE
from WW_IMPORTED_FEATURE b
where a.FID != b.FID
and b.F_CLASS_ID = a.F_CLASS_ID
and b.FID_IMPORT = a.FID_IMPORT
)");

            // The SQL condition is a correlated subquery that keeps a row only when another row of
            // the same class and import has the same FID_FEATURE. For example, if section 7 got
            // inspections 100 and 101 in this import, both rows pass, while a section with a
            // single row is excluded.
            var wwSection = connection.FeatureClasses.Get("WW_SECTION");
            // The alias "a" must match the alias used inside the SQL condition above, or the
            // subquery would not correlate.
            QTable wwImportedFeature = new QTable("WW_IMPORTED_FEATURE", "a");
            QField fid_target_asset = new QField(wwImportedFeature, "FID_FEATURE");
            QField fid_inspection = new QField(wwImportedFeature, "FID_INSPECTION");
            QField fid_import = new QField(wwImportedFeature, "FID_IMPORT");
            QField f_class_id = new QField(wwImportedFeature, "F_CLASS_ID");

            // The query is limited to WW_SECTION rows of this import. Column 0 is the section FID
            // and column 1 is the inspection FID, and the loop below reads them by those indices.
            SelectFromWhereQuery query = new Query()
                .Select(fid_target_asset, fid_inspection)
                .From(wwImportedFeature)
                .Where(
                    f_class_id == wwSection.ID &
                    fid_import == import.FID &
                    condition
                );

            statusSeq.NextTask(); // Advance to the second progress bar

            // Each section FID collects every inspection FID recorded for it. Rows are appended in
            // query order, so duplicates are not removed.
            HashMap<long, List<long>> sectionFidToInspectionFids = new HashMap<long, List<long>>(Int64EqualityComparer.Instance);

            foreach (var record in query.Execute(connection))
            {
                // Cancelling while reading returns before any inspection pair is created.
                if (statusSeq.CancelRequested)
                    return;
                var nullableSectionFid = record.GetInt64(0);
                var nullableInspectionFid = record.GetInt64(1);

                // A row with either ID null cannot be mapped, so it is logged and skipped.
                if (!nullableSectionFid.HasValue || !nullableInspectionFid.HasValue)
                {
                    // Should not happen. WW_IMPORTED_FEATURE can contain null values.
                    Logger.WarnFormat("The feature class '{0}' contains null values for '{1}' or '{2}'.", wwImportedFeature.Name, fid_target_asset.Name, fid_inspection.Name);
                    continue;
                }

                List<long> inspectionFids;
                // Get-or-create: the first row for a section allocates its list and later rows
                // append to it.
                if (!sectionFidToInspectionFids.TryGetValue(nullableSectionFid.Value, out inspectionFids))
                {
                    inspectionFids = new List<long>();
                    sectionFidToInspectionFids[nullableSectionFid.Value] = inspectionFids;
                }

                inspectionFids.Add(nullableInspectionFid.Value);
            }

            statusSeq.NextTask(); // Advance to the last progress bar
            // The remaining progress task covers the per-section pairing.
            CreateInspectionPairs(sectionFidToInspectionFids, connection, statusSeq);
        }

        /// <summary>
        /// Resolves the default classifier once. Then, for each section, it loads that section's
        /// inspections, keeps only the section inspections, splits them by inspection collection,
        /// and hands each group of two or more inspections to the final overload with the
        /// classifier for that group.
        /// </summary>
        private static void CreateInspectionPairs([NotNull] HashMap<long, List<long>> sectionFidToInspectionFids, [NotNull] TBConnection connection, [NotNull] IStatusDisplay status)
        {
            IClassifier fallbackClassifier = null;
            try
            {
                // A missing default classifier is not fatal. The fallback stays null, and groups
                // without a contract classifier are then dropped by the null check in the final
                // overload.
                fallbackClassifier = ClassificationRegistry.GetDefaultClassifier(connection);
            }
            catch (RegistryException ex)
            {
                Logger.Warn(
                    "No default classifier can be found. It can be selected in the options. It is used as a fallback if a feature is not related to an inspection contract.",
                    ex);
            }

            var wwInspection = connection.FeatureClasses.Get("WW_INSPECTION");

            // Caches one classifier per inspection collection FID so that the contract lookup runs
            // once per collection. A null result is cached too.
            HashMap<long?, IClassifier> inspectionCollectionFidToClassifierMap = new HashMap<long?, IClassifier>();

            // Progress advances one step per section, not per inspection.
            status.Maximum = sectionFidToInspectionFids.Count;
            status.Value = 0;

            foreach (List<long> inspectionFids in sectionFidToInspectionFids.Values)
            {
                if (status.CancelRequested)
                    return;

                status.PerformStep();
                List<SectionInspection> currentInspections = new List<SectionInspection>(inspectionFids.Count);
                // The SectionInspection constructor throws ArgumentException for features that are
                // not section inspections. Those features are logged at debug level and left out.
                foreach (Feature feature in wwInspection.GetFeatures(false, inspectionFids))
                {
                    try
                    {
                        var inspection = new SectionInspection(feature);
                        currentInspections.Add(inspection);
                    }
                    catch (ArgumentException)
                    {
                        Logger.DebugFormat(
                            "The method CreateInspectionPairs got inspection FIDs which aren't sections inspections.");
                    }
                }

                // Fewer than two usable inspections cannot form a pair.
                if (currentInspections.Count < 2)
                {
                    Logger.Debug(
                        "The method CreateInspectionPairs got inspection FIDs where less than two inspections can be found.");
                    continue;
                }

                // Grouping by inspectionCollection
                var sectionInspectionsGroupedByInspectionCollection =
                    currentInspections.GroupBy(inspection => inspection.InspectionCollectionFID);

                // Inspections from different collections are never paired with each other.
                foreach (var sectionInspectionsForCurrentCollection in sectionInspectionsGroupedByInspectionCollection)
                {
                    var sectionInspections = sectionInspectionsForCurrentCollection.ToList();

                    // Check again if we have at least two
                    if (sectionInspections.Count < 2) continue;

                    // If the collection key is null, the && short-circuits and the fallback is
                    // used. If the key is cached, TryGetValue sets the cached value, which may be
                    // null. On a cache miss, the classifier is derived from the group's first
                    // inspection and stored.
                    IClassifier currentClassifier = fallbackClassifier;

                    if (sectionInspectionsForCurrentCollection.Key.HasValue &&
                        !inspectionCollectionFidToClassifierMap.TryGetValue(
                            sectionInspectionsForCurrentCollection.Key, out currentClassifier))
                    {
                        // Only the first inspection's contract is consulted, and its result is
                        // taken as the classifier for the whole collection.
                        currentClassifier = GetClassifier(sectionInspections[0], fallbackClassifier);

                        inspectionCollectionFidToClassifierMap[sectionInspectionsForCurrentCollection.Key] =
                            currentClassifier;
                    }

                    CreateInspectionPairs(sectionInspections, currentClassifier);
                }
            }
        }

        /// <summary>
        /// Needs a classifier and at least two inspections. It looks for exactly one inspection
        /// with a stop observation and one with an opposite-side observation. A second inspection
        /// of either kind aborts with a warning and writes nothing.
        /// </summary>
        private static void CreateInspectionPairs([NotNull] IList<SectionInspection> sectionInspections, [CanBeNull] IClassifier classifier)
        {
            if (classifier == null)
                return;

            if (sectionInspections.Count < 2)
                return;

            // More than two inspections are still processed, but only the single stop and single
            // opposite inspection can end up grouped.
            if (sectionInspections.Count > 2)
                Logger.WarnFormat("More than two inspections found for one section. Trying to get the matching pair out of the following inspections: {0}.", String.Join(", ", sectionInspections.Select(inspection => inspection.Feature.GetStringForUser()).ToArray()));

            SectionInspection stopInspection = null;
            SectionInspection oppositeInspection = null;

            foreach (SectionInspection inspection in sectionInspections)
            {
                // A null result means the inspection has no abort observation, so it takes no part
                // in the pairing.
                var constraint = inspection.GetInspectionAbortObservationType(classifier);

                if (constraint.HasValue)
                {
                    if (constraint.Value == ObservationType.InspectionStop)
                    {
                        if (stopInspection != null)
                        {
                            Logger.WarnFormat("Check inspection '{0}' and '{1}'. Both contain an observation which indicates a stop condition. A section should have only one stop observation and optionally one inspection from the opposite side.", stopInspection.Feature.GetStringForUser(), inspection.Feature.GetStringForUser());
                            return;
                        }
                        stopInspection = inspection;
                    }
                    else if (constraint.Value == ObservationType.OppositeSideNotReached)
                    {
                        if (oppositeInspection != null)
                        {
                            Logger.WarnFormat("Check inspection '{0}' and '{1}'. Both contain an observation which indicates a inspection from the opposite side. A section should have only one stop observation and optionally one inspection from the opposite side.", oppositeInspection.Feature.GetStringForUser(), inspection.Feature.GetStringForUser());
                            return;
                        }
                        oppositeInspection = inspection;
                    }
                }
            }

            // A pair needs both roles filled. With only one role filled the method does nothing,
            // and a later import may complete the pair.
            if (stopInspection == null || oppositeInspection == null)
                return; // No pair present at the moment

            // Same direction gives a warning and no write. A pair that already shares a non-null
            // group, for example 5 and 5, is left unchanged. If the stop inspection's group is
            // null, or the two groups differ, a new group is assigned.
            if (stopInspection.InspectionDirectionID == oppositeInspection.InspectionDirectionID)
                Logger.WarnFormat("The inspections '{0}' and '{1}' cannot be grouped since their direction is equals.", stopInspection.Feature.GetStringForUser(), oppositeInspection.Feature.GetStringForUser());
            else if (!(stopInspection.InspectionGroup.HasValue &&
                       stopInspection.InspectionGroup == oppositeInspection.InspectionGroup))
            {
                Logger.InfoFormat("The inspections '{0}' and '{1}' will be grouped to an inspection pair.", stopInspection.Feature.GetStringForUser(), oppositeInspection.Feature.GetStringForUser());
                // Takes a new ID from the WW_INSPECTION_GROUP_S sequence and sets it on both
                // inspections. Both features are then written together through the stop
                // inspection's feature class.
                long groupId = stopInspection.Connection.GetNextID("WW_INSPECTION_GROUP_S");
                stopInspection.InspectionGroup = groupId;
                oppositeInspection.InspectionGroup = groupId;
                stopInspection.FeatureClass.UpdateFeatures(new[] { stopInspection.Feature, oppositeInspection.Feature }, false, false);
            }
        }

        /// <summary>
        /// Marked obsolete as an error, so callers no longer compile. It ignores importConnection
        /// and forwards to the other overload.
        /// </summary>
        [Obsolete("Use the other overload without the importConnection method", true)]
        public static void CreateEndObservation([CanBeNull] TBConnection importConnection, [NotNull] IEnumerable<Feature> flSection)
        {
            CreateEndObservation(flSection);
        }

        /// <summary>
        /// For every section and each of its inspections, links each unlinked longitudinal damage
        /// start to the end observation with the same damage number. The collection is enumerated
        /// once.
        /// </summary>
        public static void CreateEndObservation([NotNull] IEnumerable<Feature> flSection)
        {
            if (flSection == null) throw new ArgumentNullException(nameof(flSection));

            // Together with the fallback check, this flag limits the registry lookup to one
            // attempt across all sections. It is set before the call, so a failing lookup also
            // counts as that attempt.
            bool isClassifierMissingWarningShown = false;

            IClassifier fallbackClassifier = null;

            foreach (Feature flSectionItem in flSection)
            {
                // The section wrapper provides the connection for the registry lookup and the
                // section's inspections.
                Section section = new Section(flSectionItem);

                if (fallbackClassifier == null && !isClassifierMissingWarningShown)
                {
                    try
                    {
                        isClassifierMissingWarningShown = true; // If the fallbackClassifier is null, then it cannot be retrieved and should not be retried
                        fallbackClassifier = ClassificationRegistry.GetDefaultClassifier(section.Connection);
                    }
                    catch (RegistryException ex)
                    {
                        Logger.Warn(
                            "No default classifier can be found. It can be selected in the options. It is used as a fallback if a feature is not related to an inspection contract.",
                            ex);
                    }
                }

                foreach (var currentInspection in section.Inspections)
                {
                    // Create Dictionary with Damagenumber
                    var damageNrToSectionObservation = new Dictionary<long, List<SectionObservation>>();

                    // The classifier is resolved per inspection and may be null. The damage-number
                    // dictionary is fresh for each inspection, so damage numbers are matched only
                    // within one inspection.
                    IClassifier currentClassifier = GetClassifier(currentInspection, fallbackClassifier);

                    foreach (SectionObservation observation in currentInspection.SectionObservations)
                    {
                        // Find observations without endobservation and with contsruct-damage value
                        var observationType = observation.GetObservationType(currentClassifier);

                        // Only longitudinal start or end observations that have no end link yet
                        // and do have a damage number are collected. An observation without a
                        // damage number cannot be matched and is ignored.
                        if (observationType == ObservationType.LongitudinalDamageEnd || observationType == ObservationType.LongitudinalDamageStart)
                        {
                            if (!observation.EndObservationFID.HasValue)
                            {
                                if (observation.DamageNumber.HasValue)
                                {
                                    List<SectionObservation> observations; // Collect observations with the same damagenumber

                                    // Get-or-create the list for this damage number.
                                    if (!damageNrToSectionObservation.ContainsKey(observation.DamageNumber.Value))
                                    {
                                        observations = new List<SectionObservation>();
                                        damageNrToSectionObservation.Add(observation.DamageNumber.Value, observations);
                                    }
                                    else
                                    {
                                        observations = damageNrToSectionObservation[observation.DamageNumber.Value];
                                    }

                                    observations.Add(observation);
                                }
                            }
                        }
                    }

                    // Sucht für jede DamageNr den Ende Beobachtung und den Schaden
                    foreach (var observations in damageNrToSectionObservation.Values)
                    {
                        // If a damage number has several starts or ends, the last of each in
                        // observation order wins. For example, damage 3 with start A and end B
                        // gives A.EndObservationFID = B.FID.
                        SectionObservation observationStart = null;
                        SectionObservation observationEnd = null;

                        foreach (SectionObservation observation in observations)
                        {
                            if (observation.GetObservationType(currentClassifier) == ObservationType.LongitudinalDamageStart)
                            {
                                observationStart = observation;
                            }
                            else if (observation.GetObservationType(currentClassifier) == ObservationType.LongitudinalDamageEnd)
                            {
                                observationEnd = observation;
                            }
                        }

                        // Update observation ID
                        if (observationStart != null && observationEnd != null)
                        {
                            // Only the start observation is written. The end observation is not
                            // modified, and a group with no start or no end stays unlinked.
                            observationStart.EndObservationFID = observationEnd.FID;
                            observationStart.Update();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prefers the classifier from the inspection's contract in its collection. Otherwise it
        /// uses the fallback and logs a warning. It returns null when neither exists.
        /// </summary>
        [CanBeNull]
        private static IClassifier GetClassifier([NotNull] Inspection inspection,
            [CanBeNull] IClassifier fallbackClassifier)
        {
            IClassifier currentClassifier = null;

            // Without an inspection collection there is no contract to ask, so only the fallback
            // can apply.
            if (inspection.InspectionCollection != null)
            {
                Autodesk.Map.IM.Modules.WasteWater.API.Contract inspectionContract =
                    inspection.InspectionCollection.GetInspectionContract(inspection);
                if (inspectionContract != null)
                {
                    currentClassifier = inspectionContract.GetClassifierToUse();
                }
            }

            if (currentClassifier == null && fallbackClassifier != null)
            {
                Logger.WarnFormat("No specific classification algorithm found. Use the default classifier '{0}' as a fallback.", fallbackClassifier.Name);
                currentClassifier = fallbackClassifier;
            }

            return currentClassifier;
        }
    }
}

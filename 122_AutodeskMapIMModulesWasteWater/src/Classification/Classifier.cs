using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    /// <summary>
    /// Base for coding-system-specific classifiers. Subclasses supply the rule groups and the
    /// per-object calculation, and this class handles dispatch, filtering and writing the
    /// observations back.
    /// </summary>
    public abstract class Classifier : IClassifier
    {
        /// <summary>
        /// Delegate to create classification feature objects
        /// </summary>
        /// <typeparam name="T">Classification feature type</typeparam>
        /// <returns>Classification feature</returns>
        protected delegate T CreateClassificationFeature<out T>();

        public abstract string Name { get; }

        public abstract IEnumerable<long> SupportedCodingSystemIDs { get; }

        public abstract bool SupportsEn13508_2Encoding { get; }

        /// <summary>
        /// Gets the manhole classification rule groups currently used in the classification process.
        /// </summary>
        [NotNull]
        protected internal abstract IEnumerable<ClassificationRuleGroup> ManholeClassificationRuleGroups { get; }

        /// <summary>
        /// Gets the section classification rule groups currently used in the classification process.
        /// </summary>
        [NotNull]
        protected internal abstract IEnumerable<ClassificationRuleGroup> SectionClassificationRuleGroups { get; }

        /// <summary>
        /// Creates, updates or deletes the classification objects for the given inspection.
        /// </summary>
        /// <param name="manhole">The manhole that should be updated.</param>
        /// <param name="observations">List of observations for given <see cref="Manhole"/> and <see cref="ManholeInspection"/></param>
        /// <param name="inspectionFid">The FID of the inspection, if there is one.</param>
        /// <param name="errorMessages">Adds messages to this list if an error occurs.</param>
        protected abstract void CalculateManholeObject([NotNull] Manhole manhole, [NotNull] List<ManholeObservation> observations, long? inspectionFid, [NotNull] List<string> errorMessages);

        /// <summary>
        /// Creates, updates or deletes the classification objects for the given inspection.
        /// </summary>
        /// <param name="section">The section that should be updated.</param>
        /// <param name="observations">List of observations for given <see cref="Section"/> and <see cref="SectionInspection"/></param>
        /// <param name="inspection">The inspection if it is not null.</param>
        /// <param name="errorMessages">Adds messages to this list if an error occurs.</param>
        protected abstract void CalculateSectionObject([NotNull] Section section, [NotNull] List<SectionObservation> observations, [CanBeNull] SectionInspection inspection, [NotNull] List<string> errorMessages);

        [CanBeNull]
        public abstract double? GetRelativeObservationOrientation([NotNull] SectionObservation observation);

        /// <summary>
        /// Returns the observation type of the first rule table that matches, checking groups in
        /// the order they are enumerated. Returns NotSet when no table matches or the observation
        /// is neither a manhole nor a section observation.
        /// </summary>
        public virtual ObservationType GetObservationType(Observation observation)
        {
            var classificationRuleGroups = observation is ManholeObservation
                ? ManholeClassificationRuleGroups
                : observation is SectionObservation
                    ? SectionClassificationRuleGroups
                    : null;

            if (classificationRuleGroups == null)
            {
                logger.WarnFormat("Unknown type ({0}) of observation. Can't classify.", observation.GetType());
                return ObservationType.Unknown;
            }

            foreach (var group in classificationRuleGroups)
            {
                IClassificationRuleTable usedTable;
                if (group.GetMatchingClassificationRuleTable(observation, out usedTable))
                {
                    return usedTable.ObservationType;
                }
            }

            return ObservationType.Unknown;
        }

        /// <summary>
        /// Classify an inspection. Updates changed values directly in the DB.
        /// </summary>
        /// <param name="inspection">The inspection that should be classified.</param>
        /// <param name="errorMessages">Adds messages to this list if an error occurs.</param>
        public void ClassifyInspection(Inspection inspection, List<string> errorMessages)
        {
            if (inspection == null)
            {
                throw new ArgumentNullException("inspection");
            }
            if (errorMessages == null)
            {
                throw new ArgumentNullException("errorMessages");
            }

            // Inspections of any other type are ignored without adding a message.
            if (inspection is ManholeInspection)
            {
                CalculateManholeInspection((ManholeInspection) inspection, errorMessages);
            }
            else if (inspection is SectionInspection)
            {
                CalculateSectionInspection((SectionInspection) inspection, errorMessages);
            }
        }

        /// <summary>
        /// Classify a manhole. Updates changed values directly in the DB.
        /// </summary>
        /// <param name="manhole">The manhole that should be classified.</param>
        /// <param name="inspection">The inspection whose observations should be classified, or null.</param>
        /// <param name="errorMessages">Adds messages to this list if an error occurs.</param>
        public void ClassifyManhole(Manhole manhole, ManholeInspection inspection, List<string> errorMessages)
        {
            if (manhole == null)
            {
                throw new ArgumentNullException("manhole");
            }
            if (errorMessages == null)
            {
                throw new ArgumentNullException("errorMessages");
            }
            //
            // remove observations from export related to another inspection
            //
            long? inspectionFid = null;
            // A null inspection selects only observations with no InspectionFID. It does not
            // select all observations.
            if (inspection != null)
            {
                inspectionFid = inspection.FID;
            }

            var relatedObservations = FilterObservations<ManholeObservation>(manhole.ManholeObservations, inspectionFid);
            
            // Each observation is classified and written before the object calculation runs, so
            // CalculateManholeObject sees the updated values.
            foreach (var manholeObservation in relatedObservations)
            {
                ClassifyAndUpdateSingleObservation(manholeObservation, errorMessages);
            }
            CalculateManholeObject(manhole, relatedObservations, inspectionFid, errorMessages);
        }

        /// <summary>
        /// Classify a section. Updates changed values directly in the DB.
        /// </summary>
        /// <param name="section">The section that should be classified.</param>
        /// <param name="inspection">The inspection whose observations should be classified, or null.</param>
        /// <param name="errorMessages">Adds messages to this list if an error occurs.</param>
        public void ClassifySection(Section section, SectionInspection inspection, List<string> errorMessages)
        {
            if (section == null)
            {
                throw new ArgumentNullException("section");
            }
            if (errorMessages == null)
            {
                throw new ArgumentNullException("errorMessages");
            }
            //
            // remove observations from export related to another inspection
            //
            long? inspectionFid = null;
            if (inspection != null)
            {
                inspectionFid = inspection.FID;
            }
            // The list passed to CalculateSectionObject has the same filter applied as the list
            // that was classified, so both steps work on one set of observations.
            var relatedObservations = FilterObservations<SectionObservation>(section.SectionObservations, inspectionFid);

            foreach (var sectionObservation in relatedObservations)
            {
                ClassifyAndUpdateSingleObservation(sectionObservation, errorMessages);
            }
            CalculateSectionObject(section, relatedObservations, inspection, errorMessages);
        }

        /// <summary>
        /// Classify an observation. Updates changed values directly in the DB.
        /// </summary>
        /// <param name="observation">The observation that should be classified.</param>
        /// <param name="errorMessages">Adds messages to this list if an error occurs.</param>
        public void ClassifyObservation(Observation observation, List<string> errorMessages)
        {
            if (observation == null)
            {
                throw new ArgumentNullException("observation");
            }
            if (errorMessages == null)
            {
                throw new ArgumentNullException("errorMessages");
            }

            ClassifyAndUpdateSingleObservation(observation, errorMessages);
        }

        /// <summary>
        /// Classifies the given observation. The changes done to
        /// observations are NOT updated in the DB, that's the caller's job.
        /// </summary>
        /// <param name="observation">The observation that should be classified.</param>
        /// <param name="errorMessages">Adds messages to this list if an error occurs.</param>
        protected virtual void ClassifySingleObservation([NotNull] Observation observation, [NotNull] List<string> errorMessages)
        {
            // Write protection is checked before the code check, so a protected observation with
            // an empty code produces no message.
            IClassifiable classifyValues = (IClassifiable)observation;

            //
            // never(!) override ManualOverwrite
            // if the observation has classification-fields but write-protection enable no 
            // further analysis is required.
            //
            if (classifyValues.ClassificationValuesWriteProtected.HasValue && classifyValues.ClassificationValuesWriteProtected.Value)
            {
                return;
            }
            if (string.IsNullOrEmpty(observation.ObservationCode))
            {
                errorMessages.Add(Resources.ClassifyNoObservationCodeFound);
                return;
            }

            IEnumerable<ClassificationRuleGroup> classificationRuleGroups = observation is ManholeObservation
                ? ManholeClassificationRuleGroups
                : observation is SectionObservation
                    ? SectionClassificationRuleGroups
                    : null;

            if (classificationRuleGroups == null)
            {
                logger.WarnFormat("Unknown type ({0}) of observation. Can't classify.", observation.GetType());
                return;
            }

            // The first group that has a matching table wins, and later groups are never
            // consulted, so the order of the groups decides the result.
            foreach (var group in classificationRuleGroups)
            {
                // find applicable rule table
                IClassificationRuleTable usedTable;
                if (group.GetMatchingClassificationRuleTable(observation, out usedTable))
                {
                    usedTable.ClassifyObservation(observation, this, errorMessages);
                    return;
                }
            }

            // This is reached only when no group matched at all. A matched table reports its own
            // errors through the list it receives.
            errorMessages.Add(string.Format(CultureInfo.CurrentCulture, Resources.ClassifyNoRuleFoundForObservationCode, observation.ObservationCode));
        }

        /// <summary>
        /// Looks for the classification whose RelatedInspectionFID equals inspectionFid, where null
        /// matches only null, so each inspection keeps at most one row here. If none matches, it
        /// creates and inserts a row. Otherwise it overwrites the three values and updates the
        /// existing row.
        /// </summary>
        protected static void InsertOrUpdateClassification<T>(long? inspectionFid, long mainFeatureFid, [NotNull] IEnumerable<T> existingClassificationFeatures, [NotNull] CreateClassificationFeature<T> createClassificationFeatureDelegate, long? preliminaryNumber, long? finalNumber, long? classificationFinalClass)
            where T : class, IClassifiableMainObject, IFeatureItem
        {
            T existingClassification = null;
            foreach (var classification in existingClassificationFeatures)
            {
                if (classification.RelatedInspectionFID == inspectionFid)
                {
                    existingClassification = classification;
                    break;
                }
            }

            bool classificationIsNew = existingClassification == null;
            if (classificationIsNew)
            {
                existingClassification = createClassificationFeatureDelegate.Invoke();
                // The related FIDs are set only on creation. An existing row keeps its links and
                // only has its numbers replaced.
                existingClassification.RelatedMainFeatureFID = mainFeatureFid;
                existingClassification.RelatedInspectionFID = inspectionFid;
            }
            existingClassification.ClassificationPreliminaryNumber = preliminaryNumber;
            existingClassification.ClassificationFinalNumber = finalNumber;
            existingClassification.ClassificationFinalClass = classificationFinalClass;

            if (classificationIsNew)
            {
                existingClassification.Insert();
            }
            else
            {
                existingClassification.Update();
            }
        }

        private void CalculateManholeInspection([NotNull] ManholeInspection inspection, [NotNull] List<string> errorMessages)
        {
            // The observations are copied once so that the classification loop and the later
            // per-manhole filter use the same snapshot.
            List<ManholeObservation> observations = new List<ManholeObservation>(inspection.ManholeObservations);
            Manhole manhole = null;
            foreach (ManholeObservation observation in observations)
            {
                // The manhole is taken from the first observation. Observations that belong to
                // other manholes are classified but are excluded from the object calculation
                // below.
                if (manhole == null)
                {
                    manhole = observation.Manhole;
                }
                ClassifyAndUpdateSingleObservation(observation, errorMessages);
            }
            
            // An inspection with no observations never reaches CalculateManholeObject, so no
            // classification row is created or changed for it.
            if (manhole != null)
            {
                List<ManholeObservation> tmpObservations = observations.FindAll(delegate(ManholeObservation tmpObserv) { return manhole.FID == tmpObserv.ManholeFID; });

                CalculateManholeObject(manhole, tmpObservations, inspection.FID,  errorMessages);
            }

        }
        
        private void CalculateSectionInspection([NotNull] SectionInspection inspection, [NotNull] List<string> errorMessages)
        {
            List<SectionObservation> observations = new List<SectionObservation>(inspection.SectionObservations);
            // The section is keyed by FID, so an inspection that covers several sections
            // calculates each section once. Observations with a null SectionFID are classified but
            // belong to no section.
            HashMap<long, Section> sections = new HashMap<long, Section>();
            foreach (SectionObservation sectionObservation in observations)
            {
                if (sectionObservation.SectionFID != null)
                {
                    sections.Put(sectionObservation.SectionFID.Value, sectionObservation.Section);
                }
                ClassifyAndUpdateSingleObservation(sectionObservation, errorMessages);
            }
            
            foreach (var section in sections.Values)
            {
                // The FID is copied into a local so the delegate compares against this section's
                // value.
                long sectionFid = section.FID;
                List<SectionObservation> tmpObservations = observations.FindAll(delegate(SectionObservation tmpObserv) { return sectionFid == tmpObserv.SectionFID; });

                CalculateSectionObject(section, tmpObservations, inspection, errorMessages);
            }
        }

        [NotNull]
        private static List<TObservation> FilterObservations<TObservation>([NotNull] FeatureItemCollection<TObservation> observations, long? inspectionFid)
            where TObservation : Observation
        {
            //
            // remove observations from export related to another inspection
            //
            Predicate<TObservation> filterMethod;
            if (inspectionFid != null)
            {
                filterMethod = delegate(TObservation tmpObserv) { return tmpObserv.InspectionFID == inspectionFid; };
            }
            else
            {
                filterMethod = delegate(TObservation tmpObserv) { return tmpObserv.InspectionFID == null; };
            }

            var tmpObservations = new List<TObservation>();
            // Each item is cast directly to TObservation, so an item of another type throws
            // InvalidCastException.
            foreach (IFeatureItem item in observations)
            {
                var manObs = (TObservation) item;
                if (filterMethod(manObs))
                {
                    tmpObservations.Add(manObs);
                }
            }
            return tmpObservations;
        }

        /// <summary>
        /// Errors are collected separately so that a header naming the observation can be put in
        /// front of them. The observation is updated even when classification was skipped or
        /// failed.
        /// </summary>
        private void ClassifyAndUpdateSingleObservation([NotNull] Observation observation, [NotNull] List<string> errorMessages)
        {
            var errors = new List<string>();
            ClassifySingleObservation(observation, errors);
            ((FeatureItem)observation).Update();
            if (errors.Count > 0)
            {
                errorMessages.Add(string.Format(CultureInfo.CurrentCulture, Resources.ClassifyInvalidDataFoundInObservation, observation.Feature.GetStringForUser()));
                errorMessages.AddRange(errors);
            }
        }


        #region Logging
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}

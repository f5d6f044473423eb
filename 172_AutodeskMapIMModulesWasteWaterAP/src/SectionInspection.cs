/*
 * Wraps an inspection feature of a wastewater section and resolves its related data on demand: the
 * sections it covers, the film recorded for it, the partner inspection that shares its group
 * number, and its observations ordered by position. Each resolved value is cached in a field
 * marked ClearFeatureCacheField, so a getter only queries the connection when that field is still
 * null. AssignToFeature moves the inspection's observations and imported-feature links onto
 * another feature.
 */
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API.Properties;
using JetBrains.Annotations;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    public class SectionInspection : Inspection
    {
        /// <summary>
        /// Shared by all instances; GroupInspection uses it to warn when a group does not have
        /// exactly two members.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [ClearFeatureCacheField]
        private Film film;

        [ClearFeatureCacheField]
        private SectionInspection groupInspection;
        [ClearFeatureCacheField]
        private ObservationType? inspectionAbortObservationType;

        [ClearFeatureCacheField]
        private List<SectionObservation> sortedSectionObservations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Section> sections;

        public SectionInspection([NotNull] Feature feature) : base(feature) { }

        [NotNull]
        public FeatureItemCollection<Section> Sections
        {
            get
            {
                if (null == sections)
                {
                    // In memory mode the collection starts empty and bound to the connection
                    // instead of being loaded from WW_SECTION.
                    if (IsMemoryMode)
                    {
                        sections = new FeatureItemCollection<Section>(Connection);
                    }
                    else
                    {
                        FeatureClass featureClass = Connection.FeatureClasses["WW_SECTION"];
                        // The FIDs of this inspection's main features in WW_SECTION decide which
                        // sections are loaded.
                        ICollection<long> fids = GetMainFeatureFids(featureClass);
                        sections = SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(
                            Connection,
                            "WW_SECTION",
                            fids);
                    }
                }
                return sections;
            }
        }

        [CanBeNull]
        public Film Film
        {
            get
            {
                // Only a found film is cached, so a null result makes every later call scan the
                // films again.
                if (null != film)
                {
                    return film;
                }

                // Without an inspection collection there are no films to search, so no film is
                // returned.
                if (null == InspectionCollection)
                {
                    return null;
                }

                // The set of section FIDs lets each film feature be checked for a match against
                // any of this inspection's sections.
                var sectionsFIDs = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Sections.Count);
                foreach (IFeatureItem item in Sections)
                {
                    Section section = (Section)item;
                    sectionsFIDs.Put(section.FID);
                }

                HashMap<long, Film> filmsWithMatchingFeatures = new HashMap<long, Film>();
                foreach (IFeatureItem item in InspectionCollection.Films)
                {
                    Film candidateFilm = (Film)item;
                    foreach (IFeatureItem filmItem in candidateFilm.FilmFeatures)
                    {
                        FilmFeature filmFeature = (FilmFeature)filmItem;
                        if (filmFeature.FeatureFID.HasValue && sectionsFIDs.Contains(filmFeature.FeatureFID.Value))
                        {
                            // direction is specified, must exactly match it
                            if (InspectionDirectionID.HasValue)
                            {
                                if (filmFeature.InspectionDirectionID.HasValue
                                    && InspectionDirectionID == filmFeature.InspectionDirectionID)
                                {
                                    film = candidateFilm;
                                    return film;
                                }
                            }
                            else
                            {
                                // if direction is not specified, film feature must not have direction either
                                if (!filmFeature.InspectionDirectionID.HasValue)
                                {
                                    // Keyed by film FID, so a film with several matching features
                                    // counts as one candidate.
                                    filmsWithMatchingFeatures.Put(candidateFilm.FID, candidateFilm);
                                }
                            }
                        }
                    }
                }

                // Without a direction, a film is chosen only if the match is unambiguous: two
                // different films that both reference a section with no direction give null.
                if (1 == filmsWithMatchingFeatures.Count)
                {
                    foreach (Film match in filmsWithMatchingFeatures.Values)
                    {
                        film = match;
                        return match;
                    }
                }

                return null;
            }
        }

        public ObservationType? InspectionAbortObservationType
        {
            get { return inspectionAbortObservationType; }
            set { inspectionAbortObservationType = value; }
        }

        [CanBeNull]
        public SectionInspection GroupInspection
        {
            get
            {
                if (null == groupInspection)
                {
                    if (InspectionGroup.HasValue)
                    {
                        FeatureClass inspectionFeatureClass = Connection.FeatureClasses[FEATURE_CLASS_NAME];

                        // Invariant culture keeps the group number unlocalized; for group 17 the
                        // clause reads "<group attribute> = 17".
                        string whereClause = string.Format(CultureInfo.InvariantCulture,
                            "{0} = {1}",
                            ATTRIBUTE_INSPECTION_GROUP,
                            InspectionGroup.Value);

                        FeatureList inspectionsInGroup = inspectionFeatureClass.GetFeatures(whereClause);
                        // A valid group holds exactly two inspections, this one and its partner;
                        // any other count logs a warning and returns null without caching, so the
                        // query repeats on the next call.
                        if (inspectionsInGroup.Count != 2)
                        {
                            logger.WarnFormat(CultureInfo.CurrentCulture,
                                Resources.LogTextInspectionGroupMemberCountNot2,
                                Feature.GetStringForUser(),
                                InspectionGroup.Value);
                            return null;
                        }

                        foreach (Feature feature in inspectionsInGroup)
                        {
                            SectionInspection inspection = new SectionInspection(feature);
                            // The partner is whichever member has an FID different from this
                            // inspection's.
                            if (inspection.FID != FID)
                            {
                                groupInspection = inspection;
                                break;
                            }
                        }
                    }
                }
                return groupInspection;
            }
        }

        [NotNull]
        public ReadOnlyCollection<SectionObservation> SortedSectionObservations
        {
            get
            {
                if (null == sortedSectionObservations)
                {
                    sortedSectionObservations = new List<SectionObservation>(SectionObservations);
                    // Observations without a position sort first, the rest by ascending position;
                    // positions null, 5.0 and 2.5 come out as null, 2.5, 5.0. List.Sort is not
                    // stable, so equal positions may appear in any order.
                    sortedSectionObservations.Sort((o1, o2) =>
                    {
                        if (!o1.Position.HasValue && !o2.Position.HasValue)
                        {
                            return 0;
                        }
                        if (!o1.Position.HasValue)
                        {
                            return -1;
                        }
                        if (!o2.Position.HasValue)
                        {
                            return 1;
                        }

                        return o1.Position.Value.CompareTo(o2.Position.Value);
                    });
                }

                // A read-only wrapper stops callers from reordering or editing the cached list.
                return sortedSectionObservations.AsReadOnly();
            }
        }

        /// <summary>
        /// Call after observations are added, removed or repositioned; otherwise the sorted list
        /// stays stale.
        /// </summary>
        public void ClearSortedSectionObservationsCache()
        {
            sortedSectionObservations = null;
        }

        public void AssignToFeature([NotNull] Feature newFeature, bool newFeatureHasActiveInspection)
        {
            if (null == newFeature)
            {
                throw new ArgumentNullException("newFeature");
            }

            // If the observation class is missing, the method returns before touching anything,
            // including the imported features.
            FeatureClass sectionObservationClass = Connection.FeatureClasses["WW_SECTION_OBSERVE"];
            if (null == sectionObservationClass)
            {
                return;
            }

            List<Feature> objectsToUpdate = new List<Feature>();
            foreach (IFeatureItem item in SectionObservations)
            {
                SectionObservation observation = (SectionObservation)item;
                observation.SectionFID = newFeature.FID;
                // When the target already has an active inspection, the moved observations lose
                // their latest flag so the target's own observations stay the latest.
                if (newFeatureHasActiveInspection && observation.IsLatest)
                {
                    observation.IsLatest = false;
                }
                objectsToUpdate.Add(observation.Feature);
            }
            // All observation changes go to the feature class in one update call after the loop.
            sectionObservationClass.UpdateFeatures(objectsToUpdate, false);

            foreach (IFeatureItem item in ImportedFeatures)
            {
                ImportedFeature importedFeature = (ImportedFeature)item;
                // Only imported features linked to this inspection's FID are repointed, and each
                // is saved on its own.
                if (importedFeature.InspectionFID == FID)
                {
                    importedFeature.FeatureFID = newFeature.FID;
                    importedFeature.Update();
                }
            }
        }
    }
}

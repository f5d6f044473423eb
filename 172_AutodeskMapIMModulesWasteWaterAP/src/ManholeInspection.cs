using System;
using System.Collections.Generic;
using System.Globalization;
using log4net;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Inspection of a single manhole; both the manhole and its film are looked up lazily and kept
    /// in fields marked for cache clearing.
    /// </summary>
    public class ManholeInspection : Inspection
    {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Cached manhole of this inspection.
        /// </summary>
        [ClearFeatureCacheField]
        private Manhole childManhole;

        /// <summary>
        /// Cached film of this inspection.
        /// </summary>
        [ClearFeatureCacheField]
        private Film film;

        public ManholeInspection(Feature feature)
            : base(feature)
        {
            
        }

        /// <summary>
        /// Gets the manhole. The manhole may be null if not found
        /// </summary>
        /// <value>The manhole.</value>
        public Manhole Manhole
        {
            get
            {
                // A null result is not cached, so when no manhole is found the lookup runs again
                // on each read.
                if (childManhole == null)
                {
                    FeatureClass parentFC = Connection.FeatureClasses[Manhole.FEATURE_CLASS_NAME];
                    // An inspection can link to several features; only the first fid is used.
                    ICollection<long> mainFeatureFids = GetMainFeatureFids(parentFC);
                    foreach (long featureFid in mainFeatureFids)
                    {
                        childManhole = UtilityFeatureItem.Get<Manhole>(Connection, Manhole.FEATURE_CLASS_NAME, featureFid);
                        break;
                    }

                    // Extra manholes are ignored but logged; the first fid in the collection's
                    // order is returned.
                    if (mainFeatureFids.Count > 1)
                    {
                        logger.WarnFormat(CultureInfo.InvariantCulture, "More (count = {1}) than one manhole found for inspection {0}", Feature.GetStringForUser(), mainFeatureFids.Count);
                    }
                }
                return childManhole;
            }
        }

        /// <summary>
        /// Gets the film. The film may be null if not found
        /// </summary>
        /// <value>The film.</value>
        public Film Film
        {
            get
            {
                if (film != null)
                {
                    return film;
                }

                // With no inspection collection there are no films to search; null is returned and
                // not cached.
                if (InspectionCollection == null)
                {
                    return null;
                }

                // Keyed by film fid, so a film matching through several film features is counted
                // once.
                HashMap<long, Film> filmsWithoutInspectionDirection = new HashMap<long, Film>();

                // Find the correct film by passing through the collection of films
                foreach (Film tempFilm in InspectionCollection.Films)
                {
                    foreach (FilmFeature tempFilmFeature in tempFilm.FilmFeatures)
                    {
                        // If no manhole was found no film feature matches, so null is returned
                        // at the end.
                        if (tempFilmFeature.FeatureFID.HasValue && Manhole != null &&
                            Manhole.FID == tempFilmFeature.FeatureFID.Value)
                        {
                            // Try to correlate the inspection direction
                            if (InspectionDirectionID.HasValue && tempFilmFeature.InspectionDirectionID.HasValue
                                && InspectionDirectionID.Value == tempFilmFeature.InspectionDirectionID.Value)
                            {
                                // We've found the film to go with this inspection
                                film = tempFilm;
                                return film;
                            }

                            // Both directions being empty counts only as a candidate; an exact
                            // direction match always wins and returns at once.
                            if (!InspectionDirectionID.HasValue && !tempFilmFeature.InspectionDirectionID.HasValue)
                            {
                                // This could be the film to go with the inspection
                                filmsWithoutInspectionDirection.Put(tempFilm.FID, tempFilm);
                            }
                        }
                    }
                }

                // A direction-less film is used only when it is the only candidate; two or more
                // such films give null.
                if (filmsWithoutInspectionDirection.Count == 1)
                {
                    foreach (Film tempFilm in filmsWithoutInspectionDirection.Values)
                    {
                        // We've had only one film without inspection direction - correlate directly
                        film = tempFilm;
                        return film;
                    }
                }

                return null;
            }
        }
    }
}

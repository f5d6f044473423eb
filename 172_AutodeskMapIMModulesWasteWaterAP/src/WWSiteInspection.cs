/*
 * Resolves, on first use and then from fields, the site and the film that belong to an inspection
 * feature. Site looks up the main-feature FIDs in WW_SITE and keeps the first item found. Film
 * reads Site and walks every film feature in the inspection collection, matching on site FID and
 * inspection direction. Only non-null results are stored, so a lookup that finds nothing runs
 * again on the next access.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

public class WWSiteInspection : Inspection
{

    private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Holds the resolved site once a lookup succeeds; it stays null until then, so the Site getter
    /// queries the connection again each time.
    /// </summary>
    [ClearFeatureCacheField] private WWSite childSite;

    /// <summary>
    /// Holds the resolved film; it is set only on a direction match or when exactly one candidate
    /// remains.
    /// </summary>
    [ClearFeatureCacheField] private Film film;

    public WWSiteInspection([NotNull] Feature feature) : base(feature)
    {
    }

    [CanBeNull]
    public WWSite Site
    {
        get
        {
            if (childSite == null)
            {
                FeatureClass featureClass = Connection.FeatureClasses.Get("WW_SITE");

                ICollection<long> mainFeatureFids = GetMainFeatureFids(featureClass);

                foreach (long mainFeatureFid in mainFeatureFids)
                {
                    // Only the first FID is used; the break stops the loop after it.
                    childSite = FeatureItem.Get<WWSite>(Connection, "WW_SITE", mainFeatureFid);
                    break;
                }

                // Several FIDs, for example 3, still yield the first site, and the count is logged
                // once because childSite is then set.
                if (mainFeatureFids.Count > 1)
                {
                    logger.WarnFormat(CultureInfo.InvariantCulture, "More (count = {1}) than one site found for inspection {0}", Feature.GetStringForUser(), mainFeatureFids.Count);
                }
            }
            return childSite;
        }
    }

    [CanBeNull]
    public Film Film
    {
        get
        {
            if (film != null)
            {
                return film;
            }

            // Without a collection there are no films to search.
            if (InspectionCollection == null)
            {
                return null;
            }
            // Keyed by film FID, so several matching film features in one film count as a single
            // candidate.
            HashMap<long, Film> filmCandidates = new();
            foreach (Film childFilm in InspectionCollection.Films)
            {
                foreach (FilmFeature childFilmFeature in childFilm.FilmFeatures)
                {
                    // When no site is found, no film feature matches.
                    if (childFilmFeature.FeatureFID != null && Site?.FID == childFilmFeature.FeatureFID)
                    {
                        // If exactly one of the two direction IDs is null, neither branch applies
                        // and the film feature is skipped.
                        if (InspectionDirectionID != null && childFilmFeature.InspectionDirectionID != null)
                        {
                            if (InspectionDirectionID == childFilmFeature.InspectionDirectionID)
                            {
                                film = childFilm;
                                return film;
                            }
                        }
                        else if (InspectionDirectionID == null && childFilmFeature.InspectionDirectionID == null)
                        {
                            filmCandidates.Put(childFilm.FID, childFilm);
                        }
                    }
                }
            }

            // Two different films without a direction give no answer rather than an arbitrary
            // pick.
            if (filmCandidates.Count == 1)
            {
                foreach (Film childFilm in filmCandidates.Values)
                {
                    film = childFilm;
                    return film;
                }
            }
            return null;
        }
    }
}

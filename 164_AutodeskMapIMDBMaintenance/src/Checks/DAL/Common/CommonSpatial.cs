/*
 * Default spatial check. For each feature class with a table, other than link and raster classes,
 * it records a missing or invalid spatial index. A class is exempt when it serves as the error
 * class of an intersection or the error polygon class of an area topology. Progress advances once
 * per feature class, and a cancel returns with the results gathered so far.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

public class CommonSpatial : ISpatial
{
    #region Implementation of ISpatial

    public virtual bool IsSupported(TBConnection connection)
    {
        return true;
    }

    public virtual void Analyze(Spatial spatial, IStatusDisplay statusDisplay)
    {
        statusDisplay.Maximum = spatial.Connection.FeatureClasses.Count;

        // Analyze feature classes.

        foreach (FeatureClass fc in spatial.Connection.FeatureClasses)
        {
            if (statusDisplay.CancelRequested)
            {
                return;
            }

            statusDisplay.Status = string.Format(Properties.Resources.SpatialStatusAnalyzing, fc);
            statusDisplay.PerformStep();

            // These classes are skipped before any index test and get no result at all.
            if (fc.Type == FeatureClassType.Link ||
                fc.Type == FeatureClassType.Raster ||
                fc.TableDoesNotExist)
                continue;

            // Check for spatial index.
            // If this class is used by a topology or an intersection, the spatial index is not required.

            bool usedInTopologyOrIntersection = false;

            // The null-conditional ID comparison passes over intersections or area topologies that
            // have no error class. The topology loop runs only when no intersection matched.
            foreach (Intersection intersection in spatial.Connection.Intersections)
            {
                if (intersection.IntersectionErrorFeatureClass?.ID == fc.ID)
                {
                    usedInTopologyOrIntersection = true;
                    break;
                }
            }

            if (!usedInTopologyOrIntersection)
            {
                foreach (Data.Doc.Topologies.Topology topology in spatial.Connection.Topologies)
                {
                    if (topology.Type == TopologyType.Area)
                    {
                        FeatureClass errorPolygonClass = ((Data.Doc.Topologies.AreaTopology)topology).ErrorPolygonClass;
                        if (errorPolygonClass?.ID == fc.ID)
                        {
                            usedInTopologyOrIntersection = true;
                            break;
                        }
                    }
                }
            }

            if (!usedInTopologyOrIntersection)
            {
                // A class without any index gets only NoSpatialIndex, because the continue keeps
                // it from also being reported as having no valid index.
                if (!fc.ExistsSpatialIndex)
                {
                    spatial.Results.Add(new Result(Spatial.Issue.NoSpatialIndex, fc));
                    continue;
                }

                if (!fc.ExistsValidSpatialIndex)
                {
                    spatial.Results.Add(new Result(Spatial.Issue.NoValidSpatialIndex, fc));
                }
            }
        }
    }
    #endregion
}

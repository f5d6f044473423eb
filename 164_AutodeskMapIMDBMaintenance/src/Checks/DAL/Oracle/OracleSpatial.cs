/*
 * Oracle spatial check that adds a metadata test to the index tests of CommonSpatial. Before the
 * loop it loads, once, the feature classes that have a GEOM row in USER_SDO_GEOM_METADATA. Each
 * class with a table is then reported when it lacks that row. Unless it is an intersection error
 * class or an area topology error polygon class, it is also reported when its spatial index is
 * missing or invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Oracle;

public class OracleSpatial : CommonSpatial
{
    #region Implementation of ISpatial

    public override bool IsSupported(TBConnection connection)
    {
        return true;
    }

    public override void Analyze(Spatial spatial, IStatusDisplay statusDisplay)
    {
        statusDisplay.Maximum = spatial.Connection.FeatureClasses.Count;

        IList<FeatureClass> validMetaData = GetValidMetaDataFCs(spatial.Connection);

        foreach (FeatureClass fc in spatial.Connection.FeatureClasses)
        {
            if (statusDisplay.CancelRequested)
            {
                return;
            }

            statusDisplay.Status = string.Format(Properties.Resources.SpatialStatusAnalyzing, fc);
            statusDisplay.PerformStep();

            // Classes without a table have no geometry to check.
            if (fc.TableDoesNotExist)
            {
                continue;
            }

            // Unlike CommonSpatial, link and raster classes are not skipped here. A missing
            // metadata row does not end the iteration, so a class can get NoSdoMetaDataFound and
            // one of the index results.
            if (!validMetaData.Contains(fc))
            {
                spatial.Results.Add(new Result(Spatial.Issue.NoSdoMetaDataFound, fc));
            }

            // Check for spatial index.
            // If this class is used by a topology or an intersection, the spatial index is not required.

            bool usedInTopologyOrIntersection = false;

            // A class is exempt from the index tests when an intersection uses it as its error
            // class or an area topology uses it as its error polygon class; other topology types
            // are not checked.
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
                // A missing index gives only NoSpatialIndex, because the continue keeps the class
                // from also getting NoValidSpatialIndex.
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

    /// <summary>
    /// Builds the list from every TABLE_NAME row with a GEOM column, looking each name up in
    /// connection.FeatureClasses. Analyze calls this once and tests each class against the list.
    /// </summary>
    private IList<FeatureClass> GetValidMetaDataFCs(TBConnection connection)
    {
        IList<FeatureClass> fcs = new List<FeatureClass>();

        // See if the metadata exists for the (user's) feature classes
        const string queryString = "SELECT TABLE_NAME FROM USER_SDO_GEOM_METADATA WHERE COLUMN_NAME = 'GEOM'";

        using (Command command = new Command(queryString, connection))
        {
            using (DataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    string fcName = reader.GetString(0);

                    // Find the corresponding feature class
                    FeatureClass fc = connection.FeatureClasses[fcName];

                    // Note that metadata for other feature classes can exist, e.g. when rebuilding the TB_DICTIONARY table.
                    if (fc != null)
                    {
                        fcs.Add(fc);
                    }
                }
            }
        }
        return fcs;
    }
    #endregion
}

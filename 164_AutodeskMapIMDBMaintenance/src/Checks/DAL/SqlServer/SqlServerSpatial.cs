/*
 * Checks each SQL Server feature class for missing spatial metadata, stored extents that are too
 * narrow or too wide for the actual geometry, and missing or invalid spatial indexes. The list of
 * classes that have metadata is read once before the loop. Every non-attribute class with a table
 * is then tested, while error layers of intersections and area topologies skip the extent and
 * index checks. Extents are compared only for geometry-typed columns holding at least ten shapes.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.DBMaintenance.Properties;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.SqlServer
{
  public class SqlServerSpatial : CommonSpatial
  {
    public override bool IsSupported(TBConnection connection)
    {
      return true;
    }

    public override void Analyze(Spatial spatial, IStatusDisplay statusDisplay)
    {
      // Every feature class counts as a step, including those skipped below.
      statusDisplay.Maximum = spatial.Connection.FeatureClasses.Count;

      // Empty when f_spatialcontextgeom does not exist, in which case every checked class gets
      // NoSdoMetaDataFound.
      IList<FeatureClass> metaDataFCs = GetValidMetaDataFCs(spatial.Connection);

      foreach (FeatureClass featureClass in spatial.Connection.FeatureClasses)
      {
        if (statusDisplay.CancelRequested)
          return;

        statusDisplay.Status = string.Format(Resources.SpatialStatusAnalyzing, featureClass);
        statusDisplay.PerformStep();

        if (featureClass.Type == FeatureClassType.Attribute || featureClass.TableDoesNotExist)
          continue;

        if (!metaDataFCs.Contains(featureClass))
          spatial.Results.Add(new Result(Spatial.Issue.NoSdoMetaDataFound, featureClass));

        // Error layers of intersections and area topologies are matched by ID and excluded from
        // the remaining checks.
        bool errorLayerFound = false;
        foreach (Intersection intersection in spatial.Connection.Intersections)
        {
          FeatureClass intersectionErrorFC = intersection.IntersectionErrorFeatureClass;
          if (intersectionErrorFC != null && intersectionErrorFC.ID == featureClass.ID)
          {
            errorLayerFound = true;
            break;
          }
        }
        if (!errorLayerFound)
        {
          foreach (Topology topology in spatial.Connection.Topologies)
          {
            if (topology.Type != TopologyType.Area)
              continue;

            FeatureClass errorFC = ((Data.Doc.Topologies.AreaTopology)topology).ErrorPolygonClass;
            if (errorFC != null && errorFC.ID == featureClass.ID)
            {
              errorLayerFound = true;
              break;
            }
          }
        }
        if (!errorLayerFound)
        {
          // Classes under these three topics skip only the extent comparison; the index checks
          // below still apply.
          if (!featureClass.ParentTopic.Name.Equals("CONSTRUCT") // SmDataManager.SmConstructTopicGuid
            && !featureClass.ParentTopic.Name.Equals("679B157D-5D95-429D-A286-F64A486111AD") // CADOPTT_LINE_TOPIC_ID
              && !featureClass.ParentTopic.Name.Equals("19B98053-1E6E-45E1-B2E5-6B80F072EE82")) // CADOPTT_POINT_TOPIC_ID
          {
            var metaDataExtents = new BoundingCube(featureClass.MinX, featureClass.MinY, featureClass.MaxX,
                                                   featureClass.MaxY);
            var sqlServerTable = (SqlServerTable)featureClass.Connection.GetSchemaInfo().GetTable(featureClass.Name);
            SqlServerAttribute geometryAttribute = sqlServerTable.GetAttribute(featureClass.Attributes.Geometry.Name);
            // Columns of any other type, geography for example, get no extent check.
            if (string.Equals(geometryAttribute.DataType, "geometry",StringComparison.OrdinalIgnoreCase))
            {
              int geometryCount;
              BoundingCube geometryExtents = geometryAttribute.CalculateLayerBounds(out geometryCount);
              // Fewer than ten geometries, or an invalid 2D box, skip the extent comparison.
              if (geometryCount >= 10 && geometryExtents != null && geometryExtents.IsValid2D)
              {
                // A box that is a vertical line or extremely tall is widened by half its height on
                // each side: x 5..5 with y 0..200 becomes x -95..105. When height is also zero,
                // the continue skips the rest of this class, index checks included.
                if (geometryExtents.Width == 0 || geometryExtents.Height/geometryExtents.Width > 100000)
                {
                  if (geometryExtents.Height == 0)
                    continue; // can't do anything, for example for 1-dimensional geometries.
                  geometryExtents = new BoundingCube(geometryExtents.MinX - geometryExtents.Height * 0.5, geometryExtents.MinY, geometryExtents.MaxX + geometryExtents.Height * 0.5, geometryExtents.MaxY);
                }
                else if (geometryExtents.Height == 0 || geometryExtents.Width / geometryExtents.Height > 100000)
                {
                  // The flat case mirrors the tall one and pads the height by half the width.
                  geometryExtents = new BoundingCube(geometryExtents.MinX, geometryExtents.MinY - geometryExtents.Width * 0.5, geometryExtents.MaxX, geometryExtents.MaxY + geometryExtents.Width * 0.5);
                }

                // -----------------------
                // set the threshold value
                // -----------------------
                const double thresholdRatio = 0.10;

                // The suggested extents add 10% of each dimension on every side, so x 0..200
                // becomes -20..220.
                var desiredExtents =
                  new BoundingCube(geometryExtents.MinX - geometryExtents.Width * thresholdRatio,
                                   geometryExtents.MinY - geometryExtents.Height * thresholdRatio,
                                   geometryExtents.MaxX + geometryExtents.Width * thresholdRatio,
                                   geometryExtents.MaxY + geometryExtents.Height * thresholdRatio);

                // Any geometry outside the stored extents makes them too narrow.
                if (geometryExtents.MinX < metaDataExtents.MinX ||
                    geometryExtents.MinY < metaDataExtents.MinY ||
                    geometryExtents.MaxX > metaDataExtents.MaxX ||
                    geometryExtents.MaxY > metaDataExtents.MaxY)
                {
                  spatial.Results.Add(new Result(Spatial.Issue.FeatureClassExtentsTooNarrow, featureClass, desiredExtents));
                }
                else if(metaDataExtents.MinX + metaDataExtents.Width * 0.01 < desiredExtents.MinX ||
                        metaDataExtents.MinY + metaDataExtents.Height * 0.01 < desiredExtents.MinY ||
                  metaDataExtents.MaxX - metaDataExtents.Width * 0.01 > desiredExtents.MaxX ||
                  metaDataExtents.MaxY - metaDataExtents.Height * 0.01 > desiredExtents.MaxY)
                {
                  spatial.Results.Add(new Result(Spatial.Issue.FeatureClassExtentsTooWide, featureClass, desiredExtents));
                }
              }
            }
          }
          // Index checks run for every non-error-layer class that reaches this point, and
          // NoValidSpatialIndex is tested only when an index exists.
          if (!featureClass.ExistsSpatialIndex)
            spatial.Results.Add(new Result(Spatial.Issue.NoSpatialIndex, featureClass));
          else if (!featureClass.ExistsValidSpatialIndex)
            spatial.Results.Add(new Result(Spatial.Issue.NoValidSpatialIndex, featureClass));

        }

      }
    }

    /// <summary>
    /// Collects the feature classes registered in f_spatialcontextgeom for column GEOM, skipping
    /// names that resolve to no class. A missing table yields an empty list rather than an error.
    /// </summary>
    IList<FeatureClass> GetValidMetaDataFCs(TBConnection connection)
    {
      IList<FeatureClass> fcs = new List<FeatureClass>();
      try
      {
        using (var cmd = new Command("select geomtablename from f_spatialcontextgeom where geomcolumnname = 'GEOM'", connection))
        {
          using (DataReader reader = cmd.ExecuteReader())
          {
            while (reader.Read())
            {
              string tableName = reader.GetString(0);
              FeatureClass fc = connection.FeatureClasses[tableName];
              if (fc != null)
              {
                fcs.Add(fc);
              }
            }
          }
        }
      }
      catch (Autodesk.Map.IM.Exception.DbException.TableViewNotExistsException)
      {     
      }
      return fcs;
    }

  }
}

using System;
using System.Globalization;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL;

using System.Windows.Forms;
using System.Linq;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common
{
    /// <summary>
    /// Common spatial class not supporting analyse and fix.
    /// </summary>
    public class CommonSpatial : ISpatial
    {
        /// <summary>
        /// Determines whether the current connection is supported.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>True, if supported, False otherwise.</returns>
        public virtual bool IsSupported(TBConnection connection)
        {
            return false;
        }

        /// <summary>
        /// Analyzes the specified spatial.
        /// </summary>
        /// <param name="spatial">The spatial object.</param>
        /// <param name="statusDisplay">The status display.</param>
        public virtual void Analyze(Spatial spatial, IStatusDisplay statusDisplay)
        {
            spatial.Messages.Add(new Message(string.Format(CultureInfo.InvariantCulture, DBMaintenance.Properties.Resources.CheckNotSupportedForX, spatial.Connection.Identifier.LocalizedConnectionType), Status.Information));
        }

        /// <summary>
        /// Fixes the specified spatial.
        /// </summary>
        /// <param name="spatial">The spatial.</param>
        /// <param name="statusDisplay">The status display.</param>
        public void Fix(Spatial spatial, IStatusDisplay statusDisplay)
        {
            spatial.FixedIssues = 0;
            // The bar advances once per result, selected or not, so the maximum is the full result
            // count rather than the number of selected results.
            statusDisplay.Maximum = spatial.Results.Count;

            //Determine the classes that obviously have no spatial index object at all
            //We'll create the missing spatial index objects in this scenario
            //regardless of extent issues.
            HashSet<FeatureClass> missingObjectFCs = new HashSet<FeatureClass>();
            // This first pass reads every result, including unselected ones, so the extent fix
            // below knows whether a missing-index result exists for the same feature class.
            foreach (Result r in spatial.Results)
            {
                // Values[0] holds the feature class for feature class results; results whose first
                // value is something else are ignored here and in the fix loop.
                FeatureClass fc = r.Values[0] as FeatureClass;
                if (fc != null)
                {
                    if (r.Issue.Equals(Spatial.Issue.NoSpatialIndex) || r.Issue.Equals(Spatial.Issue.NoValidSpatialIndex))
                    {
                        missingObjectFCs.Add(fc);
                    }
                }
            }

            foreach (Result result in spatial.Results)
            {
                // Cancelling stops before the next result; issues fixed so far stay fixed and
                // FixedIssues keeps their count.
                if (statusDisplay.CancelRequested) { return; }
                statusDisplay.PerformStep();

                FeatureClass fc = result.Values[0] as FeatureClass;
                if (fc != null)
                {
                    if (result.IsSelected)
                    {
                        statusDisplay.Status = string.Format(DBMaintenance.Properties.Resources.SpatialStatusFixing, fc);
                        Spatial.Issue issue = (Spatial.Issue)result.Issue;

                        try
                        {
                            switch (issue)
                            {
                                case Spatial.Issue.NoSdoMetaDataFound:
                                    {
                                        //NOTE: SdoMetaData stands for any spatial meta data (MSSAPI: layer properties, ORACLE: user_sdo_geom_metadata)
                                        fc.InsertOrUpdateSpatialMetaData();
                                        spatial.FixedIssues++;
                                        spatial.Messages.Add(new Message(string.Format(DBMaintenance.Properties.Resources.SpatialMetaDataInserted, fc), Status.Information));
                                        break;
                                    }
                                // Both extent issues are fixed the same way, because the stored
                                // extent is replaced by the measured one either way.
                                case Spatial.Issue.FeatureClassExtentsTooNarrow:
                                case Spatial.Issue.FeatureClassExtentsTooWide:
                                    {
                                        // Update the meta data to the real extent values.
                                        BoundingCube cube = (BoundingCube)result.Values[1];
                                        fc.MinX = cube.MinX;
                                        fc.MinY = cube.MinY;
                                        fc.MaxX = cube.MaxX;
                                        fc.MaxY = cube.MaxY;
                                        // The feature class is updated before the spatial metadata
                                        // is rewritten, so the metadata is written from the new
                                        // extent.
                                        fc.Update();
                                        fc.InsertOrUpdateSpatialMetaData();

                                        //If the spatial index object is missing, it is created by its own result,
                                        //so updating the feature class extents is sufficient here.
                                        //Otherwise the existing spatial index is recreated.
                                        if (missingObjectFCs.Contains(fc))
                                        {
                                            spatial.FixedIssues++;
                                            spatial.Messages.Add(new Message(string.Format(DBMaintenance.Properties.Resources.UpdatedFeatureClassExtents, fc), Status.Information));
                                        }
                                        else
                                        {
                                            // An existing index is dropped first so
                                            // CreateSpatialIndex builds it fresh against the new
                                            // extent.
                                            if (fc.ExistsSpatialIndex)
                                            {
                                                fc.DropSpatialIndex();
                                            }
                                            fc.CreateSpatialIndex();

                                            spatial.FixedIssues++;
                                            spatial.Messages.Add(new Message(string.Format(DBMaintenance.Properties.Resources.UpdatedFeatureClassExtentsAndRecreatedIndex, fc), Status.Information));
                                        }
                                        break;
                                    }
                                case Spatial.Issue.NoValidSpatialIndex:
                                case Spatial.Issue.NoSpatialIndex:
                                    {
                                        // Create the spatial index.
                                        if (fc.ExistsSpatialIndex)
                                        {
                                            fc.DropSpatialIndex();
                                        }
                                        fc.CreateSpatialIndex();
                                        // Success is judged by validity, not by creation alone,
                                        // because creation can finish and still leave an index the
                                        // database does not report as valid.
                                        if (fc.ExistsValidSpatialIndex)
                                        {
                                            spatial.FixedIssues++;
                                            spatial.Messages.Add(new Message(string.Format(DBMaintenance.Properties.Resources.SpatialIndexCreationSucceeded, fc), Status.Information));
                                        }
                                        else
                                        {
                                            spatial.Messages.Add(new Message(string.Format(DBMaintenance.Properties.Resources.SpatialIndexCreationFailed, fc), Status.Warning));
                                        }

                                        break;
                                    }
                                default:
                                    break;
                            }

                        }
                        // Do not do anything because this exception is thrown fromt the status display if the user 
                        // cancel the action.
                        catch (InvalidOperationException)
                        {
                        }
                        catch (DatabaseException e)
                        {
                            // A database error on one feature class is recorded and the loop
                            // continues with the remaining results.
                            spatial.Messages.Add(new Error(e, fc.Caption));
                        }
                    }
                }
            }
        }
    }
}

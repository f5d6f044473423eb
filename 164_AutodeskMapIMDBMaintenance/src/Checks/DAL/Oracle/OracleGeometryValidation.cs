/*
 * Repairs selected geometry-validation results whose constraint name mentions Oracle error 13346
 * by simplifying the stored line within the feature class tolerance and writing it back. Fix opens
 * a private maintenance connection, sets its job to -1, and walks the results, sending each match
 * to the job-enabled or the non-job path depending on the template connection. Both paths change
 * job state through stored procedures and restore job -1 in a finally, so the maintenance
 * connection returns to that state between fixes. The connection is disposed and cleared when Fix
 * ends, including on cancellation or error.
 */
using System;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Oracle
{
    public class OracleGeometryValidation : CommonGeometryValidation
    {
        /// <summary>
        /// Stored procedure names and parameter names used by SetJob, SetModifiableInAllStates and
        /// UnsetModifiableInAllStates.
        /// </summary>
        private const string setJobIDProcName = "JOB3.SETJOB";
        private const string setJobIdParaName = "JOBID";
        private const string setModifiableInAllStatesProcName = "JOB3.SETMODIFIABLEINALLSTATES";
        private const string unsetModifiableInAllStatesProcName = "JOB3.UNSETMODIFIABLEINALLSTATES";
        private const string setUnsetModifiableInAllStatesParaName = "fcName";
        /// <summary>
        /// Substring searched for in a result's constraint name; only results containing it are
        /// repaired.
        /// </summary>
        private const string ErrorOra13346 = "13346";

        /// <summary>
        /// Opened anew for each Fix call by SetConnection; the fix helpers expect it to be open,
        /// and it is null once Fix has finished.
        /// </summary>
        private Connection maintenanceConnection;
        /// <summary>
        /// Connection the results came from; its IsJobEnabled decides which repair path runs.
        /// </summary>
        private TBConnection tbConnection;

        public override bool IsSupported(TBConnection connection)
        {
            return true;
        }

        public override void Fix(GeometryValidation validationResults, IStatusDisplay statusDisplay)
        {
            // Reset on every call so FixedIssues counts only repairs that reported success in this
            // run.
            validationResults.FixedIssues = 0;
            // One step per result, selected or not, so the progress bar reaches the end even when
            // few results are fixed.
            statusDisplay.Maximum = validationResults.Results.Count;
            
            SetConnection(validationResults.Connection);
            try
            {
                foreach (Result result in validationResults.Results)
                {
                    if (statusDisplay.CancelRequested)
                        return;

                    statusDisplay.PerformStep();

                    if (result.IsSelected)
                    {
                        // Result values are positional: 0 is the feature class, 1 the FID, 2 the
                        // job version or null, and 3 the constraint name. Results missing a class
                        // or a constraint name are passed over.
                        FeatureClass featureClass = result.Values[0] as FeatureClass;
                        if (featureClass != null)
                        {
                            string constraintName = result.Values[3] as string;
                            if (!string.IsNullOrEmpty(constraintName))
                            {
                                long fID = (long) result.Values[1];
                                // Without a version, the filter in the job path for FID 42 reads
                                // "FID = 42 and JOB_VERSION = -2147483648".
                                long jobVersion = int.MinValue;
                                if (result.Values[2] != null)
                                    jobVersion = (long) result.Values[2];

                                //475197 when user adds collinear lines, it will be HHE error. 
                                if (constraintName.Contains(ErrorOra13346))
                                {
                                    bool fixed_Ora13346_Issue;
                                    if (tbConnection.IsJobEnabled)
                                        fixed_Ora13346_Issue = FixCollinearArcJobEnabled(fID, jobVersion, featureClass);
                                    else
                                        fixed_Ora13346_Issue = FixCollinearArcNotJobEnabled(fID, featureClass);

                                    if (fixed_Ora13346_Issue)
                                        validationResults.FixedIssues = validationResults.FixedIssues + 1;
                                }
                            }
                        }
                    }
                }

                // Closed only when the loop completes; a cancel returns through the finally, which
                // disposes the connection without this Close.
                maintenanceConnection.Close();
            }
            finally
            {
                maintenanceConnection.Dispose();
                maintenanceConnection = null;
            }
        }

        /// <summary>
        /// Edits the row version named by FID and JOB_VERSION directly through a DBTable on the
        /// maintenance connection, with the class made modifiable in all states while the edit
        /// runs. Returns false when the query does not find exactly one row, when the geometry is
        /// missing or is not a simplifiable line, or when UpdateRow reports failure.
        /// </summary>
        private bool FixCollinearArcJobEnabled(long fid, long jobVersion, FeatureClass featureClass)
        {
            if (!tbConnection.IsJobEnabled)
                return false;

            bool exceptionOccurred = false;
            try
            {
                // Must precede the read and the update; the finally undoes it and also resets the
                // job to -1.
                SetModifiableInAllStates(maintenanceConnection, featureClass.Name);
                DBTable dbTable = new DBTable(maintenanceConnection, featureClass.Name);
                if (dbTable == null)
                    return false;
                string where = string.Format("FID = {0} and JOB_VERSION = {1}", fid, jobVersion);
                Rows rows = dbTable.GetRows(true, where);
                if (rows.Count != 1)
                    return false;
                Row row = rows[0];
                Geometry geom = row.Geometry;
                if (geom == null)
                    return false;
                Geometry simplifyGeometry = SimplifyLine(geom, featureClass.Tolerance);
                if (simplifyGeometry == null)
                    return false;
                row.Geometry = simplifyGeometry;
                return dbTable.UpdateRow(ref row);
            }
            catch (System.Exception)
            {
                exceptionOccurred = true;
                throw;
            }
            finally
            {
                // Cleanup errors are rethrown only when the body finished normally. Otherwise they
                // are swallowed, so the original exception rethrown above is the one that reaches
                // the caller.
                try
                {
                    SetJob(maintenanceConnection, -1);
                    UnsetModifiableInAllStates(maintenanceConnection, featureClass.Name);
                }
                catch (System.Exception)
                {
                    if (!exceptionOccurred)
                        throw;
                }
            }
        }

        /// <summary>
        /// Non-job path: sets job 1 on the maintenance connection, loads the feature through the
        /// feature class, and saves the simplified geometry with UpdateFeature. The finally resets
        /// the job to -1 and follows the same rethrow rule as the job-enabled path.
        /// </summary>
        private bool FixCollinearArcNotJobEnabled(long fid, FeatureClass featureClass)
        {
            if (tbConnection.IsJobEnabled)
                return false;
            bool exceptionOccurred = false;
            try
            {
                SetJob(maintenanceConnection, 1);
                Feature feature = featureClass.GetFeature(fid);
                Geometry geom = feature.Geometry;
                if (geom == null)
                    return false;
                Geometry simplifyGeometry = SimplifyLine(geom, featureClass.Tolerance);
                if (simplifyGeometry == null)
                    return false;
                feature.Geometry = simplifyGeometry;
                return featureClass.UpdateFeature(ref feature);
            }
            catch (System.Exception)
            {
                exceptionOccurred = true;
                throw;
            }
            finally
            {
                try
                {
                    SetJob(maintenanceConnection, -1);
                }
                catch (System.Exception)
                {
                    if (!exceptionOccurred)
                        throw;
                }
            }
        }

        private bool FixPolygonJobEnabled(long fid, long jobVersion, FeatureClass featureClass)
        {
            if (!tbConnection.IsJobEnabled)
                return false;

            bool exceptionOccurred = false;
            try
            {
                SetModifiableInAllStates(maintenanceConnection, featureClass.Name);
                DBTable dbTable = new DBTable(maintenanceConnection, featureClass.Name);
                if (dbTable == null)
                    return false;
                string where = string.Format("FID = {0} and JOB_VERSION = {1}", fid, jobVersion);
                return dbTable.DeleteRow(where);
            }
            catch (System.Exception)
            {
                exceptionOccurred = true;
                throw;
            }
            finally
            {
                try
                {
                    SetJob(maintenanceConnection, -1);
                    UnsetModifiableInAllStates(maintenanceConnection, featureClass.Name);
                }
                catch (System.Exception)
                {
                    if (!exceptionOccurred)
                        throw;
                }
            }
        }

        private bool FixPolygonNotJobEnabled(long fid, FeatureClass featureClass)
        {
            if (tbConnection.IsJobEnabled)
                return false;
            bool exceptionOccurred = false;
            try
            {
                SetJob(maintenanceConnection, 1);
                return featureClass.DeleteFeature(fid);
            }
            catch (System.Exception)
            {
                exceptionOccurred = true;
                throw;
            }
            finally
            {
                try
                {
                    SetJob(maintenanceConnection, -1);
                }
                catch (System.Exception)
                {
                    if (!exceptionOccurred)
                        throw;
                }
            }
        }

        /// <summary>
        /// Returns null, which callers count as not fixed, for anything that is not a LineString.
        /// Otherwise the line is converted to Line2D, simplified with a tolerance built from the
        /// feature class tolerance, and converted back.
        /// </summary>
        private Geometry SimplifyLine(Geometry geom, double tolerance)
        {
            if (geom == null)
                return null;
            LineString lineString = geom as LineString;
            if (lineString == null)
                return null;
            Line2D line2D = lineString.ToLine2D();
            if (line2D == null)
                return null;
            line2D = line2D.GetSimplified(Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(tolerance));
            if (line2D == null)
                return null;
            return line2D.ToLineString();
        }

        /// <summary>
        /// Job -1 is set right after opening so the fix helpers start from, and return to, the same
        /// job setting.
        /// </summary>
        private void SetConnection(TBConnection templateConnection)
        {
            tbConnection = templateConnection;
            maintenanceConnection = new Connection(templateConnection.Identifier, false);
            maintenanceConnection.Open();
            SetJob(maintenanceConnection, -1);
        }

        /// <summary>
        /// Calls the job-setting stored procedure with the id as an Int64 input parameter; every
        /// caller in this class passes the maintenance connection.
        /// </summary>
        private void SetJob(Connection connection, long jobId)
        {
            using (Command cmd = new Command(setJobIDProcName, connection))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new DataParameter(setJobIdParaName, DbDataType.Int64, jobId, ParameterDirection.Input));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// This method and UnsetModifiableInAllStates both pass the feature class name as a string
        /// input under the same parameter name.
        /// </summary>
        private void SetModifiableInAllStates(Connection connection, string fcName)
        {
            using (Command cmd = new Command(setModifiableInAllStatesProcName, connection))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(
                    new DataParameter(setUnsetModifiableInAllStatesParaName, DbDataType.String, fcName,
                                      ParameterDirection.Input));
                cmd.ExecuteNonQuery();
            }
        }

        private void UnsetModifiableInAllStates(Connection connection, string fcName)
        {
            using (Command cmd = new Command(unsetModifiableInAllStatesProcName, connection))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(
                    new DataParameter(setUnsetModifiableInAllStatesParaName, DbDataType.String, fcName,
                                      ParameterDirection.Input));
                cmd.ExecuteNonQuery();
            }
        }

        
    }
}

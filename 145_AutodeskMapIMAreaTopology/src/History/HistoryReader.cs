/*
 * Reads the job change history of an area topology's line and centroid classes from the job
 * version tables and turns each row into a HistoricalLine or HistoricalCentroid. Both entry points
 * format one SQL template with the job and class identifiers and run it on the job connection.
 * Each row goes to FetchHistoricalObject, which picks the class by the row's feature class id and
 * converts the stored geometry to plane geometry.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Data;
using System.Globalization;

namespace Autodesk.Map.IM.AreaTopology.History
{
    using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;

    /// <summary>
    /// Retrieves the changes history from a job table
    /// </summary>
    public class HistoryReader
    {
        /// <summary>
        /// Placeholders are {0} job id, {1} line class table name, {2} line class id, {3} centroid
        /// class table name and {4} centroid class id. OLD_GEOM is null when the old version is -1,
        /// and NEW_GEOM is null when the operation id is 3. Otherwise each geometry comes from the
        /// line table for the line class and from the centroid table for any other class. Rows are
        /// returned in operation date order.
        /// </summary>
        const string READ_CHANGES =
            "select jv.FID, jv.JOB_OPERATION_ID, u.F_CLASS_ID, " +
            "case when jv.JOB_OLD_VERSION = -1 then null " +
            "when u.F_CLASS_ID = {2} then (select GEOM from {1} where JOB_VERSION = jv.JOB_OLD_VERSION) " +
            "else (select GEOM from {3} where JOB_VERSION = jv.JOB_OLD_VERSION) end AS OLD_GEOM, " +
            "case when JOB_OPERATION_ID = 3 then null " +
            "when u.F_CLASS_ID = {2} then (select GEOM from {1} where JOB_VERSION = jv.JOB_VERSION) " +
            "else (select GEOM from {3} where JOB_VERSION = jv.JOB_VERSION) end AS NEW_GEOM " +
            "from TB_JOB_VERSION jv " +
            "inner join TB_UFID u on (jv.FID = u.FID) " +
            "where jv.JOB_ID = {0} and (u.F_CLASS_ID = {2} or u.F_CLASS_ID = {4}) order by jv.OPERATION_DATE ";

        /// <summary>
        /// Same query, with {5}, the feature id, limiting it to the rows of one feature.
        /// </summary>
        const string READ_CHANGES_FEATURE =
            "select jv.FID, jv.JOB_OPERATION_ID, u.F_CLASS_ID, " +
            "case when jv.JOB_OLD_VERSION = -1 then null " +
            "when u.F_CLASS_ID = {2} then (select GEOM from {1} where JOB_VERSION = jv.JOB_OLD_VERSION) " +
            "else (select GEOM from {3} where JOB_VERSION = jv.JOB_OLD_VERSION) end AS OLD_GEOM, " +
            "case when JOB_OPERATION_ID = 3 then null " +
            "when u.F_CLASS_ID = {2} then (select GEOM from {1} where JOB_VERSION = jv.JOB_VERSION) " +
            "else (select GEOM from {3} where JOB_VERSION = jv.JOB_VERSION) end AS NEW_GEOM " +
            "from TB_JOB_VERSION jv " +
            "inner join TB_UFID u on (jv.FID = u.FID) " +
            "where jv.JOB_ID = {0} and jv.FID = {5} and (u.F_CLASS_ID = {2} or u.F_CLASS_ID = {4}) order by jv.OPERATION_DATE ";

        /// <summary>
        /// Returns every change of the job in date order, or an empty list when the job touched
        /// neither class. Values are formatted with the invariant culture, so numbers are written
        /// without locale separators.
        /// </summary>
        internal List<IHistoricalObject> GetHistory(AreaTopology topology, Job job, Connection jobConnection ) 
        {
            List<IHistoricalObject> histObjects = new List<IHistoricalObject>();

            string selectSql = string.Format(CultureInfo.InvariantCulture, READ_CHANGES, job.ID,
                topology.LineClass.Name, topology.LineClass.ID, topology.CentroidClass.Name, topology.CentroidClass.ID);

            using (Command cmd = new Command(selectSql, jobConnection))
            {
                using (DataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        IHistoricalObject histObj = FetchHistoricalObject(reader, topology);
                        histObjects.Add(histObj);
                    }

                    return histObjects;
                }
            }
        }

        /// <summary>
        /// Returns only the first, earliest row for the feature, or null when the job holds no
        /// change for it.
        /// </summary>
        public IHistoricalObject GetHistoryOfFeature(AreaTopology topology, Job job, Connection jobConnection, Feature feature)
        {
            IHistoricalObject histObjects = null;

            string selectSql = string.Format(CultureInfo.InvariantCulture, READ_CHANGES_FEATURE, job.ID,
                topology.LineClass.Name, topology.LineClass.ID, topology.CentroidClass.Name, topology.CentroidClass.ID, feature.FID);

            using (Command cmd = new Command(selectSql, jobConnection))
            {
                using (DataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        histObjects = FetchHistoricalObject(reader, topology);
                    }

                    return histObjects;
                }
            }
        }


        /// <summary>
        /// Column order matches the SELECT: fid, operation id, class id, old geometry, new
        /// geometry. The operation id is read as a 64-bit value and narrowed to int before the cast
        /// to JobOperation.
        /// </summary>
        private IHistoricalObject FetchHistoricalObject(DataReader reader, AreaTopology topology)
        {
            long fid = reader.GetInt64(0);
            JobOperation jobOperation = (JobOperation)(int)reader.GetInt64(1);
            long classId = reader.GetInt64(2);
            Geometry oldGeometry = reader.GetGeometry(3);
            Geometry newGeometry = reader.GetGeometry(4);
            
            IHistoricalObject nextObj = null;
            // Any class id other than the line class is treated as a centroid, which relies on the
            // query's class filter.
            if (classId == topology.LineClass.ID)
            {
                LineString origLineGeometry = oldGeometry as LineString;
                // A null or non-LineString geometry yields a null line, for example the old
                // geometry of an insert.
                Line2D origLine = origLineGeometry == null ? null : origLineGeometry.ToLine2D();
                LineString newLineGeometry = newGeometry as LineString;
                Line2D newLine = newLineGeometry == null ? null : newLineGeometry.ToLine2D();

                nextObj = new HistoricalLine(fid, jobOperation, origLine, newLine);
            }
            else
            {
                Point origPointGeometry = oldGeometry as Point;
                // For points, a missing geometry becomes Point2D.Undefined instead of null.
                Point2D origPoint = origPointGeometry == null ? Point2D.Undefined : origPointGeometry.ToPoint2D();
                Point newPointGeometry = newGeometry as Point;
                Point2D newPoint = newPointGeometry == null ? Point2D.Undefined : newPointGeometry.ToPoint2D();

                nextObj = new HistoricalCentroid(fid, jobOperation, origPoint, newPoint);
            }
            return nextObj;
        }
    }
}

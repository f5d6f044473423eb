/*
 * Sends the FIDs of a feature list, together with the ID of the currently selected job, to a
 * stored procedure in the connecting user's Oracle schema, which inserts their perimeters. The
 * procedure name is qualified with the user name from the connection identifier. The FIDs are
 * passed as a single delimited string parameter.
 */
using System.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Perimeter insert class for the Spatial Queue.
    /// </summary>
    public class SpatialPerimeterCalculator : IPerimeterCalculator
    {
        /// <summary>
        ///The INSERTPERIMETERS procedure name to be called
        /// </summary>
        private const string INSERT_PERIMETER_NAME = "JOBEX.INSERTPERIMETERS";

        /// <summary>
        /// The JOBID parameter name
        /// </summary>
        private const string JOBID = "JOBID";

        /// <summary>
        /// The SURFACEFIDS parameter name
        /// </summary>
        private const string SURFACEFIDS = "SURFACEFIDS";

        #region Public Functions

        #region INSERTPERIMETER

        /// <summary>
        /// Procedure to insert perimeters of a list of features.
        /// </summary>
        public void InsertPerimeter(FeatureList polygonFeature, TBConnection conn)
        {
            // Both arguments must be non-null, and an empty list returns before any database call
            // is made.
            if (conn == null)
            {
                throw new System.ArgumentNullException("conn");
            }
            if (polygonFeature == null)
            {
                throw new System.ArgumentNullException("polygonFeature");
            }
            if (polygonFeature.Count == 0)
            {
                return;
            }
            // The cast requires an Oracle connection identifier; any other identifier type raises
            // InvalidCastException here.
            var connector = (Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle)conn.TBSysConnection.Identifier;
            string username = connector.UserName;
            // Qualifies the procedure with the schema, e.g. user MAP gives
            // MAP.JOBEX.INSERTPERIMETERS; the using block disposes the command after execution.
            using (Autodesk.Map.IM.Data.Provider.Command command = new Autodesk.Map.IM.Data.Provider.Command(username + "." + INSERT_PERIMETER_NAME, conn))
            {
                // Each FID is followed by a semicolon, so FIDs 10 and 20 give "10;20;", including
                // the trailing separator.
                string fidString = string.Empty;
                foreach (long fid in polygonFeature.FIDs)
                {
                    fidString += fid + ";";
                }
                command.CommandType = System.Data.CommandType.StoredProcedure;
                // Reads the ID of the job currently selected on the connection; the procedure
                // receives it as a 64-bit integer.
                command.Parameters.Add(new DataParameter(JOBID, DbDataType.Int64, conn.Jobs.Selected.ID, ParameterDirection.Input));
                command.Parameters.Add(new DataParameter(SURFACEFIDS, DbDataType.String, fidString, ParameterDirection.Input));
                command.ExecuteNonQuery();
            }

        }
        #endregion
        #endregion
    }
}

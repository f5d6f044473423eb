/*
 * Reports two kinds of mismatch between the TB_UFID table and the feature class tables as
 * MissingFID and ObsoleteFID results on the check object. A first pass visits each feature class
 * that exists and is a table, checks it on the database, and queries its FIDs that have no TB_UFID
 * row. The classes kept in that pass are then handed to the obsolete-FID query builder. That query
 * lists TB_UFID rows whose FID occurs neither in TB_JOB_VERSION nor in any kept class that is not
 * job enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common
{
    /// <summary>
    /// Common tb ufid class not supporting analyse and fix.
    /// </summary>
    public class CommonTBUfid : ITBUfid
    {
        /// <summary>
        /// Determines whether the current connection is supported.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>True, if supported, False otherwise.</returns>
        public virtual bool IsSupported(TBConnection connection)
        {
            // Unlike the spatial counterpart, this base class claims support for every connection,
            // so Analyze runs unless a subclass overrides this.
            return true;
        }

        /// <summary>
        /// Analyzes the specified tbUfid.
        /// </summary>
        /// <param name="tbUfid">The tb Ufid.</param>
        /// <param name="statusDisplay">The status display.</param>
        public virtual void Analyze(TBUfid tbUfid, IStatusDisplay statusDisplay)
        {
            List<FeatureClass> validFCs = tbUfid.Connection.FeatureClasses.Where(fc => fc.Exists() && fc.IsTable).ToList();

            // One step per feature class plus one extra step for the obsolete-FID phase after the
            // loop.
            statusDisplay.Maximum = validFCs.Count + 1;

            var validFcList = new List<FeatureClass>();

            foreach (FeatureClass fc in validFCs)
            {
                // Cancelling returns at once, so the obsolete-FID phase is skipped and only the
                // results gathered so far remain.
                if (statusDisplay.CancelRequested) { return; }

                statusDisplay.Status = string.Format(DBMaintenance.Properties.Resources.TBUfidStatusAnalyzingMissing, fc);
                statusDisplay.PerformStep();
                
                //Query the FIDS from the FC that don't respect the constraints
                //this might be due to an unclean detach/attach operation, where 
                //the Foreign key was lost during the detach.
                try
                {
                    if (!fc.IsValidOnDb())
                    {
                        // A class that fails the database check gets no missing-FID query and
                        // stays out of validFcList, so its FIDs are not excluded by the
                        // obsolete-FID query.
                        continue;
                    }
                }
                catch (DatabaseException ex)
                {
                    tbUfid.Messages.Add(new Error(ex, fc.Caption));
                    validFcList.Add(fc);
                    // This class still joins validFcList, but its missing-FID query is skipped.
                    continue; //Move on to the next feature class
                }
                catch (TableNotFoundException ex)
                {
                    tbUfid.Messages.Add(new Error(ex, fc.Caption));
                    // A missing table is excluded from both the missing-FID query and validFcList.
                    continue; //Move on to the next feature class
                }

                // Feature classes that reach this point, and those whose validity check threw a
                // DatabaseException, are used to build the obsolete FID query.
                validFcList.Add(fc);
                
                var sqlBuilder = Factory.GetInstance(fc.Connection).CreateSqlBuilder(fc.Connection);
                var schemaInfo = fc.Connection.GetSchemaInfo();
                var table = schemaInfo.GetTable(fc.Name);

                var sql = new StringBuilder();
                // In job-enabled tables one FID can have several rows; only the row with the
                // highest JOB_VERSION for that FID is checked, so an FID with versions 1 and 2 is
                // reported at most once.
                if (fc.IsJobEnabled)
                {
                    sql.Append("SELECT FID FROM ");
                    sqlBuilder.AppendTableName(sql, table);
                    sql.Append(" T1 WHERE NOT EXISTS (SELECT 1 FROM TB_UFID WHERE FID=T1.FID) ");
                    sql.Append("AND NOT EXISTS (SELECT 1 FROM ");
                    sqlBuilder.AppendTableName(sql, table);
                    sql.Append(" WHERE FID=T1.FID AND JOB_VERSION>T1.JOB_VERSION)");
                }
                else
                {                   
                    sql.Append("SELECT FID FROM ");
                    sqlBuilder.AppendTableName(sql, table);
                    sql.Append(" T1 WHERE NOT EXISTS (SELECT 1 FROM TB_UFID WHERE FID=T1.FID)");
                }
                
                // Analyze missing fids of this feature class.
                using (Command cmd = new Command(sql.ToString(), tbUfid.Connection))
                {
                    using (DataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each FID with no TB_UFID row becomes one MissingFID result holding
                            // the feature class and the FID.
                            long fid = reader.GetInt64(0);

                            tbUfid.Results.Add(new Result(TBUfid.Issue.MissingFID,
                                                          new object[] {fc, fid}));
                        }
                    }
                }
            }

            // Analyze obsolete fids.
            statusDisplay.Status = DBMaintenance.Properties.Resources.TBUfidStatusAnalyzingObsolete;
            statusDisplay.PerformStep();

            string sqlObsoleteFids = GetAnalyzeTBUfidObsoleteFidQueryString(tbUfid, validFcList);
            using (Command cmd = new Command(sqlObsoleteFids, tbUfid.Connection))
            {
                using (DataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        long fcClassId = reader.GetInt64(0);
                        // The class id from TB_UFID may match no known feature class, in which
                        // case the lookup gives null.
                        var featureClass = tbUfid.Connection.FeatureClasses[fcClassId];

                        long fid = reader.GetInt64(1);

                        if (featureClass != null)
                        {
                            tbUfid.Results.Add(new Result(TBUfid.Issue.ObsoleteFID,
                            new object[] { featureClass, fid }));
                        }
                        else
                        {
                            // With no matching feature class, the raw class id is stored in place
                            // of the feature class object.
                            tbUfid.Results.Add(new Result(TBUfid.Issue.ObsoleteFID,
                            new object[] { fcClassId, fid }));
                        }
                    }
                }
            }
        }

        protected virtual string GetAnalyzeTBUfidObsoleteFidQueryString(TBUfid tbUfid, IList<FeatureClass> validFCs)
        {
            // The outer query returns every TB_UFID row whose FID is in the set difference: all
            // TB_UFID FIDs except those found in TB_JOB_VERSION or in the union appended below.
            StringBuilder sql = new StringBuilder("select F_CLASS_ID, FID from TB_UFID where FID in (select FID from " +
                             "TB_UFID except select FID from " +
                             "(select f.FID from TB_JOB_VERSION f");

            var sqlBuilder = Factory.GetInstance(tbUfid.Connection).CreateSqlBuilder(tbUfid.Connection);
            KeyValuePair<int, Data.Provider.CommandRewriter.SelectFragment>[] selectFragments = null;

            // Job-enabled classes are skipped here, so their FIDs count as in use only through
            // TB_JOB_VERSION.
            foreach (var fc in validFCs.Where(fc => !fc.IsJobEnabled))
            {
                sql.Append(" union all ");

                var schemaInfo = tbUfid.Connection.GetSchemaInfo();
                var dbFc = schemaInfo.GetTable(fc.Name);

                // The provider's SQL builder writes the FID-only select for the class table in
                // that database's own dialect, and its text is appended as one more union member.
                string selectCommand = sqlBuilder.BuildSelectCommand(dbFc, new[] { new KeyValuePair<IAttribute, Type>(dbFc.GetAttribute("FID"), typeof(long)) }, null, null, Data.Provider.CommandRewriter.OptimizationLevel.None, out selectFragments);
                sql.Append(selectCommand);
            }

            // Closes the derived table, aliased exceptFids, and then the IN subquery. With no
            // non-job classes, only TB_JOB_VERSION FIDs are excluded.
            sql.Append(") exceptFids)");
            return sql.ToString();
        }
    }
}

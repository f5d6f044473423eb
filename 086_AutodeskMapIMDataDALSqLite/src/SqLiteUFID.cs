/*
 * Keeps the TB_UFID registry of feature IDs and their class IDs in step with the data tables using
 * SQLite SQL. It reads the database clock, lists IDs touched since a given time, deletes IDs that
 * no longer occur in any data table or in TB_JOB_VERSION, and re-registers missing IDs of one
 * feature class. Every statement runs on the inherited tbConnection.
 */
namespace Autodesk.Map.IM.Data.DAL.SqLite
{
    #region Namespaces
    using System;
    using System.Text;
    using System.Globalization;
    using Data.Provider;
    using Tools;
    using Autodesk.Map.IM.Data.DAL.Common;
    using Autodesk.Map.IM.Data;
    #endregion

    /// <summary>
    /// This UFID service provides a set of methods to dynamically manage the
    /// UFIDs in a Topobase database.
    /// </summary>
    public class SqLiteUFID : CommonUFID
    {
        /// <summary>
        /// Constructs a UFID object for the given connections.
        /// </summary>
        /// <param name="tbConnection">The connection that uses UFIDs.</param>
        public SqLiteUFID(TBConnection tbConnection)
            : base(tbConnection)
        {
        }

        /// <see cref="CommonUFID.DatabaseTime"/>
        public override DateTime DatabaseTime
        {
            get
            {
                using (Command command = new Command(
                    "SELECT datetime('now')",
                    this.tbConnection))
                {
                    // SQLite's datetime('now') returns UTC text such as yyyy-MM-dd HH:mm:ss, which
                    // Convert.ToDateTime parses into a DateTime without fractional seconds.
                    return Convert.ToDateTime(command.ExecuteScalar());
                }
            }
        }

        /// <see cref="CommonUFID.GetFidTids"/>
        public override FidTidArray GetFidTids(ref DateTime lastAccess)
        {
            // Returns (fid, class id) pairs whose TOUCH_TS is at or after lastAccess, ordered by
            // class id and then fid; lastAccess is passed by ref but is not changed here.
            FidTidArray faf = new FidTidArray();

            using (Command cmd = new Command(
                "SELECT fid, f_class_id from TB_UFID WHERE TOUCH_TS >= '" +
                lastAccess.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) +
                "'ORDER BY F_CLASS_ID, FID", this.tbConnection))
            {
                using (DataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        faf.Add(new FidTidPair(rdr.GetInt64(0), rdr.GetInt64(1)));
                    }
                }
            }

            return faf;
        }

        /// <see cref="CommonUFID.Cleanup"/>
        public override int Cleanup()
        {
            //build the query
            StringBuilder query = new StringBuilder(
                "DELETE from TB_UFID WHERE fid IN (" +
                    "SELECT fid FROM TB_UFID " +
                    "EXCEPT " +
                    "SELECT fid FROM " +
                    "(" +
                        "SELECT fid FROM TB_JOB_VERSION"
            );

            // Fids of job-enabled classes are kept only if they appear in TB_JOB_VERSION; those of
            // other classes are kept if their own table still holds them. Everything else is
            // deleted, and the returned count is the number of removed rows.
            foreach (FeatureClass fc in this.tbConnection.FeatureClasses)
            {
                if (!fc.IsJobEnabled)
                {
                    query.Append(" UNION SELECT fid FROM " + fc.Name);
                }
            }

            query.Append("))");

            //execute it
            using (Command cmd = new Command(query.ToString(), this.tbConnection))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <see cref="CommonUFID.Restore"/>
        public override int Restore(FeatureClass fClass)
        {
            string query;
            // Inserts every fid of the class that is missing from TB_UFID, stamped with the
            // current time, and returns the inserted row count. For job-enabled classes only the
            // row with the highest job_version per fid qualifies, so each fid is inserted once.
            if (fClass.IsJobEnabled)
            {
                //There are datas in job enabled FC which are marked as deleted in demand
                //We need to restore the ones in the original data table.
                query =
                   "insert into TB_UFID (FID, F_CLASS_ID, TOUCH_TS) select FID, " + fClass.ID.ToString() +
                   ", datetime('now') from " + fClass.Name +
                   " T1 WHERE NOT EXISTS (SELECT 1 FROM TB_UFID WHERE fid=T1.fid) AND NOT EXISTS " +
                   "(SELECT 1 FROM " + fClass.Name + " WHERE fid=T1.fid AND job_version>T1.job_version)";
            }
            else
            {
                query =
                   "insert into TB_UFID (FID, F_CLASS_ID, TOUCH_TS) select FID, " + fClass.ID.ToString() +
                   ", datetime('now') from " + fClass.Name +
                   " T1 WHERE NOT EXISTS (SELECT 1 FROM TB_UFID WHERE fid=T1.fid)";
            }

            using (Command cmd = new Command(query, this.tbConnection))
            {
                return cmd.ExecuteNonQuery();
            }
        }
    }
}

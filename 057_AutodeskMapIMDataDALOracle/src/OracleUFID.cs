/*
 * Maintains TB_UFID, which maps each FID to its feature class ID and a touch timestamp. It reads
 * the pairs touched since a given time, deletes entries whose FID is in neither job versions nor
 * non-job tables, and re-inserts missing entries from a feature class table. Timestamps written
 * here come from the server's sysdate, and DatabaseTime reads the server clock as well.
 */
using System;
using System.Data;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Common;
using Autodesk.Map.IM.Data.Provider;
using System.Linq;


namespace Autodesk.Map.IM.Data.DAL.Oracle
{
    /// <summary>
    /// Provides methods for storing and reading  the latest job version for objects identified by ufid.
    /// </summary>
    public class OracleUFID : CommonUFID
    {
        public OracleUFID(TBConnection tbConnection) : base(tbConnection) { }

        /// <summary>
        /// Reads SYSTIMESTAMP with its time zone offset, such as "+01:00" at the end. The zzz
        /// pattern parses that offset, and ParseExact converts the instant to the client's local
        /// time.
        /// </summary>
        public override DateTime DatabaseTime
        {
            get
            {
                using (Command cmd = new Command("SELECT to_char(systimestamp, 'MM/DD/YYYY HH24:MI:SSTZH:TZM') FROM DUAL", tbConnection))
                {
                    return DateTime.ParseExact(cmd.ExecuteScalar().ToString(), "MM/dd/yyyy HH:mm:sszzz", System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        public override FidTidArray GetFidTids(ref DateTime lastAccess)
        {
            FidTidArray result = new FidTidArray();
            // lastAccess is formatted to whole seconds, so fractions are dropped and rows touched
            // earlier in that same second are returned again. The ref value is not changed here,
            // and results are ordered by class, then FID.
            using (Command cmd = new Command("SELECT fid, f_class_id from TB_UFID WHERE TOUCH_TS >= TO_DATE('"+ lastAccess.ToString("dd.MM.yyyy HH:mm:ss") +"','dd.mm.yyyy HH24:MI:SS') "+ " ORDER BY F_CLASS_ID, FID", tbConnection))
            using (DataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    result.Add(new FidTidPair(reader.GetInt64(0), reader.GetInt64(1)));
                }
            }
            return result;
        }

        public override FidTidArray GetFidTids(ref DateTime lastAccess, long jobId)
        {
            FidTidArray result = new FidTidArray();
            // Same query, limited to rows whose locked column equals jobId or is null.
            using (Command cmd = new Command("SELECT fid, f_class_id from TB_UFID WHERE (locked = " + jobId + " or locked is null) AND TOUCH_TS >= TO_DATE('" + lastAccess.ToString("dd.MM.yyyy HH:mm:ss") + "','dd.mm.yyyy HH24:MI:SS') " + " ORDER BY F_CLASS_ID, FID", tbConnection))
            using (DataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    result.Add(new FidTidPair(reader.GetInt64(0), reader.GetInt64(1)));
                }
            }
            return result;
        }
        /// <summary>
        /// Deletes TB_UFID rows whose FID is neither in TB_JOB_VERSION nor in any table feature
        /// class that is not job enabled. With two such classes A and B the subquery reads "SELECT
        /// fid FROM TB_UFID MINUS (SELECT fid FROM TB_JOB_VERSION UNION SELECT fid FROM A UNION
        /// SELECT fid FROM B)". Returns the number of deleted rows.
        /// </summary>
        public override int Cleanup()
        {
            var sql = new StringBuilder("DELETE from TB_UFID WHERE fid IN (SELECT fid FROM TB_UFID MINUS (SELECT fid FROM TB_JOB_VERSION ");
            foreach (FeatureClass fClass in tbConnection.FeatureClasses.Where(fc => fc.IsTable && !fc.IsJobEnabled))
            {
                sql.Append(" UNION SELECT fid FROM " + fClass.Name);
            }
            sql.Append("))");

            using (Command cmd = new Command(sql.ToString(), tbConnection))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts a TB_UFID row stamped with sysdate for each FID of the class table not yet
        /// listed. For job-enabled classes, only rows with no higher job_version for the same FID
        /// are taken. Returns the number of inserted rows.
        /// </summary>
        public override int Restore(FeatureClass fClass)
        {
            string sql;
            if (fClass.IsJobEnabled)
            {
                sql = "insert into TB_UFID (FID, F_CLASS_ID, TOUCH_TS) select FID, " + fClass.ID + ", sysdate from " + fClass.Name +
                      " T1 WHERE NOT EXISTS (SELECT 1 FROM TB_UFID WHERE fid=T1.fid) AND NOT EXISTS (SELECT 1 FROM " + fClass.Name +
                      " WHERE fid=T1.fid AND job_version>T1.job_version)";
            }
            else
            {
                sql = "insert into TB_UFID (FID, F_CLASS_ID, TOUCH_TS) select FID, " + fClass.ID + ", sysdate from " + fClass.Name +
                      " T1 WHERE NOT EXISTS (SELECT 1 FROM TB_UFID WHERE fid=T1.fid)";
            }

            using (Command cmd = new Command(sql, tbConnection))
            {
                return cmd.ExecuteNonQuery();
            }
        }


    }
}

/*
 * Keeps the TB_UFID table, which maps each FID to its feature class ID, in step with the data on
 * SQL Server. Readers can get the server clock and every FID/class pair touched after a given
 * time. Maintenance code can delete TB_UFID rows whose FID no longer appears in TB_JOB_VERSION or
 * any non-job-enabled class table. It can also re-add missing rows for a single class. All SQL is
 * built as text with invariant culture so that numbers and timestamps format the same on every
 * locale.
 */
using System;
using System.Globalization;
using System.Text;

using Autodesk.Map.IM.Data.DAL.Common;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
    public class SqlServerUFID : CommonUFID
    {
        public SqlServerUFID(TBConnection tbConnection)
            : base(tbConnection)
        {
        }

        /// <summary>
        /// Reads the server's UTC clock. If the query returns no row, it falls back to the local
        /// machine's DateTime.Now.
        /// </summary>
        public override DateTime DatabaseTime
        {
            get
            {
                using (Command cmd = new Command("select sysutcdatetime()", tbConnection))
                {
                    using (DataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            return reader.GetDateTime(0);
                        }
                    }

                    return DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Returns rows with TOUCH_TS strictly later than lastAccess, so a row stamped exactly at
        /// lastAccess is left out. Results come ordered by class ID and then FID, and lastAccess is
        /// only read here.
        /// </summary>
        public override FidTidArray GetFidTids(ref DateTime lastAccess)
        {
            FidTidArray ret = new FidTidArray();

            string sql = string.Format(CultureInfo.InvariantCulture,
                "select F_CLASS_ID, FID from TB_UFID where TOUCH_TS > convert(datetime2(7), '{0}', 126) order by F_CLASS_ID, FID",
                lastAccess.ToString("yyyy-MM-dd\\THH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture));
            using (Command cmd = new Command(sql, tbConnection))
            {
                using (DataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Column 1 is the FID and column 0 the class ID, so the pair is built with
                        // the FID first.
                        ret.Add(new FidTidPair(reader.GetInt64(1), reader.GetInt64(0)));
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds one delete that keeps only FIDs listed in TB_JOB_VERSION or in a non-job-enabled
        /// class table, and returns the number of rows removed. With class A job-enabled and class
        /// B not, the subquery becomes "select FID from TB_JOB_VERSION union all select FID from
        /// B".
        /// </summary>
        public override int Cleanup()
        {
            StringBuilder sb = new StringBuilder();
            SqlServerSqlBuilder sqlBuilder = new SqlServerSqlBuilder(tbConnection);
            ISchemaInfo schemaInfo = tbConnection.GetSchemaInfo();

            sb.Append("delete from ");
            sqlBuilder.AppendTableName(sb, schemaInfo.GetTable("TB_UFID"));
            sb.Append(" where not FID in (select FID from ");
            sqlBuilder.AppendTableName(sb, schemaInfo.GetTable("TB_JOB_VERSION"));

            foreach (FeatureClass fClass in tbConnection.FeatureClasses)
            {
                if (!fClass.IsJobEnabled)
                {
                    sb.Append(" union all select FID from ");
                    sqlBuilder.AppendTableName(sb, schemaInfo.GetTable(fClass.Name));
                }
            }

            sb.Append(")");

            using (Command cmd = new Command(sb.ToString(), tbConnection))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Job-enabled classes are rejected before any SQL is built. Otherwise every FID in the
        /// class table that has no TB_UFID row for this class ID is inserted with LOCKED 0 and the
        /// current UTC time. Existing rows are left unchanged, and the return value is the number
        /// of inserted rows.
        /// </summary>
        public override int Restore(FeatureClass fClass)
        {
            if (fClass.IsJobEnabled)
            {
                throw new NotSupportedException("Restore is not supported for job enabled feature classes.");
            }

            ITable table = tbConnection.GetSchemaInfo().GetTable(fClass.Name);
            StringBuilder sbTable = new StringBuilder();
            new SqlServerSqlBuilder(tbConnection).AppendTableName(sbTable, table);
            // The alias is written out literally as "source." in the on and insert clauses, so
            // renaming it here alone would break the statement.
            const string SourceSchema = "source";

            //MERGEはデフォルトのトランザクション分離レベルのread committedで (INSERTと違って) 排他ロックを取る。
            //SERIALIZABLEにしなくても整合性は保たれる。
            //ORACLEと違ってSERIALIZABLEだとロック機能は遅くなる。
            //https://learn.microsoft.com/ja-jp/sql/t-sql/statements/merge-transact-sql
            string sql = string.Format(CultureInfo.InvariantCulture,
                "merge into TB_UFID as target using (select FID, {0} as F_CLASS_ID, sysutcdatetime() as TOUCH_TS from {1}) as " + SourceSchema + " "
                + "on target.FID = source.FID and target.F_CLASS_ID = source.F_CLASS_ID "
                + "when not matched then insert (FID, F_CLASS_ID, LOCKED, TOUCH_TS) values (source.FID, source.F_CLASS_ID, 0, source.TOUCH_TS);", fClass.ID, sbTable.ToString());

            using (Command cmd = new Command(sql, tbConnection))
            {
                return cmd.ExecuteNonQuery();
            }
        }
    }
}

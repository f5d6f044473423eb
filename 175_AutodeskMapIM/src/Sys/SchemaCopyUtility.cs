/*
 * Copies a TBsys SQLite file into a target connection by attaching the file as schema tbsys,
 * recreating its tables, copying their rows and then recreating its indexes, before detaching it
 * again. The caller supplies the file path and an open target connection, and a single CopySchema
 * call performs every step.
 */
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Autodesk.Map.IM.Sys
{
    /// <summary>
    /// TBSys Service tool: Copy Schema from EmbeddedTbsys.sqlite to InMemoryTbsys.sqlite.
    /// </summary>
    class SchemaCopyUtility
    {
        private readonly string sourceSqliteFile;
        private readonly Connection target;

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaCopyUtility"/> class.
        /// </summary>
        /// <param name="sourceSqliteFile"></param>
        /// <param name="target"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public SchemaCopyUtility([NotNull] string sourceSqliteFile, [NotNull] Connection target)
        {
            // An empty path is rejected with the same ArgumentNullException as a null one.
            if (string.IsNullOrEmpty(sourceSqliteFile))
                throw new ArgumentNullException(nameof(sourceSqliteFile));
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            this.sourceSqliteFile = sourceSqliteFile;
            this.target = target;
        }
        /// <summary>
        /// Schema copy
        /// </summary>
        public void CopySchema()
        {
            bool hasFailed = true;
            try
            {
                ISqlBuilder sqlbuilder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(target).CreateSqlBuilder(target);
                // The path is inserted as an SQL string literal built by the target's SQL builder,
                // so quotes inside the path are escaped.
                using (Command command = new Command(String.Format("attach {0} as tbsys", sqlbuilder.GetSqlLiteral(sourceSqliteFile, Autodesk.Map.IM.Data.Provider.DbDataType.String, null)), target))
                {
                    command.ExecuteNonQuery();
                }

                var tablesToBeCreated = new List<string>();
                var nonTableObjectsToCreate = new List<string>();

                // Rows with null sql, such as indexes SQLite creates for constraints, are skipped
                // because the table's own CREATE statement rebuilds them; the three named tables
                // are not copied at all.
                using (Command command = new Command("select tbl_name, type, sql from tbsys.sqlite_master where " +
                  "sql is not null and type in ('table', 'index') and tbl_name not in ('fdo_columns', 'spatial_ref_sys', 'geometry_columns')", target))
                {
                    using (DataReader dataReader = command.ExecuteReader())
                        while (dataReader.Read())
                        {
                            string name = dataReader.GetString(0);
                            string type = dataReader.GetString(1);
                            string create_sql = dataReader.GetString(2);
                            // Tables are created while reading, but index statements are only
                            // collected so they can run after the data is in place.
                            if (type.Equals("table", StringComparison.InvariantCultureIgnoreCase))
                            {
                                using (Command c = new Command(create_sql, target))
                                {
                                    c.ExecuteNonQuery();
                                }
                                tablesToBeCreated.Add(name);
                            }
                            else
                            {
                                nonTableObjectsToCreate.Add(create_sql);
                            }
                        }
                }

                foreach (string name in tablesToBeCreated)
                {
                    // Doubles embedded quotes and wraps the name, so a table named my"tab becomes
                    // "my""tab".
                    string quotedName = "\"" + name.Replace("\"", "\"\"") + "\"";
                    // select * depends on each new table having the same column order as its
                    // source, which holds because it was created from the source's own SQL.
                    using (Command c = new Command(string.Format("insert into {0} select * from tbsys.{0}", quotedName), target))
                    {
                        c.ExecuteNonQuery();
                    }
                }
                // Running index statements after the inserts builds each index once over the
                // filled table instead of updating it row by row.
                foreach (string create_sql in nonTableObjectsToCreate)
                {
                    using (Command c = new Command(create_sql, target))
                    {
                        c.ExecuteNonQuery();
                    }
                }
                hasFailed = false;
            }
            finally
            {
                // tbsys is detached whether or not the copy succeeded.
                try
                {
                    using (Command command = new Command("detach tbsys", target))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                catch
                {
                    // A detach error is rethrown only after a successful copy; after a failed copy
                    // it is swallowed so the original exception propagates.
                    if (!hasFailed)
                    {
                        // fail in case of exception in finally and don't need tbsys for further
                        throw;
                    }
                }
            }
        }

    }
}

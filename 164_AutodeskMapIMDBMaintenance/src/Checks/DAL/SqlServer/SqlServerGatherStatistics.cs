/*
 * Finds SQL Server statistics on user tables that were never updated or were last updated more
 * than a month ago, leaving out tables whose partitions hold no rows, and reports one result per
 * table. Analyze runs a single query, walks its ordered rows to group statistics by schema and
 * table, and keeps the oldest update date of each group. Each result carries a deferred action
 * that, when invoked, issues one "update statistics" command per statistic of that table on the
 * check's connection. IsSupported accepts every connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.SqlServer
{
    /// <summary>
    ///   Specific <see cref="IGatherStatistics"/> for SQL Server.
    /// </summary>
    public class SqlServerGatherStatistics : CommonGatherStatistics
    {
        /// <summary>
        /// Rows come out ordered by table name, then statistic name, so rows of one table arrive
        /// together, which the grouping loop in Analyze depends on; a null stats_date means the
        /// statistic was never updated and is reported too.
        /// </summary>
        private const string selectOutdatedStatistics =
            "select schema_name, table_name, stats_name, stats_date from (" +
            "select o.object_id object_id, c.name schema_name, o.name table_name, s.name stats_name, STATS_DATE(o.object_id, s.stats_id) stats_date " +
            "from sys.stats s inner join sys.objects o on s.object_id = o.object_id inner join sys.schemas c on o.schema_id = c.schema_id where o.type = 'U') stats " +
            "where (stats_date is null or stats_date < DATEADD(month, -1, SYSDATETIME())) and not stats.object_id in (" +
            "select c.object_id from (select object_id, sum(row_count) count from sys.dm_db_partition_stats group by object_id) c where c.count = 0)" +
            "order by table_name, stats_name, stats_date";

        /// <summary>
        ///   Determines whether check is supported for given <paramref name="connection"/>.
        /// </summary>
        /// <param name="connection">Database connection. Is never <c>null</c>.</param>
        /// <returns><c>true</c> if check is supported, <c>false</c> otherwise.</returns>
        public override bool IsSupported(TBConnection connection)
        {
            return true;
        }

        /// <summary>
        ///   Performs analysis for gather statistics.
        /// </summary>
        /// <param name="gatherStatistics">Gather statistics check. Cannot be <c>null</c>.</param>
        /// <param name="statusDisplay">Display for status bar. Is never <c>null</c>.</param>
        public override void Analyze(GatherStatistics gatherStatistics, IStatusDisplay statusDisplay)
        {
            // The whole analysis is one query, so the status bar gets a single step.
            statusDisplay.Maximum = 1;
            statusDisplay.Status = Properties.Resources.GatherStatisticsStatusAnalyzing;
            statusDisplay.PerformStep();
            // The anonymous object only gives the list its element type; its null values are never
            // stored.
            var outdatedStats = Autodesk.Map.IM.Collections.Generic.CastingByExample.CreateList(new
            {
                Schema = (string) null,
                Table = (string) null,
                LastUpdated = default(DateTime?),
                Stats = (List<string>) null
            });
            using (var command = new Command(selectOutdatedStatistics, gatherStatistics.Connection))
            {
                using (var dataReader = command.ExecuteReader())
                {
                    // Running state of the group being built; currentStats stays null until the
                    // first row is read, which marks "no group yet".
                    string currentTableSchema = null;
                    string currentTableName = null;
                    List<string> currentStats = null;
                    DateTime? currentLastUpdated = null;
                    while (dataReader.Read())
                    {
                        var tableSchema = dataReader.GetString(0);
                        var tableName = dataReader.GetString(1);
                        // The first row opens the first group without storing anything.
                        if (currentStats == null)
                        {
                            currentTableSchema = tableSchema;
                            currentTableName = tableName;
                            currentStats = new List<string>();
                        }
                        else if (!string.Equals(currentTableSchema, tableSchema, StringComparison.OrdinalIgnoreCase)
                            || !string.Equals(currentTableName, tableName, StringComparison.OrdinalIgnoreCase))
                        {
                            // Schema or table changed (compared case-insensitively), so the
                            // finished group is stored and the state reset; LastUpdated goes back
                            // to null so the previous table's date cannot carry over.
                            outdatedStats.Add(new
                            {
                                Schema = currentTableSchema,
                                Table = currentTableName,
                                LastUpdated = currentLastUpdated,
                                Stats = currentStats
                            });

                            currentTableSchema = tableSchema;
                            currentTableName = tableName;
                            currentLastUpdated = null;
                            currentStats = new List<string>();
                        }
                        var stat = dataReader.GetString(2);
                        currentStats.Add(stat);
                        // A null date leaves the group's date unchanged, so a table whose
                        // statistics all have null dates is reported with a null LastUpdated.
                        if (!dataReader.IsDBNull(3))
                        {
                            var statLastUpdated = dataReader.GetDateTime(3);
                            if (currentLastUpdated.HasValue)
                            {
                                // Keeps the earliest date: statistics updated 40 and 70 days ago
                                // give the table the 70-day-old date.
                                if (statLastUpdated.CompareTo(currentLastUpdated) < 0)
                                {
                                    currentLastUpdated = statLastUpdated;
                                }
                            }
                            else
                            {
                                currentLastUpdated = statLastUpdated;
                            }
                        }
                    }

                    // The loop only stores a group when the next one starts, so the last group is
                    // stored here; with no rows currentStats is still null and nothing is added.
                    if (currentStats != null)
                    {
                        outdatedStats.Add(new
                        {
                            Schema = currentTableSchema,
                            Table = currentTableName,
                            LastUpdated = currentLastUpdated,
                            Stats = currentStats
                        });
                    }
                }
            }

            foreach (var t in outdatedStats)
            {
                // Copies into locals declared inside the loop so each fix action captures its own
                // table and statistic list.
                var objectName = new SqlServerObjectName.WithSchema(t.Schema, t.Table);
                var stats = t.Stats;
                // Nothing runs now; the commands execute only when the result's fix action is
                // invoked.
                Action fixAction = () =>
                {
                    foreach (var stat in stats)
                    {
                        var sb = new StringBuilder();
                        sb.Append("update statistics ");
                        sb.Append(objectName);
                        sb.Append(' ');
                        // The statistic name is appended as an identifier rather than as raw text.
                        SqlServerObjectName.AppendIdentifier(stat, sb);
                        using (var command = new Command(sb.ToString(), gatherStatistics.Connection))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                };

                // The result shows the table name without its schema, and the oldest update date
                // found for it.
                gatherStatistics.Results.Add(new Result(GatherStatistics.Issue.AnalyzedLongTimeAgo, t.Table,
                    t.LastUpdated, fixAction));
            }
        }
    }
}

/*
 * Decides which SQLite tables need fresh index statistics by comparing each indexed table's
 * current row count with the count recorded in sqlite_stat1. The stored counts are read into a map
 * first. Every user table is then checked for indexes and counted, and it is flagged when the two
 * counts diverge, with an action that re-optimizes it.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.SqLite
{
  public class SqLiteGatherStatistics : CommonGatherStatistics
  {
    public override bool IsSupported(TBConnection connection)
    {
      return true;
    }

    public override void Analyze(GatherStatistics gatherStatistics, IStatusDisplay statusDisplay)
    {
      long count;

      ISchemaInfo schemaInfo = gatherStatistics.Connection.GetSchemaInfo();

      // Maps each table name to the row count stored by the last ANALYZE. Comparison is ordinal,
      // so names that differ only in case are distinct keys.
      HashMap<string, long> analyzeCountMap = new HashMap<string, long>(StringComparer.Ordinal);

      bool statTableExists;
      // sqlite_stat1 exists only after ANALYZE has run; without it the map stays empty, and every
      // indexed table that has rows is flagged.
      using (Command cmd = new Command("select case when exists (select 1 from sqlite_master where type = 'table' and name = 'sqlite_stat1') then 1 else 0 end", gatherStatistics.Connection))
      {
        statTableExists = Convert.ToInt32(cmd.ExecuteScalar()) != 0;
      }
      if (statTableExists)
      {
        using (Command cmd = new Command("select tbl, stat from sqlite_stat1", gatherStatistics.Connection))
        using (DataReader reader = cmd.ExecuteReader())
        {
          while (reader.Read())
          {
            string tableName = reader.GetString(0);
            // sqlite_stat1 holds one row per index, and the first row seen for a table supplies
            // its count.
            if (!analyzeCountMap.ContainsKey(tableName))
            {
              string statistics = reader.GetString(1);
              // The stat text begins with the row count, so "1500 30 1" yields 1500. Text without
              // a space is not parsed, and that table stays out of the map.
              int spacePos = statistics.IndexOf(' ');
              if (spacePos != -1 && long.TryParse(statistics.Substring(0, spacePos),
                NumberStyles.Integer, CultureInfo.InvariantCulture, out count))
              {
                analyzeCountMap.Add(tableName, count);
              }
            }
          }
        }
      }

      using (Command cmd = new Command("select name from sqlite_master where type = 'table'", gatherStatistics.Connection))
      using (DataReader reader = cmd.ExecuteReader())
      {
        while (reader.Read())
        {
          string tableName = reader.GetString(0);
          if (!tableName.StartsWith("sqlite_", StringComparison.Ordinal))
          {
            bool hasIndex = false;
            string escapedTableName = tableName.Replace("\"", "\"\"");
            using (Command cmd2 = new Command(string.Format(CultureInfo.InvariantCulture, "pragma index_list(\"{0}\")", escapedTableName), gatherStatistics.Connection))
            using (DataReader reader2 = cmd2.ExecuteReader())
            {
              while (reader2.Read())
              {
                hasIndex = true;
              }
            }
            if (hasIndex) // no need to recreate index statistics for tables without indexes
            {
              long rowCount;
              using (Command cmd2 = new Command(string.Format(CultureInfo.InvariantCulture, "select count(*) from \"{0}\"", escapedTableName), gatherStatistics.Connection))
              {
                rowCount = Convert.ToInt64(cmd2.ExecuteScalar());
              }
              if (!analyzeCountMap.TryGetValue(tableName, out count))
                count = 0;
              // A table is flagged when exactly one of the two counts is zero, or when the drift
              // exceeds a tenth of the stored count (integer division). A stored count of 1000
              // with 1150 rows gives 150 > 100 and is flagged, while 1080 rows is not. A stored
              // count of 5 gives 5/10 = 0, so any change flags it. Two zero counts are not
              // flagged.
              if ((rowCount == 0) ^ (count == 0) || (count/10 < Math.Abs(rowCount - count)))
              {
                DBTable dbTable = new DBTable(gatherStatistics.Connection, tableName);
                gatherStatistics.Results.Add(new Result(GatherStatistics.Issue.AnalyzedLongTimeAgo, tableName,
                                                        (Action) (() => dbTable.OptimizeDatabase())));
              }
            }
          }
        }
      }
    }
  }
}

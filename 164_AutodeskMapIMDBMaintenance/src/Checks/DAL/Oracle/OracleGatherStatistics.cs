/*
 * Flags Oracle tables whose optimizer statistics are missing or older than thirty days, and
 * attaches to each result an action that re-optimizes the table. Progress is one step taken before
 * the query runs, after which rows stream from user_tables and cancellation is checked row by row.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;
using Autodesk.Map.IM.DBMaintenance.Properties;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Oracle
{
  public class OracleGatherStatistics : CommonGatherStatistics
  {
    public override bool IsSupported(TBConnection connection)
    {
      return true;
    }

    public override void Analyze(GatherStatistics gatherStatistics, IStatusDisplay statusDisplay)
    {
      // Done with one iteration
      const int StepCount = 1;
      statusDisplay.Maximum = StepCount;
      statusDisplay.Status = Resources.GatherStatisticsStatusAnalyzing;
      statusDisplay.PerformStep();

      // Only non-secondary, non-temporary tables qualify, and a null last_analyzed (never
      // analyzed) is included alongside stale dates.
      using (Command command = new Command(
        "select table_name, last_analyzed from user_tables where SECONDARY = 'N' and TEMPORARY = 'N' "+
          "and (last_analyzed is null or last_analyzed < current_date - interval '30' day(2)) order by table_name", gatherStatistics.Connection))
      using (DataReader reader = command.ExecuteReader())
      {
        while (reader.Read())
        {
          if (statusDisplay.CancelRequested)
            return;

          string tableName = reader.GetString(0);
          
          DBTable table = new DBTable(gatherStatistics.Connection, tableName);
          // Names listed by user_tables that DBTable cannot find are dropped without a result.
          if (table.Exists())
          {
              if (reader.IsDBNull(1))
              {
                  gatherStatistics.Results.Add(new Result(GatherStatistics.Issue.AnalyzedLongTimeAgo, table, null, (Action)(() => table.OptimizeDatabase())));
              }
              else 
              {
                  // The date is formatted with the current culture and stored as the result's
                  // detail, while the null branch passes null instead.
                  string date = reader.GetDateTime(1).ToString();
                  gatherStatistics.Results.Add(new Result(GatherStatistics.Issue.AnalyzedLongTimeAgo, table, date, (Action)(() => table.OptimizeDatabase())));
              }     
          }
        }
      }
    }
  }
}

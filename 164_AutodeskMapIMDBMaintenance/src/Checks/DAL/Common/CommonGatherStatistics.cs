/*
 * Default statistics check. IsSupported is false, and Analyze only records an information message
 * that names the connection type as unsupported. Fix runs the analysis action stored in each
 * selected result and counts the actions it ran.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

public class CommonGatherStatistics : IGatherStatistics
{
    #region Implementation of IGatherStatistics

    public virtual bool IsSupported(TBConnection connection)
    {
        return false;
    }

    public virtual void Analyze(GatherStatistics gatherStatistics, IStatusDisplay statusDisplay)
    {
        gatherStatistics.Messages.Add(new Message(string.Format(CultureInfo.InvariantCulture, Properties.Resources.CheckNotSupportedForX, gatherStatistics.Connection.Identifier.LocalizedConnectionType), Status.Information));
    }

    /// <summary>
    /// Resets the count, then walks Results with one progress step per result, and a cancel stops
    /// at once with the count reached so far. Each selected result must hold a name in Values[0]
    /// and an Action as its last value, which is cast and invoked; any other type in that position
    /// makes the cast throw.
    /// </summary>
    public virtual void Fix(GatherStatistics invalidDatabaseObjects, IStatusDisplay statusDisplay)
    {
        invalidDatabaseObjects.FixedIssues = 0;
        statusDisplay.Maximum = invalidDatabaseObjects.Results.Count;

        // Do the work  
        foreach (Result result in invalidDatabaseObjects.Results)
        {
            if (statusDisplay.CancelRequested)
            {
                return;
            }

            statusDisplay.PerformStep();

            if (result.IsSelected)
            {
                statusDisplay.Status = string.Format(Properties.Resources.GatherStatisticsStatusFixing, result.Values[0]);
                var analyzeFunction = (Action)result.Values[result.Values.Length - 1];
                analyzeFunction();
                invalidDatabaseObjects.FixedIssues = invalidDatabaseObjects.FixedIssues + 1;
                invalidDatabaseObjects.Messages.Add(new Message(string.Format(Properties.Resources.GatherStatisticsAnalyzedTable, result.Values[0]), Status.Information));
            }
        }
    }

    #endregion
}

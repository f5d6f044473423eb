using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
  /// <summary>
  /// The 'UFID Check'.
  /// </summary>
  public class TBUfid : DatabaseCheck, IFixable
  {
    /// <summary>
    /// Enum with all supported issues.
    /// </summary>
    public enum Issue
    {
      /// <summary> Missing FID</summary>
      [LRKeyDescription("TBUfidMissingFID")]
      MissingFID,
      /// <summary> Obsolete FID</summary>
      [LRKeyDescription("TBUfidObsoleteFID")]
      ObsoleteFID
    }

    /// <summary>
    /// Initializes the instance of the TBUfid class.
    /// </summary>
    public TBUfid()
    {
      ResultsTitle = new[] { Resources.ResultColumnFC, Resources.ResultColumnFID };
    }

    /// <summary>
    /// Gets number of fixed issues.
    /// </summary>
    public int? FixedIssues { get; set; }

    /// <summary>
    /// Gets the 'Object ID Check' title.
    /// </summary>
    public override string Title
    {
      get
      {
        return Resources.TBUfidTitle;
      }
    }

    /// <summary>
    /// Gets the 'Object ID Check' description.
    /// </summary>
    public override string Description
    {
      get
      {
        return Resources.TBUfidDescription;
      }
    }

    /// <summary>
    /// Gets a value indicating whether 'Object ID Check' results can be disabled.
    /// </summary>
    public override bool ResultsCanBeDisabled
    {
      get
      {
        // The results of this check cannot be disabled.
        return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the 'Object ID Check' is supported by the connection.
    /// </summary>
    public override bool IsSupported 
    {
      get
      {
        // The database-specific implementation decides support, so the answer depends on the
        // connection type.
        ITBUfid tbUfid = ChecksFactory.Create(Connection).CreateTBUfid();
        return tbUfid.IsSupported(Connection);
      }
    }

    /// <summary>
    /// Starts the 'Object ID Check'.
    /// </summary>
    /// <param name="statusDisplay">Implementation of the the IStatusDisplay interface.</param>
    public override void Analyze(IStatusDisplay statusDisplay)
    {
      ITBUfid tbUfid = ChecksFactory.Create(Connection).CreateTBUfid();
      // Results are added by the database-specific implementation, which receives this check to
      // fill its Results.
      tbUfid.Analyze(this, statusDisplay);
    }

    /// <summary>
    /// Starts the 'Object ID Check' fix.
    /// </summary>
    /// <param name="statusDisplay">Implementation of the the IStatusDisplay interface.</param>
    public void Fix(IStatusDisplay statusDisplay)
    {
      FixedIssues = 0;
      // One step per feature class for restoring IDs plus one for the cleanup, e.g. 40 classes
      // give a maximum of 41.
      statusDisplay.Maximum = Connection.FeatureClasses.Count + 1;

      // Both repairs run for all feature classes, not per selected row, and only if the analysis
      // found at least one issue.
      if (Results.Count > 0)
      {
        foreach (FeatureClass featureClass in Connection.FeatureClasses)
        {
          statusDisplay.Status = string.Format(Resources.TBUfidStatusFixingMissing, featureClass);
          statusDisplay.PerformStep();

          // Restore returns the number of IDs added for the class; the total is reported before
          // obsolete IDs are added to it.
          FixedIssues += Connection.UFID.Restore(featureClass);
        }
        
        if (FixedIssues > 0)
        {
          Messages.Add(new Message(string.Format(Resources.TBUfidAddedFIDs, FixedIssues), Status.Information));
        }

        try
        {
          statusDisplay.Status = Resources.TBUfidStatusFixingObsolete;
          statusDisplay.PerformStep();

          int removedIDs = Connection.UFID.Cleanup();
          if (removedIDs > 0)
          {
            Messages.Add(new Message(string.Format(Resources.TBUfidRemovedFIDs, removedIDs), Status.Information));
            FixedIssues += removedIDs;
          }
        }
        catch (TableViewNotExistsException ex)
        {
          // A missing table stops only the cleanup; the IDs already restored stay counted.
          Messages.Add(new Error(ex));
        }
      }

      // Runs even when nothing was fixed, reporting how many classes have IDs and how many IDs
      // exist in total.
      using (Command cmd = new Command("select count(distinct(f_class_id)), count(f_class_id) from TB_UFID", Connection))
      {
        using (DataReader dr = cmd.ExecuteReader())
        {
          if (dr.Read())
          {
            long featureClassesCount = dr.GetInt64(0);
            long featureIDsCount = dr.GetInt64(1);
            Messages.Add(new Message(string.Format(Resources.TBUfidTotal, featureClassesCount, featureIDsCount), Status.Information));
          }
        }
      }
    }
  }
}

/*
 * Finds active label definitions whose text or scale query fails to run. Analyze calls each query
 * on each active definition and records any exception as a Result. A definition can therefore
 * yield two Results. The class offers no Fix, so its Results are only reported.
 */
namespace Autodesk.Map.IM.DBMaintenance.Checks
{
  using System;
  using Autodesk.Map.IM.Data;
  using Autodesk.Map.IM.Tools.Localization;
  using Data.Util;
  using Autodesk.Map.IM.DBMaintenance.Properties;

  /// <summary>
  /// Invalid label definition queries
  /// </summary>
  public class TBLabelDefs : DatabaseCheck
  {
    /// <summary>
    /// Enum type
    /// </summary>
    public enum Issue
    {
      /// <summary>
      /// The values are set explicitly, so the numbers stored in Results do not change if members
      /// are reordered.
      /// </summary>
      [LRKeyDescription ("TBLabelDefs_Issue_Label_text_query_is_invalid")]
      LabelDefQueryInvalid = 0,

      [LRKeyDescription ("TBLabelDefs_Issue_Label_scale_query_is_invalid")]
      LabelScaleQueryInvalid = 1
    }

    /// <summary>
    /// Constructs instance of class TBLabelDefs.
    /// </summary>
    public TBLabelDefs()
    {
      // These three columns match the first three values of each Result; the definition object
      // itself is passed as a fourth value.
      ResultsTitle = new[]
      {
        Resources.ResultColumnLabelDef_DefinitionID,
        Resources.ResultColumnLabelDef_Label_Feature_Class,
        Resources.ResultColumnLabelDef_Label_Definition_Name
      };
    }

    /// <summary>
    /// Title of this check
    /// </summary>
    public override string Title
    {
      get { return Resources.TBLabelDef_Title; }
    }

    /// <summary>
    /// Description of this check
    /// </summary>
    public override string Description
    {
      get { return Resources.TBLabelDefs_Description; }
    }

    /// <summary>
    /// Starts the 'Label Definition Query' check.
    /// </summary>
    /// <param name="statusDisplay">Implementation of the the IStatusDisplay interface; used to show the analysis status.</param>
    public override void Analyze(IStatusDisplay statusDisplay)
    {
      if (statusDisplay.CancelRequested)
      {
        return;
      }

      var labelDefs = Connection.LabelDefs;
      statusDisplay.Maximum = labelDefs.Count;
      statusDisplay.Status = Resources.TBLabelDefs_ProgressStatus;

      foreach (var labelDef in labelDefs)
      {
        // The step comes before the cancel check, so a cancelled run has already counted the
        // current definition.
        statusDisplay.PerformStep();

        if (statusDisplay.CancelRequested)
        {
          return;
        }

        // Inactive definitions are not evaluated and cannot produce Results.
        if (labelDef.Active)
        {
          try
          {
            // The returned text is discarded; the call only tests whether the query throws. Any
            // exception type counts.
            labelDef.GetLabelText(-1);
          }
          catch (Exception)
          {
            // The class name stays empty when the definition has no label or no label feature
            // class.
            var feature = string.Empty;
            if (labelDef.Label != null && labelDef.Label.LabelFeatureClass != null)
            {
              feature = labelDef.Label.LabelFeatureClass.Name;
            }

            Results.Add(new Result(Issue.LabelDefQueryInvalid, labelDef.ID, feature, labelDef.Name, labelDef));
          }

          // A separate try block means the scale query is still tested after a failed text query.
          try
          {
            labelDef.GetScaleFactor(-1);
          }
          catch (Exception)
          {
            var feature = string.Empty;
            if (labelDef.Label != null && labelDef.Label.LabelFeatureClass != null)
            {
              feature = labelDef.Label.LabelFeatureClass.Name;
            }
            Results.Add(new Result(Issue.LabelScaleQueryInvalid, labelDef.ID, feature, labelDef.Name, labelDef));
          }
        }
      }
    }
  }
}

using System;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// An ennumaration of possible actions on a plot record.
  /// These values can also be use as flags in a bit field.
  /// </summary>
  [Flags]
  public enum RecordActions
  {
    /// <summary>
    /// Record has been moved
    /// </summary>
    RecordMoved = 1,
    /// <summary>
    /// Record has been updated.
    /// </summary>
    RecordUpdated = 2,
    /// <summary>
    /// Record has been deleted.
    /// Warning: Delete is not supported for PlotTemplates and a plot may not be deleted when associated with a plot.
    /// </summary>
    RecordDeleted = 4,
    /// <summary>
    /// Any update is in progress.
    /// Seperated from 'record updated' to indicate to observers that recalculatiion of PlotText positions is required.
    /// PltPlotLibrary subscribes this to be aware of this event in all plots and templates.
    /// </summary>
    RecordUpdating = 8
  }
}

using System;

namespace Autodesk.Map.IM.OracleDataImport.Events
{
  /// <summary>
  /// Delegate for ProgressBarInfo event.
  /// </summary>
  /// <param name="sender">object sender</param>
  /// <param name="e">The <see cref="ProgressBarInfoEventArgs"/> instance containing the event data.</param>
  public delegate void ProgressBarInfoEventHandler(object sender, ProgressBarInfoEventArgs e);
}

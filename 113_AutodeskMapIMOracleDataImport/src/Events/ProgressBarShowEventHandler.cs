using System;

namespace Autodesk.Map.IM.OracleDataImport.Events
{
  /// <summary>
  /// Delegate handler for Showing the progessbar
  /// </summary>
  /// <param name="sender">The sender object.</param>
  /// <param name="e">The <see cref="ProgressBarShowEventArgs"/> instance containing the event data.</param>
  public delegate void ProgressBarShowEventHandler(object sender, ProgressBarShowEventArgs e);
}

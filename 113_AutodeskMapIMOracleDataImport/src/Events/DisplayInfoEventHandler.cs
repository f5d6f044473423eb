using System;

namespace Autodesk.Map.IM.OracleDataImport.Events
{
  /// <summary>
  /// Delegate EventHandler for DisplayInfo event.
  /// </summary>
  /// <param name="sender">The sender object.</param>
  /// <param name="e">The <see cref="DisplayInfoEventArgs"/> instance containing the event data.</param>
  public delegate void DisplayInfoEventHandler(object sender, DisplayInfoEventArgs e);
}

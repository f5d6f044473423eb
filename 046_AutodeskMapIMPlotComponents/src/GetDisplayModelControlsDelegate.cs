using System.Collections.Generic;
using Autodesk.Map.IM.Forms.DialogControls;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// A delegate that is used to return controls to add for display model update asking dialog.
  /// </summary>
  /// <returns>the requested controls</returns>
  public delegate IEnumerable<Control> GetDisplayModelControlsDelegate();
}

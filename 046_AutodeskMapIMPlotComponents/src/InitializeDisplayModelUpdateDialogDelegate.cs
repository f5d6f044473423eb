using Autodesk.Map.IM.Forms.DialogControls;
using JetBrains.Annotations;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// The callback for initializing the texts of a display model update dialog.
  /// </summary>
  /// <param name="plotTemplate">the plot template</param>
  /// <param name="mainInstruction">The main instruction text.</param>
  /// <param name="updateAllButtonText">The update all button text.</param>
  /// <param name="keepDmButtonText">The keep display model button text.</param>
  public delegate void InitializeDisplayModelUpdateDialogDelegate([NotNull] IPlotTemplate plotTemplate, [NotNull] out string mainInstruction, [NotNull] out string updateAllButtonText, [NotNull] out string keepDmButtonText);
}

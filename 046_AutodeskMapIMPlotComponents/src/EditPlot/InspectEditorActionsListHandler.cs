using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
  /// <summary>
  /// An event handler for custom inspection of PltEditAction edit actions list about to be displayed in context menus.
  /// Provided as means for extensions.
  /// </summary>
  /// <param name="actions">The actions to be displayed</param>
  public delegate void InspectEditorActionsListHandler([NotNull] IList<UniversalAction> actions);
}

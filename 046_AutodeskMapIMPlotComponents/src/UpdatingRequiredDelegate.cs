using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// The callback for determining if an plot instance update is required
  /// </summary>
  /// <param name="plotTemplate">The template.</param>
  /// <param name="currentFeature">The current template feature.</param>
  /// <returns></returns>
  public delegate bool UpdatingRequiredDelegate([NotNull] IPlotTemplate plotTemplate, [NotNull] Feature currentFeature);
}

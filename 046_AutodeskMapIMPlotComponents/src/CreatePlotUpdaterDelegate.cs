using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// The callback for creating a 'legend' updater: It transfer legend changes to an IPlotTemplate.
  /// <remarks>see also PltMaintainPlotTransaction.CreateLegendUpdater</remarks>
  /// </summary>
  /// <param name="plotTemplate">the plotTemplate</param>
  /// <param name="currentFeature">The current template feature.</param>
  /// <returns>A new legend updater.</returns>
  public delegate IPlotTemplateInstanceUpdater CreatePlotUpdaterDelegate([NotNull] IPlotTemplate plotTemplate, [NotNull] Feature currentFeature);
}

/*
 * Checks, as an extension on a connection, whether edits can be checked against a job perimeter.
 * It returns true only if a job is selected, that job has a default perimeter and the feature
 * class has a perimeter feature class.
 */
using System;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
  /// <summary>
  /// A utility class that extends the functionality of <see cref="TBConnection"/> and it's related components.
  /// </summary>
  public static class StructureNodeExtension
  {
    [NotNull]
    public static bool CheckJobPerimeterSet(
      [NotNull] this TBConnection connection,
      [NotNull] FeatureClass geomFeatureClass)
    {
      if (null == (object)connection)
      {
        throw new ArgumentNullException(nameof(connection));
      }
      if (null == (object)geomFeatureClass)
      {
        throw new ArgumentNullException(nameof(geomFeatureClass));
      }
      var job = connection.Jobs.Selected;
      // Because of short-circuiting, GetJobPerimeter is called only when a job is selected.
      return
        null != (object)job &&
        null != (object)job.GetJobPerimeter(Data.Jobs3.PerimeterType.Default) &&
        null != (object)geomFeatureClass.PerimeterFeatureClass;
    }
  }
}

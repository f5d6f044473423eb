/*
 * Decides whether two feature explorer containers are equal by their feature lists. The controller
 * uses it as the value comparer when it groups containers by feature class, and it is exposed as
 * one shared instance because it holds no state.
 */
using System.Collections.Generic;

namespace Autodesk.Map.IM.Utilities.App.FeatureExplorer
{
  /// <summary>
  /// Class for comparing UtilityFeatureExplorerContainers.
  /// Two UtilityFeatureExplorerContainers are equal iff they hold the same list of UtilityFeatures.
  /// </summary>
  public class UtilityFeatureContainerComparer : IEqualityComparer<UtilityFeatureExplorerContainer>
  {
    public static readonly UtilityFeatureContainerComparer Instance = new UtilityFeatureContainerComparer();

    private UtilityFeatureContainerComparer()
    {
    }

    public bool Equals(UtilityFeatureExplorerContainer x, UtilityFeatureExplorerContainer y)
    {
      if(x == y)
      {
        return true;
      }

      if(x == null || y == null)
      {
        return false;
      }

      // List<T> does not override Equals, so this compares list references; each container creates
      // its own list, so two distinct containers match only if they expose the same list object.
      return x.UtilityFeatures.Equals(y.UtilityFeatures);
    }

    public int GetHashCode(UtilityFeatureExplorerContainer obj)
    {
      if(obj == null)
      {
        return 0;
      }

      return obj.UtilityFeatures.GetHashCode();
    }
  }
}

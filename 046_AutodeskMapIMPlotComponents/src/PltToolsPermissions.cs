using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// The permission check of <see cref="PltTools"/>: the privileges a command type's
  /// <see cref="PltMinPermissionAttribute"/>s demand on the plot library's tables.
  /// </summary>
  public partial class PltTools
  {
    /// <summary>
    /// Verifies the minimum permissions that the given command type declares.
    /// </summary>
    /// <param name="type">Type of the command whose permissions are checked.</param>
    /// <param name="plotConnection">Plot connection whose library tables are checked.</param>
    /// <param name="showErrorMessages">Whether a failing check shows its message.</param>
    /// <param name="failedPermission">The attribute that failed; <c>null</c> when all pass.</param>
    /// <returns><c>true</c> if every declared permission is granted.</returns>
    public static bool VerifyPermissions(Type type, IPlotConnection plotConnection, bool showErrorMessages, out PltMinPermissionAttribute failedPermission)
    {
      if (null == type)
      {
        throw new ArgumentNullException("type");
      }
      if (null == plotConnection)
      {
        throw new ArgumentNullException("plotConnection");
      }

      failedPermission = null;
      foreach (PltMinPermissionAttribute attr in type.GetCustomAttributes(typeof(PltMinPermissionAttribute), true))
      {
        PrivilegeType[] requiredPrivileges = GetRequiredPrivileges(attr.MinimumAccessLevel);
        if (requiredPrivileges.Length == 0)
        {
          continue;
        }

        bool granted = true;
        if ((attr.LibraryTargetType & PlotLibraryTargetType.SystemFeatureClass) != 0)
        {
          granted = VerifySystemFeatureClasses(plotConnection, requiredPrivileges, showErrorMessages);
        }
        if (granted && (attr.LibraryTargetType & PlotLibraryTargetType.SystemDomain) != 0)
        {
          granted = VerifySystemDomain(plotConnection, requiredPrivileges, showErrorMessages);
        }
        if (!granted)
        {
          failedPermission = attr;
          return false;
        }
      }

      return true;
    }

    private static PrivilegeType[] GetRequiredPrivileges(PlotLibraryAccessLevel accessLevel)
    {
      switch (accessLevel)
      {
        case PlotLibraryAccessLevel.Reading:
          return new[] { PrivilegeType.Select };
        case PlotLibraryAccessLevel.Writing:
          return new[] { PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete };
        default:
          return new PrivilegeType[0];
      }
    }
  }
}

using System;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
  /// <summary>
  /// Access level for plot instance creation and editing
  /// </summary>
  [Serializable]
  public enum PlotLibraryAccessLevel
  {
    /// <summary>
    /// No Privilege of any sort.  Typically applied to not logged in users.
    /// </summary>
    None = 0x000,

    /// <summary>
    /// Sufficient privilege to read records from a data provider.
    /// </summary>
    Reading = 0x001,

    /// <summary>
    /// Sufficient privilege to write records to a data provider.
    /// </summary>
    Writing = 0x002
  }
}

using System;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
  /// <summary>
  /// Defines supported target types for plot libraries.
  /// </summary>
  [Flags]
  public enum PlotLibraryTargetType
  {
     /// <summary>
    /// No target type defined.
    /// </summary>
    Undefined = 0x000,

    /// <summary>
    /// Bit flag for system feature class
    /// </summary>
    SystemFeatureClass = 0x001,
    /// <summary>
    /// Bit flag for system domain
    /// </summary>
    SystemDomain = 0x002
  }
}

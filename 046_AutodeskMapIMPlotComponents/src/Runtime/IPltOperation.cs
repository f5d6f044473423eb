using System;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
  /// <summary>
  /// IPltOperation
  /// </summary>
  public interface IPltOperation: IEquatable<IPltOperation>
  {
    /// <summary>
    /// The corresponding caption of the PlotIt UI command or whatever you want to transfer here.
    /// <remarks>This should have the form of 'Set capture area', 'Create display model', ...</remarks>
    /// </summary>
    string Caption { get; }
  }
}

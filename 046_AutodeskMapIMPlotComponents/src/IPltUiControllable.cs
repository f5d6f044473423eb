using System;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// Interface for communication between a user control controller and the user control.
  /// It is meant to be used in controllers that are bound to arbitrary user controls and need
  /// to communicate with these user controls
  /// This is basically a version of the IPltUI interface where all methods are optional
  /// and additional stuff, e.g. controls visibility functionality, requried by the container instance
  /// is added.
  /// </summary>
  public interface IPltUiControllable: IDisposable
  {
    /// <summary>
    /// Occurs when the target has been loaded.
    /// <remarks>Mirrors the orginal Control's event of the same name</remarks>
    /// </summary>
    event EventHandler Load;

    /// <summary>
    /// Occurs when this instance has been disposed.
    /// <remarks>Mirrors the orginal Control's event of the same name</remarks>
    /// </summary>
    event EventHandler Disposed;

    /// <summary>
    /// Occurs when this instance has been resized.
    /// <remarks>Mirrors the orginal Control's event of the same name</remarks>
    /// </summary>
    event EventHandler Resize;

    /// <summary>
    /// Gets a value indicating whether this control has been disposed
    /// </summary>
    bool IsDisposed { get; }

    /// <summary>
    /// Determines wehter the target can present itself.
    /// <remarks>
    /// Similar to the original Control class's semanctics, this property will return false, if the control
    /// has been disposed.
    /// </remarks>
    /// </summary>
    bool Visible { get; set; }

    /// <summary>
    /// Indicates whether, in terms of a Win32 control, the handle to the underlying Win32 control has been created.
    /// </summary>
    bool IsHandleCreated { get; }

  }
}

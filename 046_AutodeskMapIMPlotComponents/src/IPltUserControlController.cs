using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// Common interface for PlotIt user control controllers.
  /// </summary>
  public interface IPltUserControlController: IDisposable
  {
    /// <summary>
    /// Event raised just before the Active state is about to be changed.
    /// A subscriber might cancel the action by canceling the eventArgs.
    /// </summary>
    event EventHandler<ActivationEventArgs> ActiveChanging;

    /// <summary>
    /// Event raised after Active state has been changed.
    /// </summary>
    event EventHandler<ActivationEventArgs> ActiveChanged;

    /// <summary>
    /// Event raised after the controller has signaled a change of the UI's content.
    /// </summary>
    event EventHandler<EventArgs> UiContentChanged;

    /// <summary>
    /// Event raised after the controller has signaled a resize of the UI's content.
    /// </summary>
    event EventHandler<EventArgs> UiResized;

    /// <summary>
    /// Given an active state, this method determines if the controller can be deactivated (e.g. due to error state querying the controller's ui).
    /// </summary>
    /// <param name="newIsActive"></param>
    /// <returns>True, if the controller is able to be deactivated, else false.</returns>
    bool CanSetActive(bool newIsActive);

    /// <summary>
    /// Query if the UI, representing the controller, can be validated successfully.
    /// When false is returned, also a corresponding error state is maintained.
    /// </summary>
    /// <param name="indicateError">true, to indicate error in maintained error provider</param>
    /// <returns>true, if the ui was validated successfully, else false.</returns>
    bool Validate(bool indicateError);

    /// <summary>
    /// Persist the UI-controlled, controller-managed inner state to the UI.
    /// </summary>
    void PersistUiState();

    /// <summary>
    /// When implemented, this method is called after the target has given the inlying IPltUI a chance to relayout itself. 
    /// </summary>
    void OnPostLayout();

    /// <summary>
    /// Gets or sets the Active state of the controller. Throws InvalidOperationException on set if and only if CanSetActive returns false.
    /// </summary>
    bool Active { get; [param: NotNull] set; }

    /// <summary>
    /// Getter: Default error provider. Setter: Set only before activating controller.
    /// </summary>
    IUiErrorProvider DefaultErrorProvider { get; [param: NotNull] set; }

    /// <summary>
    /// The user control, controlled by this controller.
    /// </summary>
    IPltUiControllable Target { get; }

    /// <summary>
    /// Getter: True, when the controller subscribed to state change notification of its IPltUI, else false. Default is false.
    /// Setter: Indicating that the controller shall listen to notifications of its IPltUI state, if possible.
    /// </summary>
    bool Notifying { get; [param: NotNull] set; }

    /// <summary>
    /// True, if the controller has been disposed after calling Dispose, else false.
    /// </summary>
    bool IsDisposed { get; }
  }
}

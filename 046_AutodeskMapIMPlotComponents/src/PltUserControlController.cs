#region Using directives

using System;
using System.Windows.Forms;


#endregion

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// The abstract parameterized type <see cref="PltUserControlController{T}"/> implements
  /// the <see cref="IPltUserControlController"/> interface and is thus responsible for
  /// generically controlling controllable <see cref="UserControl"/> typed instances.
  /// Furthermore it defines all protected methods and properties required for developing
  /// class-specific derived controller components.
  /// </summary>
  /// <typeparam name="T">Specifies the target type, which must be assignment compatible
  /// to UserControl, as well as be a reference type.</typeparam>
  public abstract class PltUserControlController<T> : IPltUserControlController, IDisposable, IEquatable<PltUserControlController<T>>
    where T : class, IPltUiControllable
  {
    #region - data -

    // Fields:
    bool active;
    /// <summary>
    /// Set once and never cleared, so the cleanup in Dispose runs at most once.
    /// </summary>
    bool disposed;

    /// <summary>
    /// Protected data member
    /// </summary>
    protected readonly T uiComponent;

    #endregion

    /// <summary>
    /// Determines whether the controller can be activated in an overall controller state machine.
    /// </summary>
    /// <param name="newIsActive">The supposed new activation state of the controller</param>
    /// <returns>A flag indicating whether the <see cref="IPltUserControlController"/> can
    /// be activated, i.e. if <see cref="IPltUserControlController.ControlVisible"/> can be set 
    /// to <c>true</c>.</returns>
    public abstract bool CanSetActive(bool newIsActive);

    /// <summary>
    /// Initializes a new instance of type <see cref="PltUserControlController{T}"/>, setting
    /// passed parameter to corresponding read-only fields.
    /// </summary>
    /// <param name="uiControl">Instance of derived <see cref="UserControl"/> type.</param>
    protected PltUserControlController(T uiControl)
    {
      #region - Check preconditions -

      // Set before the argument checks so Notifying already has its default when the constructor
      // throws or raises loaded below.
      Notifying = true;

      if (null == uiControl)
      {
        throw new ArgumentNullException("uiControl");
      }
      if (uiControl.IsDisposed)
      {
        throw new ArgumentException("The passed UserControl instance has already been disposed", "uiControl");
      }

      #endregion

      uiComponent = uiControl;

      uiComponent.Disposed += HandleUserControlDisposed;
      uiComponent.Load += HandleUserControlLoad;
      uiComponent.Resize += HandleUiResize;

      // In case the UserControl instance was orphaned (no parent) we make sure
      // the controller raise the controller loaded event anyway:
      if (uiComponent.IsHandleCreated)
      {
        // A control whose handle already exists will not raise Load again, so loaded is raised
        // here; because this runs in the base constructor, derived fields are not yet set.
        this.HandleUserControlLoad(uiComponent, new EventArgs());
      }
    }

    #region - IDisposable implementation -

    /// <summary>
    /// Releases all resources used by this instance.
    /// </summary>
    ~PltUserControlController()
    {
      // Dispose will be called from the worker method
      Dispose(false);
    }

    /// <summary>
    /// Detaches all event handlers and marks the instance as disposed.
    /// </summary>
    public void Dispose()
    {
      if (disposed)
      {
        return;
      }

      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Worker method for <see cref="Dispose()"/> and finalizer.
    /// </summary>
    /// <param name="disposing">When <b>true</b> this method is called from <see cref="Dispose()"/>;
    /// when <b>false</b> it is called from the finalizer.</param>
    protected virtual void Dispose(bool disposing)
    {
      // From the finalizer, other objects may already be collected, so handlers are only detached
      // on an explicit Dispose.
      if (disposing && !disposed)
      {
        this.AttachEvents(false);
        this.DetachClientEvents();
      }
      disposed = true;
    }

    #endregion

    #region - IPltUserControlController events -

    /// <summary>
    /// IPltUserControlController implementation.
    /// </summary>
    public event EventHandler ControllerLoaded;

    /// <summary>
    /// Protected virtual event hook for derived controllers.
    /// </summary>
    /// <param name="eventArgs">Event data.</param>
    protected virtual void OnControllerLoaded(EventArgs eventArgs)
    {
      // Subscriptions are made on load rather than at construction, so loading twice subscribes
      // handlers twice.
      this.AttachEvents(true);
      if (null != this.ControllerLoaded)
      {
        ControllerLoaded(this, eventArgs);
      }
    }

    /// <summary>
    /// IPltUserControlController implementation.
    /// </summary>
    public event EventHandler<ActivationEventArgs> ActiveChanging;

    /// <summary>
    /// Protected virtual event hook for derived controllers.
    /// </summary>
    /// <param name="eventArgs">Event data.</param>
    protected virtual void OnActiveChanging(ActivationEventArgs eventArgs)
    {
      if (null != this.ActiveChanging)
      {
        ActiveChanging(this, eventArgs);
      }
    }

    /// <summary>
    /// IPltUserControlController implementation.
    /// </summary>
    public event EventHandler<ActivationEventArgs> ActiveChanged;

    /// <summary>
    /// Protected virtual event hook for derived controllers.
    /// </summary>
    /// <param name="eventArgs">Event data.</param>
    protected virtual void OnActiveChanged(ActivationEventArgs eventArgs)
    {
      if (null != this.ActiveChanged)
      {
        ActiveChanged(this, eventArgs);
      }
    }

    /// <summary>
    /// IPltUserControlController implementation.
    /// </summary>
    public event EventHandler<EventArgs> UiContentChanged;

    /// <summary>
    /// Raises <see cref="UiContentChanged"/>.
    /// </summary>
    /// <param name="eventArgs">The event to raise.</param>
    protected virtual void OnUiContentChanged(EventArgs eventArgs)
    {
      // While Notifying is false, content changes are dropped rather than queued.
      if (this.Notifying && null != this.UiContentChanged)
      {
        UiContentChanged(this, eventArgs);
      }
    }

    /// <summary>
    /// IPltUserControlController implementation.
    /// </summary>
    public event EventHandler<EventArgs> UiResized;

    /// <summary>
    /// Raises <see cref="UiResized"/>.
    /// </summary>
    /// <param name="eventArgs">The event to raise.</param>
    protected virtual void OnUiResized(EventArgs eventArgs)
    {
      if (this.Notifying && null != this.UiResized)
      {
        UiResized(this, eventArgs);
      }
    }

    #region - IUiControllable protected members visible to derived controllers -

    /// <summary>
    /// Propagates <see cref="IUiControllable"/>'s <b>Resize</b> event.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event argument.</param>
    private void HandleUiResize(object sender, EventArgs e)
    {
      this.OnUiResized(new EventArgs());
    }

    /// <summary>
    /// Handles <see cref="IUiControllable"/>'s <b>Load</b> notification by raising the controller loaded notification.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event argument.</param>
    private void HandleUserControlLoad(object sender, EventArgs e)
    {
      this.OnControllerLoaded(new EventArgs());
    }

    /// <summary>
    /// Locally handles the disposed event.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event argument.</param>
    private void HandleUserControlDisposed(object sender, EventArgs e)
    {
      if (!this.disposed)
      {
        // When the control is disposed first, its events are detached, but client subscribers are
        // kept until this object is disposed.
        this.AttachEvents(false);
      }
    }

    #endregion

    #endregion

    #region - base method overrides -

    /// <summary>
    /// Determines whether the specified instance is equal to the current instance.
    /// Defers to the base class implementation.
    /// </summary>
    /// <param name="obj">The instance to compare with.</param>
    /// <returns><c>true</c> if the instances are the same; <b>false</b> if not.</returns>
    public override bool Equals(object obj)
    {
      return this.Equals(obj as PltUserControlController<T>);
    }

    /// <summary>
    /// Gets the hash code for the current instance.
    /// Defers to the base class implementation.
    /// </summary>
    /// <returns>Int32 hash code for the instance.</returns>
    public override int GetHashCode()
    {
      // Hashing is by reference, which matches Equals, since == on this class compares references.
      return base.GetHashCode();
    }

    #endregion

    #region - IEquatable<PltUserControlController<T>> implementation -

    /// <summary>
    /// Determines whether the specified instance is equal to the current instance.
    /// Simply calls the operator <b>==</b>.
    /// </summary>
    /// <param name="other">The instance to compare with.</param>
    /// <returns><c>true</c> if the instances are the same; <b>false</b> if not.</returns>
    public bool Equals(PltUserControlController<T> other)
    {
      // The == operator is not overloaded here, so this is reference equality.
      return (null != other && this == other);
    }

    #endregion

    #region - Protected virtual properties and methods intended for overrides -

    /// <summary>
    /// Attaches or detatches all client event handlers from the <b>Target</b> property instance
    /// and from the <b>DefaultErrorProvider</b> property instance as well.
    /// Overriding in derived controllers may be needed when additional event handlers,
    /// e.g. from additional <see cref="IUiErrorProvider"/> implementations need to be attached.
    /// The method is automatically called immediately after the target instance has been changed.
    /// </summary>
    /// <param name="attach">Indicates whether the new target is to be attached or detached</param>
    /// <remarks>Use 'attach' to differentiate attaching or detaching, and acccess the property
    /// 'TargetHasChanged' to evaluate the target change interface. After the target had been
    /// changed you must attach to the new target in addition, and detach from the old target accordingly.</remarks>
    protected virtual void AttachEvents(bool attach)
    {
      if (!attach && null != this.uiComponent)
      {
        this.uiComponent.Disposed -= HandleUserControlDisposed;
        this.uiComponent.Load -= HandleUserControlLoad;
        this.uiComponent.Resize -= HandleUiResize;
      }
    }

    /// <summary>
    /// Detaches all client event handlers from all relevant notification properties.
    /// </summary>
    protected virtual void DetachClientEvents()
    {
      this.ControllerLoaded = null;
      this.ActiveChanging = null;
      this.ActiveChanged = null;
      this.UiContentChanged = null;
      this.UiResized = null;
    }

    /// <summary>
    /// Do NO MORE than required to persist the current UI state. Data sources may be disconnected
    /// by parent controllers anytime after this method returns. Derived controllers may
    /// override this method to execute specific actions later.
    /// </summary>
    public virtual void PersistUiState()
    {
    }

    /// <summary>
    /// Validates the visible UI against its trustworthiness, indicating errors via the
    /// property <see cref="DefaultErrorProvider"/>.
    /// </summary>
    /// <param name="indicateError">Indicates whether a found correspondence error is to
    /// be indicated to the user.</param>
    /// <returns>A boolean flag indicating whether the visible UI is in a trustworthy state.</returns>
    public virtual bool Validate(bool indicateError)
    {
      return true; // Nothing critical anyway
    }

    /// <summary>
    /// Informs the controller about an occured full layout operation within the UI.
    /// </summary>
    public virtual void OnPostLayout()
    {
    }

    /// <summary>
    /// Helper method for simplifying display of error messages to UI.
    /// </summary>
    /// <param name="errorMessage">The non-empty message text.</param>
    public void SafeShowError(string errorMessage)
    {
      // Without an error provider the message is dropped silently.
      if (null != this.DefaultErrorProvider)
      {
        this.DefaultErrorProvider.ShowError(errorMessage);
      }
    }

    #endregion

    #region - IPltUserControlController interface members, excluded IsActive (sealed) -

    /// <summary>
    /// Gets or sets the activation state flag.
    /// </summary>
    public bool Active
    {
      get
      {
        return active;
      }
      set
      {
        // Changing is raised before the field is set, so handlers still see the old Active value;
        // it is raised even when the value does not change.
        this.OnActiveChanging(new ActivationEventArgs(value));
        active = value;
        this.OnActiveChanged(new ActivationEventArgs(value));
      }
    }

    /// <summary>
    /// Gets or sets the used <see cref="IUiErrorProvider"/> implementation instance.
    /// </summary>
    public IUiErrorProvider DefaultErrorProvider { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the controller is in notification mode. Default
    /// value is <b>true</b>. Deciding for laziness is to be defined using this flag
    /// in overridden implementations of the <see cref="OnPostLayout"/> method.
    /// </summary>
    public bool Notifying { get; set; }

    #endregion

    /// <summary>
    /// Gets the <typeparamref name="T"/>-typed control to control.
    /// </summary>
    public T UiControl
    {
      get
      {
        return uiComponent;
      }
    }

    /// <summary>
    /// Gets an instance of <see cref="IUiControllable"/> implementing UI controller target members.
    /// </summary>
    public IPltUiControllable Target
    {
      get
      {
        return this.UiControl;
      }
    }

    /// <summary>
    /// Gets value indicating whether the object is disposed of.
    /// </summary>
    public bool IsDisposed
    {
      get
      {
        return disposed;
      }
    }

    /// <summary>
    /// Gets or sets a flag indicating whether the the UI will be visible.
    /// </summary>
    public bool ControlVisible
    {
      get
      {
        return uiComponent.Visible;
      }
      set
      {
        uiComponent.Visible = value;
      }
    }

    /// <summary>
    /// Internal method to be called from our implementation classes to force raising the
    /// controller loaded notification in case the UI's load notification has already been raised.
    /// </summary>
    internal void ForceLoadNotification()
    {
      this.OnControllerLoaded(new EventArgs());
    }
  }
}

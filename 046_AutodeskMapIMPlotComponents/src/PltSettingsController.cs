#region Using directives

using System;

using Autodesk.Map.IM.Plot.Data;

#endregion

namespace Autodesk.Map.IM.Plot.Components
{
    using Exception = System.Exception;

  /// <summary>
  /// Controller class for a <see cref="PltSettingsControl"/> derived user control.
  /// Implements the <see cref="IPltUserControlController"/> interface.
  /// </summary>
  public class PltSettingsController : PltUserControlController<PltSettingsControl>
  {
    #region - data -

    /// <summary>
    /// Set on the first activation only, so later activations keep whatever the user has entered
    /// instead of reloading from the connection.
    /// </summary>
    bool loaded;

    // This is the plot connection to the based on plot source data.
    IPlotConnection plotConnection;

    // After PersistUiState the UI values are no more available. PlotInfo refers to the values captured.
    IPlotInfo persistedPlotInfo;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="PltSettingsController"/> class.
    /// </summary>
    /// <param name="plotConnection">A reference to a plot connection instance. The provided connection
    /// is used to read data for initialization of the user interface. Any changes already done reflect on
    /// the returned plot properties data.</param>
    /// <param name="settingsControl">Reference to a <see cref="PltSettingsControl"/> instance.</param>
    public PltSettingsController(IPlotConnection plotConnection, PltSettingsControl settingsControl)
      : base(settingsControl)
    {
      // The connection is kept for the lazy load on first activation, so it must be usable at
      // construction time already.
      if (null == plotConnection)
      {
        throw new System.ArgumentNullException("plotConnection");
      }
      if (false == plotConnection.Valid)
      {
        throw new System.ArgumentException("The instance has already been invalidated", "plotConnection");
      }

      this.plotConnection = plotConnection;
      // This is the constructor of the controller; here we initialize the user control
      UiControl.pnlBorder.Visible = true; // Show the border by default.
    }

    #region - overrides, new methods and properties -

    /// <summary>
    /// Determines whether the controller can be activated in an overall controller state machine.
    /// </summary>
    /// <param name="newIsActive">The supposed new activation state of the controller</param>
    /// <returns>A flag indicating whether the <see cref="IPltUserControlController"/> can
    /// be activated, i.e. if <see cref="IPltUserControlController.ControlVisible"/> can be set 
    /// to <c>true</c>.</returns>
    public override bool CanSetActive(bool newIsActive)
    {
      return true;
    }

    /// <summary>
    /// OnActiveChanging hook method override. Used to achieve laziness of model capturing and pushing to the controller's
    /// target instance.
    /// </summary>
    /// <param name="eventArgs">Event data for the activation change event, specifying whether the event refers to setting
    /// active or inactive. Use argument property 'ToActive' to differentiate.</param>
    protected override void OnActiveChanging(ActivationEventArgs eventArgs)
    {
      if (eventArgs.ToActive)
      {
        // A new activation makes any earlier captured plot info stale; it is captured again only
        // by PersistUiState.
        persistedPlotInfo = null;
        if (loaded == false)
        {
	        // Values are read from the connection lazily here rather than in the constructor, so a
	        // controller that is never shown never touches the connection.
	        UiControl.LoadValues(plotConnection, false);
          loaded = true;
        }
      }
      else
      {
        // Going inactive clears the heading, which through the Heading setter also raises
        // UiResized.
        Heading = string.Empty;
      }

      // The base call comes last so ActiveChanging subscribers see the control already loaded or
      // the heading already cleared.
      base.OnActiveChanging(eventArgs);
    }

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
    protected override void AttachEvents(bool attach)
    {
      // The base only detaches its own handlers, so the PaperChanged subscription has to be
      // managed here as well.
      base.AttachEvents(attach);
      if (attach)
      {
        UiControl.PaperChanged += HandlePaperChanged;
      }
      else
      {
        // Detaching can run during disposal or after the control has gone, so the control is
        // checked before unsubscribing.
        if (null != uiComponent)
        {
	        UiControl.PaperChanged -= HandlePaperChanged;
        }
      }
    }

    /// <summary>
    /// Validates the visible UI of <see cref="PltSettingsControl"/> against its trustworthiness.
    /// </summary>
    /// <param name="indicateError">Indicates whether a found correspondence error is to
    /// be indicated to the user.</param>
    /// <returns>A boolean flag indicating whether the visible UI is in a trustworthy state.</returns>
    public override bool Validate(bool indicateError)
    {
      try
      {
				IPlotInfo props = UiControl.PlotInfo;
        return (null != props) && (props.IsValid);
      }
      catch (Exception ex)
      {
        // Exceptions the handler recognises become a failed validation; any other exception is
        // rethrown to the caller.
        PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(false, true);
        handler.DirectOutput = false;
        if (handler.Handle(ex))
        {
          if (indicateError)
          {
            // The error is shown only when asked and only through DefaultErrorProvider; without a
            // provider, SafeShowError shows nothing.
            SafeShowError(handler.Errors.Concatenate());
          }
          return false;
        }
        throw;
      }
      
    }

    /// <summary>
    /// Reads the visible UI contents and makes it available in the controller's other state
    /// to allow the parent UI controller to set the controller in a non-visible state; essentially
    /// to allow hiding the UI.
    /// </summary>
    public override void PersistUiState()
    {
      try
      {
        IPlotInfo props = uiComponent.PlotInfo;
				// Invalid values are stored as null, so a null PlotInfo after this call means
				// there is nothing usable to plot.
				persistedPlotInfo = props.IsValid ? props : null;
      }
      catch (Exception ex)
      {
        // Cleared before the handler runs, so a failed capture never leaves earlier values behind.
        persistedPlotInfo = null;

        PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(false, true);
        handler.DirectOutput = false;
        if (handler.Handle(ex))
        {
          SafeShowError(handler.Errors.Concatenate());
        }
        else
        {
          // Exceptions the handler does not know are passed on; known ones only produce an error
          // message.
          throw;
        }
      }
    }

    #endregion 

    /// <summary>
    /// Gets the captured <see cref="IPlotInfo"/> representation.
    /// </summary>
    public IPlotInfo PlotInfo
    {
      get
      {
        // This is null until PersistUiState has captured valid values, and it is reset on every
        // activation.
        return persistedPlotInfo;
      }
    }

    /// <summary>
    /// Gets or sets the heading text to be shown by the underlying UI.
    /// </summary>
    public string Heading
    {
      get
      {
        return uiComponent.HeadingText;
      }
      set
      {
        uiComponent.HeadingText = value;
        // A heading change can alter the control's height, so parent layouts are told to resize.
        OnUiResized(new EventArgs());
      }
    }

    /// <summary>
    /// Gets or sets whether a spacing line is shown by the underlying UI.
    /// </summary>
    public bool SeparatorVisible
    {
      get
      {
        return uiComponent.SeparatorVisible;
      }
      set
      {
				uiComponent.SeparatorVisible = value;
      }
    }

    /// <summary>
    /// Event handler for PaperChanged event.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event argument.</param>
    private void HandlePaperChanged(object sender, EventArgs e)
    {
      // Paper changes are passed on as content changes, which OnUiContentChanged drops while
      // Notifying is false.
      OnUiContentChanged(new EventArgs());
    }
  }
}

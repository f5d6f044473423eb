using Autodesk.Map.IM.Plot.Data;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Display.DisplayModelManagement;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Controller for a UI component that offers configuration of the Display
    /// Model and Map combination to be used for plotting.
    /// </summary>
    /// <remarks>The class is useful for decoupling the GUI component
    /// (PltDisplayModelInfo) from the logic that triggers events upon user
    /// interaction.</remarks>
    /// <seealso cref="Autodesk.Map.IM.Plot.Components.PltDisplayModelInfo"/>
    public class PltDisplayModelInfoController : PltUserControlController<PltDisplayModelInfo>
    {
        /// <summary>
        /// Set once on the first activation and never reset, so later activations keep whatever the
        /// user entered instead of reloading the most recent entry.
        /// </summary>
        private bool loaded;
        private IPlotConnection plotConnection;

        /// <summary>
        /// Holds the selection captured by PersistUiState; cleared on every activation so
        /// PlotDisplayModel never reports a value older than the UI content.
        /// </summary>
        private IPlotDisplayModelInfo persistedDisplayModelInfo = null;

        /// <summary>
        /// Creates a new controller based on the specified connection and UI
        /// component.
        /// </summary>
        /// <param name="plotConnection">Connection used to access
        /// plot-related settings and resources.</param>
        /// <param name="displayModelInfoControl">UI component for which the
        /// controller is to be created.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if
        /// <paramref name="plotConnection"/> is <b>null</b>.</exception>
        /// <exception cref="System.ArgumentException">Thrown if
        /// <paramref name="plotConnection"/> is not valid.</exception>
        public PltDisplayModelInfoController(IPlotConnection plotConnection, PltDisplayModelInfo displayModelInfoControl)
            : base(displayModelInfoControl)
        {
            if (plotConnection == null)
            {
                throw new ArgumentNullException("plotConnection");
            }

            if (!plotConnection.Valid)
            {
                throw new ArgumentException("The instance has already been invalidated", "plotConnection");
            }

            // Set up the behavior of the UI control. Setting these properties
            // has to be done in the constructor so that the DisplayModel is
            // loaded correctly in the LoadValues method of the UI control.
            this.UiControl.AllowDisplayModelUnset = false;
            // These flags are read by the control's LoadValues, which runs on first activation, so
            // they must be set before any activation happens.
            this.UiControl.GetDisplayModelFromDwg = false;
            this.UiControl.AllowRemoveDisplayModel = true;
            // The control gets its own provider over the same connection, so entries it removes
            // affect the same stored list this controller rewrites on deactivation.
            this.UiControl.DisplayModelSettingsProvider = new LastUsedPlotDisplayModelsProvider(plotConnection);

            this.plotConnection = plotConnection;
        }

        #region Overridden PltUserControlController methods

        /// <summary>
        /// Determines whether the UI Control can transition into the specified
        /// activation state.
        /// </summary>
        /// <remarks>This method is needed to implement the workflow because
        /// the UI control is always active.</remarks>
        /// <param name="newIsActive">Intended new activation state.</param>
        /// <returns>bool</returns>
        /// <seealso cref="Autodesk.Map.IM.Plot.Components.PltUserControlController.CanSetActive(System.Boolean)"/>
        public override bool CanSetActive(bool newIsActive)
        {
            // The control is always active, so every transition is allowed.
            return true;
        }

        public override bool Validate(bool indicateError)
        {
            // A display model alone is not enough; the map name must be non-empty too. The
            // indicateError flag is ignored, so no error icon is ever shown here.
            var valid = UiControl.DisplayModelInfo != null && !string.IsNullOrEmpty(UiControl.DisplayModelInfo.DisplayModelMap);
            return valid;
        }

        // see base class
        protected override void AttachEvents(bool attach)
        {
            base.AttachEvents(attach);

            if (attach)
            {
                this.UiControl.DisplayModelSelected += new EventHandler<DisplayModelEventArgs>(this.HandleDisplayModelSelected);
            }
            else
            {
                // On detach the control may already be gone; unsubscribing is skipped then to
                // avoid touching a released component.
                if (uiComponent != null)
                {
                    this.UiControl.DisplayModelSelected -= new EventHandler<DisplayModelEventArgs>(this.HandleDisplayModelSelected);
                }
            }
        }

        protected override void OnActiveChanging(ActivationEventArgs eventArgs)
        {
            if (eventArgs.ToActive)
            {
                // Cleared before loading so that a stale persisted value is not returned while the
                // UI is being refilled.
                persistedDisplayModelInfo = null;   // invalidate, since UI content about to be loaded or updated

                // load settings into UI only if it is the first time the UI is shown. Otherwise prefilled values
                // or values entered by the user are kept when the UI is activated.
                if (!loaded)
                {
                    var lastUsed = new LastUsedPlotDisplayModelsProvider(this.plotConnection);
                    // Index 0 is the most recent entry; the indexer returns null when the list is
                    // empty, and that null is passed on to LoadValues.
                    var dmInfo = lastUsed[0];
                    this.UiControl.LoadValues(this.plotConnection, dmInfo);

                    this.loaded = true;
                }
            } // to active
            else
            {
                // Update the last used plot display models based on the current combo box items
                var storedList = this.plotConnection.Settings.LastUsedPlotDisplayModels;

                // The stored list is rebuilt from the combo box order, keeping only entries whose
                // resource id and name are both non-empty.
                var newList = new List<KeyValuePair<string, string>>();
                foreach (PltDisplayModelInfo.ComboBoxItem item in this.UiControl.cmbDisplayModel.Items)
                {
                    if (item is PltDisplayModelInfo.DisplayModelComboBoxItem dmItem)
                    {
                        var resId = dmItem.ResourceId;
                        var dmName = dmItem.Text;

                        if (!string.IsNullOrEmpty(resId) && !string.IsNullOrEmpty(dmName))
                        {
                            newList.Add(new KeyValuePair<string, string>(resId, dmName));
                        }
                    }
                }

                var cmbItem = this.UiControl.cmbDisplayModel.SelectedItem as PltDisplayModelInfo.DisplayModelComboBoxItem;
                if (cmbItem != null)
                {
                    var resId = cmbItem.ResourceId;
                    var dmName = cmbItem.Text;

                    if (!string.IsNullOrEmpty(resId) && !string.IsNullOrEmpty(dmName))
                    {
                        // The selected entry is put in front so it is index 0 next time. It also
                        // stays at its old position, so the list passed on holds it twice; how
                        // that is merged is up to PushDisplayModels.
                        newList.Insert(0, new KeyValuePair<string, string>(resId, dmName));
                    }
                }

                storedList.PushDisplayModels(newList);
            }

            // The base call runs after the list is saved, so base handlers see settings that
            // already reflect this deactivation.
            base.OnActiveChanging(eventArgs);
        }

        /// <summary>
        /// Persists the current settings of the UI control in temporary
        /// fields. Called when the UI control is deactivated.
        /// </summary>
        public override void PersistUiState()
        {
            persistedDisplayModelInfo = this.UiControl.DisplayModelInfo;
        }

        /// <summary>
        /// Calls the PerformPostLayout method of the UI control in the right
        /// order as defined by the workflow.
        /// </summary>
        public override void OnPostLayout()
        {
            if (this.IsDisposed)
            {
                return;
            }

            // Skipped after disposal because the UI control may no longer be usable.
            this.UiControl.PerformPostLayout();
        }
        #endregion Overridden PltUserControlController methods

        #region PltDisplayModelInfo controller specific methods

        /// <summary>
        /// Gets the PlotDisplayModel
        /// </summary>
        public IPlotDisplayModelInfo PlotDisplayModel
        {
            // Null until PersistUiState has run after the latest activation.
            get { return persistedDisplayModelInfo; }
        }

        #endregion PltDisplayModelInfo controller specific methods

        #region Events and Event Handlers

        private void HandleDisplayModelSelected(
            object sender,
            DisplayModelEventArgs e)
        {
            // Selection events fired while the first LoadValues fills the control are not reported
            // as user changes, because loaded is only set once loading has finished.
            if (this.loaded)
            {
                OnUiContentChanged(new EventArgs());
            }
        }

        #endregion Events and Event Handlers

        /// <summary>
        /// This class stores the PlotDisplayModel to a Collections and provides access to it.
        /// </summary>
        public class LastUsedPlotDisplayModelsProvider : IPltDisplayModelSettingsProvider
        {
            private IPlotConnection plotConnection;

            /// <summary>
            /// Creates a provider based on the specified connection.
            /// </summary>
            /// <param name="plotConnection">Connection used to access the plot settings.</param>
            public LastUsedPlotDisplayModelsProvider(IPlotConnection plotConnection)
            {
                if (plotConnection == null)
                {
                    throw new ArgumentNullException("plotConnection");
                }

                this.plotConnection = plotConnection;
            }

            /// <summary>
            /// Gets all Items in the last used Plot DisplayModels List
            /// </summary>
            public IEnumerable<KeyValuePair<string, string>> GetLastUsedDisplayModels()
            {
                var storedList = plotConnection.Settings.LastUsedPlotDisplayModels;
                return storedList.GetLastUsedDisplayModels();
            }

            /// <summary>
            /// This is called when a recently used entry is to be removed from the list. Removes the entry from the list of recently
            /// used entries in the settings.
            /// </summary>
            /// <param name="dmResourceId">Resource id of the entry to remove.</param>
            public void RemoveEntry(string dmResourceId)
            {
                if (dmResourceId == null)
                {
                    throw new ArgumentNullException("dmResourceId");
                }

                if (dmResourceId.Length == 0)
                {
                    throw new ArgumentException("Parameter must not be an empty string", "dmResourceId");
                }

                this.plotConnection.Settings.LastUsedPlotDisplayModels.RemoveDisplayModel(dmResourceId);
            }

            /// <summary>
            /// Gets the Item at the given position of the Last Used Plot Display Model List,
            /// or null if there is none.
            /// </summary>
            /// <param name="index">Position in the list.</param>
            public IPlotDisplayModelInfo this[int index]
            {
                get
                {
                    // The provider keeps no cache and walks the stored list afresh on each call,
                    // so the cost grows with the index. A negative or too-large index gives null.
                    int counter = 0;
                    foreach (var item in this.GetLastUsedDisplayModels())
                    {
                        if (index == counter)
                        {
                            var info = this.plotConnection.CreatePlotDisplayModelInfoInstance();
                            info.DisplayModel = item.Key;
                            // Only the display model id is restored; the map is left unset, so
                            // Validate fails until the control fills one in.
                            info.DisplayModelMap = null;

                            return info;
                        }

                        counter++;
                    }

                    return null;
                }
            }
        }
    }
}

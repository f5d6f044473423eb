/*
 * Three viewer commands: a toggle for the contextual toolbar, a toggle for the search palette, and
 * a command that asks the composite viewer for the standard back view. Each toggle uses the
 * inherited Checked flag as its visibility state. SaveSettings stores that flag, and ApplySettings
 * replays it by executing once when the stored flag is set. The search palette is built on first
 * use and discarded when closed, so the next toggle rebuilds it.
 */
using System;
using System.Windows.Forms;

using Autodesk.Takeoff;
using Autodesk.Takeoff.Core.Commands.Resources;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Plugin;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Command for displaying the contextual toolbar.
    /// </summary>
    class ViewToolbarCommand : ACommand
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ViewToolbarCommand(Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }
        #endregion

        #region Methods
        public override void DoExecute()
        {
            // Each Execute flips both the toolbar's visibility and Checked, so the two stay in
            // step.
            if (!Checked)
            {
                TakeoffInstance.TakeoffForm.ContextualToolbar.Visible = true;
                Checked = true;
            }
            else
            {
                TakeoffInstance.TakeoffForm.ContextualToolbar.Visible = false;
                Checked = false;
            }
        }

        public override void ApplySettings()
        {
            // A single Execute turns the toolbar on only if Checked is still false at this point.
            if (TakeoffInstance.TakeoffSettings.ViewToolBarChecked)
                Execute();
            base.ApplySettings();
        }

        public override void SaveSettings()
        {
            TakeoffInstance.TakeoffSettings.ViewToolBarChecked = Checked;
            base.SaveSettings();
        }

        #endregion
    }

    /// <summary>
    /// Command for displaying the search window.
    /// </summary>
    class ViewSearchCommand : ACommand
    {
        #region Fields
        /// <summary>
        /// Null before the first Execute and again after the palette is closed. Either way, the
        /// next Execute creates a new palette.
        /// </summary>
        private Common.Interfaces.IControlPalette mSearchPalette;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ViewSearchCommand(Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }
        #endregion

        #region Methods
        public override void DoExecute()
        {
            // Is search palette valid ?
            if (mSearchPalette == null)
            {
                // Creation already shows the palette. With Checked still false, the step below
                // shows it again and sets Checked, so a first Execute ends visible and checked.
                CreateSearchPalette();
            }

            // Still displayed ?
            if (mSearchPalette != null)
            {
                // Hide/unhide search window
                if (!Checked)
                {
                    mSearchPalette.Show();
                    Checked = true;
                }
                else
                {
                    mSearchPalette.Hide();
                    Checked = false;
                }
            }
        }

        // Applies the settings.
        public override void ApplySettings()
        {
            // Replays a saved visible state by toggling once, which creates and shows the palette.
            if (TakeoffInstance.TakeoffSettings.ViewSearchChecked)
                Execute();
            base.ApplySettings();
        }

        /// <summary>
        /// Saves the user settings.
        /// </summary>
        public override void SaveSettings()
        {
            TakeoffInstance.TakeoffSettings.ViewSearchChecked = Checked;
            base.SaveSettings();
        }

        private void CreateSearchPalette()
        {
            mSearchPalette = TakeoffInstance.TakeoffForm.CreateControlPalette(Autodesk.Takeoff.Common.CommandIdentifiers.GuidSearch);
            // The command's id is set to the search id whenever a palette is created.
            CommandId = Autodesk.Takeoff.Common.CommandIdentifiers.GuidSearch;
            mSearchPalette.Title = Autodesk.Takeoff.Core.Properties.Resources.STR_SEARCHPALETTE;
            mSearchPalette.Show();

            // Each new palette gets its own close handler, which clears this command's state.
            mSearchPalette.PaletteClosed += new EventHandler(mSearchPalette_PaletteClosed);

            // The core's one search control is moved into the palette and fills it. It is removed
            // again on close so a later palette can hold it.
            Control searchControl = TakeoffInstance.TakeoffCore.SearchControl;
            searchControl.Dock = DockStyle.Fill;
            mSearchPalette.Controls.Add(searchControl);
        }

        void mSearchPalette_PaletteClosed(object sender, EventArgs e)
        {
            if (mSearchPalette != null)
            {
                // Forces the control-palette to be removed from the application.
                mSearchPalette.Controls.Remove(TakeoffInstance.TakeoffCore.SearchControl);
                // Removing the palette from the form's list, clearing Checked and nulling the
                // field make the next Execute build everything again.
                TakeoffInstance.TakeoffForm.RemoveControlPaletteFromList(mSearchPalette);

                Checked = false;
                mSearchPalette = null;
            }
        }
        #endregion
    }

    /// <summary>
    /// Command to bring the standard Back view
    /// </summary>
    class StandardViewBackCommand : ACommand
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StandardViewBackCommand(Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            Autodesk.Takeoff.Interop.CompositeViewer takeoffViewer = TakeoffInstance.TakeoffCore.ViewerControl as Autodesk.Takeoff.Interop.CompositeViewer;
            // Does nothing when the viewer control is not a CompositeViewer.
            if (takeoffViewer != null)
            {
                takeoffViewer.ExecuteViewerCommand(Autodesk.Takeoff.Interop.CompositeViewer.ViewerCommand.cmdTakeoffRedline_StandardViewBack);
            }
        }
    }
}

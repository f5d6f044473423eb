using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Provide routines to display ViewNavigator control in a control palette. 
    /// No data operation in the control is performed.
    /// So there is no undo facility provide
    /// </summary>
    class ViewNavigatorCommand : ACommand
    {
        /// <summary>
        /// The ControlPalette the Navigator display in.
        /// </summary>
        private IControlPalette mNavigatorPalette;
        /// <summary>
        /// Cache control for Active Document Context View.
        /// </summary>
        private Control mNavigatorControl;
        
        /// <summary>
        /// ViewNavigatorCommand Class constructor
        /// <param name="takeoffInstance">Current Takeoff instance</param>
        /// </summary>
        public ViewNavigatorCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        /// <summary>
        /// Call to toggle the viewer navigator control
        /// </summary>
        public override void DoExecute()
        {
            // If it is the first time to call this command, create the control palette
            // for the view navigator
            if(mNavigatorPalette == null)
                CreateNavigatorPalette();
            // If mNavigatorPalette is valid, change the ViewNavigator control status.
            if (mNavigatorPalette != null)
            {
                // Checked doubles as the visibility state, so each call toggles the palette
                // between shown and hidden.
                if (!Checked)
                {
                    // Show the ViewNavigator.
                    mNavigatorPalette.Show();
                    // Set the checked flag to true.
                    Checked = true;
                }
                else
                {
                    // Hide the ViewNavigator.
                    mNavigatorPalette.Hide();
                    // Set the checked flag to false.
                    Checked = false;
                }
                
            }
        }
            
        /// <summary>
        /// Sets the state of the command which is checked or not based on its persisted state
        /// </summary>
        public override void ApplySettings()
        {
            // A persisted checked state replays Execute once at startup, which creates and shows
            // the palette.
            if (TakeoffInstance.TakeoffSettings.ViewNavigatorChecked)
                Execute();
            base.ApplySettings();
        }
        
        /// <summary>
        /// Sets the state of the command to be checked or not from an external entity,
        /// such as the main ShapeImageMenu class.
        /// </summary>
        public override void SaveSettings()
        {
            // Persists the current toggle state so the next session can restore it.
            TakeoffInstance.TakeoffSettings.ViewNavigatorChecked = Checked;
            base.SaveSettings();
        }

        /// <summary>
        /// Create the control palette for the view navigator
        /// </summary>
        private void CreateNavigatorPalette()
        {
            // Creation can return null; every later step checks for that, and the command then
            // does nothing.
            mNavigatorPalette = TakeoffInstance.TakeoffForm.CreateControlPalette(CommandIdentifiers.GuidNavigator);
            // CommandId ties this command to the palette created with the same identifier.
            CommandId = CommandIdentifiers.GuidNavigator;
            if (mNavigatorPalette != null)
            {
                mNavigatorPalette.Title = Properties.Resources.STR_NAVIGATORPALETTE;
                mNavigatorPalette.Show();
                // The close handler is attached to each new palette; after a close the field is
                // reset, so a new palette gets its own handler.
                mNavigatorPalette.PaletteClosed += new EventHandler(mNavigatorPalette_PaletteClosed);
                // Add view navigator control.
                mNavigatorControl = TakeoffInstance.TakeoffCore.NavigatorControl;
                // Fill makes the navigator resize with the palette.
                mNavigatorControl.Dock = DockStyle.Fill;
                mNavigatorPalette.Controls.Add(mNavigatorControl);
            }
        }

        /// <summary>
        /// Release resource assocaited with the view navigator control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mNavigatorPalette_PaletteClosed(object sender, EventArgs e)
        {
            // The navigator control is detached before the palette goes, so the same control can
            // be added to the next palette.
            if (mNavigatorPalette != null && mNavigatorControl != null)
            {
                // Remove the view navigator control
                mNavigatorPalette.Controls.Remove(mNavigatorControl);
                // Remove the control palette from the Workspace
                TakeoffInstance.TakeoffForm.RemoveControlPaletteFromList(mNavigatorPalette);
                // Clearing Checked and the palette means the next Execute builds a fresh palette
                // and shows it.
                Checked = false;
                mNavigatorPalette = null;
            }
        }
    }
}

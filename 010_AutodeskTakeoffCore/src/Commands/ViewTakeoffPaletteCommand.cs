namespace Autodesk.Takeoff.Core.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Events;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.Commands.Resources;

    /// <summary>
    /// Represents the view takeoff palette command.
    /// </summary>
    internal class ViewTakeoffPaletteCommand : ACommand
    {
        #region Member Variables
        /// <summary>
        /// Control palette allows various Takeoff pages. 
        /// </summary>
        private IControlPalette mControlPalette;
        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ViewTakeoffPaletteCommand class.
        /// </summary>
        /// <param name="takeoffInstance">Takeoff instance</param>
        public ViewTakeoffPaletteCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // The command starts disabled; something outside this class has to enable it.
            this.Enabled = false;
        }
        #endregion

        #region ACommand Methods

        /// <summary>
        /// Executes the Show TakeoffList Page operation
        /// </summary>
        public override void DoExecute()
        {
            // Create the palette
            if (this.mControlPalette == null)
            {
                // A palette closed by the user has had this field cleared, so it is created again
                // here.
                this.CreateTakeoffListPalette();
            }

            if (this.mControlPalette != null)
            {
                // Each run toggles visibility, and Checked records the current state for
                // SaveSettings.
                if (!this.Checked)
                {
                    this.mControlPalette.Show();
                    this.Checked = true;
                }
                else
                {
                    this.mControlPalette.Hide();
                    this.Checked = false;
                }
            }
        }
        #endregion

        #region ICommand Methods

        /// <summary>
        /// Applies the command settings
        /// </summary>
        public override void ApplySettings()
        {
            // Check to see if the palette should be visible
            if (this.TakeoffInstance.TakeoffSettings.ViewTakeoffChecked)
            {
                // Execute toggles the palette, so this shows it only when Checked is still false
                // at that point.
                this.Execute();
            }

            base.ApplySettings();           
        }

        /// <summary>
        /// Saves the command settings
        /// </summary>
        public override void SaveSettings()
        {
            this.TakeoffInstance.TakeoffSettings.ViewTakeoffChecked = this.Checked;
            base.SaveSettings();
        }

        /// <summary>
        /// Creates the takeoff list palette.
        /// </summary>
        private void CreateTakeoffListPalette()
        {
            // Create the palette window.
            this.mControlPalette = this.TakeoffInstance.TakeoffForm.CreateControlPalette(CommandIdentifiers.GuidTakeoffListPalette);
            
            // Set the ID of the command to the ID of Takeoff List Palette, since this command is not registered with the ribbon
            // and therefore it does not have an ID. This is required when we want to come back to the settings for this command
            // based on the id of this command. Ideally, we would like to check what page is opened and do what we did here anyways.
            // Therefore, this line of code will not affect the behaviour of the application, however if later we want this has to be changed, ignore
            // this piece of code and change accordingly.
            this.CommandId = CommandIdentifiers.GuidTakeoffListPalette;

            // No null check is made here, unlike the workbook command, so a null from
            // CreateControlPalette throws at this line.
            this.mControlPalette.Title = Resources.Commands.STR_TLP_PALETTE_TITLE;
            this.mControlPalette.Show();

            // Hook into the PaletteClosed event to know when the palette is closed
            this.mControlPalette.PaletteClosed += new EventHandler(this.mControlPalette_PaletteClosed);

            // Add the control.
            Control c = this.TakeoffInstance.TakeoffForm.TakeoffListPalette.Control;
            // When the list control is null, the palette is still shown, just without any content.
            if (c != null)
            {
                c.Dock = DockStyle.Fill;
                this.mControlPalette.Controls.Add(c);
            }
        }

        /// <summary>
        /// Gets called after the Takeoff List Palette is closed. Used for cleaning up and resetting the values.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The arguments of the event</param>
        private void mControlPalette_PaletteClosed(object sender, EventArgs e)
        {
            // The list control is removed before the palette is dropped, so the same instance can
            // be placed in a new palette.
            if (this.mControlPalette != null)
            {
                // Remove any controls
                this.mControlPalette.Controls.Remove(this.TakeoffInstance.TakeoffForm.TakeoffListPalette.Control);

                // Remove the control palette from the takeoff form
                this.TakeoffInstance.TakeoffForm.RemoveControlPaletteFromList(this.mControlPalette);
                this.Checked = false;
                // Clearing the field makes the next DoExecute create a new palette.
                this.mControlPalette = null;
            }
        }
        #endregion
    }
}

namespace Autodesk.Takeoff.Core.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.Properties;
    using Autodesk.Takeoff.Utilities;

    /// <summary>
    /// Represents the view workbook command.
    /// </summary>
    internal class ViewWorkBookCommand : ACommand
    {
        #region Member Variables
        /// <summary>
        /// Control palette allows various Takeoff pages. 
        /// </summary>
        private IControlPalette mWorkbookPalette;

        private Control mWorkbookControl;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ViewWorkBookCommand class.
        /// </summary>
        /// <param name="takeoffInstance">Takeoff instance</param>
        public ViewWorkBookCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        #endregion

        #region ACommand Methods

        /// <summary>
        /// Executes the Show workBook Page operation
        /// </summary>
        public override void DoExecute()
        {            
            // The palette is built on first use and built again after it has been closed, because
            // the close handler clears this field.
            if (this.mWorkbookPalette == null)
            {
                this.CreateWorkbookPalette();
            }

            if (this.mWorkbookPalette != null)
            {
                // Checked tracks whether the palette is visible, so every run toggles it between
                // shown and hidden.
                if (!this.Checked)
                {
                    this.mWorkbookPalette.Show();
                    this.Checked = true;
                }
                else
                {
                    this.mWorkbookPalette.Hide();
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
            // Check to see if the workbook page should be visible
            if (this.TakeoffInstance.TakeoffSettings.WorkbookVisible)
            {
                this.Execute();
            }

            base.ApplySettings();
        }

        /// <summary>
        /// Saves the command settings
        /// </summary>
        public override void SaveSettings()
        {
            // Whatever visibility the palette has at save time is what ApplySettings restores on
            // the next run.
            this.TakeoffInstance.TakeoffSettings.WorkbookVisible = this.Checked;
            base.SaveSettings();
        }

        /// <summary>
        /// Creates the workbook palette.
        /// </summary>
        private void CreateWorkbookPalette()
        {
            this.mWorkbookPalette = this.TakeoffInstance.TakeoffForm.CreateControlPalette(CommandIdentifiers.GuidWorkbook);

            // Set the guid for the command to be same as for the workbook palette, so that fetch of palette from guid becomes easier
            this.CommandId = CommandIdentifiers.GuidWorkbook;

            if (this.mWorkbookPalette != null)
            {
                this.mWorkbookPalette.Title = Properties.Resources.STR_WORKBOOKPALETTE;
                // The palette is shown here and again by DoExecute, and Checked is set there only
                // after creation succeeds.
                this.mWorkbookPalette.Show();

                this.mWorkbookPalette.PaletteClosed += new EventHandler(this.mWorkbookPalette_PaletteClosed);

                this.mWorkbookControl = this.TakeoffInstance.TakeoffForm.WorkbookProcessor.Workbook;
                this.mWorkbookControl.Dock = DockStyle.Fill;
                this.mWorkbookPalette.Controls.Add(this.mWorkbookControl);
            }
        }

        /// <summary>
        /// Gets called after the Workbook Palette is closed. 
        /// Used for cleaning up and resetting the values.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The arguments of the event</param>
        private void mWorkbookPalette_PaletteClosed(object sender, EventArgs e)
        {
            if (this.mWorkbookPalette != null && this.mWorkbookControl != null)
            {
                // The shared workbook control is detached before the palette is dropped, so it
                // survives and can be put into a new palette.
                this.mWorkbookPalette.Controls.Remove(this.mWorkbookControl);
                this.TakeoffInstance.TakeoffForm.RemoveControlPaletteFromList(this.mWorkbookPalette);
                this.Checked = false;
                // Clearing the field makes the next DoExecute build a fresh palette.
                this.mWorkbookPalette = null;
            }
        }
        #endregion


    }
}

/*
 * Command tied to the markup palette and the ViewMarkupChecked setting. Applying settings runs the
 * command when that flag is set, and saving settings writes the command's Checked state back. The
 * palette helper creates a palette under the markup command id and hosts the core's shared markup
 * control in it. The close handler detaches that control and clears Checked, so the saved state
 * follows the palette.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Events;

namespace Autodesk.Takeoff.Core.Commands
{
    class ViewMarkupCommand : ACommand
    {
        #region Members
        /// <summary>
        /// markup palette
        /// </summary>
        IControlPalette mMarkupPalette = null;
        #endregion

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        public ViewMarkupCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        #endregion

        #region Overridden Functions

        /// <summary>
        /// show or hide markup
        /// </summary>
        public override void DoExecute()
        {
        }

        /// <summary>
        /// apply settings
        /// </summary>
        public override void ApplySettings()
        {
            // The setting is read before base.ApplySettings, so the command runs ahead of the base
            // handling.
            if (TakeoffInstance.TakeoffSettings.ViewMarkupChecked)
                Execute();

            base.ApplySettings();
        }

        /// <summary>
        /// save settings
        /// </summary>
        public override void SaveSettings()
        {
            // Checked is copied into the setting before base.SaveSettings runs.
            TakeoffInstance.TakeoffSettings.ViewMarkupChecked = Checked;
            base.SaveSettings();
        }
        #endregion

        #region Helper Functions

        /// <summary>
        /// create markup palette
        /// </summary>
        private void CreateMarkupPalette()
        {
            mMarkupPalette = TakeoffInstance.TakeoffForm.CreateControlPalette(CommandIdentifiers.GuidMarkup);
            CommandId = CommandIdentifiers.GuidMarkup;

            if (mMarkupPalette != null)
            {
                mMarkupPalette.Title = Autodesk.Takeoff.Core.Properties.Resources.STR_MARKUPPALETTE;
                mMarkupPalette.Show();

                // The close handler is hooked before the markup control is added, and the control
                // fills the palette through DockStyle.Fill.
                mMarkupPalette.PaletteClosed += new EventHandler(mMarkupPalette_PaletteClosed);

                Control control = TakeoffInstance.TakeoffCore.MarkupControl;
                control.Dock = DockStyle.Fill;
                mMarkupPalette.Controls.Add(control);
            }
        }

        /// <summary>
        /// process markup palette
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mMarkupPalette_PaletteClosed(object sender, EventArgs e)
        {
            if (mMarkupPalette != null)
            {
                // The shared markup control is taken out of the palette before the palette is
                // dropped from the form's list, which leaves that control instance free for a
                // later palette.
                mMarkupPalette.Controls.Remove(TakeoffInstance.TakeoffCore.MarkupControl);
                TakeoffInstance.TakeoffForm.RemoveControlPaletteFromList(mMarkupPalette);
                
                Checked = false;
                // A null field means no markup palette is open.
                mMarkupPalette = null;
            }
        }

        #endregion
    }
}

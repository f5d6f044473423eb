/*
 * Toggles a palette that hosts the core layers control. The palette is created on the first
 * execution, shown or hidden according to Checked, and dropped when the user closes it, so the
 * next execution builds a new one. Checked is saved to the takeoff settings and read back from
 * them, and ApplySettings re-runs the command when the saved value is set.
 */
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    internal class ViewLayersCommand : ACommand
    {
        private IControlPalette mLayersPalette;
        private Control mLayersControl;

        public ViewLayersCommand(ITakeoffInstance takeoffInstance) 
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            // After the user closes the palette this field is null again, so a fresh palette is
            // created here.
            if (mLayersPalette == null)
            {
                CreateLayersPalette();
            }
            if (mLayersPalette != null)
            {
                // Creation already shows the palette while Checked is still false, so the first
                // run shows it again and sets Checked to true.
                if (!this.Checked)
                {
                    mLayersPalette.Show();
                    this.Checked = true;
                }
                else
                {
                    mLayersPalette.Hide();
                    this.Checked = false;
                }
            }
        }

        public override void ApplySettings()
        {
            if (this.TakeoffInstance.TakeoffSettings.ViewLayerChecked)
            {
                // Executing from the unchecked state opens the palette, so Checked ends up true,
                // matching the saved setting.
                this.Execute();
            }

            base.ApplySettings();
        }

        public override void SaveSettings()
        {
            TakeoffInstance.TakeoffSettings.ViewLayerChecked = Checked;
            base.SaveSettings();
        }

        #region Private Members
        /// <summary>
        /// Create layers control palette
        /// </summary>
        private void CreateLayersPalette()
        {
            // When this returns null, no palette exists and DoExecute leaves Checked unchanged.
            mLayersPalette = TakeoffInstance.TakeoffForm.CreateControlPalette(CommandIdentifiers.GuidLayers);
            this.CommandId = CommandIdentifiers.GuidLayers;
            if (mLayersPalette != null)
            {
                mLayersPalette.Title = Resources.Commands.STR_LAYERS_PALETTE_TITLE;

                mLayersPalette.Show();
                // The handler subscribed here runs when the user closes the palette and releases
                // the palette reference.
                mLayersPalette.PaletteClosed += new System.EventHandler(this.mLayersPalette_PaletteClosed);

                mLayersControl = this.TakeoffInstance.TakeoffCore.LayersControl;
                mLayersControl.Dock = DockStyle.Fill;
                mLayersPalette.Controls.Add(mLayersControl);
            }
        }
        /// <summary>
        /// Listens when a user closes the layers palette.
        /// Removes the layers control from the palette and removes the palette from TakeoffForm.
        /// </summary>
        /// <param name="sender">Layers palette</param>
        /// <param name="e">Event arguments</param>
        private void mLayersPalette_PaletteClosed(object sender, System.EventArgs e)
        {
            if (mLayersPalette != null && mLayersControl != null)
            {
                // The shared layers control is detached so it outlives this palette and can be
                // placed in the next one; Checked is reset so the next execution shows the
                // palette.
                mLayersPalette.Controls.Remove(mLayersControl);
                this.TakeoffInstance.TakeoffForm.RemoveControlPaletteFromList(mLayersPalette);
                this.Checked = false;
                mLayersPalette = null;
            }
        }
        #endregion
    }
}

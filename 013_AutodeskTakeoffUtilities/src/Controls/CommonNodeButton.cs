using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// Utility class for creating a palette button.
    /// </summary>
    public class CommonNodeButton : Button
    {
        /// <summary>
        /// Initialize a new instance of the CommonNodeButton class.
        /// </summary>
        public CommonNodeButton()
        {
            // Anchoring to top-left keeps the button at a fixed offset when its parent resizes.
            Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            EnabledChanged += new System.EventHandler(PaletteNodeButton_EnabledChanged);
            // Set styles for double buffering.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// When the enabled property changes, flag the image to be redrawn.
        /// </summary>
        private void PaletteNodeButton_EnabledChanged(object sender, System.EventArgs e)
        {
            this.Invalidate();
        }
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            return;
        }
        protected override void Dispose(bool disposing)
        {
            // The background image is disposed together with the button, so the caller must not
            // share that image with any other control.
            base.Dispose(disposing);

            if (disposing && (BackgroundImage != null))
            {
                BackgroundImage.Dispose();
            }

            return;
        }
    }
}

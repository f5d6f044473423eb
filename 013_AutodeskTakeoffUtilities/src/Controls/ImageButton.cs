using System;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// A Button that repaints itself when its enabled state changes.
    /// </summary>
    class ImageButton : Button
    {
        public ImageButton()
        {
            // Anchored to the top-left, so the button keeps its position when the parent is
            // resized.
            this.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            // Registering event handler for Invalidation of the control on change of the state (enable or disable)
            this.EnabledChanged += new EventHandler(ImageButton_EnabledChanged);
            /* The double-buffering before painting through the event was introduce.
             * Setting double-buffered to true in the constructor does not show any effect.*/
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        #region Overriden methods and event implementation

        /// <summary>
        /// Forces a repaint so the enabled or disabled look shows at once.
        /// </summary>
        void ImageButton_EnabledChanged(object sender, EventArgs e)
        {
            // To invalidate the button on Change of the state (enable or disable)
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
        }
        #endregion
    }
}

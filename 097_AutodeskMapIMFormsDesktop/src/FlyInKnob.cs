using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// The grip at the left of a fly-in strip; a double click takes the fly-in out into its window.
    /// </summary>
    internal class FlyInKnob : Control
    {
        private FlyIn mFlyIn;

        public FlyInKnob()
        {
            this.Cursor = Cursors.SizeAll;
        }

        internal void Init(FlyIn flyIn)
        {
            mFlyIn = flyIn;
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (mFlyIn != null && mFlyIn.Dockable) mFlyIn.FlyInMode = FlyInMode.Window;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int y = 4; y + 2 < this.Height; y += 4)
            {
                e.Graphics.FillRectangle(SystemBrushes.ControlDark, this.Width / 2 - 1, y, 2, 2);
            }
        }
    }
}

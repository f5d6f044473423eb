/*
 * Draws two nested progress bars on a small group box in the top-left corner of a parent control.
 * CreateWindow builds the box and stores the window in a static slot that ReportProgressWindow
 * returns. Update stores both percentages and forces a repaint, and the paint handler fills each
 * bar in proportion to its percentage. DestroyWindow disposes the box and clears the slot.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Core.Reports.UI
{
    /// <summary>
    /// Draw a double progress bar in 2D window.
    /// </summary>
    class ProgressWindow
    {
        private int mOuterPercent;
        private int mInnerPercent;
        private Color outerIncomplete = Color.FromArgb(0xff, 0xff, 0xff);
        private Color outerComplete = Color.FromArgb(0xb0, 0xd8, 0xff);
        private Color innerIncomplete = Color.FromArgb(0xcc, 0xcc, 0xcc);
        private Color innerComplete = Color.FromArgb(0x00, 0x33, 0xff);
        private const int xyOffset = 5;
        private const int outerWidth = 74;
        private const int outerHeight = 14;
        private const int innerWidth = 61;
        private const int innerHeight = 6;
        private Control mProgressPanel = null;
        private static ProgressWindow mReportProgressWindow = null;

        public static ProgressWindow ReportProgressWindow()
        {
            return mReportProgressWindow;
        }

        /// <summary>
        /// Constructs a progress window.
        /// </summary>
        /// <param name="parentWindow"></param>
        protected ProgressWindow(Control parentWindow)
        {
            if (mProgressPanel == null)
            {
                mProgressPanel = new GroupBox();
                parentWindow.Controls.Add(mProgressPanel);
                // Child index 0 puts the box at the front of the z-order, so sibling controls do
                // not cover it.
                parentWindow.Controls.SetChildIndex(mProgressPanel, 0);
                mProgressPanel.Location = new Point(xyOffset, xyOffset);
                mProgressPanel.Size = new Size(outerWidth, outerHeight);
                mProgressPanel.Visible = true;
                mProgressPanel.Paint += new PaintEventHandler(drawOnWindow_Paint);
            }
        }

        /// <summary>
        /// Draws progress.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void drawOnWindow_Paint(object sender, PaintEventArgs e)
        {
            Control c = sender as Control;
            // Drawing happens only on the control's own thread; a paint raised elsewhere draws
            // nothing.
            if (c != null && !c.InvokeRequired)
            {
                Graphics g = c.CreateGraphics();
                int x = 0;
                int y = 0;
                // Values above 100 are capped. For example, 50 percent gives (int)(50*74/100.0)=37
                // pixels of complete colour, with the remaining 37 pixels from x=37 drawn as
                // incomplete.
                int rec = (int)((Math.Min(100, mOuterPercent) * (double)outerWidth) / 100.0);
                g.FillRectangle(new SolidBrush(outerIncomplete),
                    rec + x, y, outerWidth - rec, outerHeight);
                g.FillRectangle(new SolidBrush(outerComplete), x, y, rec, outerHeight);
                g.DrawRectangle(Pens.Black, x, y, outerWidth, outerHeight);

                // The inner bar is offset 6 px right and 4 px down, so 6+61=67 and 4+6=10 keep it
                // inside the 74 by 14 outer outline.
                x = x + 6;
                y = y + 4;
                rec = (int)((Math.Min(100, mInnerPercent) * (double)innerWidth) / 100.0);
                g.FillRectangle(new SolidBrush(innerIncomplete),
                    rec + x, y, innerWidth - rec, innerHeight);
                g.FillRectangle(new SolidBrush(innerComplete), x, y, rec, innerHeight);
                g.DrawRectangle(Pens.Black, x, y, innerWidth, innerHeight);

                g.Dispose();
            }
        }
        /// <summary>
        /// Instantiates and creates a progress window and draws it.
        /// </summary>
        /// <param name="parentWindow"></param>
        public static void CreateWindow(Control parentWindow)
        {
            // Each call replaces the stored window, and an earlier panel stays on its parent
            // unless DestroyWindow ran first.
            mReportProgressWindow = new ProgressWindow(parentWindow);
        }

        /// <summary>
        /// Update progress window
        /// </summary>
        /// <param name="innerPercent">inner progress value</param>
        /// <param name="outerPercent">outer progress value</param>
        public void Update(int innerPercent, int outerPercent)
        {
            // After Destroy the panel is null, so updates are dropped instead of reaching a
            // disposed control.
            if (mProgressPanel != null)
            {
                mInnerPercent = innerPercent;
                mOuterPercent = outerPercent;
                mProgressPanel.Refresh();
            }
        }

        /// <summary>
        /// Destroys the progress window.
        /// </summary>
        public void DestroyWindow()
        {
            // Acts on the static slot rather than this instance, so calling it on any
            // ProgressWindow tears down the current one.
            if (mReportProgressWindow != null)
            {
                mReportProgressWindow.Destroy();
                mReportProgressWindow = null;
            }
        }

        /// <summary>
        /// Destroys the drawn object.
        /// </summary>
        private void Destroy()
        {
            if (mProgressPanel != null)
            {
                mProgressPanel.Dispose();
                mProgressPanel = null;
            }
        }

        public void HideWindow()
        {
            // Requires that Destroy has not run, since the panel is null afterwards. It only hides
            // the box without disposing it.
            mProgressPanel.Visible = false;
        }
    }
}

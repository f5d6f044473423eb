using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.Fdo
{
    /// <summary>
    /// A small window that shows a caption, a message and a running bar while a feature source is read; it is
    /// shown when made and closed by Done.
    /// </summary>
    public class ProgressBar
    {
        private readonly Form window;
        private readonly Label label;
        private bool canceled;

        public ProgressBar(string caption, string message, bool cancellable)
            : this(caption, message, cancellable, null)
        {
        }

        internal ProgressBar(string caption, string message, bool cancellable, IWin32Window owner)
        {
            window = new Form();
            window.Text = caption;
            window.FormBorderStyle = FormBorderStyle.FixedDialog;
            window.ControlBox = cancellable;
            window.FormClosing += (sender, e) => canceled = e.CloseReason == CloseReason.UserClosing;
            window.ShowInTaskbar = false;
            window.StartPosition = FormStartPosition.CenterScreen;
            window.ClientSize = new Size(320, 64);
            label = new Label();
            label.Text = message;
            label.Dock = DockStyle.Top;
            System.Windows.Forms.ProgressBar bar = new System.Windows.Forms.ProgressBar();
            bar.Style = ProgressBarStyle.Marquee;
            bar.Dock = DockStyle.Bottom;
            window.Controls.Add(label);
            window.Controls.Add(bar);
            window.Show(owner);
            window.Update();
        }

        /// <summary>Shows a new message; the bar keeps running (the step is not counted).</summary>
        public void UpdateProgress(string message, int step)
        {
            label.Text = message;
            Application.DoEvents();
        }

        /// <summary>Whether the user closed the window before the work was done.</summary>
        public bool IsCanceled()
        {
            return canceled;
        }

        public void Done()
        {
            window.Close();
            window.Dispose();
        }
    }
}

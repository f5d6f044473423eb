using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// A progress bar a dialog shows over its content while the viewer loads or compares; Update
    /// moves it to a position within a range.
    /// </summary>
    public class ProgressWindow : UserControl
    {
        private readonly ProgressBar mProgressBar = new ProgressBar { Dock = DockStyle.Fill };

        public ProgressWindow()
        {
            Visible = false;
            Controls.Add(mProgressBar);
        }

        public void Update(int position, int range)
        {
            mProgressBar.Maximum = range > 0 ? range : 100;
            mProgressBar.Value = System.Math.Max(0, System.Math.Min(position, mProgressBar.Maximum));
        }
    }
}

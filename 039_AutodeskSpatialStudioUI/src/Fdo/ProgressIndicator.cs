using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.Fdo
{
    /// <summary>
    /// Shows progress over an owner window between Start and End, e.g. while the theming dialog builds its rules.
    /// </summary>
    public class ProgressIndicator
    {
        private ProgressBar progressBar;

        /// <summary>Shows the caption and message over the owner; the steps are not counted, the bar runs until End.</summary>
        public void Start(string caption, string message, int steps, IWin32Window owner)
        {
            End();
            progressBar = new ProgressBar(caption, message, false, owner);
        }

        public void End()
        {
            if (progressBar != null)
            {
                progressBar.Done();
                progressBar = null;
            }
        }
    }
}

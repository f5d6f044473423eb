/*
 * Shows a fixed dialog with a marquee progress bar that has no set end; its one button closes the
 * form, and loading does nothing extra.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.StyleEditor
{
    public partial class IndeterminateProgressBar : Form
    {

        public IndeterminateProgressBar()
        {
            InitializeComponent();
        }

        private void IndeterminateProgressBar_Load(object sender, EventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}

using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Chart
{
    /// <summary>
    /// The chart wizard: hosts the <see cref="ChartWizzardControl"/> with OK and Cancel; OK is only enabled while its input is valid.
    /// </summary>
    internal class ChartWizzardForm : Form
    {
        private readonly ChartWizzardControl mWizzard = new ChartWizzardControl();
        private readonly Button mOk = new Button();
        private readonly Button mCancel = new Button();

        public ChartWizzardForm()
        {
            this.Text = Properties.Resources.ChartWizzardTitle;
            this.Size = new System.Drawing.Size(640, 520);
            this.StartPosition = FormStartPosition.CenterParent;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 34;
            mCancel.Text = "Cancel";
            mCancel.DialogResult = DialogResult.Cancel;
            mOk.Text = "OK";
            mOk.DialogResult = DialogResult.OK;
            buttons.Controls.Add(mCancel);
            buttons.Controls.Add(mOk);

            mWizzard.Dock = DockStyle.Fill;
            mWizzard.ValidationChanged += (sender, e) => mOk.Enabled = mWizzard.Valid;

            this.Controls.Add(mWizzard);
            this.Controls.Add(buttons);
            this.AcceptButton = mOk;
            this.CancelButton = mCancel;
        }

        /// <summary>
        /// Gets or sets the chart template (XML) the wizard edits.
        /// </summary>
        public string Template
        {
            get
            {
                return mWizzard.Template;
            }
            set
            {
                mWizzard.Template = value;
            }
        }
    }
}

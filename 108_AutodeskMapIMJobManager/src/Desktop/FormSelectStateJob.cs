/*
 * Builds a fixed-size dialog with an advice line, the job's title, a drop-down of the given
 * states, and OK, Cancel and Help buttons. The constructor fills the list in array order and
 * preselects the first entry. The caller may then set Advice, JobTitle and HelpContext, show the
 * dialog, and read SelectedState once it returns OK. With an empty state array, OK stays disabled,
 * so only Cancel or closing the window ends the dialog, and SelectedState is null.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.JobManager.Properties;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.JobManager.Desktop
{
    /// <summary>
    /// Lets the user pick the target state of a job or topic from the states it can reach
    /// (the desktop twin of WebFormSelectState).
    /// </summary>
    internal class FormSelectStateJob : DocumentForm
    {
        private readonly Label lblAdvice = new Label();
        private readonly Label lblJobTitle = new Label();
        private readonly ComboBox cbxJobState = new ComboBox();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();
        private readonly Button btnHelp = new Button();
        /// <summary>
        /// The Help button's handler reads this at click time, so a HelpContext set after
        /// construction still takes effect.
        /// </summary>
        private string helpContext = Resources.help_FormSelectStateJob;

        internal FormSelectStateJob(string jobName, JobState[] jobStates, Autodesk.Map.IM.Forms.Document doc)
            : base(doc)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");
            if (jobStates == null)
                throw new ArgumentNullException("jobStates");

            Text = Resources.state;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(320, 130);

            lblAdvice.SetBounds(10, 8, 300, 20);
            lblJobTitle.SetBounds(10, 30, 300, 20);
            // If the selectedJob resource is null, the "{0}" fallback shows the bare job name;
            // JobTitle can replace this text later.
            lblJobTitle.Text = string.Format(CultureInfo.CurrentCulture, Resources.selectedJob ?? "{0}", jobName);
            cbxJobState.SetBounds(10, 54, 300, 21);
            // DropDownList forbids typed text, so the selection is always one of the given states
            // or nothing; DisplayMember shows each state's Name property.
            cbxJobState.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxJobState.DisplayMember = "Name";
            foreach (JobState jobState in jobStates)
                cbxJobState.Items.Add(jobState);
            if (cbxJobState.Items.Count > 0)
                cbxJobState.SelectedIndex = 0;

            btnOk.SetBounds(74, 94, 75, 23);
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            // With no states there is nothing to confirm, so OK is disabled and Enter does not
            // close the dialog with OK.
            btnOk.Enabled = cbxJobState.Items.Count > 0;
            btnCancel.SetBounds(155, 94, 75, 23);
            btnCancel.Text = Resources.ButtonTextCancel ?? "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnHelp.SetBounds(236, 94, 75, 23);
            btnHelp.Text = "?";
            btnHelp.Click += (sender, e) => Application.ShowHelp(helpContext);

            Controls.AddRange(new Control[] { lblAdvice, lblJobTitle, cbxJobState, btnOk, btnCancel, btnHelp });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        internal string Advice
        {
            // The advice label stays blank until a caller sets this.
            set { lblAdvice.Text = value; }
        }

        internal string JobTitle
        {
            set { lblJobTitle.Text = value; }
        }

        internal string HelpContext
        {
            set { helpContext = value; }
        }

        /// <summary>The chosen state; null when none is chosen.</summary>
        internal JobState SelectedState
        {
            // The as-cast yields null when nothing is selected; since the list is filled only with
            // JobState items, any selection casts to a JobState.
            get { return cbxJobState.SelectedItem as JobState; }
        }
    }
}

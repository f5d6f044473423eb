using System;
using System.Windows.Forms;
using Autodesk.Map.IM.JobManager.Properties;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.JobManager.Desktop
{
    /// <summary>
    /// Asks for the new end of a job's lease; the caller applies NewLeaseTime when the dialog
    /// returns OK.
    /// </summary>
    internal class FormLeaseJob : DocumentForm
    {
        private readonly Label lblLease = new Label();
        private readonly DateTimePicker dateTimePicker = new DateTimePicker();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();
        private readonly Button btnHelp = new Button();

        internal FormLeaseJob(Autodesk.Map.IM.Forms.Document doc)
            : base(doc)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");

            Text = Resources.jobManager;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(292, 100);

            lblLease.SetBounds(10, 8, 272, 20);
            lblLease.Text = Resources.menuItemLease;
            dateTimePicker.SetBounds(10, 32, 272, 20);
            dateTimePicker.Format = DateTimePickerFormat.Custom;
            dateTimePicker.CustomFormat = "g";

            btnHelp.SetBounds(45, 66, 75, 23);
            btnHelp.Text = "?";
            btnHelp.Click += (s, e) => Application.ShowHelp(Resources.help_FormLeaseJob);
            btnOk.SetBounds(126, 66, 75, 23);
            btnOk.Text = "OK";
            btnOk.Click += btnOk_Click;
            btnCancel.SetBounds(207, 66, 75, 23);
            btnCancel.Text = Resources.ButtonTextCancel ?? "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { lblLease, dateTimePicker, btnHelp, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            // Prefill the end of the day reached after the default leasing time (23:59:59 of that day).
            DateTime leaseEnd = DateTime.Now + JobSettings.DefaultLeasingTime;
            dateTimePicker.Value = new DateTime(leaseEnd.Year, leaseEnd.Month, leaseEnd.Day).AddDays(1).Subtract(TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// Computed from DateTime.Now on every read; negative when the picked time has passed.
        /// </summary>
        internal TimeSpan NewLeaseTime
        {
            get { return dateTimePicker.Value - DateTime.Now; }
        }

        /// <summary>The end of the lease as picked.</summary>
        internal DateTime LeaseEnd
        {
            get { return dateTimePicker.Value; }
            set { dateTimePicker.Value = value; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Days truncates toward zero: up to 99 days and 23:59:59 pass, 100 days or more is refused.
            if (NewLeaseTime.Days > 99)
            {
                Application.MessageBox(Resources.TimeSpanMaximumExceeded, Resources.jobManager);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

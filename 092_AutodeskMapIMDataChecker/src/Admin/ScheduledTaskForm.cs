/*
 * Collects the settings of a scheduled data-check task: the checked data checks in the tree view,
 * a task name, weekdays, a start time, report email addresses and SMTP server settings. The
 * constructors chain, so controls are built first, then the tree is loaded from a connection, then
 * fields are pre-filled from an existing task. btnOK_Click validates the input in a fixed order
 * and sets DialogResult to OK only when every check passes. Callers then read the public
 * properties. The authentication checkbox handler enables the credential boxes, and clears them
 * when the box is unchecked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.DataChecker.Desktop;
using Autodesk.Map.IM.DataChecker.Properties;
using Autodesk.Map.IM.DataChecker.Scheduled;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.DataChecker.Admin
{
    public partial class ScheduledTaskForm : Form
    {
        /// <summary>
        /// Every other constructor chains here, so the designer controls exist before anything
        /// fills them.
        /// </summary>
        public ScheduledTaskForm()
        {
            this.InitializeComponent();
            this.Icon = Icons.GetWindowIcon(IconNames.SettingsIcon);
        }

        /// <summary>
        /// Binds the tree to the connection and loads connection.DataChecks into it before
        /// selecting the root node.
        /// </summary>
        public ScheduledTaskForm(TBConnection connection):this()
        {
            this.tvwDataChecks.Connection = connection;
            this.tvwDataChecks.InitTreeView(connection.DataChecks, false, false);
            this.tvwDataChecks.SelectRootNode();
        }

        /// <summary>
        /// Chaining through the connection constructor loads the tree before InitCheckBoxes ticks
        /// this task's checks. The name box is disabled, so an edited task keeps its name.
        /// </summary>
        public ScheduledTaskForm(TBConnection connection, ScheduledTask scheduledTask):this(connection)
        {
            this.tbxTaskName.Text = scheduledTask.TaskName;
            this.tbxTaskName.Enabled = false;
            this.tvwDataChecks.InitCheckBoxes(scheduledTask.DataChecks);

            // Ticks one box per weekday stored in the task. A repeated day just ticks the same box
            // again, and all seven DayOfWeek values have a case.
            for (var i = 0; i < scheduledTask.Weekdays.Length; i++)
            {
                switch (scheduledTask.Weekdays[i])
                {
                    case DayOfWeek.Monday:
                        this.cbxMonday.Checked = true;
                        break;
                    case DayOfWeek.Tuesday:
                        this.cbxTuesday.Checked = true;
                        break;
                    case DayOfWeek.Wednesday:
                        this.cbxWednesday.Checked = true;
                        break;
                    case DayOfWeek.Thursday:
                        this.cbxThursday.Checked = true;
                        break;
                    case DayOfWeek.Friday:
                        this.cbxFriday.Checked = true;
                        break;
                    case DayOfWeek.Saturday:
                        this.cbxSaturday.Checked = true;
                        break;
                    case DayOfWeek.Sunday:
                        this.cbxSunday.Checked = true;
                        break;
                }
            }

            // Writes the time with the current culture's short time pattern, and StartTime parses
            // it back with the same culture. For example, under a "h:mm tt" pattern, 14:30 shows
            // as "2:30 PM". Any date part is dropped.
            this.timePicker.Text = scheduledTask.StartTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture);
            this.tbxOriginatorEmailAddress.Text = scheduledTask.OriginatorEmailAddress;
            this.tbxRecipientEmailAddress.Text = scheduledTask.ReportEmailAddress;
            this.tbxSmtpHost.Text = scheduledTask.SmtpHost;
            this.tbxSmtpPort.Text = scheduledTask.SmtpPort.ToString();
            this.tbxSmtpUsername.Text = scheduledTask.SmtpUsername;
            this.tbxSmtpPassword.Text = scheduledTask.SmtpPassword;
            this.tbxSmtpPasswordConfirm.Text = scheduledTask.SmtpPassword;
            // A non-empty username ticks the box, which raises CheckedChanged and enables the
            // three credential boxes. An empty username leaves it unchecked, and because the value
            // does not change, the handler does not run.
            this.chkServerAuthentication.Checked = !String.IsNullOrEmpty(scheduledTask.SmtpUsername);
        }

        public List<DataCheck> SelectedDataChecks
        { 
            get { return this.tvwDataChecks.SelectedChecks; } 
        }

        public string TaskName
        {
            // Upper-cases with the current culture, so "nightly" is returned as "NIGHTLY". The OK
            // validation checks the raw text, not this value.
            get { return this.tbxTaskName.Text.ToUpper(); }
        }

        public DayOfWeek[] Weekdays
        {
            get
            {
                // Builds the list in Monday-to-Sunday order, whatever order the boxes were ticked
                // in. It returns an empty array when no box is ticked, which btnOK_Click rejects.
                var weekdays = new List<DayOfWeek>();
                if (cbxMonday.Checked) { weekdays.Add(DayOfWeek.Monday); }
                if (cbxTuesday.Checked) { weekdays.Add(DayOfWeek.Tuesday); }
                if (cbxWednesday.Checked) { weekdays.Add(DayOfWeek.Wednesday); }
                if (cbxThursday.Checked) { weekdays.Add(DayOfWeek.Thursday); }
                if (cbxFriday.Checked) { weekdays.Add(DayOfWeek.Friday); }
                if (cbxSaturday.Checked) { weekdays.Add(DayOfWeek.Saturday); }
                if (cbxSunday.Checked) { weekdays.Add(DayOfWeek.Sunday); }
                return weekdays.ToArray();
            }
        }

        public DateTime StartTime
        {
            // Throws FormatException on text that does not parse. Only read it after the OK
            // validation has passed, because that validation parses the same text with the current
            // culture through the two-argument TryParse.
            get { return DateTime.Parse(this.timePicker.Text, CultureInfo.CurrentCulture); }
        }

        public string OriginatorEmailAddress
        {
            get { return this.tbxOriginatorEmailAddress.Text; }
        }

        public string ReportEmailAddress
        {
            get { return this.tbxRecipientEmailAddress.Text; }
        }

        public string SmtpHost
        {
            get { return this.tbxSmtpHost.Text; }
        }

        public int SmtpPort
        {
            // Throws on non-numeric text. After a successful OK, the text is known to parse as
            // Int32 because the validation uses TryParse.
            get { return Int32.Parse(this.tbxSmtpPort.Text); }
        }

        public bool SmtpAuthentication
        { 
            get { return this.chkServerAuthentication.Checked; }
        }

        /// <summary>
        /// Returns an empty string when authentication is off, because the CheckedChanged handler
        /// clears the box.
        /// </summary>
        public string SmtpUsername
        {
            get { return this.tbxSmtpUsername.Text; }
        }

        public string SmtpPassword
        {
            get { return this.tbxSmtpPassword.Text; }
        }
    
        /// <summary>
        /// Runs the checks in order. The first failure shows an error naming that field's label or
        /// group text and returns with DialogResult unchanged, so the dialog stays open. Cancel
        /// needs no handler, because its DialogResult is set in the designer.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Task name required
            if (String.IsNullOrEmpty(this.tbxTaskName.Text))
            {
                MessageBox.Show(string.Format(Resources.ValidationFailed, this.lblTaskName.Text), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Task name must not exceed 20 characters
            if (this.tbxTaskName.Text.Length > 20)
            {
                MessageBox.Show(string.Format(Resources.ValidationFailedTooLong, this.lblTaskName.Text, 20), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Task name must not contain a space
            if (this.tbxTaskName.Text.Contains(" "))
            {
                MessageBox.Show(string.Format(Resources.ValidationFailedNoSpaces, this.lblTaskName.Text), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            
            // Day(s) of week required
            if (this.Weekdays.Length == 0)
            {
                MessageBox.Show(string.Format(Resources.ValidationFailed, this.grpSchedule.Text), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Checks for empty text first, then the loose pattern in ValidEmailAddressCheck.
            if (String.IsNullOrEmpty(this.tbxRecipientEmailAddress.Text)
                || !ValidEmailAddressCheck(this.tbxRecipientEmailAddress.Text))
            {
                MessageBox.Show(string.Format(Resources.ValidationFailed, this.lblRecipientEmailAddress.Text), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (String.IsNullOrEmpty(this.tbxOriginatorEmailAddress.Text) 
                || !ValidEmailAddressCheck(this.tbxOriginatorEmailAddress.Text))
            {
                MessageBox.Show(string.Format(Resources.ValidationFailed, this.lblOriginatorEmailAddress.Text), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (String.IsNullOrEmpty(this.tbxSmtpHost.Text))
            {
                MessageBox.Show(string.Format(Resources.ValidationFailed, this.lblSmtpHost.Text), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Requiring TryParse to succeed here keeps the later Int32.Parse in SmtpPort from
            // throwing.
            if (String.IsNullOrEmpty(this.tbxSmtpPort.Text)
                || !Int32.TryParse(this.tbxSmtpPort.Text, out _))
            {
                MessageBox.Show(string.Format(Resources.ValidationFailed, this.lblSmtpPort.Text), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (String.IsNullOrEmpty(this.timePicker.Text)
                || !DateTime.TryParse(this.timePicker.Text, out _))
            {
                MessageBox.Show(string.Format(Resources.ValidationFailed, this.lblTimePicker.Text), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            
            // A username, a password and a matching confirmation are required only when
            // authentication is ticked.
            if (this.chkServerAuthentication.Checked)
            {
                if (String.IsNullOrEmpty(this.tbxSmtpUsername.Text))
                {
                    MessageBox.Show(string.Format(Resources.ValidationFailed, this.lblSmtpUsername.Text), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (String.IsNullOrEmpty(this.tbxSmtpPassword.Text))
                {
                    MessageBox.Show(string.Format(Resources.ValidationFailed, this.lblSmtpPassword.Text), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Compares the two strings exactly, so a difference in letter case fails the
                // check.
                if (this.tbxSmtpPassword.Text != this.tbxSmtpPasswordConfirm.Text)
                {
                    MessageBox.Show(Resources.ValidationPasswordConfirmationFailed, Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Setting DialogResult on a modally shown form closes it and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Unchecking the box empties all three credential boxes, so the properties then return
        /// empty strings rather than stale credentials.
        /// </summary>
        private void chkServerAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            this.tbxSmtpUsername.Enabled = this.chkServerAuthentication.Checked;
            this.tbxSmtpPassword.Enabled = this.chkServerAuthentication.Checked;
            this.tbxSmtpPasswordConfirm.Enabled = this.chkServerAuthentication.Checked;

            if (!this.chkServerAuthentication.Checked)
            {
                this.tbxSmtpUsername.Text = "";
                this.tbxSmtpPassword.Text = "";
                this.tbxSmtpPasswordConfirm.Text = "";
            }
        }

        private bool ValidEmailAddressCheck(string emailAddress)
        {
            const string RegexPattern = @"(?<user>[^@]+)@(?<host>.+)";
            var regex = new Regex(RegexPattern);
            var match = regex.Match(emailAddress);
            return match.Success;
        }
    }
}

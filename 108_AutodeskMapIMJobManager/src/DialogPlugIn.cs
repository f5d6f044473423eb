/*
 * Adds a "Select job" toolbar button to the job management dialog (named "TB_JOB") and ignores
 * every other dialog. InitMenu gets or creates the button, stores it in selectJobButton and
 * subscribes RecordChecking. Each record check then enables or disables the button for the current
 * record's job. A click tries to make that job the connection's selected job and shows a warning
 * if this fails. Load and Unload attach and detach handlers that refuse every job deletion and
 * reload the meta tables after each update.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.JobManager.Properties;
using DialogControl = Autodesk.Map.IM.Forms.DialogControls.Control;

namespace Autodesk.Map.IM.JobManager
{
    public class DialogPlugIn : Autodesk.Map.IM.Forms.DialogPlugIn
    {
        private Autodesk.Map.IM.Forms.Button selectJobButton;

        /// <summary>
        /// Constructor
        /// </summary>
        public DialogPlugIn()
        {
            this.Load += new EventHandler(DialogPlugIn_Load);
            this.Unload += new EventHandler(DialogPlugIn_Unload);
            this.InitMenu += new Autodesk.Map.IM.Forms.Events.MenuEventHandler(DialogPlugIn_InitMenu);
        }

        /// <summary>
        /// Wir fügen der Jobverwaltung den Button für die Jobwahl hinzu
        /// </summary>
        /// <param name="sender">Die auslösende Dialogkomponente</param>
        /// <param name="e">Die Event-Argumente</param>
        private void DialogPlugIn_InitMenu(object sender, MenuEventArgs e)
        {
            // Other dialogs get no button and no RecordChecking handler.
            if (this.Dialog.Name != "TB_JOB")
                return;

            string name = "$JOB_SELECT";

            // GetButton creates the control if it is missing. It returns null when the existing
            // control is not an ApiControl hosting a Button.
            selectJobButton = GetButton(name);
            if (selectJobButton == null)
                return;

            selectJobButton.Text = JobManager.Properties.Resources.SelectJobButtonText;
            selectJobButton.Click += new EventHandler(selectJobButton_Click);

            // Subscribed only after the button was obtained, so Dialog_RecordChecking always has a
            // non-null selectJobButton to enable or disable.
            this.Dialog.RecordChecking += new RecordCheckingEventHandler(Dialog_RecordChecking);
        }

        /// <summary>
        /// Wir prüfen den Status des Record, um festzustellen, ob der Button "Job wählen" aktiviert wird
        /// </summary>
        /// <param name="sender">Die auslösende Dialogkomponente</param>
        /// <param name="e">Die Event-Argumente</param>
        private void Dialog_RecordChecking(object sender, RecordCheckingEventArgs e)
        {
            // Each early return in this handler leaves the button's Enabled state as it was for
            // the previous record.
            if (!this.Dialog.Record.Available)
                return;

            // The record key is text that must parse as the job ID; for example "42" becomes 42. A
            // non-numeric key stops the check.
            string jobID = this.Dialog.Record.Key();

            long jobIdAsLong;
            if (!long.TryParse(jobID, out jobIdAsLong))
                return;

            Job job = this.Document.Connection.Jobs[jobIdAsLong];
            if (job == null)
                return;

            //Den Job können wir nur dann für die Jobwahl wählen, wenn es offene JobTopics innerhalb des Jobs gibt oder der Job Status den erlaubt
            bool openTopicsExists = false;
            // With a non-null UseState the job counts as open without looking at its topics. With
            // a null UseState the loop stops at the first topic whose current state is not final.
            // Example: topics in states final, final, open give true at the third topic. A job
            // with no topics gives false, so the button is disabled.
            if (job.UseState == null)
            {
                foreach (JobTopic jobTopic in job.JobTopics)
                {
                    if (!jobTopic.CurrentJobState.FinalState)
                    {
                        openTopicsExists = true;
                        break;
                    }
                }
            }
            else
            {
                openTopicsExists = true;
            }

            // Both conditions are needed; a job with open topics that the user may not select
            // still disables the button.
            if (openTopicsExists && job.CanBeSelectedByCurrentUser)
                selectJobButton.Enabled = true;
            else
                selectJobButton.Enabled = false;
        }

        /// <summary>
        /// Hier wird der aktuelle Job der Jobverwaltung gesetzt
        /// </summary>
        /// <param name="sender">Die auslösende Dialogkomponente</param>
        /// <param name="e">Die Event-Argumente</param>
        private void selectJobButton_Click(object sender, EventArgs e)
        {
            // Repeats the record and job lookup of Dialog_RecordChecking. Here only
            // CanBeSelectedByCurrentUser is tested, not open topics.
            if (!this.Dialog.Record.Available)
                return;

            string jobID = this.Dialog.Record.Key();

            long jobIdAsLong;
            if (!long.TryParse(jobID, out jobIdAsLong))
                return;

            Job job = this.Document.Connection.Jobs[jobIdAsLong];

            if (job == null)
                return;

            //Den Job können wir auch zur Jobwahl direkt aus der Jobverwaltung auswählen, wenn es offene JobTopics innerhalb des Jobs gibt oder der Job Status den erlaubt
            if (!job.CanBeSelectedByCurrentUser)
                return;

            string errorMessage;
            // On success nothing is shown. On failure the resource text is formatted with
            // Environment.NewLine as its first argument and errorMessage as its second.
            if (!this.Document.Connection.Jobs.SetSelectedJob(job, out errorMessage))
            {
                this.Application.MessageBox(String.Format(
                        CultureInfo.CurrentCulture,
                        Resources.ChangingSelectedJobFailed,
                        Environment.NewLine,
                        errorMessage),
                    ProductInfo.CurrentProductName,
                    System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        private void DialogPlugIn_Load(object sender, EventArgs e)
        {
            if (this.Dialog.Name != "TB_JOB")
                return;

            // Unload removes the same handlers. Removal through a new delegate works because
            // delegates are equal when their target and method match.
            this.RecordUpdated += new RecordModifyEventHandler(jobEditDialog_RecordUpdated);
            this.RecordGlobalUpdated += new EventHandler(jobEditDialog_RecordGlobalUpdated);
            this.RecordDeleting += new RecordModifyCancelEventHandler(jobEditDialog_RecordDeleting);
            this.RecordGlobalDeleting += new CancelEventHandler(jobEditDialog_RecordGlobalDeleting);
        }

        private void DialogPlugIn_Unload(object sender, EventArgs e)
        {
            if (this.Dialog.Name != "TB_JOB")
                return;

            this.RecordUpdated -= new RecordModifyEventHandler(jobEditDialog_RecordUpdated);
            this.RecordGlobalUpdated -= new EventHandler(jobEditDialog_RecordGlobalUpdated);
            this.RecordDeleting -= new RecordModifyCancelEventHandler(jobEditDialog_RecordDeleting);
            this.RecordGlobalDeleting -= new CancelEventHandler(jobEditDialog_RecordGlobalDeleting);
        }

        /// <summary>
        /// Global and single deletes, the next handler, are both cancelled after a warning, so no
        /// job record can be deleted through this dialog.
        /// </summary>
        private void jobEditDialog_RecordGlobalDeleting(object sender, CancelEventArgs e)
        {
            this.Application.MessageBox(Resources.EditFormJobDeleteNotAllowed, ProductInfo.CurrentProductName, System.Windows.Forms.MessageBoxIcon.Warning);
            e.Cancel = true;
        }

        private void jobEditDialog_RecordDeleting(object sender, RecordModifyCancelEventArgs e)
        {
            this.Application.MessageBox(Resources.EditFormJobDeleteNotAllowed, ProductInfo.CurrentProductName, System.Windows.Forms.MessageBoxIcon.Warning);
            e.Cancel = true;
        }

        private void jobEditDialog_RecordUpdated(object sender, RecordModifyEventArgs e)
        {
            // Reloads the connection's meta tables after a single update, and the next handler
            // does so after a global update.
            this.Document.Connection.LoadMetaTables(false);
        }

        private void jobEditDialog_RecordGlobalUpdated(object sender, EventArgs e)
        {
            this.Document.Connection.LoadMetaTables(false);
        }

        /// <summary>
        /// Toolbar-Button mit gegebenem Namen holen oder erstellen.
        /// </summary>
        /// <param name="name">Name des Buttons</param>
        /// <returns>Button</returns>
        private Autodesk.Map.IM.Forms.Button GetButton(string name)
        {
            // The control is found by name. A new one is created as an ApiControl of class
            // "Button" and added to the dialog before its Forms Button is read.
            ApiControl control = null;
            if (!this.Dialog.Controls.Contains(name))
            {
                control = new ApiControl();
                control.Name = name;
                control.ControlClassName = "Button";

                this.Dialog.Controls.Add(control);
            }
            else
                control = this.Dialog.Controls.Item(name) as ApiControl;

            // The null comes from the as-cast when an existing control with this name is not an
            // ApiControl.
            if (control == null)
                return (null);
            else
                return (control.Control as Autodesk.Map.IM.Forms.Button);
        }
    }
}

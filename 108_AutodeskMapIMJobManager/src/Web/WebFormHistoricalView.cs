/*
 * Lets the user switch the connection's jobs to a historical view at a chosen past point in time,
 * or switch that view off again. The constructor checks whether a historical view is active and
 * sets the status label and the Set and Remove buttons to match. The click handlers keep those
 * three in step with each change. After a successful Set, the form listens to the connection's
 * JobSelecting event so that selecting a job turns off the historical view. Both that handler and
 * Remove detach the listener.
 */
using System;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.Properties;

namespace Autodesk.Map.IM.JobManager.Web
{
    /// <summary>
    /// Class for the historical view management form.
    /// </summary>
    internal class WebFormHistoricalView : DocumentForm
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set to yesterday's midnight in the constructor, replacing the fixed value from
        /// InitializeComponent.
        /// </summary>
        private DateTimePicker dateTimePicker1;
        private Label lblMessage;
        private Label lblHistoricalViewStatus;
        private Button btnHelp;
        private Button btnClose;
        private Button btnRemove;
        private Button btnSet;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="doc"><see cref="Document" /></param>
        internal WebFormHistoricalView(
            Document doc)
            : base(doc)
        {
            this.InitializeComponent();
            // DateTime.Today is midnight, so the default is the start of the previous day, which
            // passes the past-date check in btnSet_Click.
            this.dateTimePicker1.Value = DateTime.Today.AddDays(-1);
            // Only one of Set and Remove is enabled at a time: Remove while a view is active, Set
            // while none is.
            if (doc.Connection.Jobs.HistoricalView != null)
            {
                this.btnRemove.Enabled = true;
                this.btnSet.Enabled = false;
                this.lblHistoricalViewStatus.Text = string.Format(
                    System.Globalization.CultureInfo.CurrentCulture, Resources.historicalViewDate, 
                    this.Document.Connection.Jobs.HistoricalView.PointInTime);
            }
            else
            {
                this.btnRemove.Enabled = false;
                this.btnSet.Enabled = true;
                this.lblHistoricalViewStatus.Text = Resources.noHistoricalView;
            }
        }

        private void Connection_JobSelecting(
            object sender,
            Autodesk.Map.IM.Events.JobCancelEventArgs e)
        {
            // Detaches itself first, so it runs at most once per successful Set. It then disables
            // the view only if one is still active.
            this.Document.Connection.JobSelecting -= this.Connection_JobSelecting;
            if (this.Document.Connection.Jobs.HistoricalView != null)
            {
                this.Document.Connection.Jobs.DisableHistoricalView();
            }
        }

        private void btnSet_Click(
            object sender,
            EventArgs e)
        {
            try
            {
                // The date must lie before today's midnight, not just before now. With the clock
                // at 10:00, a value of today 09:00 is later than today 00:00 and is rejected.
                if (this.dateTimePicker1.Value.CompareTo(DateTime.Today) >= 0)
                {
                    this.Application.MessageBox(Resources.TheDateShouldBeOnThePast);
                    return;
                }
                // If no data exists for that point in time, the assignment throws. The buttons,
                // label and event subscription below are then skipped, and only the error message
                // is shown.
                this.Document.Connection.Jobs.HistoricalView = new HistoricalView(
                    this.dateTimePicker1.Value);
                this.btnRemove.Enabled = true;
                this.btnSet.Enabled = false;
                this.lblHistoricalViewStatus.Text = string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Resources.historicalViewDate, this.dateTimePicker1.Value);

                // Subscribed only after the view is set. Set is disabled from here on, so this
                // line is not reached again until Remove, which also detaches the handler, enables
                // Set.
                this.Document.Connection.JobSelecting += this.Connection_JobSelecting;
            }
            catch (JobHirachicalViewNoDataFoundForPointInTimeException)
            {
                // if no data is found for the chosen point in time,
                // report to the user.
                this.Application.MessageBox(Resources.historicalViewError, Resources.historicalView);
            }
        }

        private void btnRemove_Click(
            object sender,
            EventArgs e)
        {
            this.Document.Connection.Jobs.DisableHistoricalView();
            this.btnRemove.Enabled = false;
            this.btnSet.Enabled = true;
            this.lblHistoricalViewStatus.Text = Resources.noHistoricalView;
            this.Document.Connection.JobSelecting -= this.Connection_JobSelecting;
        }

        private void btnClose_Click(
            object sender,
            EventArgs e)
        {
            this.Close();
        }

        private void btnHelp_Click(
            object sender,
            EventArgs e)
        {
            this.Application.ShowHelp(Resources.help_FormHistoricalView);
        }

        /// <summary>
        /// Parameterless contructor for usage in the designer only.
        /// </summary>
        [Obsolete("Do not use this constructor, it is for the designer only.", true)]
        private WebFormHistoricalView()
        {
            // The Obsolete attribute with error set to true makes any call to this constructor a
            // compile error, so only the designer reaches it.
            this.InitializeComponent();
        }

        /// <summary>
        /// Instance destructor, only needed when something unmanaged should be
        /// disposed.
        /// </summary>
        ~WebFormHistoricalView()
        {
            // Passes false so that Dispose skips the components and only the base class cleanup
            // runs.
            this.Dispose(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(
            bool disposing)
        {
            // The finally block lets the base class dispose even if disposing the components
            // throws.
            try
            {
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                    // Cleared so that a later Dispose call finds null and does not dispose the
                    // components again.
                    this.components = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(WebFormHistoricalView));
            this.dateTimePicker1 = new DateTimePicker();
            this.lblMessage = new Label();
            this.lblHistoricalViewStatus = new Label();
            this.btnHelp = new Button();
            this.btnClose = new Button();
            this.btnRemove = new Button();
            this.btnSet = new Button();
            this.dateTimePicker1.Format = Autodesk.Map.IM.Forms.DateTimePickerFormat.DateAndTime;
            resources.ApplyResources(this.dateTimePicker1, "dateTimePicker1");
            this.dateTimePicker1.Value = new DateTime(2006, 5, 23, 14, 19, 35, 259);
            resources.ApplyResources(this.lblMessage, "lblMessage");
            resources.ApplyResources(this.lblHistoricalViewStatus, "lblHistoricalViewStatus");
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.Click += new EventHandler(this.btnSet_Click);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.ContainerName = "btnSet";
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblHistoricalViewStatus);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnSet);
            resources.ApplyResources(this, "$this");
        }

        #endregion
    }
}

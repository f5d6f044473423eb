/*
 * Lets the user pick a job, a date range and a report, then previews that report with those
 * choices passed in as parameters. The constructor builds the controls and sets the initial dates.
 * Show then fills the job and report lists and sets the captions. Picking a job resets the "from"
 * date to that job's creation date, or to the start of the day one month ago when no job matches.
 * The preview handler splits both dates into separate year-to-second values, looks up the job ID
 * by name, and hands all thirteen values to the report by parameter name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Data.MetaData;

#pragma warning disable 1591

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// Dialog form bound to a Document, whose Connection supplies the jobs and whose ReportEngine
    /// supplies the reports.
    /// </summary>
    public class ReportForm : DocumentForm
    {
        private Button btnHelp;
        /// <summary>
        /// Holds designer components so Dispose can release them; stays null unless something
        /// assigns it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        protected Document doc;
        private Autodesk.Map.IM.Forms.ComboBox comboBoxJob;
        private Autodesk.Map.IM.Forms.ComboBox comboBoxReport;
        private Autodesk.Map.IM.Forms.Label labelJob;
        private Autodesk.Map.IM.Forms.Label labelFrom;
        private Autodesk.Map.IM.Forms.Label labelReport;
        private Autodesk.Map.IM.Forms.Label labelTo;
        private Autodesk.Map.IM.Forms.Button buttonPreview;
        private Autodesk.Map.IM.Forms.Button buttonCancel;
        private Autodesk.Map.IM.Forms.DateTimePicker dateTimePickerFrom;
        private Autodesk.Map.IM.Forms.DateTimePicker dateTimePickerTo;
        public ReportForm(Document doc) : base(doc)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            ReLayoutUnderHiPPI();

            comboBoxJob.AllowSelectionChangedEvent = true;
            comboBoxJob.ColorBoxStyle = false;
            // Runs before Show has filled the job list, so it uses whatever
            // comboBoxJob.SelectedValue holds at construction.
            SetDateFromSelectedJob();
            // The "to" date starts at the current moment.
            dateTimePickerTo.Value = DateTime.Now;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The window is shown first, then the lists are filled and the labels and button captions
        /// replace the designer texts with resource strings.
        /// </summary>
        public void Show(Document doc)
        {
            Show();
            PopulateComboBoxes();
            labelJob.Text = Autodesk.Map.IM.Construct.Properties.Resources.ReportJob;
            labelFrom.Text = Autodesk.Map.IM.Construct.Properties.Resources.ReportFrom;
            labelTo.Text = Autodesk.Map.IM.Construct.Properties.Resources.ReportTo;
            labelReport.Text = Autodesk.Map.IM.Construct.Properties.Resources.ReportReport;
            buttonPreview.Text = Autodesk.Map.IM.Construct.Properties.Resources.ReportPreview;
            buttonCancel.Text = Autodesk.Map.IM.Construct.Properties.Resources.Cancel;
        }

        private void PopulateComboBoxes()
        {
            Jobs jobs = Document.Connection.Jobs;
            // Job names are appended without clearing the list first, unlike the report list
            // below.
            foreach (Job job in jobs)
            {
                comboBoxJob.Items.Add(job.Name);
            }

            comboBoxReport.Items.Clear();
            var rpts = Document.ReportEngine.Reports("TB_COGO");
            // Pairs each report's Name (used later as the lookup key) with its Caption (the text
            // shown).
            List<KeyValuePair<string, string>> sorted_rpts = rpts.Cast<Autodesk.Map.IM.Forms.Report.Report>().Select(report => new KeyValuePair<string, string>(report.Name, report.Caption)).ToList();
            // Ordinal comparison sorts by character code, so "Zeta" comes before "alpha".
            sorted_rpts.Sort((kvp1, kvp2) => string.Compare(kvp1.Value, kvp2.Value, StringComparison.Ordinal));
            foreach (var item in sorted_rpts)
            {
                comboBoxReport.Items.Add(item.Key, item.Value);
            }
            if (comboBoxReport.Items.Count > 0)
            {
                // Preselects the first report by caption so that Preview has a key to work with;
                // an empty list leaves nothing selected.
                comboBoxReport.Items.SelectedIndex = 0;
            }
        }

        private void buttonPreview_Click(object sender, EventArgs e)
        {
            int i = 0;
            int j = 0;
            // 13 slots: six parts of the "from" date, six parts of the "to" date, and the job ID.
            const int count = 13;
            // Stays 1 if no job name matches the selection. If several jobs share the name, the
            // last match wins.
            long jobId = 1;
            string[] parameterNames = new string[count];
            string[] parameterValues = new string[count];

            Jobs jobs = Document.Connection.Jobs;
            foreach (Job job in jobs)
            {
                if (job.Name == comboBoxJob.Items.SelectedValue)
                {
                    jobId = job.ID;
                }
            }

            DateTime fromDate = dateTimePickerFrom.Value;
            DateTime toDate = dateTimePickerTo.Value;

            // Names and values are paired by index, so the order of this block must match the
            // order of the value block below.
            parameterNames[i++] = "FromYear";
            parameterNames[i++] = "FromMonth";
            parameterNames[i++] = "FromDay";
            parameterNames[i++] = "FromHour";
            parameterNames[i++] = "FromMinute";
            parameterNames[i++] = "FromSecond";
            parameterNames[i++] = "ToYear";
            parameterNames[i++] = "ToMonth";
            parameterNames[i++] = "ToDay";
            parameterNames[i++] = "ToHour";
            parameterNames[i++] = "ToMinute";
            parameterNames[i++] = "ToSecond";
            parameterNames[i++] = "JobID";

            // Invariant culture keeps digits culture-neutral and unpadded; a "from" time of
            // 14:05:09 yields "14", "5", "9".
            parameterValues[j++] = fromDate.Year.ToString(CultureInfo.InvariantCulture);
            parameterValues[j++] = fromDate.Month.ToString(CultureInfo.InvariantCulture);
            parameterValues[j++] = fromDate.Day.ToString(CultureInfo.InvariantCulture);
            parameterValues[j++] = fromDate.Hour.ToString(CultureInfo.InvariantCulture);
            parameterValues[j++] = fromDate.Minute.ToString(CultureInfo.InvariantCulture);
            parameterValues[j++] = fromDate.Second.ToString(CultureInfo.InvariantCulture);

            parameterValues[j++] = toDate.Year.ToString(CultureInfo.InvariantCulture);
            parameterValues[j++] = toDate.Month.ToString(CultureInfo.InvariantCulture);
            parameterValues[j++] = toDate.Day.ToString(CultureInfo.InvariantCulture);
            parameterValues[j++] = toDate.Hour.ToString(CultureInfo.InvariantCulture);
            parameterValues[j++] = toDate.Minute.ToString(CultureInfo.InvariantCulture);
            parameterValues[j++] = toDate.Second.ToString(CultureInfo.InvariantCulture);

            parameterValues[j++] = jobId.ToString(CultureInfo.InvariantCulture);

            var reportName = comboBoxReport.SelectedKey;
            // An empty report key shows a message and stops before the report is looked up, so the
            // values built above are discarded.
            if (string.IsNullOrEmpty(reportName))
            {
                Document.ApplicationObject.MessageBox(Properties.Resources.SelectReport);
                return;
            }
            // Looks up the report by the Name stored as the combo key, not by the caption the user
            // sees.
            Autodesk.Map.IM.Forms.Report.Report report = Document.ReportEngine.Reports().Item(reportName);

            for (int k = 0; k < parameterNames.Length; k++)
            {
                report.SetParameter(parameterNames[k], parameterValues[k]);
            }

            report.PreView(true);
        }

        private void buttonSelectFile_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Filter = Autodesk.Map.IM.Construct.Properties.Resources.CrystalReportsFiles + "|*.rpt";
            openFileDialog.InitialDirectory = Application.ReportDirectory;

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string inputFile = openFileDialog.SafeFileName;
                comboBoxReport.Text = inputFile;
            }
        }

        /// <summary>
        /// Closes the dialog without previewing anything.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportForm));
            comboBoxJob = new Autodesk.Map.IM.Forms.ComboBox();
            labelJob = new Autodesk.Map.IM.Forms.Label();
            labelFrom = new Autodesk.Map.IM.Forms.Label();
            labelReport = new Autodesk.Map.IM.Forms.Label();
            labelTo = new Autodesk.Map.IM.Forms.Label();
            buttonPreview = new Autodesk.Map.IM.Forms.Button();
            buttonCancel = new Autodesk.Map.IM.Forms.Button();
            dateTimePickerFrom = new Autodesk.Map.IM.Forms.DateTimePicker();
            dateTimePickerTo = new Autodesk.Map.IM.Forms.DateTimePicker();
            comboBoxReport = new ComboBox();
            btnHelp = new Button();
            resources.ApplyResources(comboBoxJob, "comboBoxJob");
            comboBoxJob.SelectionChanged += new Autodesk.Map.IM.Forms.Events.ComboBoxEventHandler(comboBoxJob_SelectionChanged);
            resources.ApplyResources(labelJob, "labelJob");
            labelJob.TabIndex = 4;
            resources.ApplyResources(labelFrom, "labelFrom");
            labelFrom.TabIndex = 5;
            resources.ApplyResources(labelReport, "labelReport");
            labelReport.TabIndex = 7;
            resources.ApplyResources(labelTo, "labelTo");
            labelTo.TabIndex = 6;
            resources.ApplyResources(buttonPreview, "buttonPreview");
            buttonPreview.TabIndex = 8;
            buttonPreview.Click += new System.EventHandler(buttonPreview_Click);
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.TabIndex = 9;
            buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
            dateTimePickerFrom.Format = Autodesk.Map.IM.Forms.DateTimePickerFormat.Date;
            resources.ApplyResources(dateTimePickerFrom, "dateTimePickerFrom");
            dateTimePickerFrom.TabIndex = 10;
            dateTimePickerFrom.Value = new System.DateTime(2006, 8, 22, 11, 1, 31, 18);
            dateTimePickerTo.Format = Autodesk.Map.IM.Forms.DateTimePickerFormat.Date;
            resources.ApplyResources(dateTimePickerTo, "dateTimePickerTo");
            dateTimePickerTo.TabIndex = 11;
            dateTimePickerTo.Value = new System.DateTime(2006, 8, 22, 11, 1, 31, 34);
            resources.ApplyResources(comboBoxReport, "comboBoxReport");
            comboBoxReport.TabIndex = 12;
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Click += new System.EventHandler(btnHelp_Click);
            // 
            // ReportForm
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(552, 213);
            ContainerName = "comboBoxReport";
            Controls.Add(comboBoxReport);
            Controls.Add(dateTimePickerTo);
            Controls.Add(dateTimePickerFrom);
            Controls.Add(buttonCancel);
            Controls.Add(buttonPreview);
            Controls.Add(labelFrom);
            Controls.Add(labelJob);
            Controls.Add(comboBoxJob);
            Controls.Add(labelReport);
            Controls.Add(labelTo);
            Controls.Add(btnHelp);
            resources.ApplyResources(this, "$this");
        }
        #endregion

        /// <summary>
        /// Keeps the "from" date in step with each new job choice.
        /// </summary>
        private void comboBoxJob_SelectionChanged(object sender, Autodesk.Map.IM.Forms.Events.ComboBoxEventArgs e)
        {
            SetDateFromSelectedJob();
        }

        private void SetDateFromSelectedJob()
        {
            //set "from" text box to creation date of the job
            var job = Document.Connection.Jobs[comboBoxJob.SelectedValue];
            if (job != null)
            {
                // Uses the job's creation date including its time of day, which becomes the From
                // hour/minute/second parameters.
                dateTimePickerFrom.Value = job.DateCreated;
            }
            else
            {
                DateTime aMonthAgo = DateTime.Now;
                aMonthAgo = aMonthAgo.AddMonths(-1);
                // Rebuilds the date at midnight, dropping the time. AddMonths clamps the day, so
                // on 31 March the result is midnight on the last day of February.
                dateTimePickerFrom.Value = new DateTime(aMonthAgo.Year, aMonthAgo.Month, aMonthAgo.Day, 0, 0, 0);
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic that the resource string names for this form.
            Application.ShowHelp(Properties.Resources.help_Reportform);
        }
    }
}

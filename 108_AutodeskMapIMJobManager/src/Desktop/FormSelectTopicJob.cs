/*
 * Shows the given job topics as a checklist, all unticked at first. Each line gives the topic's
 * caption, or its name when the caption is null, followed by its current state. The rows keep the
 * order of the topics passed in, and SelectedJobTopics maps ticked rows back to those topics by
 * index. The caller reads that after the dialog returns OK; the dialog itself only reports the
 * choice and changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.JobManager.Properties;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.JobManager.Desktop
{
    /// <summary>
    /// Lets the user tick the topics of a job whose state is to change (the desktop twin of
    /// WebFormSelectTopicJob).
    /// </summary>
    internal class FormSelectTopicJob : DocumentForm
    {
        private readonly CheckedListBox lstTopics = new CheckedListBox();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();
        private readonly Button btnHelp = new Button();
        /// <summary>
        /// Kept to map row indexes back to topics: row i of lstTopics stands for jobTopics[i]
        /// because the rows are added in one pass over this same list.
        /// </summary>
        private readonly IList<JobTopic> jobTopics;

        internal FormSelectTopicJob(Autodesk.Map.IM.Forms.Document doc, IList<JobTopic> topics)
            : base(doc)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");
            if (topics == null)
                throw new ArgumentNullException("topics");

            jobTopics = topics;
            Text = Resources.topic;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(320, 240);

            lstTopics.SetBounds(10, 10, 300, 184);
            // A single click ticks or unticks a row instead of only selecting it first.
            lstTopics.CheckOnClick = true;
            foreach (JobTopic t in topics)
            {
                lstTopics.Items.Add(string.Format(CultureInfo.CurrentCulture, "{0} ({1})",
                    t.Topic.Caption ?? t.Topic.Name, t.CurrentJobState.Name), false);
            }

            btnOk.SetBounds(74, 206, 75, 23);
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            btnCancel.SetBounds(155, 206, 75, 23);
            btnCancel.Text = Resources.ButtonTextCancel ?? "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnHelp.SetBounds(236, 206, 75, 23);
            btnHelp.Text = "?";
            btnHelp.Click += (sender, e) => Application.ShowHelp(Resources.help_FormSelectJobTopicJob);

            Controls.AddRange(new Control[] { lstTopics, btnOk, btnCancel, btnHelp });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>The ticked topics in list order; empty when none is ticked.</summary>
        internal IList<JobTopic> SelectedJobTopics
        {
            get
            {
                IList<JobTopic> selected = new List<JobTopic>();
                // Walks the stored list by index and asks the control for each row's tick. For
                // example, with three topics and rows 0 and 2 ticked, the result holds the first
                // and third topic in that order.
                for (int i = 0; i < jobTopics.Count; i++)
                {
                    if (lstTopics.GetItemChecked(i))
                        selected.Add(jobTopics[i]);
                }
                return selected;
            }
        }
    }
}

/*
 * Shows a dialog that lists the given job topics as check boxes, all unchecked at first. Each box
 * is labelled with the topic's caption, or its name when the caption is null, together with its
 * current job state, using a format string from resources. The OK and Cancel buttons close the
 * form with the matching DialogResult. After that, the caller reads JobTopics to get the checked
 * topics, and Job to get back the job it passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.JobManager.Properties;

namespace Autodesk.Map.IM.JobManager.Web
{
	internal class WebFormSelectTopicJob : DocumentForm
	{
		private IList<JobTopic> jobTopics;
		private Job job;
		private Label lblTitle;
        private CheckedListBox checkedListBox1;
        private Button bntHelp;
		private Button btnCancel;
		private Button btnOK;

		/// <summary> 
		/// Required designer variable.
		/// </summary>

		private System.ComponentModel.IContainer components = null;

		
		internal WebFormSelectTopicJob(
			Document doc, 
			Job job, 
			IList<JobTopic> topics)
			: base(doc)
		{
			// The controls are created first so that initializeCheckListBox has a list box to
			// fill.
			InitializeComponent();
			this.job = job;
			this.jobTopics = topics;
			initializeCheckListBox();

		}

		/// <summary>
		/// Builds a new list on each call from the items that are checked now, in display order.
		/// Items whose tag is not a JobTopic are skipped, and if nothing is checked the list is
		/// empty.
		/// </summary>
		internal IList<JobTopic> JobTopics
		{
			get
			{
				IList<JobTopic> topicList = new List<JobTopic>();

				foreach (CheckedListBoxItem item in this.checkedListBox1.Items)
				{
					if (item.Checked)
					{
						JobTopic aTopic = item.Tag as JobTopic;
						if (null != aTopic)
						{
							topicList.Add(aTopic);
						}
					}
				}
				return topicList;
			}
		}

		internal Job Job
		{
			get
			{
				return this.job;
			}
		}
		
		private void initializeCheckListBox()
		{
			// Each entry is keyed by the topic ID and starts unchecked. It is tagged with its
			// JobTopic so that JobTopics can map the checked boxes back to topics.
			foreach (JobTopic t in this.jobTopics)
			{
                this.checkedListBox1.Items.Add(t.ID.ToString(),
                    string.Format(Resources.JobTopicWebFormat, 
                    (t.Topic.Caption == null ? t.Topic.Name : t.Topic.Caption), 
                    t.CurrentJobState.Name),
                    t, false);
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close(System.Windows.Forms.DialogResult.Cancel);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.Close(System.Windows.Forms.DialogResult.OK);
		}

		private void bntHelp_Click(object sender, EventArgs e)
		{
			// Opens a fixed help topic from resources.
			this.Application.ShowHelp(Resources.help_FormSelectJobTopicJob);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is released only when disposing is true, then the base form
			// frees the rest.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebFormSelectTopicJob));
            this.lblTitle = new Autodesk.Map.IM.Forms.Label();
            this.checkedListBox1 = new Autodesk.Map.IM.Forms.CheckedListBox();
            this.bntHelp = new Autodesk.Map.IM.Forms.Button();
            this.btnCancel = new Autodesk.Map.IM.Forms.Button();
            this.btnOK = new Autodesk.Map.IM.Forms.Button();
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            // 
            // checkedListBox1
            // 
            resources.ApplyResources(this.checkedListBox1, "checkedListBox1");
            // 
            // bntHelp
            // 
            resources.ApplyResources(this.bntHelp, "bntHelp");
            this.bntHelp.Click += new System.EventHandler(this.bntHelp_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // WebFormSelectTopicJob
            // 
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.ContainerName = "lblTitle";
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.bntHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            resources.ApplyResources(this, "$this");
        }
		#endregion
	}
}

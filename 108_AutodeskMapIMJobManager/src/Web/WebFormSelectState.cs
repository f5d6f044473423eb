/*
 * Shows a dialog where the user picks one job state from the array passed in, listing only states
 * whose DeleteState is false. Each constructor checks its arguments, builds the controls, stores
 * what it was given and then fills the combo box, so the list is ready when the form first
 * appears. There are three targets: a job, a single job topic, or a list of topics together with a
 * job. The caller can change the title and label texts. After the form closes with OK or Cancel,
 * the caller reads SelectedJobState and gets back the target it passed in.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.JobManager.Properties;

namespace Autodesk.Map.IM.JobManager.Web
{
	internal class WebFormSelectState : DocumentForm
	{
		private JobState[] jobStates;
		private Job job;
		private JobTopic jobtopic;
		private IList<JobTopic> jobtopics;
		private Label lblSelectStateTitle;
		private Label lblSelected;
		private ComboBox cbxJobState;
		private Button btnHelp;
		private Button button1;
		private Button btnOk;
        /// <summary>
        /// The help topic that btnHelp_Click opens. It starts as a resource value and can be
        /// replaced through HelpContextWeb before the button is pressed.
        /// </summary>
        private string helpContext = Resources.help_FormSelectStateJob;
		
		internal WebFormSelectState(
			Document doc, 
			Job job, 
			JobState[] jobStates)
			: base(doc)
		{
			if (doc == null)
			{
				throw new ArgumentNullException("doc");
			}
			if (job == null)
			{
				throw new ArgumentNullException("job");
			}
			// InitializeComponent must run before updateStateList, because the combo box that
			// updateStateList fills is created there.
			InitializeComponent();
			
			this.jobStates = jobStates;
			this.job = job;
            updateStateList();
		}

		internal WebFormSelectState(
			Document doc, 
			JobTopic jobtopic, 
			JobState[] jobStates)
			: base(doc)
		{
			if (doc == null)
			{
				throw new ArgumentNullException("doc");
			}
			if (jobtopic == null)
			{
				throw new ArgumentNullException("jobtopic");
			}
			InitializeComponent();
			
			this.jobStates = jobStates;
			this.jobtopic = jobtopic;
            updateStateList();
		}

		internal WebFormSelectState(
			Document doc, 
			IList<JobTopic> jobtopics, 
			Job job,
			JobState[] jobStates)
			: base(doc)
		{
			if (doc == null)
			{
				throw new ArgumentNullException("doc");
			}
			if (jobtopics == null)
			{
				throw new ArgumentNullException("jobtopics");
			}
			if (job == null)
			{
				throw new ArgumentNullException("job");
			}
			InitializeComponent();
			
			this.jobStates = jobStates;
			this.jobtopics = jobtopics;
			this.job = job;
            updateStateList();
		}

		/// <summary>
		/// Write-only. It replaces the title text that InitializeComponent loaded from resources.
		/// </summary>
		internal string Advice
		{
			set
			{
				this.lblSelectStateTitle.Text = value;
			}
		}

		internal string SelectedLabel
		{
			set
			{
				this.lblSelected.Text = value;
			}
		}
		
		/// <summary>
		/// Returns the tag of the selected combo entry, which is the JobState that updateStateList
		/// stored. It gives null when the tag is not a JobState.
		/// </summary>
		internal JobState SelectedJobState
		{
			get
			{
				return this.cbxJobState.Items.SelectedTag as JobState;
			}
		}

		/// <summary>
		/// Only the targets passed to the constructor that was used are set. For example, the
		/// JobTopic constructor leaves Job and JobTopicList null.
		/// </summary>
		internal Job Job
		{
			get
			{
				return this.job;
			}
		}

		internal JobTopic JobTopic
		{
			get
			{
				return this.jobtopic;
			}
		}

        internal IList<JobTopic> JobTopicList
        {
            get
            {
                return this.jobtopics;
            }
        }

        internal string HelpContextWeb
        {
            get
            {
                return helpContext;
            }
            set
            {
                helpContext = value;
            }
        }

		/// <summary>
		/// Adds one entry per state, keyed by its ID string, showing its Name and tagged with the
		/// state object. With three states of which one has DeleteState set, two entries appear.
		/// </summary>
		private void updateStateList()
		{
			foreach (JobState state in this.jobStates)
			{
				if (!state.DeleteState)
				{
					this.cbxJobState.Items.Add(state.ID.ToString(), state.Name, state);
				}
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// The form is disabled before it closes, so no further clicks reach it.
			this.Enabled = false;
			this.Close(System.Windows.Forms.DialogResult.OK);
		}

		private void button1_Click(object sender, EventArgs e)
		{
			this.Enabled = false;
			this.Close(System.Windows.Forms.DialogResult.Cancel);
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
            this.Application.ShowHelp(this.helpContext);
		}

		/// <summary>
		/// Layout, texts and sizes come from the form's resource file through ApplyResources. Code
		/// only wires the click handlers and adds the controls.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebFormSelectState));
            this.lblSelectStateTitle = new Autodesk.Map.IM.Forms.Label();
            this.lblSelected = new Autodesk.Map.IM.Forms.Label();
            this.cbxJobState = new Autodesk.Map.IM.Forms.ComboBox();
            this.btnHelp = new Autodesk.Map.IM.Forms.Button();
            this.button1 = new Autodesk.Map.IM.Forms.Button();
            this.btnOk = new Autodesk.Map.IM.Forms.Button();

            // 
            // lblSelectStateTitle
            // 
            resources.ApplyResources(this.lblSelectStateTitle, "lblSelectStateTitle");

            // 
            // lblSelected
            // 
            resources.ApplyResources(this.lblSelected, "lblSelected");

            // 
            // cbxJobState
            // 
            resources.ApplyResources(this.cbxJobState, "cbxJobState");

            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.TabStop = false;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);

            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Click += new System.EventHandler(this.button1_Click);

            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);

            // 
            // WebFormSelectState
            // 
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.ContainerName = "btnOk";
            this.Controls.Add(this.lblSelectStateTitle);
            this.Controls.Add(this.lblSelected);
            this.Controls.Add(this.cbxJobState);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnOk);
            resources.ApplyResources(this, "$this");
        }
	}
}

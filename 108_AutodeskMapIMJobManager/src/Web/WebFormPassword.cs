using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.Properties;

namespace Autodesk.Map.IM.JobManager.Web
{
	/// <summary>
	/// Asks for the password of each password-protected transition that moving a job, a topic or a
	/// list of topics to a new state takes (the web twin of the desktop FormJobPassword). On OK,
	/// <see cref="TransitionToPassword"/> maps each transition to the password as entered; the
	/// callers check or hand on the passwords. With deleteJob set, the state is the job's first
	/// reachable delete state.
	/// </summary>
	internal class WebFormPassword : DocumentForm
	{
		private readonly Job job;
		private readonly JobTopic jobTopic;
		private readonly IList<JobTopic> jobTopicList;
		private readonly JobState jobState;
		private readonly List<JobStateTransition> transitions = new List<JobStateTransition>();
		private readonly List<TextBox> passwordBoxes = new List<TextBox>();
		private readonly Hashtable transitionToPassword = new Hashtable();

		internal WebFormPassword(Document doc, Job job, JobState jobState, bool deleteJob)
			: base(doc)
		{
			if (job == null)
			{
				throw new ArgumentNullException("job");
			}
			this.job = job;
			this.jobState = deleteJob ? FindDeleteState(job) : jobState;
			if (this.jobState != null)
			{
				foreach (JobStateTransition transition in job.GetPasswordProtectedJobStateTransitions(this.jobState))
				{
					this.transitions.Add(transition);
				}
			}
			this.InitializeComponent();
		}

		internal WebFormPassword(Document doc, JobTopic jobTopic, JobState jobState, bool deleteJob)
			: this(doc, new List<JobTopic> { jobTopic }, jobState, deleteJob)
		{
			this.jobTopic = jobTopic;
		}

		internal WebFormPassword(Document doc, IList<JobTopic> jobTopicList, JobState jobState, bool deleteJob)
			: base(doc)
		{
			if (jobTopicList == null)
			{
				throw new ArgumentNullException("jobTopicList");
			}
			this.jobTopicList = jobTopicList;
			this.job = jobTopicList.Count > 0 ? jobTopicList[0].Job : null;
			this.jobState = deleteJob && this.job != null ? FindDeleteState(this.job) : jobState;
			foreach (JobTopic topic in jobTopicList)
			{
				JobStateTransition transition = this.jobState == null ? null : topic.GetJobStateTransition(this.jobState);
				if (transition != null && transition.PasswordProtected && !this.transitions.Contains(transition))
				{
					this.transitions.Add(transition);
				}
			}
			this.InitializeComponent();
		}

		internal Job Job
		{
			get { return this.job; }
		}

		internal JobTopic JobTopic
		{
			get { return this.jobTopic; }
		}

		internal IList<JobTopic> JobTopicList
		{
			get { return this.jobTopicList; }
		}

		internal JobState JobState
		{
			get { return this.jobState; }
		}

		/// <summary>
		/// Each password-protected transition mapped to the password entered for it; empty until OK.
		/// </summary>
		internal Hashtable TransitionToPassword
		{
			get { return this.transitionToPassword; }
		}

		private static JobState FindDeleteState(Job job)
		{
			foreach (JobState state in job.ReachableJobStates)
			{
				if (state.DeleteState)
				{
					return state;
				}
			}
			return null;
		}

		/// <summary>
		/// Stores the entered passwords, one per transition, and closes with OK.
		/// </summary>
		internal void Confirm()
		{
			this.transitionToPassword.Clear();
			for (int i = 0; i < this.transitions.Count; i++)
			{
				this.transitionToPassword[this.transitions[i]] = this.passwordBoxes[i].Text;
			}
			this.Close(System.Windows.Forms.DialogResult.OK);
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			this.Confirm();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close(System.Windows.Forms.DialogResult.Cancel);
		}

		private void InitializeComponent()
		{
			this.Text = Resources.statePassword;
			int top = 8;
			foreach (JobStateTransition transition in this.transitions)
			{
				Label label = new Label();
				label.Text = string.Format(CultureInfo.CurrentCulture, "{0} -> {1}", transition.PredecessorState.Name, transition.SuccessorState.Name);
				label.Location = new System.Drawing.Point(10, top);
				label.Width = 270;
				TextBox passwordBox = new TextBox();
				passwordBox.PasswordStyle = true;
				passwordBox.Location = new System.Drawing.Point(10, top + 20);
				passwordBox.Width = 270;
				this.passwordBoxes.Add(passwordBox);
				this.Controls.Add(label);
				this.Controls.Add(passwordBox);
				top += 48;
			}
			Button btnOk = new Button();
			btnOk.Text = "OK";
			btnOk.Location = new System.Drawing.Point(124, top + 8);
			btnOk.Click += new EventHandler(this.btnOk_Click);
			Button btnCancel = new Button();
			btnCancel.Text = Resources.ButtonTextCancel;
			btnCancel.Location = new System.Drawing.Point(205, top + 8);
			btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.Controls.Add(btnOk);
			this.Controls.Add(btnCancel);
			this.ClientSize = new System.Drawing.Size(292, top + 40);
		}
	}
}

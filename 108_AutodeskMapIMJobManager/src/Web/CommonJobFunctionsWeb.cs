using System;

using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Forms;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.JobManager;
using Autodesk.Map.IM.JobManager.ConflictManager.Web;
using Autodesk.Map.IM.Tools.Localization;
using Resources=Autodesk.Map.IM.JobManager.Properties.Resources;
using IMCollections = Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Application = Autodesk.Map.IM.Forms.Application;
using OperationCanceledException = Autodesk.Map.IM.Exception.OperationCanceledException;

namespace Autodesk.Map.IM.JobManager.Web
{
	/// <summary>
	/// Contains functions that are used by the job management web forms.
	/// </summary>
	/// <remarks>
	/// Due to a time limitation in design phase, some aggregation relations are caused
	/// by a such a structure. In later releases this should be refactored and more clear
	/// structured.
	/// </remarks>
    internal class CommonJobFunctionsWeb
	{
        private Document document;
        private IRefreshableWebControl refreshableWebControl;


		#region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document">
        /// The active document. This is where the actions are applied on.
        /// </param>
        internal CommonJobFunctionsWeb(Document document,IRefreshableWebControl refreshableWebControl)
        {
            if (null == document)
            {
                throw new ArgumentNullException("document");
            }
            this.document = document;
            this.refreshableWebControl = refreshableWebControl;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document">
        /// The active document. This is where the actions are applied on.
        /// </param>
        internal CommonJobFunctionsWeb(Document document) : this( document, null)
        {
        }
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets the document.
		/// </summary>
		/// <value>
		/// The active document. This is where the actions are applied on.
		/// </value>
		public Document Document { get { return document; } }
		/// <summary>
		/// Gets the application.
		/// </summary>
		/// <value>
        /// The active application.
		/// </value>
		public Application Application { get { return document.ApplicationObject; } }

		/// <summary>
		/// The first step of the process of changing the state of a job topic.
		/// </summary>
        public void ChangeStatePerTopic(Job actJob)
		{
            // Then all topics of the actual job...
            IList<JobTopic> list = new List<JobTopic>();
            foreach (JobTopic topic in actJob.JobTopics)
            {
                // ...which are neither done nor abandoned...
                if (!topic.InFinalState)
                {
                    //... are added to a temporary list.
                    list.Add(topic);
                }
            }

            // Then if the user selects the "Set State Per Topic"-command 
            // which forwards all features of the job to an assigned state...
            WebFormSelectTopicJob form = new WebFormSelectTopicJob(Document, actJob, list);
            // .. the "Confirmed"-event is set which allows...
            form.Confirmed += new ConfirmedEventHandler(onChangeStatePerTopicSelectTopicsConfirmed);
            // ...what happens to represent the dialog to select the state.
            form.Show();
		}
		/// <summary>
		/// The second step of the process of changing the state of a job topic.
		/// </summary>
        private void onChangeStatePerTopicSelectTopicsConfirmed(object sender, ConfirmedEventArgs e)
		{
            // Using turnaround...
			WebFormSelectTopicJob form = sender as WebFormSelectTopicJob;
			if (DialogResult.OK == e.Result && null != form)
			{
                // ...the selected topics are obtained to have a list.
                IList<JobTopic> selectedJobTopicList = form.JobTopics;
                // Checks if there is data.
                JobState[] selectableStates;
                if (selectedJobTopicList.Count != 0)
                {
                    // Computes the states that every selected topic can reach, with each topic's
                    // current state counted as reachable. For example, topic A reaching {S2,S3}
                    // from S1 and topic B reaching {S3} from S2 gives the sets {S1,S2,S3} and
                    // {S2,S3}, whose intersection is {S2,S3}.
                    IMCollections.HashSet<JobState> finalSelectableReachStates;
                    // Fills a temporary list with all the reachable states of the first 
                    // topic in the list of selected topics in a set.
                    finalSelectableReachStates = IMCollections.HashSet<JobState>.Items(EqualityComparers.DefaultEqualityComparer<JobState>.Instance,
                        selectedJobTopicList[0].ReachableJobStates);

                    // Adds the current state of the first topic in the list to the set.
                    finalSelectableReachStates.Put(selectedJobTopicList[0].CurrentJobState);

                    // Iterates the remaining topics which are selected.
                    // The aim is to find reachable states which are common for all selected
                    // topics (topics means edit layers).
                    bool allCurStatesEquals = true;
                    for (int index = 1; index < selectedJobTopicList.Count; index++)
                    {
                        List<JobState> reachability = new List<JobState>(selectedJobTopicList[index].ReachableJobStates);
                        reachability.Add(selectedJobTopicList[index].CurrentJobState);
                        finalSelectableReachStates = IMCollections.HashSet<JobState>.Intersection(finalSelectableReachStates.Comparer, finalSelectableReachStates, reachability);

                        // Checks if the current state is identical in all topics.
                        if (selectedJobTopicList[0].CurrentJobState.ID != selectedJobTopicList[index].CurrentJobState.ID)
                        {
                            allCurStatesEquals = false;
                        }
                    }
                    // Removes all "deleted" states from the list of selectable states because they could not
                    // be chosen anyway.
                    foreach (JobState state in Document.Connection.JobStates)
                    {
                        // Delete states are removed from the offer even when they are reachable.
                        // Deletion belongs to DeleteJob, not to this path.
                        if (state.DeleteState)
                        {
                            finalSelectableReachStates.Remove(state);
                        }
                    }
                    // The current state is only dropped when all topics share it, because choosing
                    // it would then change nothing. With mixed current states it stays selectable,
                    // so the topics can be brought into line.
                    if (allCurStatesEquals)
                    {
                        finalSelectableReachStates.Remove(selectedJobTopicList[0].CurrentJobState);
                    }

                    // Finally transform the list of selectable reach states (will be find 
                    // in the third dialog) to an array.
                    selectableStates = new JobState[finalSelectableReachStates.Count];
                    finalSelectableReachStates.CopyTo(selectableStates, 0);
                }
                else
                {
                    // No selected topics leads to the no-reachable-states message below.
                    selectableStates = new JobState[0];
                }

                // Checks if the selection is useful.
                if (selectableStates.Length == 0)
                {
                    // If not, there will be a message. 
                    Document.ApplicationObject.MessageBox(Resources.noReachableStates, Resources.jobManager);
                    return;
                }

                // Furthermore if all selected topics are not in the same state,
                // lets the user select a common state for all these topics.
                WebFormSelectState dialogA2 = new WebFormSelectState(Document, selectedJobTopicList, form.Job, selectableStates);
                dialogA2.Confirmed += new ConfirmedEventHandler(onChangeStatePerTopicSelectStatePerTopicConfirmed);
                dialogA2.Show();
			}
		}



        /// <summary>
        /// The third step of the process of set statet per topics.
        /// </summary>
        private void onChangeStatePerTopicSelectStatePerTopicConfirmed(Object sender, ConfirmedEventArgs e)
        {
            WebFormSelectState form = sender as WebFormSelectState;
            if (DialogResult.OK == e.Result && null != form)
            {
                if (null != form.SelectedJobState)
                {
                    JobConflictExplorerWeb jobConflictExplorer = new JobConflictExplorerWeb(Document, form.Job, form.SelectedJobState, form.JobTopicList);
                    jobConflictExplorer.Confirmed += this.onChangeStatePerTopicConflictsChecked;
                    jobConflictExplorer.CheckForConflicts(false);
                }

            }
        }


        /// <summary>
        /// The fourth step of the process of changing the state per topic.
        /// </summary>
        private void onChangeStatePerTopicConflictsChecked(object sender, ConfirmedEventArgs e)
        {
            // The conflict explorer...
            JobConflictExplorerWeb conflictExplorer = sender as JobConflictExplorerWeb;

            if (DialogResult.OK == e.Result && null != conflictExplorer)
            {
                // ...there is no conflict found...

                // ...later on the "Confirmed"-event is connected to bridge to the execution of setting state 
                // per topic with a warning.
                ShowJobTopicStateWarning(conflictExplorer.JobTopics, this.onChangeStatePerTopicShowWarningDone, conflictExplorer);
            }
        }

        /// <summary>
        /// The fifth step of the process of changing the state of a job topic.
        /// </summary>
        private void onChangeStatePerTopicShowWarningDone(object sender, ConfirmedEventArgs e)
        {
            // The "warning window"...
            ConfirmBox warningBox = sender as ConfirmBox;
            // ...and there is the conflict explorer.
            JobConflictExplorerWeb jobConflictExplorer = warningBox.ConfirmTag as JobConflictExplorerWeb;

            // The user pushed Yes...
            if (((DialogResult.Yes == e.Result) && jobConflictExplorer != null) && null != jobConflictExplorer.JobTopics)
            {
                // ...all selected topics will be send to process nr.7.
                JobState newState = jobConflictExplorer.NewJobState;

                // But first, a dialog to enter a password will be shown if some of the selected topics needs
                // this passwords to leave its current state and change to the new state...
                bool isPasswordProtected = false;
                // One password-protected transition among the topics is enough to show the
                // password dialog for the whole list.
                foreach (JobTopic jobTopic in jobConflictExplorer.JobTopics)
                {
                    JobStateTransition transition = jobTopic.GetJobStateTransition(newState);
                    if (null != transition && transition.PasswordProtected)
                    {
                        isPasswordProtected = true;
                        break;
                    }
                }

                // ...sets the "Confirmed"-event which...
                if (isPasswordProtected)
                {
                    WebFormPassword dialog = new WebFormPassword(Document, jobConflictExplorer.JobTopics, newState, false);
                    dialog.Confirmed += this.onSelectStatePerTopicPWConfirmed;
                    dialog.Show();
                }
                else
                {
                    // An empty table means no passwords. A lookup for any transition then yields
                    // null.
                    ChangeTopicsJobState(jobConflictExplorer.JobTopics, newState, new Hashtable(0));
                }
                // ...allows what happens after this warning to represent the dialog to enter the password.
            }
        }

            /// <summary>
            /// The fifth step b of the process of changing the state per topic: only executed if password protected.
            /// </summary>
            private void onSelectStatePerTopicPWConfirmed(Object sender, ConfirmedEventArgs e)
            {
                // The password form:
                WebFormPassword form = sender as WebFormPassword;
                if (DialogResult.OK == e.Result && null != form)
                {
                    // ...executes the state change.
                    ChangeTopicsJobState(form.JobTopicList, form.JobState, form.TransitionToPassword);
                }
            }



        /// <summary>
		/// Changes the state of a job topic.
		/// </summary>
		/// <param name="topic">The job topic...</param>
		public void ChangeState(JobTopic topic)
		{
			if (topic.ReachableJobStates.Length != 0)
			{
				WebFormSelectState dialog = new WebFormSelectState(Document, topic, topic.ReachableJobStates);
				dialog.Advice = Resources.setStateforTopic;
				dialog.SelectedLabel = string.Format(CultureInfo.CurrentCulture, Resources.selectedTopic,
					topic.Topic.Caption ?? topic.Topic.Name);
				dialog.Confirmed += this.onChangeStateTopicSelectStateConfirmed;
				dialog.Show();
			}
		}
		/// <summary>
		/// After selecting the new job state the job topic is checked for conflicts.
		/// </summary>
		private void onChangeStateTopicSelectStateConfirmed(object sender, ConfirmedEventArgs e)
		{
			WebFormSelectState form = sender as WebFormSelectState;
			if (DialogResult.OK == e.Result && null != form)
			{
                // ...the new state is preselected...
                JobConflictExplorerWeb jobConflictExplorer =
					new JobConflictExplorerWeb(Document, form.JobTopic.Job, form.SelectedJobState, form.JobTopic);
                // ...before that the "Confirmed"-event is set which allows the check itself...
                jobConflictExplorer.Confirmed += this.onChangeStateTopicConflictsChecked;
                // ...and what happens after the check has been done by calling the method.
                jobConflictExplorer.CheckForConflicts(false);
			}
		}

		/// <summary>
		/// Changes the job state of a job topic.
		/// </summary>
		/// <remarks>
		/// The methods checks if there are transitions with password needed.
		/// And checks if there are reachable transitions for this state.
		/// It will be checked if the feature exits in the db and they are changeable.
		/// </remarks>
		private void onChangeStateTopicConflictsChecked(object sender, ConfirmedEventArgs e)
		{
			JobConflictExplorerWeb jobConflictExplorer = sender as JobConflictExplorerWeb;

            // If there are no conflicts then check for warning.
            if (DialogResult.OK == e.Result && null != jobConflictExplorer)
			{
				ShowJobTopicStateWarning(new JobTopic[] { jobConflictExplorer.JobTopic },
					this.onChangeStateTopicShowWarningDone, jobConflictExplorer);
			}
		}
		/// <summary>
		/// Changes the job state of a job topic.
		/// </summary>
		/// <remarks>
		/// The methods checks if there are transitions with password needed.
		/// And checks if there are reachable transitions for this state.
		/// It will be checked if the feature exits in the db and they are changeable.
		/// </remarks>
		private void onChangeStateTopicShowWarningDone(object sender, ConfirmedEventArgs e)
		{
			ConfirmBox warningBox = sender as ConfirmBox;
			JobConflictExplorerWeb jobConflictExplorer = warningBox.ConfirmTag as JobConflictExplorerWeb;
			if ((DialogResult.Yes == e.Result) && (null != jobConflictExplorer))
			{
				// Needed if the change the job state will fail.
				JobTopic jobTopic = jobConflictExplorer.JobTopic;
				Job job = jobTopic.Job;
				JobState jobState = jobConflictExplorer.NewJobState;
				// Gets the transition from the topics current state to the new one.
				JobStateTransition transitions = jobTopic.GetJobStateTransition(jobState);

				// GetJobStateTransition is used here without a null check. The selected state is
				// expected to be reachable from the topic's current state.
				if (transitions.PasswordProtected)
				{
                    WebFormPassword passwordForm = new WebFormPassword(Document, jobTopic, jobState, false);
                    passwordForm.Confirmed += this.onChangeStateTopicConfirmed;
                    passwordForm.Show();
				}
				else
				{
				    IList<JobTopic> jobTopicList = new List<JobTopic>();
				    jobTopicList.Add(jobTopic);

				    ChangeTopicsJobState(jobTopicList, jobState, new Hashtable(0));
				}
			}
		}
		/// <summary>
		/// Change the job state of a job topic.
		/// </summary>
		private void onChangeStateTopicConfirmed(object sender, ConfirmedEventArgs e)
		{
			WebFormPassword form = sender as WebFormPassword;
			if ((DialogResult.OK != e.Result) || (null == form))
			{
				return;
			}

			IList<JobTopic> jobTopicList = new List<JobTopic>();
			jobTopicList.Add(form.JobTopic);
            ChangeTopicsJobState(jobTopicList, form.JobState, form.TransitionToPassword);
		}
		/// <summary>
		/// Changes the job state of a job.
		/// </summary>
		/// <param name="job">The job...</param>
		public void ChangeState(Job job)
		{
			if(job.ReachableJobStates.Length != 0)
			{
				WebFormSelectState dialog = new WebFormSelectState(Document, job, job.ReachableJobStates);
				dialog.SelectedLabel = string.Format(CultureInfo.CurrentCulture, Resources.selectedJob, job.Name);
				dialog.Confirmed += this.onChangeStateJobStateSelected;
				dialog.Show();
			}
		}
		/// <summary>
		///  After selecting the new job state the job is checked for conflicts.
		/// </summary>
		private void onChangeStateJobStateSelected(object sender, ConfirmedEventArgs e)
		{
			WebFormSelectState form = sender as WebFormSelectState;
			if (DialogResult.OK == e.Result && null != form)
			{
				JobConflictExplorerWeb jobConflictExplorer =	new JobConflictExplorerWeb(Document, form.Job, form.SelectedJobState, form.Job.JobTopics);
                // ...before that the "Confirmed"-event is set which allows the check itself...
                jobConflictExplorer.Confirmed += this.onChangeStateJobConflictsChecked;
                // ...and what happens after the check has been done by calling the method.
                jobConflictExplorer.CheckForConflicts(false);
			}
		}
		/// <summary>
		/// Changes the job state of a job.
		/// </summary>
		/// <remarks>
		/// The methods checks if there are transitions with password needed.
		/// And checks if there are reachable transitions for this state.
		/// It will be checked if the feature exits in the db and they are changeable.
		/// If a conflict exists it will show a list of all features.
		/// </remarks>
		private void onChangeStateJobConflictsChecked(object sender, ConfirmedEventArgs e)
		{
            // The conflict explorer...
            JobConflictExplorerWeb jobConflictExplorer = sender as JobConflictExplorerWeb;

            // If there are no conflicts then check for warning.
            if (DialogResult.OK == e.Result && null != jobConflictExplorer)
			{
				// The password form is always created, because it carries Job, JobState and the
				// passwords on to the final step. It is only shown when a transition needs a
				// password; otherwise it travels as the tag of the warning box.
				WebFormPassword dialog = new WebFormPassword(Document, jobConflictExplorer.Job, jobConflictExplorer.NewJobState, false);

				if (jobConflictExplorer.Job.GetPasswordProtectedJobStateTransitions(jobConflictExplorer.NewJobState).Count > 0)
				{
					dialog.Confirmed += this.onChangeStateJobPasswordChecked;
					dialog.Show();
				}
				else
				{
					ShowJobStateWarning(jobConflictExplorer.Job, this.onChangeStateJobShowJobStateWarningDone, dialog);
				}
			}
		}
		/// <summary>
		/// Changes the job state of a job.
		/// </summary>
		/// <remarks>
		/// The methods checks if there are transitions with password needed.
		/// And checks if there are reachable transitions for this state.
		/// It will be checked if the feature exits in the db and they are changeable.
		/// </remarks>
		private void onChangeStateJobPasswordChecked(object sender, ConfirmedEventArgs e)
		{
			WebFormPassword dialog = sender as WebFormPassword;

			if ((DialogResult.OK == e.Result) && (null != dialog))
			{
				ShowJobStateWarning(dialog.Job, this.onChangeStateJobShowJobStateWarningDone, dialog);
			}
		}
		/// <summary>
		/// Changes the job state of a job.
		/// </summary>
		private void onChangeStateJobShowJobStateWarningDone(object sender, ConfirmedEventArgs e)
		{
			ConfirmBox warningBox = sender as ConfirmBox;
			WebFormPassword form = warningBox.ConfirmTag as WebFormPassword;
			if (DialogResult.Yes == e.Result && null != form)
			{
				this.onChangeStateJobExecuteChange(form.Job, form.JobState, form.TransitionToPassword);
			}
		}

		/// <summary>
		/// Final step, executes the job state change > THIS METHOD DOES THE REAL ACTION.
		/// </summary>
		private void onChangeStateJobExecuteChange(Job job, JobState jobState, Hashtable transitionToPassword)
		{
            // Holds the control's previous enabled flag, so it can be restored even when the
            // change throws.
            bool h = true;
            try
            {
                if (refreshableWebControl != null)
                {
                    h = refreshableWebControl.EnabledWebControl;
                    refreshableWebControl.EnabledWebControl = false;
                }

                using (document.Map.InitiateDrawBurst())
                {
                    Job temporaryJob = null;
                    // A temporary selection is only made when the job is not already selected.
                    // temporaryJob stays null in that case, so the finally block does not reset
                    // the selection.
                    if (Document.Connection.Jobs.Selected == job || JobSupport.SetTemporaryJob(Document, job, out temporaryJob))
                    {
                        try
                        {
                            bool result = job.ChangeState(jobState, transitionToPassword);
                            if (!result)
                            {
                                // A false result clears temporaryJob. The finally block then does
                                // not reset the selection and instead runs
                                // CheckJobStateAndSelectLive.
                                temporaryJob = null; // job was selected, no need to reset
                            }
                        }
                        catch (JobStateConflictException ex)
                        {
                            ShowJobStateException(ex, job, jobState);
                            // Returns after the conflict list is shown. The finally blocks still
                            // run and restore the selection and the enabled flag, but the refresh
                            // at the end is skipped.
                            return;
                        }
                        catch (OperationCanceledException ex)
                        {
                            Document.ApplicationObject.MessageBox(ex.Message);
                        }
                        finally
                        {
                            if (null != temporaryJob)
                            {
                                ResetJob(temporaryJob);
                            }
                            else
                            {
                                CheckJobStateAndSelectLive();
                            }
                        }
                    }
                }
            }
            finally
            {
                if (refreshableWebControl != null)
                {
                    refreshableWebControl.EnabledWebControl = h;
                }
            }

            // Runs outside the try, so a thrown exception skips the refresh, but the enabled flag
            // is always restored.
            if (refreshableWebControl != null)
            {
                refreshableWebControl.RefreshWebControl();
            }


        }

        /// <summary>
		/// Checks a job for conflicts.
		/// </summary>
		/// <param name="job">The job....</param>
		public void CheckJobConflicts(Job job)
		{
			if (job.ReachableJobStates.Length != 0)
			{
				WebFormSelectState dialog = new WebFormSelectState(Document, job, job.ReachableJobStates);
				dialog.SelectedLabel = string.Format(CultureInfo.CurrentCulture, Resources.selectedJob, job.Name);
				dialog.Text = string.Format(CultureInfo.CurrentCulture, Resources.selectJobState_Check_Title);
				dialog.Advice = string.Format(CultureInfo.CurrentCulture, Resources.selectJobState_Check_Advise);
					dialog.HelpContextWeb = Resources.help_FormFeatureConflictExplorer;
				dialog.Confirmed += this.checkJobConflict_Confirmed;
				dialog.Show();
			}
		}


		/// <summary>
		/// Checks the job for conflicts.
		/// </summary>
		private void checkJobConflict_Confirmed(object sender, ConfirmedEventArgs e)
		{
			WebFormSelectState form = sender as WebFormSelectState;
			if (DialogResult.OK == e.Result && null != form)
			{
				JobState jobState = form.SelectedJobState;
				JobConflictExplorerWeb jobConflictExplorer =
					new JobConflictExplorerWeb(Document, form.Job, jobState, form.Job.JobTopics);
				jobConflictExplorer.Confirmed += this.checkJobConflictsConflictExplorer_Confirmed;
				jobConflictExplorer.CheckForConflicts(true);
			}
		}
		/// <summary>
		/// Checks the job for conflicts.
		/// </summary>
		private void checkJobConflictsConflictExplorer_Confirmed(object sender, ConfirmedEventArgs e)
		{
			JobConflictExplorerWeb form = sender as JobConflictExplorerWeb;

			// With the check-only flag, None is the result handled here, and it leads to the
			// no-conflicts message.
			if (DialogResult.None == e.Result && null != form)
			{
				this.Application.MessageBox(Resources.noConflictsFound, Resources.jobManager);
			}
		}

		/// <summary>
		/// Creates a new job.
		/// </summary>
		public void CreateJob()
		{
			WebFormCreateJob form = new WebFormCreateJob(Document);
			form.Confirmed += this.OnCreateJob_Confirmed;
			form.Show();
		}
		/// <summary>
		/// Creates  a new job.
		/// </summary>
		/// <param name="sender">The form object.</param>
		/// <param name="e">The event arguments.</param>
		/// <remarks>
		/// Created or changed jobs will be automaticaly selected.
		/// </remarks>
		private void OnCreateJob_Confirmed(object sender, ConfirmedEventArgs e)
		{
			if (DialogResult.OK != e.Result)
			{
				return;
			}
			WebFormCreateJob createJobForm = sender as WebFormCreateJob;

			Job job = new Job(Document.Connection, createJobForm.JobTemplate);

			// An empty name gets a GUID so that AddJob can succeed. After the insert, the name is
			// replaced with the template filled in with the new ID, because the ID only exists at
			// that point.
			bool dynamicName = String.IsNullOrEmpty(createJobForm.JobName);
			if (dynamicName)
			{
				job.Name = Guid.NewGuid().ToString();
			}
			else
			{
				job.Name = createJobForm.JobName;
			}
			job.DateCreated = createJobForm.JobCreatDateTime;
			job.UserCreated = createJobForm.JobCreater;
			job.Commentary = createJobForm.JobComment;

			string errorMessage;
			try
			{
				if (!Document.Connection.Jobs.AddJob(job))
				{
					Document.ApplicationObject.MessageBox(Resources.noJobCreation, ProductInfo.CurrentProductName);
					return;
				}
				if (dynamicName)
				{
					string s = string.Format(CultureInfo.CurrentCulture, Resources.NewJobTemplate, job.ID);
					// The template name is only applied when no job already has it. Otherwise the
					// GUID name stays.
					if (Document.Connection.Jobs[s] == null)
					{
						try
						{
							job.Name = s;
							((MetaDataEntry)job).Update();
						}
						catch (System.Exception exception)
						{
							((MetaDataList<Job>)Document.Connection.Jobs).Reset();
							// After a failed rename the cached list is reset and the job is
							// fetched again by ID, so the stored state is used for selection. A
							// cancel is swallowed, and any other error is rethrown.
							job = Document.Connection.Jobs[job.ID];
							if (!(exception is OperationCanceledException))
							{
								throw;
							}
						}
					}
				}
			}
			catch (OperationCanceledException)
			{
				Document.ApplicationObject.MessageBox(Resources.noJobCreation, ProductInfo.CurrentProductName);
				return;
			}
			catch (UniqueConstraintViolatedException)
			{
				Document.ApplicationObject.MessageBox(Resources.JobNameExists, ProductInfo.CurrentProductName);
				return;
			}
			if (Document.Connection.Jobs.SetSelectedJob(job, out errorMessage))
			{
				JobSettings.SetLastSelectedJobId(Document, job.ID);
			}
			else
			{
				Document.ApplicationObject.MessageBox(string.Format(CultureInfo.CurrentCulture,
					Resources.ChangingSelectedJobToNewJobFailed, Environment.NewLine, errorMessage),
					ProductInfo.CurrentProductName);
			}

            if (refreshableWebControl != null)
            {
                refreshableWebControl.RefreshWebControl();
            }

            // Asks about perimeters only after the new job has been selected and the control
            // refreshed.
            Application.Interaction(this.createPerimeter_Interaction, job);
		}

		/// <summary>
		/// Creates the perimeters for each job topic that is created.
		/// </summary>
		/// <param name="o">The objct of event.</param>
		/// <param name="e">The event arguments.</param>
		private void createPerimeter_Interaction(object o, InteractionEventArgs e)
		{
			Job job = (Job)e.Data;
			bool perimeterFound = false;
			// Stops at the first feature class that has a perimeter class. One is enough to ask
			// the question.
			foreach (JobTopic jobTopic in job.JobTopics)
			{
				foreach (FeatureClass featureClass in jobTopic.FeatureClasses)
				{
					if (null != featureClass.PerimeterFeatureClass)
					{
						perimeterFound = true;
						break;
					}
				}
				if (perimeterFound)
				{
					break;
				}
			}

			if (perimeterFound && Application.ConfirmBox(string.Format(
				CultureInfo.CurrentCulture, Resources.createPerimeterQuestion, Environment.NewLine)))
			{
				SetPerimeter(job);
			}
		}
		/// <summary>
		/// Sets the parameter of the job.
		/// </summary>
		/// <param name="job">The job.</param>
		public void SetPerimeter(Job job)
		{
			if (document.Connection.Jobs.HistoricalView != null)
			{
				document.ApplicationObject.MessageBox(Resources.ErrJobPerimHistoricalView, ProductInfo.CurrentProductName);
				return;
			}

			// The perimeter form acts on the selected job, so the job is selected first when it is
			// not.
			if (document.Connection.Jobs.Selected.ID != job.ID)
			{
				string errorMessage;
				if (!document.Connection.Jobs.SetSelectedJob(job, out errorMessage))
				{
					Application.MessageBox(string.Format(CultureInfo.CurrentCulture,
						Resources.ChangingSelectedJobFailed, Environment.NewLine, errorMessage),
						Resources.jobManager);
					return;
				}
				if (refreshableWebControl != null)
				{
					refreshableWebControl.RefreshWebControl();
				}
			}

			WebFormSelectPerimeter form = new WebFormSelectPerimeter(Document, job);
			form.Show();
		}

		/// <summary>
		/// Deletes a job.
		/// </summary>
		/// <param name="job">The job.</param>
		public void DeleteJob(Job job)
		{
			string question = string.Format(CultureInfo.CurrentCulture, Resources.deleteJobQuestion, job.Name);
			WebFormDelete dialog = new WebFormDelete(Document, job, question);
			dialog.Confirmed += this.OnDelete_Confirmed;
			dialog.Show();
		}
		/// <summary>
		/// Deletes a job.
		/// </summary>
		/// <param name="sender">The form.</param>
		/// <param name="e">The event arguments.</param>
		private void OnDelete_Confirmed(object sender, ConfirmedEventArgs e)
		{
			if (DialogResult.OK != e.Result)
			{
				return;
			}
			WebFormDelete form = sender as WebFormDelete;

			// find a "deleted" state
			JobState deletedState = null;
			// Uses the first reachable delete state. If none is reachable, nothing happens and no
			// message is shown.
			foreach (JobState state in form.Job.ReachableJobStates)
			{
				if (state.DeleteState)
				{
					deletedState = state;
					break;
				}
			}

			if (null != deletedState)
			{
				// change the state of the job to "deleted"
				if (form.Job.GetPasswordProtectedJobStateTransitions(deletedState).Count > 0)
				{
					// Password path. It reuses the job state-change chain, so warning and
					// execution follow the password dialog. The form gets null as its state.
					WebFormPassword passwordform = new WebFormPassword(Document, form.Job, null, true);
					passwordform.Confirmed += this.onChangeStateJobPasswordChecked;
					passwordform.Show();
				}
				else
				{
                    bool h = true;
                    try
                    {
					    if (refreshableWebControl != null)
					    {
						    h = refreshableWebControl.EnabledWebControl;
						    refreshableWebControl.EnabledWebControl = false;
					    }
					    Hashtable transitionsToPassword = new Hashtable();
					    // The transition table is keyed by the delete state and holds an empty
					    // password.
					    transitionsToPassword.Add(deletedState, string.Empty);

					    using (document.Map.InitiateDrawBurst())
					    {
						    Job temporaryJob;
						    if (!JobSupport.SetTemporaryJob(Document, form.Job, out temporaryJob))
						    {
							    // Returns when the temporary selection cannot be made. The finally
							    // below restores the enabled flag.
							    return;
						    }

						    try
						    {
							    // delete the job
							    form.Job.ChangeState(deletedState, transitionsToPassword);
						    }
						    catch (JobStateConflictException ex)
						    {
							    this.ShowJobStateException(ex, form.Job, deletedState);
							    return;
						    }
						    catch (OperationCanceledException ex)
						    {
							    Document.ApplicationObject.MessageBox(ex.Message);
						    }
						    catch (IndustryModelException ex)
						    {
							    // Only database operation errors are reported. Other model errors
							    // propagate after the selection is reset.
							    if (!IndustryModelException.IsDatabaseOperationException(ex))
							    {
								    throw;
							    }
							    Application.MessageBox(ex.Message, Resources.jobManager);
							    return;
						    }
						    finally
						    {
							    if (null != temporaryJob)
							    {
								    ResetJob(temporaryJob);
							    }
						    }
					    }
                    }
                    finally
                    {
                        if (refreshableWebControl != null)
                        {
                            refreshableWebControl.EnabledWebControl = h;
                        }
                    }
				}
				if (refreshableWebControl != null)
				{
					refreshableWebControl.RefreshWebControl();
				}
			}
		}
		/// <summary>
		/// Deletes all modificatyions.
		/// </summary>
		/// <param name="job">The job of the modification.</param>
		public void DeleteAllModifications(Job job)
		{
			string question = Resources.undoAllQuestion;
			WebFormDelete dialog = new WebFormDelete(Document, job, question);
			dialog.Confirmed += this.OnDeleteAllModifications_Confirmed;
			dialog.Show();
		}
        /// <summary>
        /// Deletes all modifications in a feature class.
        /// </summary>
        /// <param name="jobTopic">The jobtopic to delete the modifications of.</param>
        public void DeleteModifications(JobTopic jobTopic)
        {
            string question = Resources.undoAllChanges;
            WebFormDelete dialog = new WebFormDelete(Document, jobTopic, question);
            dialog.Confirmed += this.OnDeleteAllModifications_Confirmed;
            dialog.Show();
        }
		/// <summary>
		/// Deletes all modificarions.
		/// </summary>
		/// <param name="sender">The form.</param>
		/// <param name="e">Event Arguments.</param>
		private void OnDeleteAllModifications_Confirmed(object sender, ConfirmedEventArgs e)
		{
			if (DialogResult.OK != e.Result)
			{
				return;
			}
			WebFormDelete form = sender as WebFormDelete;

			Job job;
			// A job takes precedence over a topic. A form with neither does nothing.
			if (form.Job != null)
			{ // all of job modifications have to be undone
				job = form.Job;
			}
			else if (form.JobTopic != null)
			{ // only the modifications of the job topic have to be undone
				job = form.JobTopic.Job;
			}
			else
			{
				return;
			}

			// check for owner conflict and lock otherwise
			string errorMessage;
			// Owner conflicts are checked and the job is locked. A null lock means refusal, with
			// the reason in errorMessage. The using block releases the lock after the rollback.
			IDisposable jobLock = JobLock.SetAndLockTemporaryJob(document.Connection, job, out errorMessage);
			if (null == jobLock)
			{
				Document.ApplicationObject.MessageBox(errorMessage, ProductInfo.CurrentProductName);
				return;
			}

			using (jobLock)
			{
				try
				{
					if (form.Job != null)
					{
						if (!form.Job.Rollback())
						{
							Application.MessageBox(Resources.undoError, Resources.rollbackFailedTitle);
						}
					}
					else if (null != form.JobTopic && !form.JobTopic.Rollback())
					{
						Application.MessageBox(Resources.undoError, Resources.rollbackFailedTitle);
					}
				}
				catch (JobTopicRollbackFailed jrf)
				{
					string message = string.Format(CultureInfo.CurrentCulture,
						Resources.rollbackFailedMessage, jrf.JobTopic.Topic.Name);
					Application.MessageBox(message, Resources.rollbackFailedTitle);
				}
				catch (IndustryModelException ex)
				{
					if (!IndustryModelException.IsDatabaseOperationException(ex))
					{
						throw;
					}
					Application.MessageBox(ex.Message, Resources.rollbackFailedTitle);
				}
			}
            if (refreshableWebControl != null)
            {
                refreshableWebControl.RefreshWebControl();
            }
		}

		/// <summary>
		/// Merges changes of a job.
		/// </summary>
		/// <remarks>
		/// The user has to select features and a target job from a selection list.
		/// </remarks>
		/// <param name="job">The job, the changes belong to.</param>
		/// <param name="featuresToMerge">The features that are to be merged.</param>
		public void PartialPost(Job job, ICollection<JobConflictFeature> featuresToMerge)
		{
			if (null == featuresToMerge)
			{
				throw new ArgumentNullException("featuresToMerge");
			}
			// An empty collection is a silent no-op and shows no dialog.
			if (featuresToMerge.Count < 1)
			{
				return;
			}
			// Every feature must belong to the given job. Reference equality is used, and a
			// foreign feature throws before any interaction starts.
			foreach (JobConflictFeature conflictFeature in featuresToMerge)
			{
				if (conflictFeature.Job != job)
				{
					throw new InvalidOperationException();
				}
			}

			PartialPostingContainer container = new PartialPostingContainer(job, featuresToMerge);

			document.ApplicationObject.Interaction(this.InteractionPartialPost, container);
		}

		/// <summary>
		/// Post parts of a job to a temporary job that can be selected as a final job later by the user.
		/// </summary>
		/// <param name="sender">The sender object.</param>
		/// <param name="e">The event arguments.</param>
		private void InteractionPartialPost(object sender, InteractionEventArgs e)
		{
			PartialPostingContainer container = e.Data as PartialPostingContainer;

			Job job = container.Job;
			ICollection<JobConflictFeature> featuresToMerge = container.FeaturesToMerge;

			// looking for a name of the temporary job
			string cloneNameTemplate = string.Format(CultureInfo.CurrentCulture,
				Resources.PartialPostingJobName, job.Name, Resources.PartialPostingAppendix);
			string cloneName = job.Name;
			int cloneNameCounter = 0;
			// Probes names until one is free: the source job's own name is tried first, then the
			// template filled with 0, 1, 2 and so on. For a job called "A" whose name is taken,
			// the first candidate is the template with counter 0. The template is built once, so
			// only the counter changes between tries.
			while (document.Connection.Jobs[cloneName] != null)
			{
				cloneName = string.Format(CultureInfo.InvariantCulture, cloneNameTemplate, cloneNameCounter);
				cloneNameCounter++;
			}

			// ask the user to merge the features to a new job or abort
			if (!Application.ConfirmBox(string.Format(CultureInfo.CurrentCulture,
				Resources.PartialPostingConfirmQuestion, featuresToMerge.Count, cloneName)))
			{
				return;
			}

			// creating a temporary job that is a copy of the current job
			// but without any features except feature in the selection list
			Job temporaryJob = job.CloneEmptyJob(cloneName);

			HashMap<JobTopic, IList<JobState>> mergePath;
			IList<JobStateTransition> mergeTransitions;

			// get all reachable states of the job topics in the selection list
			if (!JobSupport.TryGetMergePathToFinalState(document.Connection, temporaryJob, out mergePath, out mergeTransitions))
			{
				Application.MessageBox(string.Format(
					CultureInfo.CurrentCulture, Resources.MergeToFinalStateFailed, temporaryJob.Name));
				return;
			}

			document.Connection.Jobs.AddJob(temporaryJob);

			// copy the selected features (post them)
			// the u2 properties will not be changed, because the posting is partly

			try
			{
				// Features are extracted into the temporary job before the lock is taken. If
				// extraction fails, the clone already added above stays in the job list.
				if (!job.ExtractFeatures(temporaryJob, featuresToMerge))
				{
					Application.MessageBox(string.Format(
						CultureInfo.CurrentCulture, Resources.FeatureExtractionFailed, string.Empty));
					return;
				}
			}
			catch (JobException jex)
			{
				Application.MessageBox(string.Format(
						CultureInfo.CurrentCulture, Resources.FeatureExtractionFailed, jex.Message));
				return;
			}

			// store some variables that are needed in the following methods
			Job selectedJob = document.Connection.Jobs.Selected;

			string errorMessage;
			IDisposable jobLock = JobLock.SetAndLockTemporaryJob(document.Connection, job, out errorMessage);
			if (null == jobLock)
			{
				Application.MessageBox(string.Format(
					CultureInfo.CurrentCulture, Resources.MergeToFinalStateFailed, 
					temporaryJob.Name, Environment.NewLine, errorMessage));
				return;
			}

			container.MergePath = mergePath;
			container.OldJob = selectedJob;
			container.JobLock = jobLock;

			// Start multiple state change
			MultiStateChangeForward(container);

		}

		/// <summary>
		/// Changes the state of the job topic to the next state in the path list for this topic.
		/// </summary>
		private void MultiStateChangeForward(PartialPostingContainer data)
		{
			// Picks which topic to advance next. A topic whose path was used up is removed from
			// MergePath, so when the active topic is no longer a key, the first topic that still
			// has states left is taken instead.
			if (data.ActiveJobTopic != null)
			{
				if (!data.MergePath.ContainsKey(data.ActiveJobTopic))
				{
					// If keys remain but none has a non-empty path, ActiveJobTopic keeps the topic
					// that was removed. TryGetValue below then fails, and the method ends without
					// the finish branch.
					if (data.MergePath.Keys.Count > 0)
					{
						foreach (JobTopic topic in data.MergePath.Keys)
						{
							if (data.MergePath[topic].Count > 0)
							{
								data.ActiveJobTopic = topic;
								break;
							}
						}

					}
					else
					{
						data.ActiveJobTopic = null;
					}
				}
			}
			else if (data.MergePath.Keys.Count > 0)
			{
				foreach (JobTopic topic in data.MergePath.Keys)
				{
					if (data.MergePath[topic].Count > 0)
					{
						data.ActiveJobTopic = topic;
						break;
					}
				}
			}

			if (data.ActiveJobTopic != null)
			{
				IList<JobState> path;

				if (data.MergePath.TryGetValue(data.ActiveJobTopic, out path))
				{
					// The path is consumed from the front, one state per round. A path of three
					// states takes three rounds through password, conflict check and ChangeState,
					// and after the last round the topic's key is removed.
					data.NextJobState = path[0];

					// The path is copied instead of changed in place, and the copy is stored back.
					// The stored list is only replaced after it has been read.
					List<JobState> newPath = new List<JobState>(path);
					newPath.RemoveAt(0);

					if (newPath.Count < 1)
					{
						data.MergePath.Remove(data.ActiveJobTopic);
					}
					else
					{
						data.MergePath[data.ActiveJobTopic] = newPath;
					}

					// Only a direct transition from the current state to the next one is accepted.
					// Zero matches, or more than one, ends the whole partial posting as failed.
					JobStateTransition[] transitions =
						data.ActiveJobTopic.CurrentJobState.GetJobStateTransitions(data.NextJobState, JobState.ReturnTransitionTypes.Starting);
					if (transitions.Length != 1)
					{
						this.MultiStateChangeFailed(data);
						return;
					}
					data.ActiveTransition = transitions[0];
					// A password already given for this transition in an earlier round is reused.
					// The user is only asked the first time a protected transition comes up.
					if (data.ActiveTransition.PasswordProtected && !data.TransitionsToPassword.ContainsKey(data.ActiveTransition))
					{
                        WebFormPassword dialog = new WebFormPassword(Document, data.ActiveJobTopic, data.NextJobState, false);
						dialog.Tag = data;
						dialog.Confirmed += this.formPassword_Confirmed;
						dialog.Show();
					}
					else
					{
						this.PartialPostingCheckJobConflicts(data);
					}
				}
			}
			else
			{ // finish, switch back to old job

				// Every topic path is now used up. The lock taken on the source job is released
				// before the previously selected job is selected again.
				if (data.JobLock != null)
				{ 
					data.JobLock.Dispose(); 
				}

				string errorMessage;
				if (null != data.OldJob && !document.Connection.Jobs.SetSelectedJob(data.OldJob, out errorMessage))
				{
					Application.MessageBox(string.Format(
						Resources.ChangingBackSelectedJobFailed, Environment.NewLine, errorMessage),
						ProductInfo.CurrentProductName, MessageBoxIcon.Warning);
				}

				return;
			}
		}

		/// <summary>
		/// Page load - Shows a password input when needed.
		/// </summary>
		private void formPassword_Confirmed(object sender, ConfirmedEventArgs e)
		{
			WebFormPassword passwordForm = sender as WebFormPassword;
			PartialPostingContainer data = passwordForm.Tag as PartialPostingContainer;

            // if password correct continue
			if (DialogResult.OK == e.Result)
			{
				// Each password is checked before it is stored. The first wrong one ends the
				// posting, and later transitions in the form are not recorded.
				foreach (JobStateTransition transition in passwordForm.TransitionToPassword.Keys)
				{
					string password = (string)passwordForm.TransitionToPassword[transition];
					if (!transition.CheckPassword(password))
					{
						Application.MessageBox(Resources.errWrongPassword, ProductInfo.CurrentProductName);
						MultiStateChangeFailed(data);
						return;
					}
					// Dictionary.Add throws on a duplicate key. A transition that is already
					// stored must not come back from the form.
					data.TransitionsToPassword.Add(transition, password);
				}

				this.PartialPostingCheckJobConflicts(data);
			}
			else
			{ // if the password is not correct 
				MultiStateChangeFailed(data);
				return;
			}
		}

		/// <summary>
		/// Checks the job topic for conflicts.
		/// </summary>
		private void PartialPostingCheckJobConflicts(PartialPostingContainer data)
		{
			JobConflictExplorerWeb dialog = new JobConflictExplorerWeb(document, data.Job, data.NextJobState, data.ActiveJobTopic);
			dialog.Confirmed += this.webCheckForConflictsFrom_Confirmed;
			dialog.Tag = data;
			dialog.CheckForConflicts(false);
		}

		/// <summary>
		/// Changes the the job state of the job topic and starts next state change.
		/// </summary>
		private void webCheckForConflictsFrom_Confirmed(object sender, ConfirmedEventArgs e)
		{
			JobConflictExplorerWeb conflictsDlg = sender as JobConflictExplorerWeb;
			PartialPostingContainer data = conflictsDlg.Tag as PartialPostingContainer;

			if (DialogResult.OK == e.Result)
			{ // continue, changing the state
				string passwordToLeave;
				// TryGetValue leaves the password null when the transition needs none.
				data.TransitionsToPassword.TryGetValue(data.ActiveTransition, out passwordToLeave);
				if (!data.ActiveJobTopic.ChangeState(data.NextJobState, passwordToLeave))
				{
					MultiStateChangeFailed(data);
					return;
				}
				// Moves on to the next path step after each successful change. This callback chain
				// is how the whole path is walked.
				MultiStateChangeForward(data);
			}
			else
			{ // abort
				MultiStateChangeFailed(data);
			}
		}

		/// <summary>
		/// Operations that have to be done if the state change fails.
		/// </summary>
		private void MultiStateChangeFailed(PartialPostingContainer data)
		{
			string errorMessage = string.Format(CultureInfo.CurrentCulture,
				Resources.MergeToFinalStateFailed, data.Job.Name);

			if (data.JobLock != null)
			{
				data.JobLock.Dispose();
			}

			string errorMessageFurther;
			// Restoring the old selection is attempted even after a failure. Its error text is
			// appended to the main message, so one box is shown.
			if (null != data.OldJob && !document.Connection.Jobs.SetSelectedJob(data.OldJob, out errorMessageFurther))
			{
				errorMessage += Environment.NewLine + errorMessageFurther;
			}

			Application.MessageBox(errorMessage, ProductInfo.CurrentProductName, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Changes the state of a list of a job topics.
		/// </summary>
		/// <param name="jobTopicList">The job topic list.</param>
		/// <param name="newState">The new state.</param>
		/// <param name="transToPass">The passwords per transition.</param>
		private void ChangeTopicsJobState(IList<JobTopic> jobTopicList, JobState newState, Hashtable transToPass)
		{
			if (jobTopicList.Count == 0)
			{
				return;
			}

			using (document.Map.InitiateDrawBurst())
			{
				Job temporaryJob = null;
				// All topics are assumed to belong to the job of the first one. The selection is
				// only switched temporarily when that job is not already selected.
				if (Document.Connection.Jobs.Selected == jobTopicList[0].Job || JobSupport.SetTemporaryJob(Document, 
					jobTopicList[0].Job, out temporaryJob))
				{
					try
					{
						foreach (JobTopic jobTopic in jobTopicList)
						{
							try
							{
                                // The transition may be missing for a topic,
                                // so it has to be checked for null before it is used.
                                JobStateTransition jobstateTransition = jobTopic.GetJobStateTransition(newState);
                                // A topic without a transition to the new state is skipped without
                                // a message.
                                if (null != jobstateTransition)
                                {
                                    // Hashtable returns null for a missing key, so a transition
                                    // without a password gets null.
                                    bool result = jobTopic.ChangeState(newState, transToPass[jobstateTransition] as string);
                                    if (!result) // if the job has been locked
                                    {
                                        temporaryJob = null; // is needed to check for owners, no need to unselect and unlock the job
                                    }
                                }
							}
							catch (JobStateConflictException ex)
							{
								ShowJobTopicStateException(ex, jobTopic, newState);
                                // A conflict stops the remaining topics. Topics changed earlier in
                                // the loop keep their new state.
                                return;
							}
							catch (OperationCanceledException ex)
							{
								Application.MessageBox(ex.Message, ProductInfo.CurrentProductName);
							}
						}
					}
					finally
					{
						if (null != temporaryJob)
						{
							ResetJob(temporaryJob);
						}
						else
						{
							CheckJobStateAndSelectLive();
						}
					}
				}
			}

            if (refreshableWebControl != null)
            {
                refreshableWebControl.RefreshWebControl();
            }
		}

		/// <summary>
		/// Checks the warnings of an operation and shows it.
		/// </summary>
		/// <param name="job">The job...</param>
		/// <param name="confirmHandler">confirm handler</param>
		/// <param name="tag">The object passed on to the confirm handler.</param>
		/// <remarks>
		/// Works for choosen jobs and for jobtopics.
		/// </remarks>
        private void ShowJobStateWarning(Job job, ConfirmedEventHandler confirmHandler, Object tag)
		{
			IMCollections.HashSet<string> changedTypes = new IMCollections.HashSet<string>(EqualityComparers.StringEqualityComparer.Instance);
			// The warnings of the whole job are merged into one set of feature class names, so
			// each name is listed once.
			MultiHashMap<JobTopic, string, List<string>> conflictStatus = JobConflict.CheckWarnings(document.Connection, job, true);
			foreach (JobTopic jobTopic in conflictStatus.Keys)
			{
				foreach (string fcName in conflictStatus[jobTopic])
				{
					changedTypes.Put(fcName);
				}
			}
            ConfirmBox warningBox = new ConfirmBox(Document, string.Empty, ConfirmBox.WebConfirmBoxButtons.YesNo, tag);
			// One ConfirmBox is built in both branches. With no warnings the handler is called
			// directly with Yes and this box as sender, so handlers can always read ConfirmTag.
			if (changedTypes.Count > 0)
			{ // There are conflicts, open the case

				List<string> typeList = new List<string>();
				foreach (string fcName in changedTypes)
				{
					typeList.Add(fcName);
				}
				string typesString = string.Join(", ", typeList.ToArray());
				
				string fileMessage;
				// Chooses the plural or singular message. The names are joined with ", " and
				// separated from the text by an HTML line break.
				if (changedTypes.Count > 1)
				{
					fileMessage = string.Format(CultureInfo.CurrentCulture, Resources.concurrentJobsMessage, 
						"<br />", typesString);
				}
				else
				{
					fileMessage = string.Format(CultureInfo.CurrentCulture, Resources.concurrentJobMessage, 
						"<br />", typesString);
				}

                warningBox.Message = fileMessage;
                warningBox.Confirmed += confirmHandler;
                warningBox.Show();
			}
			else
			{ // No conflicts, simulate open the case but with positiv result
                ConfirmedEventArgs args = new ConfirmedEventArgs();
                args.Result = DialogResult.Yes;
				confirmHandler(warningBox, args);
			}
		}

		/// <summary>
		/// Shows a description of the state change conflict.
		/// </summary>
		/// <param name="job">The job to change.</param>
		/// <param name="toState">The target job state.</param>
		/// <param name="e">The conflict exception.</param>
        private void ShowJobStateException(JobStateConflictException e, Job job, JobState toState)
		{
			string conflictMessage = string.Empty;
			string title = string.Empty;
			switch (e.Direction)
			{
				case JobStateConflictException.StateChangeDirection.backward:
					title = Resources.dependenFeatuers;
					conflictMessage = string.Format(CultureInfo.CurrentCulture,
                        Resources.backwardExceptionMessage, e.conflicts.Count, job.Name, "<br />", toState.Name);
					break;
				case JobStateConflictException.StateChangeDirection.delete:
					title = Resources.dependenFeatuers;
					conflictMessage = string.Format(CultureInfo.CurrentCulture,
						Resources.deleteExceptionMessage, e.conflicts.Count, job.Name, "<br />", toState.Name);
					break;
				case JobStateConflictException.StateChangeDirection.forward:
					title = Resources.overatake;
					conflictMessage = string.Format(CultureInfo.CurrentCulture,
						Resources.forwardExceptionMessage, e.conflicts.Count, job.Name, "<br />", toState.Name);
					break;
			}
			this.ShowJobConflicts(title, conflictMessage, e.conflicts);
		}
		/// <summary>
		/// Shows the feature conflicts.
		/// </summary>
		/// <param name="title">The title of the message box.</param>
		/// <param name="message">The user friendly message.</param>
		/// <param name="conflicts">The conflicted features.</param>
		private void ShowJobConflicts(string title, string message, ReadOnlyCollection<JobConflictFeature> conflicts)
		{
			string error = string.Empty;

			// Adds one formatted line per conflicting feature to the message, with job, class
			// caption, FID and the localized operation.
			foreach (JobConflictFeature conflictFeature in conflicts)
			{
				error += string.Format(CultureInfo.CurrentCulture,
					Resources.ShowJobConflictsTemplate, conflictFeature.Job.Name, conflictFeature.FeatureClass.Caption,
					conflictFeature.FID.ToString(), EnumLocalize.GetEnumDescription(conflictFeature.JobOperation));
			}
			Application.MessageBox(message + error, title);
		}

		/// <summary>
		/// Checks the warnings of an operation and shows it.
		/// </summary>
		/// <param name="topics">The job topic list.</param>
		/// <param name="confirmHandler">Confirm handler</param>
		/// <param name="tag">The object passed on to the confirm handler.</param>
        private void ShowJobTopicStateWarning(IList<JobTopic> topics, ConfirmedEventHandler confirmHandler, Object tag)
		{
			IMCollections.HashSet<string> changedTypes = new IMCollections.HashSet<string>(EqualityComparers.StringEqualityComparer.Instance);
			// Warnings come from the job of the first topic but are filtered to the given topics.
			// The list must not be empty.
			MultiHashMap<JobTopic, string, List<string>> conflictStatus = JobConflict.CheckWarnings(document.Connection, topics[0].Job, true);
			foreach (JobTopic jobTopic in topics)
			{
				if (conflictStatus.ContainsKey(jobTopic))
				{
					foreach (string fcName in conflictStatus[jobTopic])
					{
						changedTypes.Put(fcName);
					}
				}
			}
            ConfirmBox form = new ConfirmBox(Document, string.Empty, ConfirmBox.WebConfirmBoxButtons.YesNo, tag);
			if (changedTypes.Count > 0)
			{ // There are conflicts, open the case

				List<string> typeList = new List<string>();
				foreach (string fcName in changedTypes)
				{
					typeList.Add(fcName);
				}
				string typesString = string.Join(", ", typeList.ToArray());
				
				string fileMessage;
				if (changedTypes.Count > 1)
				{
					fileMessage = string.Format(CultureInfo.CurrentCulture, Resources.concurrentJobsMessage, 
						"<br />", typesString);
				}
				else
				{
					fileMessage = string.Format(CultureInfo.CurrentCulture, Resources.concurrentJobMessage, 
						"<br />", typesString);
				}

				form.Message = fileMessage;
                form.Confirmed += confirmHandler;
                form.Show();
			}
			else
			{ // No conflicts, simulate open the case but with positiv result
                ConfirmedEventArgs args = new ConfirmedEventArgs();
                args.Result = DialogResult.Yes;
				confirmHandler(form, args);
			}
		}
		/// <summary>
		/// Shows a description of the state change conflict of a job topic.
		/// </summary>
		/// <param name="e">The conflict exception.</param>
		/// <param name="jobtopic">The job topic to change.</param>
		/// <param name="toState">The target job state.</param>
		private void ShowJobTopicStateException(JobStateConflictException e, JobTopic jobtopic, JobState toState)
		{
			string conflictMessage = string.Empty;
			string title = string.Empty;
			switch (e.Direction)
			{
				case JobStateConflictException.StateChangeDirection.backward:
					title = Resources.jobDependendFeatures;
					conflictMessage = string.Format(CultureInfo.CurrentCulture,
						Resources.jobBackwardExceptionMessage, e.conflicts.Count, jobtopic.Topic.Name, "<br />", toState.Name);
					break;
				case JobStateConflictException.StateChangeDirection.delete:
					title = Resources.jobDependendFeatures;
					conflictMessage = string.Format(CultureInfo.CurrentCulture,
						Resources.jobDeleteExceptionMessage, e.conflicts.Count, jobtopic.Topic.Name, "<br />", toState.Name);
					break;
				case JobStateConflictException.StateChangeDirection.forward:
					title = Resources.jobOvertake;
					conflictMessage = string.Format(CultureInfo.CurrentCulture,
						Resources.jobForwardExceptionMessage, e.conflicts.Count, jobtopic.Topic.Name, "<br />", toState.Name);
					break;
			}
			this.ShowJobConflicts(title, conflictMessage, e.conflicts);
		}

		/// <summary>
		/// Checks the state of the job and selects it if not done or abandoned.
		/// </summary>
		private void CheckJobStateAndSelectLive()
		{
            Job selectedJob = Document.Connection.Jobs.Selected;
            Job defaultJob = Document.Connection.Jobs[1L];

            // A job fixed to a state keeps its selection. This check reads UseState before the
            // null check below.
            if (selectedJob.UseState != null) //job is fixed to a state, abort.
                return;
			
			// first confirm that selected job isn't flaged as final state, then check
			// that all jobtopics are done or abandoned
			// only then reset the selected job to default, live job
			if (selectedJob != null && selectedJob != defaultJob)
			{
					// The default job, with ID 1, is only selected again when every topic of the
					// selected job is done or abandoned.
					bool selectFlag = false;

					foreach (JobTopic jobtopic in selectedJob.JobTopics)
					{
						if (!jobtopic.InFinalState)
							selectFlag = true;
					}

					if (!selectFlag)
						Document.Connection.Jobs.SetSelectedJob(defaultJob);
			}

		}
		/// <summary>
		/// Reselects the former job.
		/// </summary>
		/// <param name="temporaryJob">The temporary job to reset.</param>
		private void ResetJob(Job temporaryJob)
		{
			string errorMessage;
			// A failed reset shows only a warning and does not throw, so callers inside finally
			// blocks go on.
			if (!JobSupport.ResetTemporaryJob(Document, temporaryJob, out errorMessage))
			{
				Application.MessageBox(string.Format(
					Resources.ChangingBackSelectedJobFailed, Environment.NewLine, errorMessage),
					ProductInfo.CurrentProductName, MessageBoxIcon.Warning);
			}
		}

		#endregion
        /// <summary>
        /// To provide a chance to refresh the controls that are using this object...
        /// </summary>
        internal IRefreshableWebControl RefreshableWebControl
        {
            get { return this.refreshableWebControl; }
            set { this.refreshableWebControl = value; }
        }




		#region Private helper class
		/// <summary>
		/// Container for partial posting variables.
		/// </summary>
		private class PartialPostingContainer
		{ // values that have to be stored during multiple state change
			private Job job;
			private HashMap<JobTopic, IList<JobState>> mergePath;
			private IDictionary<JobStateTransition, string> transitionsToPassword;
			private JobTopic activeJobTopic;
			private JobState nextJobState;
			private JobStateTransition activeTransition;
			private Job oldJob;
			private ICollection<JobConflictFeature> featuresToMerge;

			/// <summary>
			/// The lock on the source job.
			/// </summary>
			/// <remarks>
			/// The source job needs to be locked during job state change and deletion.
			/// The only exception are the "locking" job state changes.
			/// </remarks>
			internal IDisposable JobLock
			{
				get;
				set;
			}

			/// <summary>
			/// Constructor.
			/// </summary>
			internal PartialPostingContainer(Job job, ICollection<JobConflictFeature> featuresToMerge)
			{
				this.job = job;
				this.featuresToMerge = featuresToMerge;
				// Passwords are collected across all rounds, so one transition is only asked for
				// once.
				this.transitionsToPassword = new Dictionary<JobStateTransition, string>();
			}

			/// <summary>
			/// The source job for partial posting.
			/// </summary>
			public Job Job
			{
				get
				{
					return this.job;
				}
			}

			/// <summary>
			/// The features that are to be merged.
			/// </summary>
			public ICollection<JobConflictFeature> FeaturesToMerge
			{
				get
				{
					return this.featuresToMerge;
				}
			}

			/// <summary>
			/// The final state dictionary.
			/// </summary>
			public IDictionary<JobStateTransition, string> TransitionsToPassword
			{
				get
				{
					return transitionsToPassword;
				}
			}

			/// <summary>
			/// The merge path dictionary.
			/// </summary>
			public HashMap<JobTopic, IList<JobState>> MergePath
			{
				get
				{
					return mergePath;
				}
				set
				{
					mergePath = value;
				}
			}

			public JobTopic ActiveJobTopic
			{
				get { return activeJobTopic; }
				set { activeJobTopic = value; }
			}

			public JobState NextJobState
			{
				get { return nextJobState; }
				set { nextJobState = value; }
			}

			public JobStateTransition ActiveTransition
			{
				get { return activeTransition; }
				set { activeTransition = value; }
			}

			public Job OldJob
			{
				get { return oldJob; }
				set { oldJob = value; }
			}
		}

		#endregion
	}

}

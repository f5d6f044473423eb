/*
 * Lets a desktop user work with jobs through dialogs: change the state of a whole job or of some
 * of its topics, create, delete and partially post jobs, check them for conflicts and undo their
 * changes. Each public action follows the same pattern. It asks for input in modal forms, runs
 * conflict and concurrency checks, collects passwords for protected state transitions, then runs
 * the database work in a StatusForm off the GUI thread. Values go into ObjectContainer parameters,
 * and the first container often carries the boolean result back. Around this work the job is made
 * the selected one for a while, through a temporary job or a job lock, and the earlier selection
 * is restored afterwards or the live job is selected. Dialogs raised from background work go
 * through the ISynchronizeInvoke given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Collections;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.JobManager.Properties;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.ConflictManager.Desktop;
using System.Threading;
using Autodesk.Map.IM.Tools.Localization;
using OperationCanceledException = Autodesk.Map.IM.Exception.OperationCanceledException;
using Application = System.Windows.Forms.Application;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;

namespace Autodesk.Map.IM.JobManager.Desktop
{
    /// <summary>
    /// Holds no state of its own besides the document, the invoker used to reach the UI thread and
    /// the owner window for dialogs, so one instance can serve every job action of a document.
    /// </summary>
    internal class CommonJobFunctions
    {
        #region Variables

        /// <summary>
        /// Document whose connection, job list and map every action uses; set once in the
        /// constructor and never null.
        /// </summary>
        private readonly Document document;
        /// <summary>
        /// Used to marshal dialogs onto the thread that owns the UI when a background job runs with
        /// DoJobInGuiThread set to false; InvokeRequired decides whether to Invoke or to call
        /// directly.
        /// </summary>
        private readonly System.ComponentModel.ISynchronizeInvoke synchronyzeObject;
        /// <summary>
        /// Raw owner reference; read it through Owner, which hides a disposed form.
        /// </summary>
        private Form owner;

        #endregion Variables

        #region Constructor

        /// <summary>
        /// Both arguments are required; a null for either throws ArgumentNullException before any
        /// field is set.
        /// </summary>
        internal CommonJobFunctions(Document document, System.ComponentModel.ISynchronizeInvoke synchronyzeObject)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            if (synchronyzeObject == null)
                throw new ArgumentNullException("synchronyzeObject");

            this.document = document;
            this.synchronyzeObject = synchronyzeObject;
        }

        #endregion Constructor

        #region Properties

        public Document Document
        {
            get
            {
                return this.document;
            }
        }

        /// <summary>
        /// Returns null instead of a disposed form, so message boxes and dialogs opened after the
        /// owner window is closed get no owner rather than a dead one.
        /// </summary>
        public Form Owner
        {
            get
            {
                return (this.owner == null || this.owner.IsDisposed) ? null : this.owner;
            }
            set
            {
                this.owner = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Moves a whole job to a state the user picks. Returns true only when the background
        /// ChangeState call reports success. Steps in order: pick a reachable state, make the job
        /// the selected one (temporarily if needed), abort on conflicts or when the user declines
        /// the concurrent-job warning, ask once for each password-protected transition, then run
        /// ChangeJobState_BackgroundJob under a status form. A null job, an empty reachable list, a
        /// cancelled dialog or a wrong password all give false.
        /// </summary>
        public bool ChangeState(Job job)
        {
            if (job == null)
                return false;

            // With no reachable states there is nothing to offer in the selection form, so the
            // user gets an error and nothing changes.
            if (job.ReachableJobStates.Length == 0)
            {
                MessageBox.Show(
                    Owner, 
                    Resources.noReachableStates, 
                    Resources.jobManager,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return false;
            }

            // The form only lists the job's reachable states; SelectedState is read later, after
            // the job has been made the selected one.
            FormSelectStateJob selectStates = new FormSelectStateJob(job.Name, job.ReachableJobStates, this.Document);
            selectStates.Owner = this.Owner;
            selectStates.ShowDialog();

            if (selectStates.DialogResult != DialogResult.OK)
                return false;

            // The draw burst covers the temporary job switch, the state change and the restore in
            // finally, and is disposed when the block ends.
            using (Document.Map.InitiateDrawBurst())
            {
                Job temporaryJob = null;

                // If the job is already the selected one, SetTemporaryJob is skipped and
                // temporaryJob stays null. If the switch fails, the whole block is skipped and the
                // method falls through to return false.
                if (job.Equals(Document.Connection.Jobs.Selected) || JobSupport.SetTemporaryJob(Document, job, out temporaryJob))
                {
                    try
                    {
                        // Lets pending window messages be handled after the job switch, before the
                        // conflict check opens its own UI.
                        Application.DoEvents();

                        JobState state = selectStates.SelectedState;

                        // test for conflicts
                        if (JobConflictExplorer.CheckForConflicts(
                            this.Document,
                            job,
                            state, 
                            job.JobTopics, 
                            false, 
                            this.Owner) == JobConflictExplorer.Status.HasConflicts) 
                        {
                            // Returning here still runs the finally below, so the temporary
                            // selection is undone even when conflicts stop the change.
                            return false;
                        }

                        // Test for concurrent Jobs
                        if (this.ShowJobStateWarning(job))
                            return false;

                        // eventuelle passwoerter bestimmen
                        ICollection transitions = job.GetPasswordProtectedJobStateTransitions(state);
                        // Maps each protected transition to the password the user typed; the table
                        // is handed unchanged to Job.ChangeState on the background thread.
                        Hashtable passwordTransitions = new Hashtable();

                        foreach (JobStateTransition passwordTransition in transitions)
                        {
                            // The ContainsKey guard makes sure that a transition listed more than
                            // once in the collection prompts only once. A cancelled prompt or a
                            // failed CheckPassword ends the whole change before any state is
                            // touched.
                            if (!passwordTransitions.ContainsKey(passwordTransition))
                            {
                                FormJobPassword formPassword = new FormJobPassword(this.Document, passwordTransition.PredecessorState, state);
                                formPassword.Owner = this.Owner;

                                if (formPassword.ShowDialog() != DialogResult.OK)
                                    return false;

                                if (!passwordTransition.CheckPassword(formPassword.Password))
                                {
                                    MessageBox.Show(
                                        Owner,
                                        Resources.errWrongPassword,
                                        Resources.jobManager,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                                    return false;
                                }

                                passwordTransitions.Add(passwordTransition, formPassword.Password);
                            }
                        }

                        // ChangeJobState_BackgroundJob gets the three containers below in this
                        // order: job, target state, password table.
                        Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer> jobAction = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer>(this.ChangeJobState_BackgroundJob);

                        StatusForm<ObjectContainer> statusForm = StatusForm<ObjectContainer>.CreateContinuousForm(jobAction);
                        statusForm.CancelButtonEnabled = false;
                        statusForm.CancelButtonVisible = false;

                        // oc1 carries the job in and the boolean result out: the background method
                        // overwrites O with a bool, which is read back after the dialog closes.
                        ObjectContainer oc1 = new ObjectContainer();
                        oc1.O = job;

                        ObjectContainer oc2 = new ObjectContainer();
                        oc2.O = state;

                        ObjectContainer oc3 = new ObjectContainer();
                        oc3.O = passwordTransitions;

                        statusForm.SetParameters(oc1, oc2, oc3);
                        // The work runs off the GUI thread, which is why the background method
                        // reports through ShowMessageBoxInUiThread.
                        statusForm.DoJobInGuiThread = false;
                        statusForm.Owner = this.Owner;

                        statusForm.ShowDialog();

                        // Safe to cast because ChangeJobState_BackgroundJob writes true into this
                        // container before anything else, and ChangeState's result replaces it
                        // only on a normal return.
                        bool success = (bool)oc1.O;

                        // Clearing temporaryJob on failure changes what finally does: instead of
                        // ResetJob it runs CheckJobStateAndSelectLive.
                        if (!success)
                            temporaryJob = null;

                        return success;
                    }
                    finally
                    {
                        // Exactly one of the two runs. After a successful change through a
                        // temporary switch, the earlier selection is restored. When the job was
                        // already selected, or the change failed, the live job is chosen if the
                        // current selection qualifies.
                        if (temporaryJob != null)
                        {
                            this.ResetJob(temporaryJob);
                        }
                        else
                        {
                            this.CheckJobStateAndSelectLive();
                        }
                    }
                }
            }

            // Reached when SetTemporaryJob fails for a job that is not already selected.
            return false;
        }

        /// <summary>
        /// Changes the state of topics the user picks from one job. The target states offered are
        /// those every selected topic can reach or is already in, minus delete states, and minus
        /// the shared current state when all topics already share one. After one conflict check and
        /// one concurrency warning for the set, each topic not already in the target state is
        /// changed in its own status dialog. The finally block resets any temporary job and then
        /// always runs CheckJobStateAndSelectLive.
        /// </summary>
        public void ChangeStatePerTopic(Job job)
        {
            if (job == null)
                return;

            // Test each topic for consistence
            IList<JobTopic> topics = new List<JobTopic>();

            // Only topics not yet in a final state are offered for selection.
            foreach (JobTopic t in job.JobTopics)
            {
                if (!t.InFinalState)
                    topics.Add(t);
            }

            FormSelectTopicJob selectTopic = new FormSelectTopicJob(this.Document, topics);
            selectTopic.Owner = this.Owner;
            selectTopic.ShowDialog();
            IList<JobTopic> selectedTopics = selectTopic.SelectedJobTopics;

            // An empty selection is treated like a cancel, which also keeps selectedTopics[0]
            // below from being read on an empty list.
            if (selectTopic.DialogResult != DialogResult.OK || selectedTopics.Count == 0)
                return;

            using (Document.Map.InitiateDrawBurst())
            {
                Job temporaryJob = null;

                if (Document.Connection.Jobs.Selected == job || JobSupport.SetTemporaryJob(Document, job, out temporaryJob))
                {
                    try
                    {
                        Application.DoEvents();

                        JobState[] reachableJobStates;

                        // calculate reachable states for selected topics
                        if (selectedTopics.Count != 0)
                        {
                            // Builds the intersection of every topic's reachable states plus its
                            // current state. Example: topic A is in S1 and can reach S2 and S3;
                            // topic B is in S2 and can reach S3 and S4. Then the set for A is
                            // {S1,S2,S3}, B adds {S2,S3,S4}, and the intersection is {S2,S3}.
                            // Because S1 differs from S2, isEqualState is false and both states
                            // are offered.
                            Autodesk.Map.IM.Collections.Generic.HashSet<JobState> set = Autodesk.Map.IM.Collections.Generic.HashSet<JobState>.Items(
                                EqualityComparers.DefaultEqualityComparer<JobState>.Instance,
                                selectedTopics[0].ReachableJobStates);

                            set.Put(selectedTopics[0].CurrentJobState);
                            bool isEqualState = true;

                            for (int i = 1; i < selectedTopics.Count; i++)
                            {
                                List<JobState> reachableStates = new List<JobState>(selectedTopics[i].ReachableJobStates);
                                reachableStates.Add(selectedTopics[i].CurrentJobState);

                                set = Autodesk.Map.IM.Collections.Generic.HashSet<JobState>.Intersection(
                                    set.Comparer,
                                    set,
                                    reachableStates);

                                // States are compared by ID here, while the set relies on the
                                // default JobState comparer.
                                if (selectedTopics[0].CurrentJobState.ID != selectedTopics[i].CurrentJobState.ID)
                                    isEqualState = false;
                            }

                            // Delete states are never offered through this path, even when every
                            // topic could reach one.
                            foreach (JobState jobState in Document.Connection.JobStates)
                            {
                                if (jobState.DeleteState)
                                    set.Remove(jobState);
                            }

                            // When every topic already sits in the same state, moving to it would
                            // change nothing, so it is removed. With topics that differ, the
                            // current state of one topic stays a valid target for the others.
                            if (isEqualState)
                                set.Remove(selectedTopics[0].CurrentJobState);

                            // The set is copied in its own enumeration order, so the order in the
                            // form follows the set and not the order of the states.
                            reachableJobStates = new JobState[set.Count];
                            set.CopyTo(reachableJobStates, 0);
                        }
                        else
                        {
                            reachableJobStates = new JobState[0];
                        }

                        // Do not show FormSelectState if there are no reachable states in the intersection
                        if (reachableJobStates.Length == 0)
                        {
                            MessageBox.Show(
                                Owner,
                                Resources.noReachableStates,
                                Resources.jobManager,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);

                            return;
                        }

                        // Display FormSelectState
                        FormSelectStateJob selectStates = new FormSelectStateJob(job.Name, reachableJobStates, this.Document);
                        selectStates.Advice = Resources.setNewState;
                        selectStates.Owner = this.Owner;
                        selectStates.ShowDialog();

                        if (selectStates.DialogResult != DialogResult.OK)
                            return;

                        JobState state = selectStates.SelectedState;

                        // test for conflicts
                        if (JobConflictExplorer.CheckForConflicts(
                            this.Document, 
                            job,
                            state, 
                            selectedTopics, 
                            false,
                            this.Owner) == JobConflictExplorer.Status.HasConflicts) 
                        {
                            return;
                        }

                        // Test for concurrent Jobs
                        if (this.ShowJobTopicStateWarning(selectedTopics))
                            return;

                        // eventuelle passwoerter bestimmen
                        Hashtable passwordTransitions = new Hashtable();

                        // Each topic gets its own password check and status dialog, so an earlier
                        // topic may already have changed when a later one fails or is cancelled.
                        foreach (JobTopic selectedTopic in selectedTopics)
                        {
                            // Topics already in the target state are skipped entirely: no password
                            // prompt and no ChangeState call.
                            if (!selectedTopic.CurrentJobState.Equals(state))
                            {
                                JobStateTransition transition = selectedTopic.GetJobStateTransition(state);

                                String passwordTransition = null;

                                if (transition != null && transition.PasswordProtected)
                                {
                                    // Unlike the whole-job path, this table is keyed by target
                                    // state. Topics moving to the same state share one prompt, and
                                    // the password entered for the first topic is reused for the
                                    // rest.
                                    if (!passwordTransitions.ContainsKey(state))
                                    {
                                        FormJobPassword formPassword = new FormJobPassword(this.Document, selectedTopic.CurrentJobState, state);
                                        formPassword.Owner = this.Owner;
                                        formPassword.ShowDialog();

                                        if (formPassword.DialogResult != DialogResult.OK)
                                            return;

                                        if (!transition.CheckPassword(formPassword.Password))
                                        {
                                            this.Document.ApplicationObject.MessageBox(
                                                Resources.errWrongPassword,
                                                ProductInfo.CurrentProductName);
                                            return;
                                        }

                                        passwordTransition = formPassword.Password;
                                        passwordTransitions.Add(state, passwordTransition);
                                    }
                                }

                                // The anonymous method reads the topic, the state and the password
                                // table from the containers and looks up the password by state,
                                // matching how the table is keyed above.
                                Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer> jobAction = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer>(
                                delegate(IStatusDisplay form, ObjectContainer[] obj)
                                {
                                    JobTopic topic = obj[0].O as JobTopic;
                                    JobState state2 = obj[1].O as JobState;
                                    Hashtable table = obj[2].O as Hashtable;

                                    // Seeding true means that after a caught conflict or
                                    // cancellation exception, the container still holds a bool
                                    // that the UI thread can cast.
                                    obj[0].O = true;

                                    try
                                    {
                                        obj[0].O = topic.ChangeState(state2, (String)table[state2]);
                                    }
                                    catch (JobStateConflictException ex)
                                    {
                                        this.ShowJobTopicStateException(ex, topic, state2);
                                    }
                                    catch (OperationCanceledException ex)
                                    {
                                        ShowMessageBoxInUiThread(
                                            ex.Message,
                                            Resources.jobManager,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                                    }
                                });

                                StatusForm<ObjectContainer> statusForm = StatusForm<ObjectContainer>.CreateContinuousForm(jobAction);
                                statusForm.CancelButtonEnabled = false;
                                statusForm.CancelButtonVisible = false;
                                statusForm.Owner = this.Owner;

                                ObjectContainer oc1 = new ObjectContainer();
                                oc1.O = selectedTopic;

                                ObjectContainer oc2 = new ObjectContainer();
                                oc2.O = state;

                                ObjectContainer oc3 = new ObjectContainer();
                                oc3.O = passwordTransitions;

                                statusForm.SetParameters(oc1, oc2, oc3);
                                statusForm.DoJobInGuiThread = false;
                                statusForm.ShowDialog();

                                // A failed topic clears temporaryJob, so the finally block skips
                                // ResetJob. Later topics in the loop still run.
                                bool success = (bool)oc1.O;

                                if (!success)
                                {
                                    temporaryJob = null;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // The temporary job is reset first, and CheckJobStateAndSelectLive then
                        // runs in every case, unlike the whole-job variant where only one of the
                        // two runs.
                        if (temporaryJob != null)
                        {
                            this.ResetJob(temporaryJob);
                        }

                        this.CheckJobStateAndSelectLive();
                    }
                }
            }
        }

        /// <summary>
        /// Changes one topic's state. The state is picked before the job is made selected, then the
        /// same conflict, concurrency and password checks run for a one-element topic list. The
        /// password is passed as a plain string rather than a table.
        /// </summary>
        public void ChangeState(JobTopic jobTopic)
        {
            if (jobTopic == null)
                return;

            Job job = jobTopic.Job;

            FormSelectStateJob selectStates = new FormSelectStateJob(jobTopic.Topic.Name, jobTopic.ReachableJobStates, this.Document);
            selectStates.Text = Resources.jobstate;
            selectStates.Advice = Resources.setStateforTopic;
            // Shows the topic's caption, or its name when the caption is null.
            selectStates.JobTitle = string.Format(CultureInfo.CurrentCulture, Resources.selectedTopic, (jobTopic.Topic.Caption ?? jobTopic.Topic.Name));
            selectStates.Owner = this.Owner;
            selectStates.ShowDialog();

            if (selectStates.DialogResult != DialogResult.OK)
                return;

            using (Document.Map.InitiateDrawBurst())
            {
                Job temporaryJob = null;

                if (this.Document.Connection.Jobs.Selected == job || JobSupport.SetTemporaryJob(Document, job, out temporaryJob))
                {
                    try
                    {
                        Application.DoEvents();

                        JobState state = selectStates.SelectedState;

                        // The conflict check and the concurrency warning take lists, so the single
                        // topic is wrapped in one.
                        IList<JobTopic> t = new List<JobTopic>();
                        t.Add(jobTopic);

                        // test for conflicts
                        if (JobConflictExplorer.CheckForConflicts(
                            this.Document, 
                            job,
                            state, 
                            t, 
                            false,
                            this.Owner) == JobConflictExplorer.Status.HasConflicts) 
                        {
                            return;
                        }

                        // Test for concurrent Jobs
                        if (this.ShowJobTopicStateWarning(t))
                            return;

                        // eventuelle passwoerter bestimmen
                        JobStateTransition transition = jobTopic.GetJobStateTransition(state);

                        String passwordTransition = null;

                        // Only one transition is involved, so at most one password prompt appears
                        // and no table is kept.
                        if (transition.PasswordProtected)
                        {
                            FormJobPassword formPassword = new FormJobPassword(this.Document, jobTopic.CurrentJobState, state);
                            formPassword.Owner = this.Owner;
                            formPassword.ShowDialog();

                            if (formPassword.DialogResult != DialogResult.OK)
                                return;

                            if (!transition.CheckPassword(formPassword.Password))
                            {
                                this.Document.ApplicationObject.MessageBox(
                                    Resources.errWrongPassword);
                                return;
                            }

                            passwordTransition = formPassword.Password;
                        }

                        Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer> jobAction = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer>(
                            delegate(IStatusDisplay form, ObjectContainer[] obj)
                            {
                                JobTopic topic = obj[0].O as JobTopic;
                                JobState state2 = obj[1].O as JobState;
                                // The third container holds a string here, or null when the
                                // transition is not protected.
                                String table = obj[2].O as String;

                                obj[0].O = true;

                                try
                                {
                                    obj[0].O = topic.ChangeState(state2, table);
                                }
                                catch (JobStateConflictException ex)
                                {
                                    this.ShowJobTopicStateException(ex, topic, state2);
                                }
                                catch (OperationCanceledException ex)
                                {
                                    ShowMessageBoxInUiThread(
                                        ex.Message,
                                        Resources.jobManager,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                                }
                            });

                        StatusForm<ObjectContainer> statusForm = StatusForm<ObjectContainer>.CreateContinuousForm(jobAction);
                        statusForm.CancelButtonEnabled = false;
                        statusForm.CancelButtonVisible = false;
                        statusForm.Owner = this.Owner;

                        ObjectContainer oc1 = new ObjectContainer();
                        oc1.O = jobTopic;

                        ObjectContainer oc2 = new ObjectContainer();
                        oc2.O = state;

                        ObjectContainer oc3 = new ObjectContainer();
                        // A null password goes through unchanged, and the background call receives
                        // null for an unprotected transition.
                        oc3.O = passwordTransition;

                        statusForm.SetParameters(oc1, oc2, oc3);
                        statusForm.DoJobInGuiThread = false;
                        statusForm.ShowDialog();

                        bool success = (bool)oc1.O;

                        if (!success)
                        {
                            temporaryJob = null;
                        }
                    }
                    finally
                    {
                        if (temporaryJob != null)
                        {
                            this.ResetJob(temporaryJob);
                        }

                        this.CheckJobStateAndSelectLive();
                    }
                }
            }
        }

        /// <summary>
        /// Creates a job from the values in FormCreateJob, adds it to the connection, makes it the
        /// selected job and remembers its ID. If any topic has a feature class with a perimeter
        /// feature class, it offers the perimeter form. The delegate lets a caller host that form
        /// without blocking; without it the form opens as a separate taskbar window.
        /// </summary>
        public void CreateJob(GenericDelegate<Form> showFormNonBlockingDelegate)
        {
            FormCreateJob form = new FormCreateJob(this.Document);
            form.Owner = this.Owner;
            form.ShowDialog();

            if (form.DialogResult == DialogResult.OK)
            {
                Job job = new Job(this.Document.Connection, form.JobTemplate);

                // A blank name gets a GUID so the job can be added. Once the database has given it
                // an ID, it is renamed below.
                if (String.IsNullOrEmpty(form.JobName))
                {
                    job.Name = Guid.NewGuid().ToString();
                }
                else
                {
                    job.Name = form.JobName;
                }

                job.DateCreated = form.JobCreatDateTime;
                job.UserCreated = form.JobCreater;
                job.Commentary = form.JobComment;

                // Check if job name already exists
                if (this.Document.Connection.Jobs[job.Name] != null)
                {
                    MessageBox.Show(
                        this.Owner,
                        Resources.JobNameExists,
                        Resources.jobManager,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }

                try
                {
                    // AddJob returning false stops creation; exceptions from it are handled by the
                    // catch clauses below.
                    if (!this.Document.Connection.Jobs.AddJob(job))
                    {
                        MessageBox.Show(
                            this.Owner,
                            Resources.noJobCreation,
                            Resources.jobManager,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                        return;
                    }
                    else
                    {
                        // Only jobs added under the GUID name are renamed. The new name is
                        // NewJobTemplate formatted with the new ID, and it is applied only if no
                        // job already uses it; otherwise the GUID name stays.
                        if (String.IsNullOrEmpty(form.JobName))
                        {
                            // Create new name for job if template name already exists
                            string templateName = string.Format(CultureInfo.CurrentCulture, Resources.NewJobTemplate, job.ID);
                            if (this.Document.Connection.Jobs[templateName] == null)
                            {
                                try
                                {
                                    job.Name = templateName;
                                    job.Update();
                                }
                                catch (System.Exception ex)
                                {
                                    // After a failed rename the job list is reloaded and the job
                                    // fetched again by ID, so the local reference matches the
                                    // stored row. A cancellation is swallowed here and creation
                                    // goes on under the old name; any other exception is rethrown.
                                    this.Document.Connection.Jobs.Reset();
                                    job = this.Document.Connection.Jobs[job.ID];
                                    if (!(ex is OperationCanceledException))
                                        throw;
                                    //  //  bubble other exceptions -> method caller will handle them
                                }
                            }
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation during AddJob or the rename handling ends creation with the
                    // no-creation message.
                    this.ShowMessageBoxInUiThread(
                        Resources.noJobCreation,
                        Resources.jobManager,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }
                catch (UniqueConstraintViolatedException)
                {
                    // A unique-constraint violation is reported as a duplicate name, covering a
                    // name clash the earlier lookup did not catch.
                    this.ShowMessageBoxInUiThread(
                        Resources.JobNameExists,
                        Resources.jobManager,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                string errorMessage = null;
                // A failure to select the new job is shown with the returned error text, and the
                // method stops before storing the last selected ID or asking about perimeters.
                if (!this.Document.Connection.Jobs.SetSelectedJob(job, out errorMessage))
                {
                    MessageBox.Show(
                        this.Owner,
                        String.Format(CultureInfo.CurrentCulture, Resources.ChangingSelectedJobToNewJobFailed, System.Environment.NewLine, errorMessage),
                        ProductInfo.CurrentProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }

                // Stored only after the selection succeeded.
                JobSettings.SetLastSelectedJobId(Document, job.ID);

                // Both loops stop at the first feature class that has a perimeter feature class;
                // one match is enough to ask the question.
                bool hasAnyPerimeterLayer = false;
                foreach (JobTopic topic in job.JobTopics)
                {
                    foreach (Autodesk.Map.IM.Data.FeatureClass featureClass in topic.FeatureClasses)
                    {
                        if (featureClass.PerimeterFeatureClass != null)
                        {
                            hasAnyPerimeterLayer = true;
                            break;
                        }
                    }
                    if (hasAnyPerimeterLayer) break;
                }

                if (hasAnyPerimeterLayer)
                {
                    // Lets the UI catch up after the selection change before the question box
                    // appears.
                    Application.DoEvents();

                    DialogResult question = MessageBox.Show(
                        this.Owner,
                        String.Format(CultureInfo.CurrentCulture, Resources.createPerimeterQuestion, System.Environment.NewLine),
                        ProductInfo.CurrentProductName,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                    if (question == DialogResult.Yes)
                    {
                        FormPerimeterJob dlgPerimeterJob = new FormPerimeterJob(job, this.Document);
                        if (showFormNonBlockingDelegate != null)
                        {
                            showFormNonBlockingDelegate(dlgPerimeterJob);
                        }
                        else
                        {
                            dlgPerimeterJob.ShowInTaskbar = true;
                            dlgPerimeterJob.Show();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes a job by moving it to the first reachable delete state, after the user confirms
        /// and enters the password for each protected transition. If the job cannot reach a delete
        /// state, the method returns silently after the confirmation. The job is always switched in
        /// through a temporary job, and the earlier selection is always restored in finally.
        /// </summary>
        public void DeleteJob(Job job)
        {
            if (job == null)
                return;

            DialogResult question = MessageBox.Show(
                Owner,
                String.Format(CultureInfo.CurrentCulture, Resources.deleteJobQuestion, job.Name),
                ProductInfo.CurrentProductName,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (DialogResult.Yes != question)
                return;

            // test, if the job has a final state
            JobState targetState = null;

            // Only the first delete state in ReachableJobStates is used, even when several are
            // reachable.
            foreach (JobState state in job.ReachableJobStates)
            {
                if (state.DeleteState)
                {
                    targetState = state;
                    break;
                }
            }

            if (targetState == null)
                return;

            // passwortgeschuetzte transitionen bestimmen
            ICollection transitions = job.GetPasswordProtectedJobStateTransitions(targetState);
            // Keyed by transition. The prompt names the transition's own predecessor and successor
            // states, and the background job later looks passwords up by the transition of each
            // topic.
            Hashtable passwordTransitions = new Hashtable();

            foreach (JobStateTransition passwordTransition in transitions)
            {
                if (!passwordTransitions.ContainsKey(passwordTransition))
                {
                    FormJobPassword formPassword = new FormJobPassword(this.Document, passwordTransition.PredecessorState, passwordTransition.SuccessorState);
                    formPassword.Owner = this.Owner;

                    if (formPassword.ShowDialog() != DialogResult.OK)
                        return;

                    if (!passwordTransition.CheckPassword(formPassword.Password))
                    {
                        MessageBox.Show(
                            Owner,
                            Resources.errWrongPassword,
                            Resources.jobManager,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return;
                    }

                    passwordTransitions.Add(passwordTransition, formPassword.Password);
                }
            }

            using (Document.Map.InitiateDrawBurst())
            {
                Job temporaryJob;
                // Unlike the state-change paths, there is no check for the job already being
                // selected: SetTemporaryJob is required, and its failure ends the delete.
                if (!JobSupport.SetTemporaryJob(Document, job, out temporaryJob))
                    return;

                try
                {
                    Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer> jobAction = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer>(this.DeleteJob_BackgroundJob);
                    StatusForm<ObjectContainer> statusForm = StatusForm<ObjectContainer>.CreateContinuousForm(jobAction);
                    statusForm.CancelButtonEnabled = false;
                    statusForm.CancelButtonVisible = false;
                    statusForm.Value = 0;
                    statusForm.Owner = this.Owner;

                    ObjectContainer oc1 = new ObjectContainer();
                    oc1.O = job;

                    ObjectContainer oc2 = new ObjectContainer();
                    // The topic list is captured here and compared in the background with
                    // job.JobTopics to choose between a whole-job change and a topic-by-topic
                    // change.
                    oc2.O = job.JobTopics;

                    ObjectContainer oc3 = new ObjectContainer();
                    oc3.O = targetState;

                    ObjectContainer oc4 = new ObjectContainer();
                    oc4.O = passwordTransitions;

                    statusForm.SetParameters(oc1, oc2, oc3, oc4);
                    statusForm.DoJobInGuiThread = false;
                    statusForm.ShowDialog();
                }
                finally
                {
                    // reset to old selected Job
                    this.ResetJob(temporaryJob);
                }
            }
        }

        /// <summary>
        /// Runs the conflict explorer for a job against a state the user picks, without changing
        /// the state. The job is locked as the temporary job for the duration and unlocked when the
        /// lock is disposed. If the check reports NoConflictsToSolve, an information box says so.
        /// </summary>
        public void CheckJobConflics(Job job)
        {
            if (job == null)
                return;

            if (job.ReachableJobStates.Length == 0)
            {
                MessageBox.Show(Owner,
                    Resources.noReachableStates,
                    Resources.jobManager,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            FormSelectStateJob selectStates = new FormSelectStateJob(job.Name, job.ReachableJobStates, this.Document);
            selectStates.Text = String.Format(CultureInfo.CurrentCulture, Resources.selectJobState_Check_Title);
            selectStates.Advice = String.Format(CultureInfo.CurrentCulture, Resources.selectJobState_Check_Advise);
            selectStates.HelpContext = Resources.help_FormFeatureConflictExplorer;
            selectStates.Owner = this.Owner;
            selectStates.ShowDialog();

            if (selectStates.DialogResult != DialogResult.OK)
                return;

            // Lock job so that it cannot be modified in here
            string errorMessage;
            // SetAndLockTemporaryJob returns null on failure and fills errorMessage, which is
            // shown as is.
            IDisposable jobLock = JobLock.SetAndLockTemporaryJob(Document.Connection, job, out errorMessage);
            if(jobLock == null)
            {
                Document.ApplicationObject.MessageBox(errorMessage, ProductInfo.CurrentProductName);
                return;
            }

            using (jobLock)
            {
                if (JobConflictExplorer.CheckForConflicts(
                    this.Document,
                    job,
                    selectStates.SelectedState,
                    job.JobTopics,
                    true,
                    this.Owner) == JobConflictExplorer.Status.NoConflictsToSolve)
                {
                    MessageBox.Show(Owner,
                        Resources.noConflictsFound,
                        Resources.jobManager,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Rolls back all modifications of a job. The job is locked as the temporary job before the
        /// user is asked, so a "No" answer still releases the lock through the using block. The
        /// rollback runs off the GUI thread in DeleteAllModification_BackgroundJob.
        /// </summary>
        public void DeleteAllModification(Job job)
        {
            if (job == null)
                return;

            string errorMessage;
            IDisposable jobLock = JobLock.SetAndLockTemporaryJob(Document.Connection, job, out errorMessage);
            if (jobLock == null)
            {
                Document.ApplicationObject.MessageBox(errorMessage, ProductInfo.CurrentProductName);
                return;
            }
            using (jobLock)
            {
                DialogResult question = MessageBox.Show(
                    Owner,
                    Resources.undoAllQuestion,
                    ProductInfo.CurrentProductName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (DialogResult.Yes != question)
                    return;

                Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer> jobAction = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer>(this.DeleteAllModification_BackgroundJob);
                StatusForm<ObjectContainer> statusForm = StatusForm<ObjectContainer>.CreateContinuousForm(jobAction);
                statusForm.CancelButtonEnabled = false;
                statusForm.CancelButtonVisible = false;
                statusForm.Owner = this.Owner;

                ObjectContainer oc1 = new ObjectContainer();
                oc1.O = job;

                statusForm.SetParameters(oc1);
                statusForm.DoJobInGuiThread = false;
                statusForm.ShowDialog();
            }
        }

        /// <summary>
        /// Same flow for a single topic, locking the topic's job. The rollback runs in an anonymous
        /// background method, and a false result from Rollback is reported there.
        /// </summary>
        public void DeleteAllModification(JobTopic jobTopic)
        {
            if (jobTopic == null)
                return;

            string errorMessage;
            IDisposable jobLock = JobLock.SetAndLockTemporaryJob(Document.Connection, jobTopic.Job, out errorMessage);
            if (jobLock == null)
            {
                Document.ApplicationObject.MessageBox(errorMessage, ProductInfo.CurrentProductName);
                return;
            }
            using (jobLock)
            {
                DialogResult question = MessageBox.Show(
                    Owner,
                    Resources.undoAllChanges,
                    ProductInfo.CurrentProductName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (DialogResult.Yes != question)
                    return;

                Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer> jobAction = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer>(
                    delegate(IStatusDisplay form, ObjectContainer[] obj)
                    {
                        JobTopic topic = obj[0].O as JobTopic;

                        if (!topic.Rollback())
                        {
                            MessageBox.Show(
                                Owner,
                                Resources.errOnDeleteAllModification,
                                ProductInfo.CurrentProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                    });

                StatusForm<ObjectContainer> statusForm = StatusForm<ObjectContainer>.CreateContinuousForm(jobAction);
                statusForm.CancelButtonEnabled = false;
                statusForm.CancelButtonVisible = false;

                ObjectContainer oc1 = new ObjectContainer();
                oc1.O = jobTopic;

                statusForm.SetParameters(oc1);
                statusForm.DoJobInGuiThread = false;
                statusForm.Owner = this.Owner;
                statusForm.ShowDialog();
            }
        }

        /// <summary>
        /// Performs the job rollback and turns every expected failure into a message box on the UI
        /// thread. A false return, a failure of one topic's rollback (named through its topic) and
        /// a cancellation are all reported. Other IndustryModelException types are rethrown unless
        /// IsDatabaseOperationException accepts them.
        /// </summary>
        private void DeleteAllModification_BackgroundJob(IStatusDisplay form, params ObjectContainer[] parameters)
        {
            Job job = parameters[0].O as Job;

            // Status
            if (form != null)
            {
                // The status line is set only when a display is supplied.
                form.Status = Resources.StatDeleteModifications;
            }

            try
            {
                if (!job.Rollback())
                {
                    ShowMessageBoxInUiThread(
                        Resources.undoError,
                        Resources.rollbackFailedTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            catch (JobTopicRollbackFailed jtrf)
            {
                string message = String.Format(CultureInfo.CurrentCulture, Resources.rollbackFailedMessage, jtrf.JobTopic.Topic.Name);
                ShowMessageBoxInUiThread(
                    message,
                    Resources.rollbackFailedTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (OperationCanceledException ex)
            {
                ShowMessageBoxInUiThread(
                    ex.Message,
                    Resources.rollbackFailedTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (IndustryModelException ex)
            {
                if (!IndustryModelException.IsDatabaseOperationException(ex))
                    throw;
                ShowMessageBoxInUiThread(
                    ex.Message,
                    Resources.rollbackFailedTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Asks whether to proceed when other jobs are working concurrently on any of this job's
        /// topics. Returns true when the caller should abort, which happens only when the user
        /// answers No. The job names from every topic's warning list are merged into a string set,
        /// so each name appears once. Example: topic A warns about J1 and J2, topic B about J2, so
        /// the message lists "J1, J2" with the plural text.
        /// </summary>
        private bool ShowJobStateWarning(Job job)
        {
            Autodesk.Map.IM.Collections.Generic.HashSet<String> concurrentJobs = new Autodesk.Map.IM.Collections.Generic.HashSet<String>(EqualityComparers.StringEqualityComparer.Instance);
            // The third argument is true here and false in the topic variant; the map sends each
            // topic to the names of the jobs that warn about it.
            MultiHashMap<JobTopic, String, List<String>> map = JobConflict.CheckWarnings(this.Document.Connection, job, true);

            foreach (JobTopic topic in map.Keys)
            {
                foreach (string s in map[topic])
                {
                    concurrentJobs.Put(s);
                }
            }

            if (concurrentJobs.Count > 0)
            {
                List<String> names = new List<String>();

                foreach (String s in concurrentJobs)
                {
                    names.Add(s);
                }

                string s1 = String.Join(", ", names.ToArray());
                string message;

                // Exactly one distinct name selects the singular message, more than one the
                // plural. The argument order, newline then names, is the same for both.
                if(concurrentJobs.Count > 1)
                {
                    message = String.Format(
                              CultureInfo.CurrentCulture,
                              Resources.concurrentJobsMessage,
                              System.Environment.NewLine,
                              s1);
                }
                else
                {
                    message = String.Format(
                              CultureInfo.CurrentCulture,
                              Resources.concurrentJobMessage,
                              System.Environment.NewLine,
                              s1);
                }

                // show warning
                DialogResult question = MessageBox.Show(
                    Owner,
                    message,
                            Resources.concurrentJobTitle,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button2);
                // No is the default button, so pressing Enter aborts the state change.
                if (question == DialogResult.No)
                    return true;

                return false;
            }

            return false;
        }

        /// <summary>
        /// Like ShowJobStateWarning, but only the warnings of the given topics count. The list must
        /// not be empty, because its first element supplies the job.
        /// </summary>
        private bool ShowJobTopicStateWarning(IList<JobTopic> topics)
        {
            Autodesk.Map.IM.Collections.Generic.HashSet<string> concurrentJobs = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(EqualityComparers.StringEqualityComparer.Instance);
            MultiHashMap<JobTopic, String, List<String>> map = JobConflict.CheckWarnings(this.Document.Connection, topics[0].Job, false);

            foreach (JobTopic topic in topics)
            {
                // Topics without warnings have no key in the map and are skipped instead of being
                // looked up.
                if (map.ContainsKey(topic))
                {
                    foreach (string s in map[topic])
                    {
                        concurrentJobs.Put(s);
                    }
                }
            }

            if (concurrentJobs.Count > 0)
            {
                List<String> names = new List<String>();

                foreach (String s in concurrentJobs)
                {
                    names.Add(s);
                }

                string s1 = String.Join(", ", names.ToArray());
                string message;

                if (concurrentJobs.Count > 1)
                {
                    message = String.Format(
                              CultureInfo.CurrentCulture,
                              Resources.concurrentJobsMessage,
                              System.Environment.NewLine,
                              s1);
                }
                else
                {
                    message = String.Format(
                              CultureInfo.CurrentCulture,
                              Resources.concurrentJobMessage,
                              System.Environment.NewLine,
                              s1);
                }

                // show warning
                DialogResult question = MessageBox.Show(
                    Owner,
                    message,
                            Resources.concurrentJobTitle,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button2);
                if (question == DialogResult.No)
                    return true;

                return false;
            }

            return false;
        }

        /// <summary>
        /// Moves selected features of a job into a new job and pushes that job forward to its final
        /// state. Every feature must belong to the given job by reference; any other throws
        /// InvalidOperationException before any UI appears. An empty collection does nothing. The
        /// work runs in PartialPosting_BackgroundJob, and the map is then regenerated from the
        /// modification log even if that work stopped early.
        /// </summary>
        public void PartialPost(Job job, ICollection<JobConflictFeature> featuresToMerge)
        {
            if(featuresToMerge == null)
                throw new ArgumentNullException("featuresToMerge");

            if (featuresToMerge.Count < 1)
                return;

            foreach (JobConflictFeature feature in featuresToMerge)
            {
                if(feature.Job != job)
                    throw new InvalidOperationException();
            }

            // The resulting text is used below as a second format string into which the counter is
            // inserted, so the name candidates differ only in the number.
            string message = String.Format(CultureInfo.CurrentCulture, Resources.PartialPostingJobName, job.Name, Resources.PartialPostingAppendix);
            //  //  ensure job name is unique
            string jobName = job.Name;
            {
                int i = 0;
                // Starts from the job's own name. While a job with the candidate name exists, the
                // counter goes 0, 1, 2 and so on, and the first free candidate becomes the new
                // job's name.
                while (this.Document.Connection.Jobs[jobName] != null)
                {
                    jobName = String.Format(CultureInfo.InvariantCulture, message, i);
                    ++i;
                }
            }

            // The question shows the number of features and the chosen name; any answer other than
            // Yes leaves everything unchanged.
            if (MessageBox.Show(Owner, String.Format(CultureInfo.CurrentCulture, Resources.PartialPostingConfirmQuestion, featuresToMerge.Count, jobName), ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
#region New Job Creation
                using (Document.Map.InitiateDrawBurst(false))
                {
                    Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object> bgJob = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object>(this.PartialPosting_BackgroundJob);
                    StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(bgJob);
                    statusForm.CancelButtonEnabled = false;
                    statusForm.CancelButtonVisible = false;

                    // This status form is typed on object, so the job, the name and the feature
                    // collection are passed directly, without ObjectContainer wrappers.
                    statusForm.SetParameters(job, jobName, featuresToMerge);
                    statusForm.DoJobInGuiThread = false;
                    statusForm.Owner = this.Owner;
                    statusForm.ShowDialog();
                }

                // Runs after the status dialog has closed and the draw burst has been disposed.
                Document.Map.RegenenerateFromModificationLog();
#endregion New Job Creation
            }
        }

        /// <summary>
        /// Order matters: clone an empty job, find a merge path to the final state, collect every
        /// password, and only then add the new job to the connection, extract the features into it
        /// and advance its topics along the path. A missing path, a cancelled prompt or a wrong
        /// password returns before AddJob, so nothing is stored in those cases.
        /// </summary>
        private void PartialPosting_BackgroundJob(IStatusDisplay form, params Object[] parameters)
        {
            Job currentJob = parameters[0] as Job;
            String jobName = parameters[1] as String;
            ICollection<JobConflictFeature> selectedFeatures = parameters[2] as ICollection<JobConflictFeature>;

            //  //  clone job excluding features
            form.Status = Resources.PPCloneJob;
            // The clone gets the unique name chosen by PartialPost.
            Job newJob = currentJob.CloneEmptyJob(jobName);

            //  //  determine merge path
            form.Status = Resources.PPSearchMergePath;
            HashMap<JobTopic, IList<JobState>> mergePath;
            IList<JobStateTransition> passwordTransitions;
            // Gives, for each topic, the ordered states to pass through, and the transitions on
            // that path that need a password.
            if (!JobSupport.TryGetMergePathToFinalState(Document.Connection, newJob, out mergePath, out passwordTransitions))
            {
                MessageBox.Show(this.Owner,
                    String.Format(CultureInfo.CurrentCulture, Resources.MergeToFinalStateFailed, newJob.Name),
                    ProductInfo.CurrentProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            //    //determine passwords
            Dictionary<JobStateTransition, String> transitionsToPassword = new Dictionary<JobStateTransition, String>();
            foreach (JobStateTransition transition in passwordTransitions)
            {
                DialogResult formResult = DialogResult.Cancel;
                string password = null;
                // formResult and password are captured by the anonymous method, so their values
                // set on the UI thread are readable here once Invoke returns.
                GenericDelegate showPasswordForm = new GenericDelegate(
                    delegate
                    {
                        FormJobPassword formPassword = new FormJobPassword(this.Document,
                            transition.PredecessorState,
                            transition.SuccessorState);
                        formPassword.Owner = this.Owner;
                        formResult = formPassword.ShowDialog();
                        password = formPassword.Password;
                    });
                // The password dialog must belong to the UI thread; when already on it, the
                // delegate is called directly.
                if (synchronyzeObject.InvokeRequired)
                    synchronyzeObject.Invoke(showPasswordForm, null);
                else
                    showPasswordForm();
                if (formResult == DialogResult.OK)
                {
                    if (!transition.CheckPassword(password))
                    {
                        MessageBox.Show(this.Owner,
                            String.Format(CultureInfo.CurrentCulture, Resources.errWrongPassword, newJob.Name),
                            ProductInfo.CurrentProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return;
                    }
                    // The passwords are keyed by transition, which is how MultiStateChangeForward
                    // looks them up.
                    transitionsToPassword.Add(transition, password);
                }
                else
                {
                    //  //  cancelled/closed - abort
                    return;
                }
            }

             // The new job is stored only after all passwords are known. Its return value is not
             // checked before extraction begins.
             Document.Connection.Jobs.AddJob(newJob);

            try
            {
                form.Status = Resources.PPExtractFeatures;
                // A false return and a JobException both end the method with an error message,
                // leaving the new job added but not advanced.
                if (!currentJob.ExtractFeatures(newJob, selectedFeatures))
                {
                    MessageBox.Show(this.Owner,
                        String.Format(CultureInfo.CurrentCulture, Resources.FeatureExtractionFailed, String.Empty),
                        ProductInfo.CurrentProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }
            }
            catch (JobException jEx)
            {
                MessageBox.Show(this.Owner,
                    String.Format(CultureInfo.CurrentCulture, Resources.FeatureExtractionFailed, jEx.Message),
                    ProductInfo.CurrentProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            form.Status = Resources.PPChangeJobState;
            // Advances every topic of the new job along its merge path; a false return only
            // produces a warning.
            if (!MultiStateChangeForward(newJob, mergePath, transitionsToPassword))
            {
                MessageBox.Show(this.Owner,
                    String.Format(CultureInfo.CurrentCulture, Resources.MergeToFinalStateFailed, newJob.Name),
                    ProductInfo.CurrentProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Appends one line per conflicting feature to the message: the job name, the feature class
        /// caption, the FID and the localized operation. The error box has only an OK button, so
        /// the result is always that answer.
        /// </summary>
        private DialogResult ShowJobConflicts(String title, String message, System.Collections.ObjectModel.ReadOnlyCollection<JobConflictFeature> conflicts)
        {
            String details = String.Empty;

            foreach (JobConflictFeature conflict in conflicts)
            {
                // Each line comes from ShowJobConflictsTemplate; the strings are joined by
                // repeated concatenation in enumeration order.
                details += String.Format(CultureInfo.CurrentCulture, Resources.ShowJobConflictsTemplate,
                                    conflict.Job.Name,
                                    conflict.FeatureClass.Caption,
                                    conflict.FID.ToString(CultureInfo.CurrentCulture),
                                    Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription(conflict.JobOperation));
            }

            return MessageBox.Show(
                Owner,
                message + details,
                title,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Turns a job-level conflict exception into a message chosen by the direction of the
        /// change (backward, delete or forward). The message carries the conflict count, the job
        /// name and the target state name. Any other direction leaves title and message empty, and
        /// only the conflict list is shown.
        /// </summary>
        private void ShowJobStateException(JobStateConflictException e, Job job, JobState toState)
        {
            string message = "";
            string title = "";

            switch (e.Direction)
            {
                case JobStateConflictException.StateChangeDirection.backward:
                    title = Resources.dependenFeatuers;
                    message = String.Format(CultureInfo.CurrentCulture, Resources.backwardExceptionMessage, e.conflicts.Count, job.Name, System.Environment.NewLine, toState.Name);
                    break;
                case JobStateConflictException.StateChangeDirection.delete:
                    title = Resources.dependenFeatuers;
                    message = String.Format(CultureInfo.CurrentCulture, Resources.deleteExceptionMessage, e.conflicts.Count, job.Name, System.Environment.NewLine, toState.Name);
                    break;
                case JobStateConflictException.StateChangeDirection.forward:
                    title = Resources.overatake;
                    message = String.Format(CultureInfo.CurrentCulture, Resources.forwardExceptionMessage, e.conflicts.Count, job.Name, System.Environment.NewLine, toState.Name);
                    break;
            }

            ShowJobConflicts(title, message, e.conflicts);
        }

        /// <summary>
        /// The topic-level twin of ShowJobStateException: same direction switch, topic-specific
        /// texts, and the topic name in place of the job name.
        /// </summary>
        private void ShowJobTopicStateException(JobStateConflictException e, JobTopic jobtopic, JobState toState)
        {
            string message = string.Empty;
            string title = string.Empty;

            switch (e.Direction)
            {
                case JobStateConflictException.StateChangeDirection.backward:
                    title = Resources.jobDependendFeatures;
                    message = String.Format(CultureInfo.CurrentCulture, Resources.jobBackwardExceptionMessage, e.conflicts.Count, jobtopic.Topic.Name, System.Environment.NewLine, toState.Name);
                    break;
                case JobStateConflictException.StateChangeDirection.delete:
                    title = Resources.jobDependendFeatures;
                    message = String.Format(CultureInfo.CurrentCulture, Resources.jobDeleteExceptionMessage, e.conflicts.Count, jobtopic.Topic.Name, System.Environment.NewLine, toState.Name);
                    break;
                case JobStateConflictException.StateChangeDirection.forward:
                    title = Resources.jobOvertake;
                    message = String.Format(CultureInfo.CurrentCulture, Resources.jobForwardExceptionMessage, e.conflicts.Count, jobtopic.Topic.Name, System.Environment.NewLine, toState.Name);
                    break;
            }

            ShowJobConflicts(title, message, e.conflicts);
        }

        /// <summary>
        /// Restores the selection that was active before SetTemporaryJob and shows a warning with
        /// the returned error text when that fails.
        /// </summary>
        private void ResetJob(Job temporaryJob)
        {
            string errorMessage = null;
            if (!JobSupport.ResetTemporaryJob(this.Document, temporaryJob, out errorMessage))
            {
                MessageBox.Show(
                    Owner,
                    String.Format(Resources.ChangingBackSelectedJobFailed, System.Environment.NewLine, errorMessage),
                    Resources.jobManager,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Moves each topic of a job through its states in mergePath order, one step at a time, and
        /// returns false at the first step that cannot be taken. Each step needs exactly one
        /// starting transition from the topic's current state, a passing conflict check and a
        /// successful ChangeState. Earlier steps are not undone. The job is locked as the temporary
        /// job for the loop, and the selection from before the call is set again in finally.
        /// </summary>
        private bool MultiStateChangeForward(Job job, HashMap<JobTopic, IList<JobState>> mergePath, IDictionary<JobStateTransition, String> transitionsToPassword)
        {
            // Captured before the lock changes the selection, so finally can restore it.
            Job selectedJob = document.Connection.Jobs.Selected;

            string errorMessage;
            IDisposable jobLock = JobLock.SetAndLockTemporaryJob(Document.Connection, job, out errorMessage);
            if (jobLock == null)
            {
                MessageBox.Show(this.owner,
                    String.Format(CultureInfo.CurrentCulture, Resources.ChangingSelectedJobToNewJobFailed, job.Name, System.Environment.NewLine, errorMessage),
                    Resources.jobManager,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            try
            {
                // The lock is disposed when the using block is left by any return, before the
                // finally block restores the old selection.
                using (jobLock)
                {
                    foreach (JobTopic topic in mergePath.Keys)
                    {
                        foreach (JobState nextState in mergePath[topic])
                        {
                            // Transitions are looked up from the topic's current state at each
                            // step, so after a change the next step starts from the new state.
                            // Example: a topic in S1 with path [S2, S3] first needs a single S1→S2
                            // transition, then a single S2→S3 one.
                            JobStateTransition[] transitions = topic.CurrentJobState.GetJobStateTransitions(
                                                nextState,
                                                JobState.ReturnTransitionTypes.Starting);
                            // Zero or several matching transitions make the step ambiguous or
                            // impossible, so the whole advance stops.
                            if (transitions.Length != 1)
                                return false;
                            IList<JobTopic> topicList = new List<JobTopic>();
                            topicList.Add(topic);
                            if (JobConflictExplorer.CheckForConflicts(
                                this.Document,
                                job,
                                nextState,
                                topicList,
                                false,
                                this.Owner) == JobConflictExplorer.Status.HasConflicts)
                            {
                                return false;
                            }

                            string passwordTransition = null;
                            // TryGetValue leaves passwordTransition null when the transition is
                            // not protected, and ChangeState receives null.
                            transitionsToPassword.TryGetValue(transitions[0], out passwordTransition);

                            if (!topic.ChangeState(nextState, passwordTransition))
                                return false;
                        }
                    }
                    return true;
                }
            }
            finally
            {
                //  //  restore old selected job
                if (!document.Connection.Jobs.SetSelectedJob(selectedJob, out errorMessage))
                {
                    MessageBox.Show(this.owner,
                        String.Format(Resources.ChangingBackSelectedJobFailed, System.Environment.NewLine, errorMessage),
                        Resources.jobManager,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// After a state change, switches the selection to the live job when staying on the current
        /// one makes no sense. A job with a non-null UseState is left selected. Any other selected
        /// job except live is replaced by live when none of its topics is outside a final state; a
        /// job with no topics counts as finished too. With no selection, live is chosen if it
        /// exists.
        /// </summary>
        public void CheckJobStateAndSelectLive()
        {
            Job selectedJob = this.Document.Connection.Jobs.Selected;
            // The job stored under ID 1L is what this method treats as live.
            Job live = this.Document.Connection.Jobs[1L];

            if (selectedJob != null && selectedJob.UseState != null)
                return;

            // selected job something else than "LIVE" or "Job Overview"?
            if (selectedJob != null && selectedJob != live)
            {
                bool foundTopicNotInFinalState = false;

                // has job topics in final state?
                foreach (JobTopic jobtopic in selectedJob.JobTopics)
                {
                    // The loop does not stop at the first unfinished topic; the flag only turns
                    // true, so the result is the same.
                    if (!jobtopic.InFinalState)
                        foundTopicNotInFinalState = true;
                }

                // select live if all topics are in final state
                if (!foundTopicNotInFinalState)
                    this.Document.Connection.Jobs.SetSelectedJob(live);
            }

            // select LIVE if there is no selected job
            if (selectedJob == null && live != null)
                this.Document.Connection.Jobs.SetSelectedJob(live);
        }

        #endregion Methodw

        #region BackgroundJobs

        /// <summary>
        /// Runs the whole-job state change with the password table keyed by transition, which
        /// Job.ChangeState receives. A conflict exception is shown with the conflicting features,
        /// and a cancellation with its message, both on the UI thread.
        /// </summary>
        private void ChangeJobState_BackgroundJob(IStatusDisplay form,
                                                  params ObjectContainer[] parameters)
        {
            Job job = parameters[0].O as Job;
            JobState state = parameters[1].O as JobState;
            Hashtable table = parameters[2].O as Hashtable;

            // Pre-setting true keeps the cast in ChangeState(Job) valid when an exception is
            // caught; after a normal return the container holds ChangeState's own result.
            parameters[0].O = true;

            try
            {
                parameters[0].O = job.ChangeState(state, table);
            }
            catch (JobStateConflictException ex)
            {
                this.ShowJobStateException(ex, job, state);
            }
            catch (OperationCanceledException ex)
            {
                ShowMessageBoxInUiThread(
                    ex.Message,
                    Resources.jobManager,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Moves a job to the delete state in one of two ways. When the passed topic list has as
        /// many entries as the job's topics, the whole job changes at once with the
        /// transition-keyed passwords. Otherwise each listed topic changes by itself, the status
        /// steps forward per topic, and the AND of all results goes into the first container. Only
        /// in the whole-job branch can the container keep the job object after an exception.
        /// </summary>
        private void DeleteJob_BackgroundJob(IStatusDisplay form, params ObjectContainer[] parameters)
        {
            Job job = parameters[0].O as Job;
            JobTopicList list = parameters[1].O as JobTopicList;
            JobState state = parameters[2].O as JobState;
            System.Collections.IDictionary passwordTransitions = parameters[3].O as System.Collections.IDictionary;

            // The two lists are compared only by count, not by content.
            if (job.JobTopics.Count == list.Count)
            {
                try
                {
                    form.Status = String.Format(CultureInfo.CurrentCulture, Resources.StatusChangeJobState);
                    parameters[0].O = job.ChangeState(state, passwordTransitions);
                }
                catch (JobStateConflictException ex)
                {
                    this.ShowJobStateException(ex, job, state);
                }
                catch (OperationCanceledException ex)
                {
                    ShowMessageBoxInUiThread(
                        ex.Message,
                        Resources.jobManager,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                catch (IndustryModelException ex)
                {
                    if (!IndustryModelException.IsDatabaseOperationException(ex))
                        throw;
                    ShowMessageBoxInUiThread(
                        ex.Message,
                        Resources.jobManager,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
            else
            {
                bool success = true;

                foreach (JobTopic topic in list)
                {
                    JobStateTransition transition = topic.GetJobStateTransition(state);

                    try
                    {
                        form.Status = String.Format(
                            CultureInfo.CurrentCulture,
                            Resources.StatusChangeState,
                            topic.Topic.Name,
                            state.Name);

                        // The password is looked up by this topic's transition to the target
                        // state. A missing entry gives null through the as-cast, and the &= keeps
                        // false once any topic fails.
                        success &= topic.ChangeState(state, passwordTransitions[transition] as String);
                    }
                    catch (JobStateConflictException ex)
                    {
                        success = false;
                        this.ShowJobTopicStateException(ex, topic, state);
                    }
                    catch (OperationCanceledException ex)
                    {
                        success = false;
                        ShowMessageBoxInUiThread(
                            ex.Message,
                            Resources.jobManager,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    catch (IndustryModelException ex)
                    {
                        success = false;
                        if (!IndustryModelException.IsDatabaseOperationException(ex))
                            throw;
                        ShowMessageBoxInUiThread(
                            ex.Message,
                            Resources.jobManager,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }

                    // Advanced whether or not the topic succeeded, so progress counts topics
                    // attempted.
                    form.PerformStep();
                }

                // Unless an unaccepted IndustryModelException escaped above, the result is the AND
                // of all topics, with caught exceptions counted as failures.
                parameters[0].O = success;
            }
        }

        /// <summary>
        /// Shows a message box owned by Owner from any thread. When called off the UI thread,
        /// Invoke blocks until the user closes the box, so the background work waits for the
        /// answer.
        /// </summary>
        private void ShowMessageBoxInUiThread(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            GenericDelegate delegateForMessage = new GenericDelegate(
                delegate
                {
                    MessageBox.Show(
                        this.Owner,
                        text,
                        caption,
                        buttons,
                        icon);
                }
            );

            if (synchronyzeObject.InvokeRequired)
            {
                synchronyzeObject.Invoke(delegateForMessage, null);
            }
            else
            {
                delegateForMessage();
            }
        }

        #endregion BackgroundJobs
    }
}

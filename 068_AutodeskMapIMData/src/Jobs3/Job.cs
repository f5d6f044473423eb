using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;

using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Graphic;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Data.Jobs3
{
	/// <summary>
	/// Job.
	/// </summary>
	[Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
	[Field("NAME", typeof(string), HasIndex = true, IndexIsUnique = true)]
	[Field("COMMENTARY", typeof(string), IsLazy = true)]
	[Field("IS_LOCKED", typeof(bool), DefaultValue = false)]
	[Field("USER_CREATED", typeof(string))]
	[Field("DATE_CREATED", typeof(DateTime), IsLazy = true)]
	[Field("USE_STATE", typeof(long), DefaultValue = false)]
	[Field("JOB_TEMPLATE_ID", typeof(long))]
	[Field("IS_NOT_IN_FINAL_STATE", typeof(bool), HasIndex = true, IndexIsUnique = false, IsVirtualAttribute = true)]
	[DebuggerDisplay("ID = {ID}")]
	public sealed class Job : MetaDataEntry, IEquatable<Job>
	{
		#region Constant Definitions

		public const string ATTR_ID = "ID";

		public const string ATTR_NAME = "NAME";

		public const string ATTR_COMMENTARY = "COMMENTARY";

		public const string ATTR_IS_LOCKED = "IS_LOCKED";

		public const string ATTR_USER_CREATED = "USER_CREATED";

		public const string ATTR_DATE_CREATED = "DATE_CREATED";

		public const string ATTR_USE_STATE = "USE_STATE";

		public const string ATTR_JOB_TEMPLATE_ID = "JOB_TEMPLATE_ID";

		public const string ATTR_IS_NOT_IN_FINAL_STATE = "IS_NOT_IN_FINAL_STATE";

		#endregion

		private readonly TBConnection connection;

		private JobTopicList jobTopics;

		private ITbDictionary<FeatureClass, ICollection<long>> modifiedFidsCache;

		private ArrayList mJobPerimeters;

		#region Constructor Section

		public Job([NotNull]TBConnection connection)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}

			this.connection = connection;
			Name = string.Empty;
			UserCreated = string.Empty;
		}

		public Job([NotNull]TBConnection connection, [NotNull]JobTemplate jobTemplate)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}
			if (!connection.IsOpen)
			{
				throw new ArgumentException("connection has to be open", "connection");
			}
			if (jobTemplate == null)
			{
				throw new ArgumentNullException("jobTemplate");
			}
			if (connection.TBSysConnection.SelectedUser == null || jobTemplate.UserGroupRestrictionList.ContainsUserGroup(connection.TBSysConnection.SelectedUser.UserGroups))
			{
				throw new JobOperationNotAllowedByCurrentUserException(string.Empty, connection.TBSysConnection.SelectedUser, jobTemplate.Name);
			}

			this.connection = connection;
			JobTemplateId = jobTemplate.ID;
			CreateStructureFromJobTemplate(jobTemplate);
		}

		internal Job([NotNull]TBConnection connection, long id)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}

			this.connection = connection;
			SetReadOnlyValue(ATTR_ID, id);
			Name = string.Empty;
			UserCreated = string.Empty;
			// ID -1 is the maintenance job. It is created locked, so ChangeState refuses to switch
			// its state.
			if (id == -1L)
			{
				Name = "Maintenance Job";
				Commentary = "Normally, do not use this job. This is only for administrators.";
				Locked = true;
			}
		}

		#endregion

		public long ID
		{
			get { return GetValueType(ATTR_ID, 0L); }
		}

		[NotNull]
		[AttributeValidationRule("TB_JOB", ATTR_NAME)]
		public string Name
		{
			get { return GetObject(ATTR_NAME, string.Empty); }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				this[ATTR_NAME] = value;
			}
		}

		[CanBeNull]
		[AttributeValidationRule("TB_JOB", ATTR_COMMENTARY)]
		public string Commentary
		{
			get { return GetObject<string>(ATTR_COMMENTARY); }
			set { this[ATTR_COMMENTARY] = value; }
		}

		[AttributeValidationRule("TB_JOB", ATTR_IS_LOCKED)]
		public bool Locked
		{
			get { return GetValueType(ATTR_IS_LOCKED, false); }
			set { this[ATTR_IS_LOCKED] = value; }
		}

		[NotNull]
		[AttributeValidationRule("TB_JOB", ATTR_USER_CREATED)]
		public string UserCreated
		{
			get { return GetObject(ATTR_USER_CREATED, string.Empty); }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				this[ATTR_USER_CREATED] = value;
			}
		}

		[AttributeValidationRule("TB_JOB", ATTR_DATE_CREATED)]
		public DateTime DateCreated
		{
			get { return GetValueType(ATTR_DATE_CREATED, new DateTime(0L)); }
			set { this[ATTR_DATE_CREATED] = value; }
		}

		[CanBeNull]
		[AttributeValidationRule("TB_JOB", ATTR_USE_STATE)]
		public JobState UseState
		{
			get
			{
				long? nullable = GetNullable<long>(ATTR_USE_STATE);
				return (nullable == null) ? null : Connection.JobStates[nullable.Value];
			}
			set
			{
				long? val = (value != null) ? (long?)value.ID : null;
				this[ATTR_USE_STATE] = val;
			}
		}

		[AttributeValidationRule("TB_JOB", ATTR_JOB_TEMPLATE_ID)]
		public long JobTemplateId
		{
			get { return GetValueType(ATTR_JOB_TEMPLATE_ID, -1L); }
			internal set
			{
				// Negative template IDs are stored as null. The getter then reports -1 again
				// through its default value.
				long? val = (value >= 0L) ? (long?)value : null;
				this[ATTR_JOB_TEMPLATE_ID] = val;
			}
		}

		[CanBeNull]
		public JobTemplate JobTemplate
		{
			get
			{
				long? id = GetNullable<long>(ATTR_JOB_TEMPLATE_ID);
				return (id == null) ? null : Connection.JobTemplates[id.Value];
			}
		}

		public bool IsInFinalState
		{
			// The stored flag is negated. A job with no stored value therefore counts as being in
			// a final state.
			get { return !GetValueType(ATTR_IS_NOT_IN_FINAL_STATE, false); }
		}

		[NotNull]
		public JobTopicList JobTopics
		{
			get
			{
				if (jobTopics == null)
				{
					var newJobTopics = new JobTopicList(this);
					// If two threads initialise the list at the same time, only the first one is
					// published, and the field is returned in either case.
					var oldJobTopics = Interlocked.CompareExchange(ref jobTopics, newJobTopics, null);
					if (oldJobTopics != null)
					{
						newJobTopics = oldJobTopics;
					}
				}

				return jobTopics;
			}
		}

		[NotNull]
		public JobState[] ReachableJobStates
		{
			get { return JobTopics.ReachableJobStates; }
		}

		public bool FeaturesChanged
		{
			get
			{
				// The job counts as having changed features if at least one tb_job_version row
				// refers to it.
				string cmdText = string.Format(CultureInfo.InvariantCulture, "SELECT Count(*) from tb_job_version WHERE job_id = {0} ", ID);

				using (Command cmd = new Command(cmdText, Connection))
				{
					object rowCount = cmd.ExecuteScalar();
					long noOfRows = Convert.ToInt64(rowCount);
					return (noOfRows > 0);
				}
			}
		}

		public bool CanBeSelectedByCurrentUser
		{
			get
			{
				if (Connection.TBSysConnection.SelectedUser == null)
				{
					return false;
				}

				// Administrators bypass the user-group restriction of the job template. With no
				// selected user, the job is never selectable.
				if (Connection.TBSysConnection.SelectedUser.IsAdmin)
				{
					return true;
				}

				return JobTemplate == null || !JobTemplate.UserGroupRestrictionList.ContainsUserGroup(Connection.TBSysConnection.SelectedUser.UserGroups);
			}
		}

		public bool CreatedByCurrentUser
		{
			get
			{
				if (Connection.TBSysConnection.SelectedUser == null)
				{
					return false;
				}
				// The creator name is compared case-insensitively.
				return string.Equals(UserCreated, Connection.TBSysConnection.SelectedUser.Name, StringComparison.InvariantCultureIgnoreCase);
			}
		}

		[NotNull]
		internal TBConnection Connection
		{
			get { return connection; }
		}

		[NotNull]
		internal ArrayList JobPerimeters
		{
			get
			{
				if (mJobPerimeters == null)
				{
					ArrayList newJobPerimeters = new ArrayList();
					DBTable tableJobPerimeter = Connection.Jobs.JobPerimeterTable;
					var rows = tableJobPerimeter.GetRows(false, "JOB_ID = " + ID.ToString());
					foreach (Row row in rows)
					{
						JobPerimeter aJobPerimeter = new JobPerimeter(Connection, row);
						newJobPerimeters.Add(aJobPerimeter);
					}

					// ReSharper disable once ConditionIsAlwaysTrueOrFalse - better safe than sorry
					var oldJobPerimeters = Interlocked.CompareExchange(ref mJobPerimeters, newJobPerimeters, null);
					if (oldJobPerimeters != null)
					{
						newJobPerimeters = oldJobPerimeters;
					}
				}

				return mJobPerimeters;
			}
		}

		internal void ResetJobPerimeters()
		{
			mJobPerimeters = null;
		}

		/// <summary>
		/// Returns all job state transitions that will require a password to enter <paramref name="newState"/>. The transitions are grouped by original state. 
		/// Grouping is mandatory for job rights checking because job rights may be granted per job state.
		/// </summary>
		/// <param name="newState">The new job state.</param>
		/// <returns>Returns job state transitions that will require a password to enter <paramref name="newState"/>. The transitions are grouped by original state. 
		/// Grouping is mandatory for job rights checking because job rights may be granted per job state.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="newState"/> is a null.</exception>)
		[NotNull]
		public ICollection GetPasswordProtectedJobStateTransitions([NotNull]JobState newState)
		{
			if (newState == null)
			{
				throw new ArgumentNullException("newState");
			}

			// check if we can switch to requested state
			bool ok = false;
			// An unreachable target state throws here, whereas ChangeState returns false for the
			// same case.
			foreach (JobState aJobState in ReachableJobStates)
			{
				if (aJobState == newState)
				{
					ok = true;
					break;
				}
			}
			if (!ok)
			{
				throw new JobStateNotReachable(this, newState);
			}

			List<JobStateTransition> retval = new List<JobStateTransition>();
			foreach (JobTopic aTopicState in JobTopics)
			{
				long currentJobStateId = aTopicState.CurrentJobStateID;
				// A topic that is already in newState needs no transition.
				if (currentJobStateId != newState.ID)
				{
					JobState currentJobState = connection.JobStates[currentJobStateId];
					if (currentJobState != null)
					{
						// Only the first starting transition to newState is taken. A transition
						// shared by several topics is added just once.
						JobStateTransition transition = currentJobState.GetJobStateTransitions(newState, JobState.ReturnTransitionTypes.Starting)[0];
						if (transition.PasswordProtected && !retval.Contains(transition))
						{
							retval.Add(transition);
						}
					}
				}
			}

			return retval;
		}

		internal ITbDictionary<FeatureClass, ICollection<long>> GetModifiedFidsCache(bool retrieve = false)
		{
			// Both operands are plain bools, so the non-short-circuit | gives the same result as
			// ||.
			if (modifiedFidsCache == null | retrieve)
			{
				modifiedFidsCache = GetModifiedFids();
			}

			return modifiedFidsCache;
		}

		/// <summary>
		/// Changes the state of the current job. If a job state transition has a password, only those empty passwords will be used.
		/// </summary>
		/// <param name="newState">The new state of the job.</param>
		/// <param name="transitionsToPassword">Contains all job state transitions that require a password to change the job state to <paramref name="newState"/> as a key and the unencrypted password as value. The transitions are expected to be grouped by original state. Grouping is mandatory for job rights checking because job rights may be granted per job state.</param>
		/// <returns>
		/// false, if the state change was not executed.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="newState"/> is a null.</exception>
		/// <exception cref="JobOperationNotAllowedByCurrentUserException">The current user is not allowed to change the subjob state to <paramref name="newState"/>.</exception>
		public bool ChangeState([NotNull]JobState newState, [NotNull]IDictionary transitionsToPassword)
		{
			if (newState == null)
			{
				throw new ArgumentNullException("newState");
			}
			if (transitionsToPassword == null)
			{
				throw new ArgumentNullException("transitionsToPassword");
			}

			// a locked job cannot change its state
			if (Locked)
			{
				return false;
			}

			// check if we can switch to requested state
			if (!CheckForNewState(newState))
			{
				return false;
			}

			if (!CanBeSelectedByCurrentUser)
			{
				throw new JobOperationNotAllowedByCurrentUserException(Name, Connection.TBSysConnection.SelectedUser, JobTemplate == null ? String.Empty : JobTemplate.Name);
			}

			// Handlers of the changing event can veto the switch. When they do, no transaction is
			// opened and the canceled event fires instead.
			JobStateCancelEventArgs jobStateChangingArgs = new JobStateCancelEventArgs(this, newState);
			Connection.FireJobStateChanging(jobStateChangingArgs);
			if (!jobStateChangingArgs.Cancel)
			{
				bool transactionOpenedInternally = false;
				try
				{
					// A job transaction is opened only if the caller has none.
					// transactionOpenedInternally records ownership so this method commits or
					// rolls back only a transaction it started itself.
					if (!Connection.Jobs.IsJobTransactionOpen)
					{
						Connection.Jobs.BeginJobTransaction();
						transactionOpenedInternally = true;
					}

					Connection.FireJobStateChangeLastWork(new JobStateChangeLastWorkEventArgs(this, newState));

					// OnBeforeJobSwitch
					JobStateTopologyEventArgs arg = new JobStateTopologyEventArgs(Connection.Jobs.JobConnection, this, newState);
					Connection.FireJobStateTopologyBeforeChange(arg);

					// change state for all JobTopics
					bool result = false;
					// The modified-FID cache is reloaded here, before any topic changes state, so
					// every topic's ChangeState reads the job's current set of changed features.
					// The finally block clears it again, so no stale set outlives this call.
					ITbDictionary<FeatureClass, ICollection<long>> modifiedFids = GetModifiedFidsCache(true);
					// Topics are changed from last to first, and the loop stops at the first topic
					// whose change fails. Topics already in newState are skipped and leave result
					// untouched, so if every topic is already in newState the method returns false
					// even though nothing failed.
					for (int i = JobTopics.Count - 1; i >= 0; i--)
					{
						JobTopic aJobTopic = JobTopics[i];
						if (aJobTopic.CurrentJobStateID != newState.ID)
						{
							result = aJobTopic.ChangeState(newState, transitionsToPassword, true);
							if (!result)
							{
								break;
							}
						}
					}

					if (transactionOpenedInternally)
					{
						Connection.Jobs.CommitJobTransaction();
						transactionOpenedInternally = false;
					}

					// OnAfterJobSwitch
					Connection.FireJobStateTopologyAfterChange(arg);
					Connection.FireJobStateChanged(new JobStateEventArgs(this));

					// IsInFinalState reads the virtual attribute that the topic state changes
					// refresh. The history purge therefore runs only once all topics have reached
					// a final state.
					if (IsInFinalState)
					{
						AfterJobStateChangedToFinal();
					}

					return result;
				}
				catch
				{
					if (transactionOpenedInternally)
					{
						Connection.Jobs.RollbackJobTransaction(false);
					}

					throw;
				}
				finally
				{
					if (transactionOpenedInternally)
					{
						Connection.Jobs.CommitJobTransaction();
					}

					// reset fid cache
					modifiedFidsCache = null;
				}
			}

			Connection.FireJobStateChangingCanceled(new JobStateEventArgs(this));
			return false;
		}

		[CanBeNull]
		public JobPerimeter GetJobPerimeter([CanBeNull]FeatureClass aPerimeterFeatureClass)
		{
			if (aPerimeterFeatureClass == null)
			{
				return null;
			}

			foreach (JobPerimeter aJobPerimeter in JobPerimeters)
			{
				if (aJobPerimeter.FeatureClass == aPerimeterFeatureClass)
				{
					return aJobPerimeter;
				}
			}

			return null;
		}

		[CanBeNull]
		public JobPerimeter GetJobPerimeter(PerimeterType aType)
		{
			foreach (JobPerimeter aJobPerimeter in JobPerimeters)
			{
				if (aJobPerimeter.JobPerimeterType.Type == aType)
				{
					return aJobPerimeter;
				}
			}

			return null;
		}

		[CanBeNull]
		public JobPerimeter GetJobPerimeter([NotNull]string aJobPerimeterTypeName)
		{
			if (string.IsNullOrEmpty(aJobPerimeterTypeName))
			{
				throw new ArgumentNullException("aJobPerimeterTypeName");
			}

			foreach (JobPerimeter aJobPerimeter in JobPerimeters)
			{
				if (aJobPerimeter.JobPerimeterType.Name == aJobPerimeterTypeName)
				{
					return aJobPerimeter;
				}
			}

			return null;
		}

		[NotNull]
		public JobPerimeter[] GetJobPerimeters()
		{
			return (JobPerimeter[])JobPerimeters.ToArray(typeof(JobPerimeter));
		}

		public void SetJobPerimeter()
		{
			CreateJobPerimeter(null);
		}

		public void SetJobPerimeter([NotNull]FeatureList polygonFeatures)
		{
			if (polygonFeatures == null)
			{
				throw new ArgumentNullException("polygonFeatures");
			}

			CreateJobPerimeter(polygonFeatures);
		}

		/// <summary>
		/// Updates the perimeter of a locator job.
		/// </summary>
		public void UpdateLocatorPerimeterGeomWithPerimeterFeatureClass([NotNull]FeatureClass selectedTopologieFC)
		{
			if (selectedTopologieFC == null)
			{
				throw new ArgumentNullException("selectedTopologieFC");
			}
			JobSupport.UpdateLocatorPerimeter(Connection, this, selectedTopologieFC);
		}

		/// <summary>
		/// Deletes the perimeter of the job.
		/// </summary>
		/// <exception cref="JobOperationNotAllowedByCurrentUserException">The current user is not allowed to delete the perimeter.</exception>
		public void DeletePerimeter()
		{
			// allow call only in edit mode
			if (Connection.Jobs.HistoricalView != null)
			{
				throw new JobPerimeterNotModifiableException();
			}

			if (!CanBeSelectedByCurrentUser)
			{
				throw new JobOperationNotAllowedByCurrentUserException(Name, Connection.TBSysConnection.SelectedUser, JobTemplate == null ? String.Empty : JobTemplate.Name);
			}

			try
			{
				JobSupport.DeletePerimeter(Connection, this);
			}
			finally
			{
				// This runs in finally so that the connection is set back to this job and the
				// perimeter cache is cleared even when the delete throws.
				JobSupport.SetJobID(Connection, ID);
				ResetJobPerimeters();
			}

			Connection.OnJobUpdated(new JobEventArgs(this));
		}

		/// <summary>
		/// Returns the job name.
		/// </summary>
		/// <returns>The job name.</returns>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Locks the current job with the given time span.
		/// </summary>
		/// <param name="duration">The lease duration.</param>
		public void Lease(TimeSpan duration)
		{
			JobSupport.LeaseJob(Connection, this, duration);
		}

		/// <summary>
		/// Executes the rollback for the job on all topics.
		/// </summary>
		/// <exception cref="JobOperationNotAllowedByCurrentUserException">The current user is not allowed to rollback this job.</exception>
		public bool Rollback()
		{
			if (!CanBeSelectedByCurrentUser)
			{
				throw new JobOperationNotAllowedByCurrentUserException(Name, Connection.TBSysConnection.SelectedUser, JobTemplate == null ? String.Empty : JobTemplate.Name);
			}

			JobRollbackEventArgs args = new JobRollbackEventArgs(this, Connection.Jobs.JobConnection);
			Connection.FireJobBeforeRollback(args);

			bool transactionOpenedInternally = false;
			try
			{
				if (!Connection.Jobs.IsJobTransactionOpen)
				{
					Connection.Jobs.BeginJobTransaction();
					transactionOpenedInternally = true;
				}

				foreach (JobTopic topic in JobTopics)
				{
					if (!topic.RollbackTopic())
					{
						throw new JobTopicRollbackFailed(topic);
					}
				}
			}
			catch
			{
				if (transactionOpenedInternally)
				{
					Connection.Jobs.RollbackJobTransaction(false);
				}

				throw;
			}
			finally
			{
				if (transactionOpenedInternally)
				{
					Connection.Jobs.CommitJobTransaction();
				}
			}

			Connection.FireJobAfterRollback(args);

			return true;
		}

		/// <summary>
		/// Clones a job without its features. 
		/// That except the "extract for reference" functionality is similar to 
		/// "JobTemplate.CreateJobInMemory().Save(), job.SelectedTopics.AddRange(this.SelectedTopics)".
		/// </summary>
		/// <param name="jobName">The name of the new job.</param>
		/// <returns>The new job.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="jobName"/> is a null.</exception>
		/// <exception cref="JobOperationNotAllowedByCurrentUserException">The current user is not allowed to execute this job operation.</exception>
		/// <exception cref="InvalidOperationException">The job has a use state.</exception>
		[NotNull]
		public Job CloneEmptyJob([NotNull]string jobName)
		{
			if (string.IsNullOrEmpty(jobName))
			{
				throw new ArgumentNullException("jobName");
			}

			if (!CanBeSelectedByCurrentUser)
			{
				throw new JobOperationNotAllowedByCurrentUserException(Name, Connection.TBSysConnection.SelectedUser, JobTemplate == null ? String.Empty : JobTemplate.Name);
			}

			if (UseState != null)
			{
				throw new InvalidOperationException();
			}

			// collect details
			HashMap<Topic, HashMap<long, JobTopicState>> topicStates =
				new HashMap<Topic, HashMap<long, JobTopicState>>();

			// using JobTemplateInMemory for convenience and less code
			JobTemplate template = new JobTemplateInMemory(Connection);

			foreach (JobTopic topic in JobTopics)
			{
				// collect states
				HashMap<long, JobTopicState> states = new HashMap<long, JobTopicState>();
				foreach (JobTopicState state in topic.States)
				{
					states.Add(state.JobStateID, state);
				}
				topicStates.Add(topic.Topic, states);

				// collect topics and feature classes
				foreach (FeatureClass fc in topic.FeatureClasses)
				{
					template.AddFeatureClass(fc);
				}
			}

			// create job from template
			Job result = new Job(Connection, template);
			result.Name = jobName;
			result.UserCreated = UserCreated;
			result.DateCreated = DateCreated;
			result.Commentary = Commentary;
			result.JobTemplateId = JobTemplateId;

			// mirror the state selection
			foreach (JobTopic topic in result.JobTopics)
			{
				HashMap<long, JobTopicState> states;
				if (topicStates.TryGetValue(topic.Topic, out states))
				{
					foreach (JobTopicState state in topic.States)
					{
						JobTopicState originalState;
						if (states.TryGetValue(state.JobStateID, out originalState))
						{
							state.Selected = originalState.Selected;
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Posts given features from this job to another job ('sets them manually to extract').
		/// </summary>
		/// <param name="jobToExtractTo">The job where to extract.</param>
		/// <param name="featuresToExtract">The features to extract.</param>
		/// <returns>true if the full operation was done, false if an event handler vetoed the extraction.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="jobToExtractTo"/> is a null reference -or- 
		/// <paramref name="featuresToExtract"/> is a null reference.</exception>
		/// <exception cref="InvalidOperationException">
		/// <paramref name="jobToExtractTo"/> is not a valid job in the database -or- 
		/// <paramref name="jobToExtractTo"/> is not empty -or- 
		/// <paramref name="featuresToExtract"/> contains at least one invalid item -or- 
		/// <paramref name="jobToExtractTo"/> and <paramref name="this"/> has not a equal topology structure -or
		/// <paramref name="jobToExtractTo"/> or <paramref name="this"/> has left the state that allows extraction (after collection somehow).
		/// </exception>
		/// <exception cref="JobOperationNotAllowedByCurrentUserException">User selected in TBConnection is not allowed to post.</exception>
		public bool ExtractFeatures([NotNull]Job jobToExtractTo, [NotNull]ICollection<JobConflictFeature> featuresToExtract)
		{
			if (jobToExtractTo == null)
			{
				throw new ArgumentNullException("jobToExtractTo");
			}
			if (featuresToExtract == null)
			{
				throw new ArgumentNullException("featuresToExtract");
			}
			// A missing or negative ID means the target job has not been saved yet.
			if (jobToExtractTo.GetNullable<long>(ATTR_ID) == null || jobToExtractTo.ID < 0)
			{
				throw new InvalidOperationException(Resources.JobMustBeInDb);
			}
			// Features may only be extracted into a job that has no job versions yet.
			if (jobToExtractTo.FeaturesChanged)
			{
				throw new InvalidOperationException(Resources.PartialPostingOnlyInEmptyJob);
			}

			if (!CanBeSelectedByCurrentUser)
			{
				throw new JobOperationNotAllowedByCurrentUserException(Name, Connection.TBSysConnection.SelectedUser, JobTemplate == null ? String.Empty : JobTemplate.Name);
			}
			if (!jobToExtractTo.CanBeSelectedByCurrentUser)
			{
				throw new JobOperationNotAllowedByCurrentUserException(jobToExtractTo.Name, Connection.TBSysConnection.SelectedUser, jobToExtractTo.JobTemplate == null ? String.Empty : jobToExtractTo.JobTemplate.Name);
			}

			// Verify that the topology and the states in the two jobs are the same.
			VerifyTopicsAndStateForExtraction(jobToExtractTo, featuresToExtract);

			return ExtractFeaturesInDataBase(jobToExtractTo, featuresToExtract);
		}

		/// <summary>
		/// Returns the features of the job sorted by their class.
		/// </summary>
		/// <returns>All features of the job.</returns>
		[NotNull]
		public ITbDictionary<FeatureClass, ICollection<long>> GetModifiedFids()
		{
			using (Command command = Connection.CreateCommand())
			{
				const string CMD_TEXT = "SELECT jv.job_version, jv.fid, u.f_class_id\r\n" +
					"FROM {0} jv, {2} u\r\n" +
					"WHERE jv.fid = u.fid\r\n" +
					"AND {1} = :{1}";
				command.CommandText = string.Format(CultureInfo.InvariantCulture, CMD_TEXT, "TB_JOB_VERSION", "JOB_ID", "TB_UFID");

				// execute command
				command.Parameters.Add(new DataParameter("JOB_ID", DbDataType.Int64, ID, ParameterDirection.Input));
				using (DataReader reader = command.ExecuteReader())
				{
					int indexOfFID = reader.GetOrdinal("fid");
					int indexOfFClassID = reader.GetOrdinal("f_class_id");
					int indexOfJobVersion = reader.GetOrdinal("job_version");
					// FIDs are grouped per feature class. Rows whose feature class is unknown are
					// logged and skipped.
					MultiHashMap<FeatureClass, long, List<long>> result = new MultiHashMap<FeatureClass, long, List<long>>(ContainerManipulators.CollectingListManipulator<long>.Instance);
					while (reader.Read())
					{
						long fClassID = reader.GetInt64(indexOfFClassID);
						FeatureClass fc = Connection.FeatureClasses[fClassID];
						if (fc == null)
						{
							ILog logger = LogManager.GetLogger(GetType());
							if (logger.IsErrorEnabled)
							{
								long jobVersion = reader.GetInt64(indexOfJobVersion);
								logger.ErrorFormat(CultureInfo.InvariantCulture, "A row in tb_job_version references to a feature class which is not available. job_version = '{0}; feature class Id: '{1}'", jobVersion, fClassID);
							}
						}
						else
						{
							long fid = reader.GetInt64(indexOfFID);
							result.AddValue(fc, fid);
						}
					}

					return result;
				}
			}
		}

		/// <summary>
		/// Returns all features of the job sorted by their operation.
		/// </summary>
		/// <returns>All operations in database of the job with all affected features.</returns>
		[NotNull]
		public IDictionary<JobOperation, ICollection<FcFidPair>> GetModifiedFcFidPairs()
		{
			MultiHashMap<JobOperation, FcFidPair, List<FcFidPair>> result = new MultiHashMap<JobOperation, FcFidPair, List<FcFidPair>>(EqualityComparers.DefaultEqualityComparer<JobOperation>.Instance, ContainerManipulators.CollectingListManipulator<FcFidPair>.Instance);
			using (Command command = new Command("SELECT job_operation_id, f_class_id, fid FROM tb_job_version INNER JOIN tb_ufid USING (fid) WHERE job_id = :jobId", connection))
			{
				command.Parameters.Add(new DataParameter("jobId", DbDataType.Int64, ID, ParameterDirection.Input));
				using (DataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						JobOperation op = (JobOperation)reader.GetInt32(0);
						long fcID = reader.GetInt64(1);
						FeatureClass fc = connection.FeatureClasses[fcID];
						// Rows with an unknown feature class are skipped without any log entry.
						if (fc != null)
						{
							long fid = reader.GetInt64(2);
							result.PutValue(op, new FcFidPair(fc, fid));
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns all features locked explicitly by the job (they may be normally locked too).
		/// </summary>
		/// <returns>All features locked by this Job.</returns>
		[NotNull]
		public IList<FcFidPair> GetAdditionallyLockedFcFidPairs()
		{
			List<FcFidPair> result = new List<FcFidPair>();
			// Only features locked by this job that have no job version in it are returned, which
			// means features locked without being edited.
			using (Command command = new Command("SELECT f_class_id, fid FROM tb_ufid u WHERE locked = :jobId AND NOT EXISTS (SELECT fid FROM tb_job_version j WHERE j.fid = u.fid AND j.job_id = :jobId)", connection))
			{
				command.Parameters.Add(new DataParameter("jobId", DbDataType.Int64, ID, ParameterDirection.Input));
				using (DataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						long fcID = reader.GetInt64(0);
						FeatureClass fc = connection.FeatureClasses[fcID];
						if (fc != null)
						{
							long fid = reader.GetInt64(1);
							result.Add(new FcFidPair(fc, fid));
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Recreates the job perimeters. (From values).
		/// </summary>
		/// <exception cref="JobPerimeterNotModifiableException">This perimeter is connected to a historical view.</exception>
		public void RecreateJobPerimeters()
		{
			RecreateJobPerimeters(false);
		}

		/// <summary>
		/// Recreates the job perimeters. (From values).
		/// </summary>
		/// <param name="gracefulMode">If true, perimeters without enough location values will be deleted without error.</param>
		/// <exception cref="JobPerimeterNotModifiableException">This perimeter is connected to a historical view.</exception>
		public void RecreateJobPerimeters(bool gracefulMode)
		{
			RecreateJobPerimeters(gracefulMode, null);
		}

		/// <summary>
		/// Recalculates the job perimeters (from location values).
		/// </summary>
		/// <param name="gracefulMode">If true, only perimeter feature classes without features in this job are recreated.</param>
		/// <param name="fClassIdsToRecreate">If not null, only the perimeters of the presented perimeter feature class IDs will be recreated. Other perimeters will not be touched.</param>
		/// <exception cref="JobPerimeterNotModifiableException">This perimeter is connected to a historical view.</exception>
		internal void RecreateJobPerimeters(bool gracefulMode, [CanBeNull]ICollection<long> fClassIdsToRecreate)
		{
			// allow call only in edit mode
			if (Connection.Jobs.HistoricalView != null)
			{
				throw new JobPerimeterNotModifiableException();
			}

			Autodesk.Map.IM.Collections.Generic.HashSet<long> perimeterFcIdsToRecreate = null;
			if (fClassIdsToRecreate != null)
			{
				// A non-null but empty filter means there is nothing to recreate, so the method
				// returns at once. Null means every perimeter of the job is recreated.
				if (fClassIdsToRecreate.Count == 0)
				{
					return;
				}

				perimeterFcIdsToRecreate = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
				foreach (long fcId in fClassIdsToRecreate)
				{
					perimeterFcIdsToRecreate.Put(fcId);
				}
			}

			// In graceful mode, recreation is limited to perimeter classes that have no features
			// edited in this job.
			if (gracefulMode)
			{
				Autodesk.Map.IM.Collections.Generic.HashSet<long> perimeterFcIdsOfFeatures = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

				// ReSharper disable StringLiteralTypo
				string perimeterFcsOfFeaturesCommandText = string.Format("SELECT DISTINCT jd.perimeter_f_class_id   FROM tb_job_fclass jfc,        tb_job_topic jt,        tb_job_dictionary jd  WHERE jfc.job_topic_id = jt.id    AND jfc.f_class_id = jd.f_class_id    AND jt.job_id = {0}    AND jd.perimeter_f_class_id IS NOT NULL    AND NOT EXISTS (SELECT 1                      FROM tb_job_version jv,                           tb_ufid u                     WHERE jv.fid = u.fid                       AND jv.job_id = {0}                       AND u.f_class_id = jd.perimeter_f_class_id)", ID);
				// ReSharper restore StringLiteralTypo
				using (Command perimeterCommand = new Command(perimeterFcsOfFeaturesCommandText, Connection))
				{
					using (DataReader reader = perimeterCommand.ExecuteReader())
					{
						int ordinal = reader.GetOrdinal("perimeter_f_class_id");
						while (reader.Read())
						{
							perimeterFcIdsOfFeatures.Add(reader.GetInt64(ordinal));
						}
					}
				}

				// Without an explicit filter, the graceful set is used as is. With a filter, the
				// two are intersected: for example, a requested {5, 7} and a graceful set {7, 9}
				// give {7}.
				if (perimeterFcIdsToRecreate == null)
				{
					perimeterFcIdsToRecreate = perimeterFcIdsOfFeatures;
				}
				else
				{
					Autodesk.Map.IM.Collections.Generic.HashSet<long> reducingPerimeterFcIdsToRecreate = perimeterFcIdsToRecreate;
					perimeterFcIdsToRecreate = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
					foreach (long perimeterFcId in perimeterFcIdsOfFeatures)
					{
						if (reducingPerimeterFcIdsToRecreate.Contains(perimeterFcId))
						{
							perimeterFcIdsToRecreate.Add(perimeterFcId);
						}
					}
				}
			}

			DBTable table = null;
			// The template holds only the slot for an IN-condition part, and the job filter is
			// appended to it below.
			const string CMD_TEXT_TEMPLATE = @"{0}";
			string cmdText = CMD_TEXT_TEMPLATE;
			List<KeyValuePair<string, IList<DataParameter>>> parts = new List<KeyValuePair<string, IList<DataParameter>>>();
			if (perimeterFcIdsToRecreate != null)
			{
				// An empty intersection, or no perimeter classes without features, means there is
				// nothing to recreate.
				if (perimeterFcIdsToRecreate.Count == 0)
				{
					return;
				}

				table = Connection.Jobs.JobPerimeterTable;
				parts.AddRange(DAL.Extensions.BuildMultipleInConditionsEnumerable(
					connection,
					"F_CLASS_ID",
					perimeterFcIdsToRecreate,
					"fcId",
					table.Attributes["F_CLASS_ID"]));

				if (parts.Count != 0)
				{
					// The template becomes "{0} AND JOB_ID = :jobId". Each part's IN-condition is
					// placed in front of the job filter.
					cmdText += " AND ";
				}
			}

			// With no IN-condition parts, a single empty part is added so the loop below runs
			// exactly once. The format then gives just "JOB_ID = :jobId".
			if (parts.Count == 0)
			{
				// just another way to put a part if empty
				parts.Add(new KeyValuePair<string, IList<DataParameter>>(string.Empty, new List<DataParameter>()));
			}

			cmdText += "JOB_ID = :jobId";

			bool transactionOpenedInternally = false;
			// The currently selected job ID is captured before SetJobID points the connection at
			// this job. The finally block restores it, so the selection is unchanged afterwards
			// even if recreation fails.
			long selectedJobId = Connection.Jobs.Selected.ID;
			try
			{
				if (!Connection.Jobs.IsJobTransactionOpen)
				{
					Connection.Jobs.BeginJobTransaction();
					transactionOpenedInternally = true;
				}

				// The connection is switched to this job so that the perimeter rows inserted below
				// are written for this job.
				JobSupport.SetJobID(Connection, ID);

				table = table ?? Connection.Jobs.JobPerimeterTable;

				foreach (KeyValuePair<string, IList<DataParameter>> cmdPart in parts)
				{
					string cmd = string.Format(cmdText, cmdPart.Key);
					// The jobId parameter is appended to each part's own parameter list, because
					// every part runs as a separate query.
					cmdPart.Value.Add(new DataParameter("jobId", DbDataType.Int64, ID, ParameterDirection.Input));

					var rows = table.GetRows(true, cmd, cmdPart.Value);
					foreach (Row aRow in rows)
					{
						Geometry geom = aRow.Geometry;
						Row row = table.CreateRow(aRow);
						// Each row is re-inserted as a copy of an existing perimeter row. Clearing
						// ID makes the insert assign a new key, and the old perimeters are dropped
						// after the loop.
						row.Attributes.Get(ATTR_ID).Value = DBNull.Value;
						try
						{
							table.InsertRow(ref row, false, false);
						}
						catch (FeatureClassNotInJobException) // ok, job is simply not interested in perimeters of this type
						{
						}
					}
				}

				// cleanup job data
				foreach (JobPerimeter jobPerimeter in JobPerimeters)
				{
					if (perimeterFcIdsToRecreate == null ||
						perimeterFcIdsToRecreate.Contains(jobPerimeter.FeatureClassID))
					{
						jobPerimeter.Drop();
					}
				}
			}
			catch
			{
				if (transactionOpenedInternally)
				{
					Connection.Jobs.RollbackJobTransaction(false);
				}
				throw;
			}
			finally
			{
				if (transactionOpenedInternally)
				{
					Connection.Jobs.CommitJobTransaction();
				}
				JobSupport.SetJobID(Connection, selectedJobId);
				// The cached perimeter list is discarded so that the next access reloads it from
				// the table.
				ResetJobPerimeters();
			}
		}

		/// <summary>
		/// Deletes unused job perimeters from the data belonging to this job.
		/// Unused = not used by any of the features in tb_job_version of this job.
		/// </summary>
		public void DeleteUnusedJobPerimeters()
		{
			if (!CanBeSelectedByCurrentUser)
			{
				throw new JobOperationNotAllowedByCurrentUserException(Name, Connection.TBSysConnection.SelectedUser, JobTemplate == null ? String.Empty : JobTemplate.Name);
			}
			DeleteUnusedJobPerimeters(null);
		}

		/// <summary>
		/// Deletes unused job perimeters from the data belonging to this job, but only for features which may become useless.
		/// Unused = not used by any of the features in tb_job_version of this job.
		/// </summary>
		/// <param name="fClassIdsMayDelete">If not null, only perimeter features of the feature classes contained in this collection will be deleted.</param>
		internal void DeleteUnusedJobPerimeters([CanBeNull]ICollection<long> fClassIdsMayDelete)
		{
			// An empty filter allows no deletions at all. Null allows deletions in every perimeter
			// feature class.
			if (fClassIdsMayDelete != null && fClassIdsMayDelete.Count == 0)
			{
				return;
			}

			// ReSharper disable once StringLiteralTypo
			string perimeterFCsCommnadText = string.Format("SELECT DISTINCT jd.perimeter_f_class_id   FROM tb_job_dictionary jd,        tb_job_version jv,        tb_ufid u  WHERE jv.fid = u.fid    AND u.f_class_id = jd.f_class_id    AND jv.job_id = {0}    AND jd.perimeter_f_class_id IS NOT NULL", ID);
			List<long> jobPerimeterFcIds = new List<long>();
			using (Command getPerimeterFCsOfFeaturesCommand = new Command(perimeterFCsCommnadText, Connection))
			{
				using (DataReader reader = getPerimeterFCsOfFeaturesCommand.ExecuteReader())
				{
					int ordinal = reader.GetOrdinal("perimeter_f_class_id");
					while (reader.Read())
					{
						jobPerimeterFcIds.Add(reader.GetInt64(ordinal));
					}
				}
			}

			List<DataParameter> unusedParameters = new List<DataParameter>();
			// When no perimeter class is in use by the job's features, no exclusion is needed, and
			// every perimeter feature of the job qualifies as unused.
			if (jobPerimeterFcIds.Count == 0)
			{
				// easier
				perimeterFCsCommnadText = string.Format(
					CultureInfo.InvariantCulture,
					"SELECT u.f_class_id, jv.job_version, jv.state   FROM tb_job_version jv,        tb_ufid u  WHERE jv.fid = u.fid    AND jv.job_id = {0}    AND EXISTS (SELECT 1                  FROM tb_job_dictionary jd                 WHERE jd.perimeter_f_class_id = u.f_class_id                   {1})",
					ID,
					string.Empty);
			}
			else
			{
				// exclude perimeter feature classes that are used by features of this job
				StringBuilder notPartBuilder = new StringBuilder(" AND NOT (");
				int parameterIndex = 0;
				foreach (KeyValuePair<string, IList<DataParameter>> partAndParameters in DAL.Extensions.BuildMultipleInConditionsEnumerable(
					connection,
					"jd.perimeter_f_class_id",
					DbDataType.Int64,
					jobPerimeterFcIds,
					"id",
					"TB_JOB_DICTIONARY",
					"PERIMETER_F_CLASS_ID"))
				{
					notPartBuilder.Append(partAndParameters.Key);
					unusedParameters.AddRange(partAndParameters.Value);
					// Only a single IN-condition part fits into the NOT (...) clause. A list that
					// has to be split into several parts raises an error instead of producing a
					// malformed query.
					if (parameterIndex++ != 0)
					{
						throw new InvalidOperationException("too many perimeter feature classes");
					}
				}

				notPartBuilder.Append(')');
				perimeterFCsCommnadText = string.Format(
					CultureInfo.InvariantCulture,
					"SELECT u.f_class_id, jv.job_version, jv.state   FROM tb_job_version jv,        tb_ufid u  WHERE jv.fid = u.fid    AND jv.job_id = {0}    AND EXISTS (SELECT 1                  FROM tb_job_dictionary jd                 WHERE jd.perimeter_f_class_id = u.f_class_id                   {1})",
					ID,
					notPartBuilder);
			}

			if (fClassIdsMayDelete != null)
			{
				int parameterIndex = 0;
				foreach (KeyValuePair<string, IList<DataParameter>> partAndParameters in DAL.Extensions.BuildMultipleInConditionsEnumerable(
					connection,
					"u.f_class_id",
					DbDataType.Int64,
					fClassIdsMayDelete,
					"fcId",
					"TB_UFID",
					"F_CLASS_ID"))
				{
					perimeterFCsCommnadText = perimeterFCsCommnadText + " AND " + partAndParameters.Key;
					unusedParameters.AddRange(partAndParameters.Value);
					// Here too only one IN-condition part can be appended. A second part raises an
					// error.
					if (parameterIndex++ != 0)
					{
						throw new InvalidOperationException("too many may delete feature classes");
					}
				}
			}

			// -> lock ufids
			perimeterFCsCommnadText += " FOR UPDATE OF jv.state";

			// delete them
			bool transactionOpenedInternally = false;
			try
			{
				if (!Connection.Jobs.IsJobTransactionOpen)
				{
					Connection.Jobs.BeginJobTransaction();
					transactionOpenedInternally = true;
				}

				MultiHash setToDeleteOfFClass = new MultiHash();
				using (Command getUnusedPerimeterFeaturesCommand = new Command(
					perimeterFCsCommnadText,
					Connection.Jobs.JobConnection))
				{
					getUnusedPerimeterFeaturesCommand.Parameters.AddRange(unusedParameters);
					using (DataReader reader = getUnusedPerimeterFeaturesCommand.ExecuteReader())
					{
						int fClassOrdinal = reader.GetOrdinal("f_class_id");
						int jobVersionOrdinal = reader.GetOrdinal("job_version");
						int stateOrdinal = reader.GetOrdinal("state");
						// Unused perimeters can be removed only while their job version is still
						// in the initial job state. A row in any other state aborts the whole
						// operation, and the transaction is rolled back.
						long savingStateId = Connection.JobStates.InitialJobState.ID;
						while (reader.Read())
						{
							long state = reader.GetInt64(stateOrdinal);
							if (savingStateId != state)
							{
								throw new JobNotEditable(this);
							}

							long fClassId = reader.GetInt64(fClassOrdinal);
							long jobVersion = reader.GetInt64(jobVersionOrdinal);

							setToDeleteOfFClass.Add(fClassId, jobVersion);
						}
					}
				}

				// Nothing is unused. Returning here still passes through the finally block, which
				// closes a transaction that this method opened.
				if (setToDeleteOfFClass.Count == 0)
				{
					return;
				}

				// The rows are removed from each perimeter feature class table first, and only
				// then from tb_job_version, keyed by the same job_version IDs.
				foreach (long fClassId in setToDeleteOfFClass.Keys)
				{
					FeatureClass fc = Connection.FeatureClasses[fClassId];
					foreach (KeyValuePair<string, IList<DataParameter>> jobVersionIdsCondition in DAL.Extensions.BuildMultipleInConditionsEnumerable(
						connection,
						(IEnumerable)setToDeleteOfFClass[fClassId],
						fc.Attributes["JOB_VERSION"]))
					{
						perimeterFCsCommnadText = string.Format(CultureInfo.InvariantCulture, @"DELETE FROM {0} WHERE {1}", fc.Name, jobVersionIdsCondition.Key);
						using (Command delJobPerimeterCommand = new Command(perimeterFCsCommnadText, Connection.Jobs.JobConnection))
						{
							delJobPerimeterCommand.Parameters.AddRange(jobVersionIdsCondition.Value);
							delJobPerimeterCommand.ExecuteNonQuery();
						}
					}
				}

				// delete from tb_job_version
				foreach (KeyValuePair<string, IList<DataParameter>> jobVersionIdsCondition in DAL.Extensions.BuildMultipleInConditionsEnumerable(
				connection,
				"JOB_VERSION",
				DbDataType.Int64,
				setToDeleteOfFClass.Values,
				"id",
				"TB_JOB_VERSION",
				"JOB_VERSION"))
				{
					perimeterFCsCommnadText = string.Format(
						CultureInfo.InvariantCulture,
						@"DELETE FROM {0} WHERE {1}",
						"TB_JOB_VERSION",
						jobVersionIdsCondition.Key);
					using (Command delJobVersionCommand = new Command(perimeterFCsCommnadText, Connection.Jobs.JobConnection))
					{
						delJobVersionCommand.Parameters.AddRange(jobVersionIdsCondition.Value);
						delJobVersionCommand.ExecuteNonQuery();
					}
				}
			}
			catch
			{
				if (transactionOpenedInternally)
				{
					Connection.Jobs.RollbackJobTransaction(false);
				}

				throw;
			}
			finally
			{
				if (transactionOpenedInternally)
				{
					Connection.Jobs.CommitJobTransaction();
				}
			}
		}

		/// <summary>
		/// Determines whether this job is in an <see cref="JobState.FeaturesEditable">editable state</see> and has all needed perimeters.
		/// </summary>
		/// <param name="problemDescription">Contains a string with a description of the problem why this job is no in an editable state.</param>
		/// <returns>true if this job is in an editable state; otherwise false.</returns>
		// ReSharper disable once MemberCanBeMadeStatic.Global
		public bool IsInEditableState([CanBeNull] out string problemDescription)
		{
			// fast checks first, expensive checks last
			if (Locked)
			{
				problemDescription = Resources.WarningTextWithSolutionCurrentJobIsLocked;
				return false;
			}

			if (UseState != null &&
				!UseState.FeaturesEditable)
			{
				problemDescription = Resources.WarningTextWithSolutionCurrentJobWithUseStateNotEditable;
				return false;
			}

			// check all JobTopics
			JobTopic editableAndNonEditableJobTopic = null;
			List<long> fClassIdsOfFeaturesToEdit = new List<long>();
			foreach (JobTopic jobTopic in JobTopics)
			{
				if (!jobTopic.CurrentJobState.FeaturesEditable)
				{
					// A second topic in a non-editable state produces the general message. A
					// single such topic produces a message that names its topic.
					if (editableAndNonEditableJobTopic != null)
					{
						problemDescription = Resources.WarningTextWithSolutionMultipleJobStatesDoNotAllowFeatureManipulation;
						return false;
					}

					editableAndNonEditableJobTopic = jobTopic;
				}

				fClassIdsOfFeaturesToEdit.AddRange(jobTopic.FeatureClassIDs);
			}

			if (editableAndNonEditableJobTopic != null)
			{
				problemDescription = string.Format(CultureInfo.CurrentCulture, Resources.WarningTextWithSolutionJobStateDoesNotAllowFeatureManipulation, editableAndNonEditableJobTopic.Topic.Caption);
				return false;
			}

			// last to prevent the expensive perimeter test
			if (!JobSupport.CheckPerimeterFeaturesForFeatureClassIDs(Connection, ID, fClassIdsOfFeaturesToEdit))
			{
				problemDescription = Resources.WarningTextWithSolutionJobPerimeterNotSet;
				return false;
			}

			problemDescription = null;
			return true;
		}

		/// <summary>
		/// Returns whether the job can be selected by the user.
		/// </summary>
		/// <param name="message">A message if it cannot be selected, otherwise null.</param>
		/// <returns>True if the job can be selected, false otherwise.</returns>
		internal bool CanBeSelected(out string message)
		{
			return connection.JobLockingStrategy.CanJobBeSelected(this, out message);
		}

		/// <summary>
		/// Locks the job using <see cref="JobLockingStrategy.LockJob"/>;
		/// </summary>
		internal void Lock()
		{
			connection.JobLockingStrategy.LockJob(this);
		}

		internal void UpdateIsInFinalState()
		{
			// determine if it is in final state
			bool isInFinalState = true;
			// A job is in a final state only if all of its topics are. A job with no topics counts
			// as final.
			foreach (JobTopic aJobTopic in JobTopics)
			{
				if (!aJobTopic.CurrentJobState.FinalState)
				{
					isInFinalState = false;
				}
			}

			// it must go directly into field buffer!
			SetReadOnlyValue(ATTR_IS_NOT_IN_FINAL_STATE, !isInFinalState);
		}

		/// <summary>
		/// Deletes all job history until current job state corresponding to configuration of Topobase.JobClearLiveHistory
		/// </summary>
		internal void AfterJobStateChangedToFinal()
		{
			if (!IsInFinalState)
			{
				return;
			}

			// The setting value is parsed as an integer. A non-numeric value or 0 disables the
			// purge, while any non-zero value, such as "1", enables it.
			TbSetting topoBaseSetting =  connection.TbSettings.GetSetting("TOPOBASE.JOBS.OPTIONS", "JOB_CLEAR_LIVE_HISTORY", "All", null);

			// setting not available
			if (topoBaseSetting == null)
			{
				return;
			}

			long val;
			if (!Int64.TryParse(topoBaseSetting.Value, out val))
			{
				return;
			}

			if (!Convert.ToBoolean(val))
			{
				return;
			}

			try
			{
				// If this job is the selected one, the selection moves to the job with ID 1 before
				// the purge runs.
				if (connection.Jobs.Selected == this) connection.Jobs.Selected = connection.Jobs[1L];

				var jobsToClean = new List<Job>() { this };

				ICollection jobsFailedToClean;
				bool fullySuccessful = connection.Jobs.PurgeJobs(jobsToClean, out jobsFailedToClean, true);
				if (!fullySuccessful)
				{
					ILog logger = LogManager.GetLogger(GetType());
					if (logger.IsErrorEnabled)
					{
						logger.ErrorFormat(CultureInfo.InvariantCulture, "Partially failed to automatic clear the job history after job'{0};{1}' status changed to live.", ID, Name);
					}
				}
			}
			catch (JobException jobException)
			{
				ILog logger = LogManager.GetLogger(GetType());
				if (logger.IsErrorEnabled)
				{
					logger.ErrorFormat(CultureInfo.InvariantCulture, "Failed to automatic clear the job history after job'{0};{1}' status changed to live.\nError message:\n{2}", ID, Name, jobException.Message);
				}
			}
		}

		/// <summary>
		/// Initialize a job.
		/// </summary>
		/// <param name="aJobTemplate">Job template to create structure from.</param>
		/// <exception cref="ArgumentNullException"><paramref name="aJobTemplate"/> is a null.</exception>
		private void CreateStructureFromJobTemplate([NotNull]JobTemplate aJobTemplate)
		{
			if (aJobTemplate == null)
			{
				throw new ArgumentNullException("aJobTemplate");
			}

			// Only job-enabled feature classes are added. They are grouped so that each parent
			// topic gets exactly one JobTopic.
			foreach (FeatureClass aFeatureClass in aJobTemplate.FeatureClasses)
			{
				if (aFeatureClass.IsJobEnabled)
				{
					// check if topic already exists
					JobTopic aJobTopic = null;
					foreach (JobTopic aTopic in JobTopics)
					{
						if (aTopic.TopicID == aFeatureClass.ParentTopicID)
						{
							aJobTopic = aTopic;
							break;
						}
					}
					if (aJobTopic == null)
					{
						aJobTopic = new JobTopic(Connection, this, aFeatureClass.ParentTopic);
						JobTopics.Add(aJobTopic);
					}
					aJobTopic.AddFeatureClass(aFeatureClass);
				}
			}

			UpdateIsInFinalState();
		}

		private bool CheckForNewState([NotNull]JobState newState)
		{
			if (newState == null)
			{
				throw new ArgumentNullException("newState");
			}

			foreach (JobState aJobState in ReachableJobStates)
			{
				if (aJobState == newState)
				{
					return true;
				}
			}

			return false;
		}

		private bool ExtractFeaturesInDataBase([NotNull]Job jobToExtractTo, [NotNull]ICollection<JobConflictFeature> featuresToExtract)
		{
			if (jobToExtractTo == null)
			{
				throw new ArgumentNullException("jobToExtractTo");
			}
			if (featuresToExtract == null)
			{
				throw new ArgumentNullException("featuresToExtract");
			}

			// The event handlers receive a copy of the list. The extraction itself still uses the
			// caller's featuresToExtract, so changes a handler makes to the copy do not alter what
			// gets moved.
			List<JobConflictFeature> featuresToExtractCopy = new List<JobConflictFeature>(featuresToExtract);
			ExtractFeaturesEventArgs args = new ExtractFeaturesEventArgs(this, jobToExtractTo, featuresToExtractCopy, Connection.Jobs.JobConnection);
			Connection.OnFeaturesExtracting(args);

			if (!args.Cancel)
			{
				bool transactionOpenedInternally = false;
				try
				{
					if (!Connection.Jobs.IsJobTransactionOpen)
					{
						Connection.Jobs.BeginJobTransaction();
						transactionOpenedInternally = true;
					}

					// sample coordinates can be ignored here, since the jobs have the same topology.
					ExtractFeaturesToJob(jobToExtractTo, featuresToExtract);
				}
				catch
				{
					if (transactionOpenedInternally)
					{
						Connection.Jobs.RollbackJobTransaction(false);
					}

					throw;
				}
				finally
				{
					if (transactionOpenedInternally)
					{
						Connection.Jobs.CommitJobTransaction();
					}
				}
				// The extracted event is raised after the transaction that this method opened has
				// been closed.
				Connection.OnFeaturesExtracted(args);
			}
			else
			{
				Connection.OnFeaturesExtractionCancelled(args);
				return false;
			}

			return true;
		}

		private void ExtractFeaturesToJob([NotNull]Job jobToExtractTo, [NotNull]ICollection<JobConflictFeature> featuresToExtract)
		{
			if (jobToExtractTo == null)
			{
				throw new ArgumentNullException("jobToExtractTo");
			}
			if (featuresToExtract == null)
			{
				throw new ArgumentNullException("featuresToExtract");
			}

			List<long> jobVersionIDs = new List<long>();
			List<long> fids = new List<long>();
			foreach (JobConflictFeature featureToExtract in featuresToExtract)
			{
				jobVersionIDs.Add(featureToExtract.JobVersion);
				fids.Add(featureToExtract.FID);
			}

			// 1. set the JOB_VERSIONs' job to 'jobToExtractTo'
			foreach (KeyValuePair<string, IList<DataParameter>> kvp in DAL.Extensions.BuildMultipleInConditionsEnumerable(connection, "JOB_VERSION", DbDataType.Int64, jobVersionIDs, "id", "TB_JOB_VERSION", "JOB_VERSION"))
			{
				// The old job_id condition makes sure that only job versions still owned by this
				// job are moved to the target job.
				string cmdText1 = string.Format(CultureInfo.InvariantCulture, "update tb_job_version set job_id = :job_id_new where job_id = :job_id_old and {0}", kvp.Key);
				using (Command cmd1 = new Command(cmdText1, Connection))
				{
					cmd1.Parameters.Add(new DataParameter("job_id_new", DbDataType.Int64, jobToExtractTo.ID, ParameterDirection.Input));
					cmd1.Parameters.Add(new DataParameter("job_id_old", DbDataType.Int64, ID, ParameterDirection.Input));

					cmd1.Parameters.AddRange(kvp.Value);

					// executes the UPDATE
					cmd1.ExecuteNonQuery();
				}
			}

			// 2. transfer the locks on the feature ids to the new job
			foreach (KeyValuePair<string, IList<DataParameter>> kvp in DAL.Extensions.BuildMultipleInConditionsEnumerable(connection, DbDataType.Int64, fids, "TB_UFID", "FID"))
			{
				// Locks are transferred only where this job holds them. Features locked by other
				// jobs keep their lock.
				string cmdText2 = string.Format(CultureInfo.InvariantCulture, "update tb_ufid u set u.LOCKED = :job_id_new where locked = :job_id_old and {0}", kvp.Key);
				using (Command cmd2 = new Command(cmdText2, Connection))
				{
					cmd2.Parameters.Add(new DataParameter("job_id_new", DbDataType.Int64, jobToExtractTo.ID, ParameterDirection.Input));
					cmd2.Parameters.Add(new DataParameter("job_id_old", DbDataType.Int64, ID, ParameterDirection.Input));

					cmd2.Parameters.AddRange(kvp.Value);
					cmd2.ExecuteNonQuery();
				}
			}
		}

		private void VerifyTopicsAndStateForExtraction([NotNull]Job jobToExtractTo, [NotNull]ICollection<JobConflictFeature> featuresToExtract)
		{
			if (jobToExtractTo == null)
			{
				throw new ArgumentNullException("jobToExtractTo");
			}
			if (featuresToExtract == null)
			{
				throw new ArgumentNullException("featuresToExtract");
			}

			// 1. collect the feature classes of the features to extract per job topic
			MultiHashMap<JobTopic, FeatureClass, List<FeatureClass>> conflictStructure = new MultiHashMap<JobTopic, FeatureClass, List<FeatureClass>>(ContainerManipulators.ListManipulator<FeatureClass>.Instance);
			foreach (JobConflictFeature aFeatureToExtract in featuresToExtract)
			{
				// Every feature must come from this job. A feature from any other job aborts the
				// operation before any data is touched.
				if (aFeatureToExtract.Job.ID != ID)
				{
					throw new InvalidOperationException(Resources.ConflictFeaturesInWrongJob);
				}
				conflictStructure.PutValue(aFeatureToExtract.JobTopic, aFeatureToExtract.FeatureClass);
			}

			// 2. verify topics, states and feature classes of the target job
			MultiHashMap<JobTopic, FeatureClass, List<FeatureClass>> jobToExtractToCheck = new MultiHashMap<JobTopic, FeatureClass, List<FeatureClass>>(ContainerManipulators.ListManipulator<FeatureClass>.Instance);
			Autodesk.Map.IM.Collections.Generic.HashMap<Topic, JobTopic> jobTopicsToExtractTo = new Autodesk.Map.IM.Collections.Generic.HashMap<Topic, JobTopic>();
			foreach (JobTopic jobTopicOfJobToExtractTo in jobToExtractTo.JobTopics)
			{
				jobTopicsToExtractTo.Add(jobTopicOfJobToExtractTo.Topic, jobTopicOfJobToExtractTo);
				jobToExtractToCheck.PutValues(jobTopicOfJobToExtractTo, jobTopicOfJobToExtractTo.FeatureClasses);
			}

			foreach (JobTopic jobTopicOfJob in conflictStructure.Keys)
			{
				JobTopic jobTopicOfJobToExtractTo;
				// The target job must contain the same topic, and its selected topic state must
				// match the state in this job.
				if (!jobTopicsToExtractTo.TryGetValue(jobTopicOfJob.Topic, out jobTopicOfJobToExtractTo))
				{
					throw new InvalidJobToExtractException(jobToExtractTo);
				}
				if (jobTopicOfJob.States.SelectedTopicState.JobStateID != jobTopicOfJobToExtractTo.States.SelectedTopicState.JobStateID)
				{
					throw new InvalidJobToExtractException(jobToExtractTo);
				}
				// Both the source topic and the target topic must be in a state that allows
				// features to be edited.
				if (!jobTopicOfJob.CurrentJobState.FeaturesEditable || !jobTopicOfJobToExtractTo.CurrentJobState.FeaturesEditable)
				{
					throw new InvalidOperationException(Resources.JobTopicNotModifiable);
				}

				// and feature classes
				ICollection<FeatureClass> featureClassesOfTopic;
				if (conflictStructure.TryGetValue(jobTopicOfJob, out featureClassesOfTopic))
				{
					ICollection<FeatureClass> allowedFeatureClassesInJobToExtractTo = jobToExtractToCheck[jobTopicOfJobToExtractTo];
					foreach (FeatureClass featureClassToExtract in featureClassesOfTopic)
					{
						// Every feature class being extracted must also belong to the matching
						// topic of the target job.
						if (!allowedFeatureClassesInJobToExtractTo.Contains(featureClassToExtract))
						{
							throw new InvalidJobToExtractException(jobToExtractTo);
						}
					}
				}
			}
		}

		private void CreateJobPerimeter([CanBeNull]FeatureList polygonFeatures)
		{
			// An empty feature list is rejected. Null means the perimeter is created without
			// polygon features.
			if (polygonFeatures != null && polygonFeatures.Count == 0)
			{
				throw new ArgumentException("Empty collection of job perimeter features.", "polygonFeatures");
			}

			// allow call only in edit mode
			if (Connection.Jobs.HistoricalView != null)
			{
				throw new JobPerimeterNotModifiableException();
			}

			// only allowed for the selected job
			if (ID != Connection.Jobs.Selected.ID)
			{
				throw new InvalidOperationException("This job must be the current selected job to call this method.");
			}

			try
			{
				if (polygonFeatures != null)
				{
					JobSupport.InsertPerimeter(Connection, polygonFeatures);
				}
				else
				{
					JobSupport.InsertPerimeter(Connection);
				}
			}
			finally
			{
				// As in DeletePerimeter, the job ID and the perimeter cache are reset even if the
				// insert fails.
				JobSupport.SetJobID(Connection, ID);
				ResetJobPerimeters();
			}

			Connection.OnJobUpdated(new JobEventArgs(this));
		}

		#region IEquatable<Job> Members

		public bool Equals([CanBeNull]Job other)
		{
			if (other == null)
			{
				return false;
			}

			long? id = GetNullable<long>(ATTR_ID);

			// A job that has not been saved has no ID and is equal only to itself. GetHashCode
			// returns 0 for such a job, which stays consistent with this rule.
			if (id == null)
			{
				return ReferenceEquals(this, other);
			}

			return id.Equals(other.GetNullable<long>(ATTR_ID));
		}

		#endregion

		#region Overrides

		public override bool Equals([CanBeNull]object obj)
		{
			return Equals(obj as Job);
		}

		public override int GetHashCode()
		{
			var id = GetNullable<long>(ATTR_ID);

			return id != null ? id.Value.GetHashCode() : 0;
		}

		#endregion

		#region Protected/Internal/Private Overrides

		protected internal override void OnInserted()
		{
			// insert all topics
			foreach (JobTopic jobTopic in JobTopics)
			{
				JobTopics.Insert(jobTopic);
			}
			UpdateIsInFinalState();
		}

		protected internal override void OnDeleting()
		{
			JobTopics.Clear();
		}

		#endregion
	}
}

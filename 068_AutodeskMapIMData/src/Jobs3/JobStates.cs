using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3
{
	/// <summary>
	/// Container class of <josb-state objects/>.<br></br>
	/// An instance of this class will be used to cache data; it can be updated or replaced by
	/// Tb-internal tools.<br></br>
	/// Use this class to TB-Manager Configuration capabilities from within C#-environment.
	///</summary>
	public class JobStates : MetaDataList<JobState> {
		private JobState mInitialJobState = null;
		private ArrayList mFinalJobStates = new ArrayList();

		private Table _table;
		private readonly TBConnection _tbConnection;
		/// <summary>
		/// Creates an instance of this class. This constructor is called internally
		/// and isn't useful to be called from outside.
		/// </summary>
		/// <param name="tbConnection">TBConnection object; shouldn't be null.</param>
		internal JobStates([NotNull] TBConnection tbConnection)
		: base(() => new JobState(tbConnection))
		{
			// The factory passed to the base class builds each loaded entry with this same
			// connection.
			this._tbConnection = tbConnection;
		}

		/// <summary>
		/// Returns the job-state object for the characteristic job-state name.<br></br>
		/// Null is returned if state is not found.
		/// </summary>
		[CanBeNull]
		public new JobState this[[NotNull] string aJobStateName]
		{
			get
			{
				if (aJobStateName == null)
				{
					throw new ArgumentNullException("aJobStateName");
				}

				JobState js;

				// The NAME index uses an invariant-culture upper-case normalizer, so the lookup
				// should ignore case, for example "open" finding "OPEN". The result is null when
				// no state has the name.
				TryGetWithIndex(JobState.ATTR_NAME, aJobStateName, out js);

				return js;
			}
		}

		[CanBeNull]
		public new JobState this[long aJobStateID] 
		{
			get
			{
				// Transitions look up their predecessor and successor through this indexer; an
				// unknown ID gives null, not an exception.
				TryGetWithIndex(JobState.ATTR_ID, aJobStateID, out JobState js);
				return js;
			}
		}

		#region MetaDataList

		/// <summary>
		/// Get corresponding table object for meta-data entry.
		/// </summary>
		[NotNull]
		protected override Table Table
		{
			get
			{
				if (_table == null)
				{
					// The table is created lazily on first use and then reused.
					_table = new DBTable(_tbConnection, "TB_JOB_STATE");
				}

				return _table;

			}
		}

		/// <summary>
		/// Returns the next available job-state-ID that can be used as primary key for a next job-state-configuration object.<br></br>
		/// The ID is retrieved from the connection.<br></br>
		///<i>Note: </i>Primary key id shouldn't be chosen manually since it is a sequence-number.
		///Manual entry may cause conflicts and errors.
		/// </summary>
		/// <returns>Primary key value.</returns>
		protected override object GetPrimaryKeyValue(JobState entry)
		{
			// The entry argument is ignored; each call takes a new ID from the connection for
			// TB_JOB_STATE.ID.
			return _tbConnection.GetNextID("TB_JOB_STATE", "ID");
		}

		#endregion

		/// <summary>
		/// Returns the initial job-state as defined in the configuration.
		/// </summary>
		/// <value>Job-State as a <see cref="JobState"/>.</value>
		[NotNull]
		public JobState InitialJobState
		{
			// Null until the first load finishes. Once LoadEntries succeeds it is never null.
			get { return this.mInitialJobState; }
		}

		/// <summary>
		/// Returns final job-states as an array of job-state objects.
		/// </summary>
		[NotNull]
		public JobState[] FinalJobStates
		{
			// A fresh copy on each call, so callers cannot change the cached list.
			get { return (JobState[])this.mFinalJobStates.ToArray(typeof(JobState)); }
		}

		/// <summary>
		/// Adds a job-state database-entry and a persistent job-state object to the TB-Configuration.<br></br>
		///<i>Note: </i>The persistent job-state object may be useless until the TB-Manager has<br></br> 
		/// loaded the new configuration.
		/// </summary>
		/// <param name="aJobState">Job-State configuration object; Requirement is that the id of the path is set properly</param>
		[Obsolete("Use default Add(JobState) method.", false)]
		public bool AddJobState([NotNull] JobState aJobState)
		{
			if (aJobState == null)
			{
				throw new ArgumentNullException("aJobState");
			}
			
			Add(aJobState);
			return true;
		}

		/// <summary>
		/// Updates a job-state database-entry and itspersistent job-state object in the TB-Manager configuration.<br></br>
		/// The method will replace the job-state that is stored under the processed job-state object id.
		///<i>Note: </i>The persistent job-state object may be useless until the TB-Manager has<br></br> 
		/// reloaded the new configuration.
		/// </summary>
		/// <param name="aJobState">Job-State configuration object; Requirement is that the path has already been added to the configuration.</param>
		[Obsolete("Use default Update(JobState) method.", false)]
		public bool UpdateJobState([NotNull] JobState aJobState)
		{
			if (aJobState == null)
			{
				throw new ArgumentNullException("aJobState");
			}
			
			Update(aJobState);
			return true;

		}

		/// <summary>
		/// Deletes a job-state database-entry and its persistent job-state object in the TB-Manager configuration.<br></br>
		/// The method will replace the job-state that is stored under the processed job-state object id.
		///<i>Note: </i>The persistent job-state object within  the configuration may be useless until the TB-Manager has<br></br> 
		/// reloaded the new configuration.<br></br>
		/// Method checks whether job-state objects is still in use and fails if object is in use.
		/// </summary>
		/// <param name="aJobState">Job-State configuration object. Requirement is that object is persistent and was added before to the configuration.</param>
		[Obsolete("Use default Delete(JobState) method.", false)]
		public void DeleteJobState([NotNull] JobState aJobState)
		{
			if (aJobState == null)
			{
				throw new ArgumentNullException("aJobState");
			}

			Delete(aJobState);
			
		}

		/// <summary>
		/// Reads all meta-data entries (only entries of this class) from db (or modifies existing list if
		/// incremental reload is to be done).
		/// </summary>
		protected override void LoadEntries(List<JobState> entries, MetaDataInformation info, int primaryKeyIndex, bool incremental)
		{
			// Base load first, so the loop below sees the reloaded values. The cached initial and
			// final states are rebuilt from scratch even on an incremental reload.
			base.LoadEntries(entries, info, primaryKeyIndex, incremental);

			mFinalJobStates.Clear();
			mInitialJobState = null;

			foreach (var js in entries)
			{
				if (js.InitialState)
				{
					if (this.mInitialJobState != null)
					{
						// Two initial states make the load fail, and the same exception is thrown
						// when there is none, so the rule is exactly one.
						throw new JobNotOnlyOneInitialStateException();
					}
					this.mInitialJobState = js;
				}

				// FinalState scans the connection's transitions, so here it depends on what the
				// transitions hold at load time.
				if (js.FinalState)
				{
					mFinalJobStates.Add(js);
				}
			}
			if (mInitialJobState == null)
			{
				throw new JobNotOnlyOneInitialStateException();
			}
		}
	}
}

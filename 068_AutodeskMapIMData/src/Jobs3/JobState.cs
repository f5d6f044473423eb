using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3
{
	/// <summary>
	/// Contains data about a job-state and its allowed transitions.<br></br>
	/// These objects are cached in an instance of <t>TbConnection</t>
	/// and reloaded after the job service triggers static cache reload<br></br>
	/// events.<br></br>
	/// A state-transition describes a state's predecessor, its successor<br></br>
	/// and whether the transition is merging or not.<br></br>
	/// These objects shouldn't be created directly. Use the ones that are returned by 
	/// method methods.<br>
	/// </br><p>
	/// A cross-check for objects created via new operator is foreseen. When used<br></br>
	/// in methods of <t>Data.Jobs3.TbConnection</t> the job-state object will be<br></br>
	/// checked against the job-state objects stored in the Tb-Manager.<br>
	///</br> Created : 4/20/2004
	///</p>
	/// </summary>
	[DebuggerDisplay("JobState ID={ID,nq}; Name={Name,nq}; FinalState={FinalState,nq}; InitialState={InitialState,nq}")]
	[Field("ID", typeof (long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
	[Field("NAME", typeof (string), HasIndex = true, IndexIsUnique = true, IndexNormalizer = typeof (InvariantCultureUppercaseNormalizer))]
	[Field("DESCRIPTION", typeof (string))]
	[Field("INITIAL_STATE", typeof (bool))]
	[Field("FEATURES_EDITABLE", typeof (bool))]
	[Field("USE_JOBID", typeof (bool))]
	public class JobState : MetaDataEntry
	{
		internal const string ATTR_ID = "ID";

		internal const string ATTR_NAME = "NAME";

		internal const string ATTR_DESCRIPTION = "DESCRIPTION";

		internal const string ATTR_INITIAL_STATE = "INITIAL_STATE";

		internal const string ATTR_FEATURES_EDITABLE = "FEATURES_EDITABLE";

		internal const string ATTR_USE_JOBID = "USE_JOBID";

		private ICollection<JobStateTransition> transitions = null;

		private readonly TBConnection mConnection;
		/// <summary>
		/// Describes which type of transition should be returned if job-state-transition to destination or
		/// from source should be returned.
		/// </summary>
		public enum ReturnTransitionTypes : int
		{
			/// <summary>
			/// Transitions to destination job-state should be returned.
			/// </summary>
			Ending = 0,
			/// <summary>
			/// Transitions from source job-state should be returned.
			/// </summary>
			Starting,
			/// <summary>
			/// Transitions to and from source should be returned.
			/// </summary>
			All
		}

		/// <summary>
		/// Creates a new instance of a job-state. Allows you to keep objects stored until they are defined
		/// as configuration objects of the TB-Manager or WF-Manager.<br></br>
		///<i>Note: </i>This constructor is used to create a job-state object in memory.<br></br> 
		/// The object stored within the database has another format. It is persistent while
		/// this object is not. The object has to be stored manually in the Tb-Manager whereas a database object
		/// exists physically as long as it is available in the database-configuration of the TB-Manager.<br></br>
		/// Object is created with standard parameters. Parameter <i>featuresEditable</i> is set per default to false.<br></br>
		///<i>Note: </i>A job on job-files and features can only be used with job-states that have paramater <i>
		/// featuresEditable</i> set to true. Until you have changed the default setting you have to perform the change
		/// by using another constructor of this class which will allow you to configure the job-state regarding
		/// to your needs.
		///</summary>
		/// <param name="aConnection">Connection object; shouldn't be null</param>
		/// <param name="aName">job-state name; shouldn't be null</param>
		public JobState([NotNull] TBConnection aConnection, [NotNull] string aName, bool featuresEditable): this(aConnection)
		{
			// Only the name is checked here; the connection was already checked by the chained
			// constructor, which runs first. An empty name is rejected like a null one, with the
			// same exception.
			if (string.IsNullOrEmpty(aName))  
			{
				throw new ArgumentNullException("aName");
			}

			// InitialState is set to false, so the setter only clears the flag and never touches
			// the other states of the connection.
			Name = aName;
			InitialState = false;
			UseJobId = false;
			FeaturesEditable = featuresEditable;
		}

		/// <summary>
		/// Creates a new instance of a job-state. Allows you to keep objects stored until they are defined
		/// as configuration objects of the TB-Manager or WF-Manager.<br></br>
		///<i>Note: </i>This constructor is used to create a job-state object in memory.<br></br> 
		/// The object stored within the database has another format. It is persistent while
		/// this object is not. The object has to be stored manually in the Tb-Manager whereas a database object
		/// exists physically as long as it is available in the database-configuration of the TB-Manager.
		/// </summary>
		/// <param name="aConnection">Connection object; shouldn't be null</param>
		public JobState([NotNull] TBConnection aConnection)
		{
			if(aConnection == null)
			{
				throw new ArgumentNullException("aConnection");
			}
			mConnection = aConnection;
		}

		/// <summary>
		/// Returns the job-states-ID (a unique value within the database) of the job-state.
		/// </summary>
		/// <value>The job-state ID (a unique value within the database) as a <see cref="long"/>.</value>
		public long ID
		{
			get { return GetValueType(ATTR_ID ,-1L); }
		}

		/// <summary>
		/// Returns or sets the name of the job-state.
		/// </summary>
		/// <value>Name as a <see cref="string"/>.</value>
		[NotNull]
		[AttributeValidationRule("TB_JOB_STATE", "NAME")]
		public string Name
		{
			get { return GetObject<string>(ATTR_NAME); }
			set { this[ATTR_NAME]= value; }
		}

		/// <summary>
		/// Returns or sets the description. May be null.
		/// </summary>
		/// <value>Description as a <see cref="string"/>.</value>
		[CanBeNull]
		[AttributeValidationRule("TB_JOB_STATE", "DESCRIPTION")]
		public string Description
		{
			get { return GetObject<string>(ATTR_DESCRIPTION); }
			set { this[ATTR_DESCRIPTION]= value; }
		}

		/// <summary>
		/// Returns or sets whether this state is initial or not independent from transition configuration.
		/// </summary>
		/// <value><c>true</c> if initial state; otherwise, <c>false</c>.</value>
		[AttributeValidationRule("TB_JOB_STATE", "INITIAL_STATE")]
		public bool InitialState
		{
			get { return GetValueType(ATTR_INITIAL_STATE, false); }
			set
			{
				if (!value)
				{
					this[ATTR_INITIAL_STATE] = false;
					return;
				}

				// At most one state may be initial, and JobStates.LoadEntries throws when it finds
				// two. Setting this flag first clears it on the current initial state.
				var initialJobState = mConnection.JobStates.InitialJobState;
				if (initialJobState != null)
				{
					// Compared by reference: a different object carrying the same ID is treated as
					// another state and gets its flag cleared.
					if (initialJobState == this)
					{
						return;
					}
					// Recursive call with false, which takes the early branch above and only
					// clears that state's own flag.
					initialJobState.InitialState = false;
				}
				this[ATTR_INITIAL_STATE] = true;	
			}
		}

		/// <summary>
		/// Returns whether this state is final or not independent from transition configuration.<br></br>
		/// This state is final if it has no transitions that points to other states.
		/// </summary>
		/// <value><c>true</c> if final state; otherwise, <c>false</c>.</value>
		public bool FinalState
		{
			get
			{
				// Computed from the transitions list on each call, not stored. A state with no
				// outgoing transitions, or one on a disposed connection, counts as final.
				return GetJobStateTransitions(ReturnTransitionTypes.Starting).Count == 0;
			}

		}

		/// <summary>
		/// Returns whether this state leads to delete the job or not.<br></br>
		/// this state is expected to delete the job if all incoming transitions end with 
		/// transition type D.
		/// </summary>
		/// <value><c>true</c> if incoming transitions lead to delete types; 
		/// otherwise, <c>false</c>.</value>
		public bool DeleteState {
			get
			{
				// A state with no incoming transitions also returns true, since the loop never
				// runs; it also returns true on a disposed connection.
				foreach (var jst in GetJobStateTransitions(ReturnTransitionTypes.Ending)) {
					// Compared with the literal 'D', which equals JobStateTransition.cTypeDelete.
					if (jst.Type != 'D') {
						return false;
					}
				}
				return true;

			}
		}

		/// <summary>
		/// Returns or sets whether the state allows to change the job-files and persistent features during its active lifetime.
		/// </summary>
		/// <value><c>true</c> if features are editable while job-state is active; otherwise, <c>false</c>.</value>
		[AttributeValidationRule("TB_JOB_STATE", "FEATURES_EDITABLE")]
		public bool FeaturesEditable
		{
			get { return GetValueType(ATTR_FEATURES_EDITABLE, false); }
			set { this[ATTR_FEATURES_EDITABLE]= value; }
		}

		/// <summary>
		/// Returns or sets whether the job-state should create version entries for features or not.
		/// </summary>
		/// <value><c>true</c> if version entries should be created; otherwise, <c>false</c>.</value>
		[AttributeValidationRule("TB_JOB_STATE", "USE_JOBID")]
		public bool UseJobId
		{
			get { return GetValueType(ATTR_USE_JOBID, false); }
			set { this[ATTR_USE_JOBID]= value; }
		}

		/// <summary>
		/// Returns all direct states that can be reached from this state.
		/// </summary>
		/// <value>Array of <see cref="JobState"/> objects.</value>
		[NotNull]
		public JobState[] NextStates
		{
			get
			{
				var lst = new ArrayList();
				// Transitions whose successor ID has no matching state in JobStates are skipped,
				// so this array may be shorter than the outgoing transition list.
				foreach(var jst in GetJobStateTransitions(JobState.ReturnTransitionTypes.Starting))
				{
					var js = jst.SuccessorState;
					if(js != null)
					{
						lst.Add(js);
					}
				}
				return (JobState[])lst.ToArray(typeof(JobState));
			}
		}

		/// <summary>
		/// Returns all transitions that can be directly reached from this state.
		/// </summary>
		/// <returns>Array of <see cref="JobStateTransition"/> objects.</returns>
		[NotNull]
		public ICollection<JobStateTransition> GetJobStateTransitions()
		{
			// The result is cached on the first call and never rebuilt, so transitions added or
			// removed later do not show here, unlike the overload with a direction, which scans
			// again on each call.
			if (transitions == null)
			{
				transitions = new List<JobStateTransition>();
				// On a missing or disposed connection an empty list is cached, and it stays empty
				// for the life of this object.
				if (mConnection != null && !mConnection.IsDisposed)
				{
					foreach (var jst in mConnection.JobStateTransitions)
					{
						// A transition that loops from this state back to itself matches both
						// tests but is added only once.
						if (jst.SuccessorStateID == this.ID || jst.PredecessorStateID == this.ID)
						{
							transitions.Add(jst);
						}
					}
				}
			}
			return transitions;
		}

		/// <summary>
		/// Returns all transitions that can be directly reached from this state filtered by
		/// expected transition direction type.
		/// </summary>
		/// <param name="aType">Job-state transition direction</param>
		/// <returns>Array of <see cref="JobStateTransition"/> objects.</returns>
		[NotNull]
		public ICollection<JobStateTransition> GetJobStateTransitions(ReturnTransitionTypes aType)
		{
			ICollection<JobStateTransition> lst = new List<JobStateTransition>();
			// A disposed connection gives an empty list for every direction, including All.
			if (mConnection != null && !mConnection.IsDisposed)
			{
				switch (aType)
				{
					case ReturnTransitionTypes.Ending:
						foreach (JobStateTransition jst in mConnection.JobStateTransitions)
						{
							if (jst.SuccessorStateID == this.ID)
							{
								lst.Add(jst);
							}
						}
						break;
					case ReturnTransitionTypes.Starting:
						foreach (JobStateTransition jst in mConnection.JobStateTransitions)
						{
							if (jst.PredecessorStateID == this.ID)
							{
								lst.Add(jst);
							}
						}
						break;
					default:
						// All goes to the cached list rather than a fresh scan, so it may disagree
						// with Ending and Starting after the transitions change.
						return GetJobStateTransitions();
				}
			}
			return lst;
		}

		/// <summary>
		/// Returns all transitions between this state and another state.<br></br>
		///<i>Note: </i>This method returns always transitions with characteristic
		/// The transitions are independent from the transition direction.
		/// </summary>
		/// <param name="anotherJobState">Another job-state object; shouldn't be null.</param>
		/// <returns>Array of <see cref="JobStateTransition"/> objects.</returns>
		[NotNull]
		public JobStateTransition[] GetJobStateTransitions([NotNull] JobState anotherJobState) {

			return GetJobStateTransitions(anotherJobState, ReturnTransitionTypes.All);
		}

		/// <summary>
		/// Returns all transitions between this state and another state filtered by
		/// expected transition direction type.
		/// </summary>
		/// <param name="anotherJobState">Another job-state object; shouldn't be null.</param>
		/// <param name="aType">Job-state transition direction</param>
		/// <returns>Array of <see cref="JobStateTransition"/> objects.</returns>
		[NotNull]
		public JobStateTransition[] GetJobStateTransitions([NotNull] JobState anotherJobState, ReturnTransitionTypes aType)
		{
			if (anotherJobState == null)
			{
				throw new ArgumentNullException("anotherJobState");
			}

			// Compared by ID, not by reference, so two objects for the same state give an empty
			// array. Transitions from a state to itself are never returned here.
			if (this.ID == anotherJobState.ID)
			{
				return new JobStateTransition[] {};
			}

			var lst = new ArrayList();
			foreach(var jst in GetJobStateTransitions(aType)) {
				// Either end is tested, because aType has already narrowed the list to one side of
				// this state.
				if (jst.PredecessorStateID == anotherJobState.ID || jst.SuccessorStateID == anotherJobState.ID) 
				{
					lst.Add(jst);
				}
			}
			return (JobStateTransition[]) lst.ToArray(typeof(JobStateTransition));

		}

		[Obsolete("Use JobState.Add()", true)]
		public bool Create()
		{
			// Collection is null or of another type for states not held in a JobStates list;
			// Create then returns false and nothing is stored.
			var c = Collection as JobStates;
			if (c != null)
			{				
				c.Insert(this);
				return true;
			}
			return false;	
		}

		[Obsolete("Use JobState.Remove()", true)]
		public void Drop()
		{
			var c = Collection as JobStates;
			if (c != null)
			{
				c.Delete(this);
			}
		}

	}
}

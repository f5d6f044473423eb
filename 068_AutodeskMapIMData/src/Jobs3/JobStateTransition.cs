using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3 {
	/// <summary>	
	///	Contains data about a job-state-transition.<br></br>
	/// These objects are cached in an instance of <i>TBConnection</i><br></br>
	/// and reloaded after the job service triggers a static cache reload<br></br>
	/// event.<br></br>
	/// A state-transition describes a state's predecessor, its successor<br></br>
	/// and whether the transition is merging or not.<br></br>
	/// These objects shouldn't created directly. Use the ones that are returned by 
	/// method methods.<br>
	/// </br><p>
	/// A cross-check for objects created via new operator is foreseen. When used<br></br>
	/// in methods of <i>Data.Jobs3.TbConnection</i> the job-state-transition object will be<br></br>
	/// checked against the job-state-transition objects stored in the TB-Manager.<br>
	///</br> Created : 4/20/2004
	///</p>
	/// </summary>
	[DebuggerDisplay("JobStateTransition ID={ID,nq}; {PredecessorState.Name,nq} {Direction==cDirectionForward?\"-->\":Direction==cDirectionBackward?\"<--\":\"<->\",nq} {SuccessorState.Name,nq}")]
	[Field("ID", typeof(long), HasIndex=true, IndexIsUnique=true, IsReadOnly=true)]
	[Field("PREDECESSOR_ID", typeof(long))]
	[Field("SUCCESSOR_ID", typeof(long))]
	[Field("TRANSITION_TYPE", typeof(char))]
	[Field("TRANSITION_DIRECTION", typeof(char))]
	[Field("PASSWORD", typeof(string))]
	public class JobStateTransition : MetaDataEntry, IComparable<JobStateTransition> {

		/// <summary>
		/// Transitions direction is forward.
		/// </summary>
		public const char cDirectionForward = 'F';

		/// <summary>
		/// Transitions direction is backward.
		/// </summary>
		public const char cDirectionBackward = 'B';

		/// <summary>
		/// Transitions type is merge-able.
		/// </summary>
		public const char cTypeMerge = 'M';

		/// <summary>
		/// Transitions type is to delete job on target state.
		/// </summary>
		public const char cTypeDelete = 'D';

		/// <summary>
		/// Transitions type is nothing.
		/// </summary>
		public const char cTypeNothing = 'N';

		internal const string ATTR_ID = "ID";
		internal const string ATTR_PREDECESSOR_ID = "PREDECESSOR_ID";
		internal const string ATTR_SUCCESSOR_ID = "SUCCESSOR_ID";
		internal const string ATTR_TRANSITION_TYPE = "TRANSITION_TYPE";
		internal const string ATTR_TRANSITION_DIRECTION = "TRANSITION_DIRECTION";
		internal const string ATTR_PASSWORD = "PASSWORD";

		private readonly TBConnection mConnection;

		/// <summary>
		/// Only these values pass CheckData; other characters make the constructor throw.
		/// </summary>
		private readonly char[] cPossibleDirections = new[] {cDirectionForward, cDirectionBackward};

		private readonly char[] cPossibleTypes = new[] { cTypeMerge, cTypeDelete, cTypeNothing };

		internal JobStateTransition([NotNull] TBConnection aConnection)
		{
			if (aConnection == null)
			{
				throw new ArgumentNullException("aConnection");
			}
			this.mConnection = aConnection;

			// Run in the constructor, before any stored values are set, so the checks see the
			// getter defaults 'F' and 'N'.
			if (!CheckData())
			{
				// The message uses state names when the states are known and falls back to the raw
				// IDs, -1 when unset.
				throw new JobWrongTransitionConfigurationException(PredecessorState != null ? PredecessorState.Name : PredecessorStateID.ToString(), 
					SuccessorState != null ? SuccessorState.Name : SuccessorStateID.ToString());
			}
		}

		/// <summary>
		/// Returns the transitions ID (a unique value within the database).
		/// </summary>
		/// <value>Transition ID as a <see cref="long"/>.</value>
		public long ID {get {return GetValueType<long>(ATTR_ID, -1); } }

		/// <summary>
		/// Returns or sets job-state ID of transition's predecessor.
		/// </summary>
		public long PredecessorStateID
		{
			get { return this.GetValueType<long>(ATTR_PREDECESSOR_ID, -1);}
			set { this[ATTR_PREDECESSOR_ID] = value;}
		}

		/// <summary>
		/// Returns job-state object of transition's predecessor; may be null.
		/// </summary>
		[CanBeNull]
		public JobState PredecessorState
		{
			get { return this.mConnection.JobStates[this.PredecessorStateID];}
		}

		/// <summary>
		/// Returns or sets job-state ID of transition's successor.
		/// </summary>
		public long SuccessorStateID
		{
			get { return this.GetValueType<long>(ATTR_SUCCESSOR_ID, -1);}
			set { this[ATTR_SUCCESSOR_ID] = value;}
		}

		/// <summary>
		/// Returns job-state object of transition's successor; may be null.
		/// </summary>
		[CanBeNull]
		public JobState SuccessorState
		{
			get { return this.mConnection.JobStates[this.SuccessorStateID];}
		}

		/// <summary>
		/// Returns or sets job-state transition type.<br></br>
		/// For available type constants take a look at available constants in this class.<br></br>
		/// Available types are cTypeMerge, cTypeDelete or cTypeNothing.
		/// </summary>
		public char Type
		{
			// An unset type reads as 'N' and an unset direction as 'F', both of them valid values.
			get { return GetValueType(ATTR_TRANSITION_TYPE,cTypeNothing); }
			set {this[ATTR_TRANSITION_TYPE] = value; }
		}

		/// <summary>
		/// Returns or sets job-state transition direction.<br></br>
		/// For available direction constants take a look at constants available in this class.<br></br>
		/// Available directions are cDirectionForward or cDirectionBackward.
		/// </summary>
		public char Direction
		{
			get { return GetValueType(ATTR_TRANSITION_DIRECTION,cDirectionForward); }
			set { this[ATTR_TRANSITION_DIRECTION] = value;}
		}

		/// <summary>
		/// Returns whether an encrypted password exists via DB.
		/// </summary>
		public bool PasswordProtected
		{
			get {
				// Treats an empty stored string the same as no password.
				return !string.IsNullOrEmpty(this.GetObject<string>(ATTR_PASSWORD));
			}
		}

		/// <summary>
		/// Returns whether given password is correct or not.
		/// </summary>
		/// <param name="password">Password unencrypted; may be null or empty.</param>
		/// <returns>True if password matches.</returns>
		public bool CheckPassword([CanBeNull] string password) {
			// Empty input is turned into null so it matches an unset stored password the same way
			// null does.
			if (password != null && password.Length == 0) {
				password = null;
			}
			var pw = this.GetObject<string> (ATTR_PASSWORD);
			
			// Both must be empty
			if (string.IsNullOrEmpty (pw)) {
				// With no stored password, only a null or empty input matches. Empty input was
				// already turned into null above, so only the input is checked.
				return password == null;
			}
			
			// If password not empty and stored pw is not empty we need to compare encrypted passwords
			return password != null && pw.Equals(Cryptography.Encrypt(password));
		}

		/// <summary>
		/// Sets password for this transition. If old password doesn't match the new password isn't set
		/// and <c>false</c> is returned.
		/// </summary>
		/// <param name="oldPassword">Old password; may be null.</param>
		/// <param name="newPassword">New password; set to <c>null</c> if password shouldn't be protected.</param>
		/// <returns><c>true</c> if password changed or set; otherwise; <c>false</c>.</returns>
		public bool SetPassword([CanBeNull] string oldPassword, [CanBeNull] string newPassword)
		{
			// If oldPassword is empty we translate this to null
			if (oldPassword != null && oldPassword.Length == 0)
			{
				oldPassword = null;
			}

			// If newPassword is empty we translate this to null
			if (newPassword != null && newPassword.Length == 0)
			{
				newPassword = null;
			}

			// Check for old password
			if (!CheckPassword(oldPassword))
			{
				return false;
			}

			if (newPassword == null)
			{
				// Null clears the protection, so PasswordProtected becomes false.
				this[ATTR_PASSWORD] = null;
			}
			else
			{
				this[ATTR_PASSWORD] = Cryptography.Encrypt(newPassword);
			}
			
			// The change is written back at once, with no separate save call.
			Update();
			return true;
		}

		private bool CheckData()
		{
			bool isOk = false;
			foreach (var x in cPossibleDirections) {
				if (Direction == x) {
					isOk = true;
					break;
				}
			}
			if (!isOk) {
				return false;
			}
			isOk = false;
			foreach (var x in cPossibleTypes) {
				if (Type == x) {
					isOk = true;
					break;
				}
			}
			return isOk;
		}

		public int CompareTo([CanBeNull] JobStateTransition other) {
			// Returns negative value if other is null
			if (other == null) {
				// A null is placed after every transition; otherwise transitions sort by ascending
				// ID.
				return -1;
			}
			return ID.CompareTo(other.ID);
		}
	}

}

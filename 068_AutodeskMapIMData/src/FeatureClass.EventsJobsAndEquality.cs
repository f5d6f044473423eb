using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data {
	/// <summary>
	/// Represents a collection of spatial objects (<see cref="Feature"/>s) stored in a database table
	/// that share the same attribute fields used to describe those spatial objects.
	/// </summary>
	public sealed partial class FeatureClass : Table, IJobTable, IEquatable<FeatureClass>, IEnumerable<Feature> {

		/// <summary>
		/// Fires specific mfire event.
		/// </summary>
		public void OnUpdatingCanceled([NotNull] FeatureEventArgs e) {
			// Events for a FID whose suppression state is set are dropped before both the class
			// event and the connection-wide event.
			if (suppressEvents.CheckState(e.FID)){ return; }
			// Fire specific event for our FeatureClass
			UpdatingCanceled?.Invoke(this, e);
			// The connection-wide event follows the class event, so class subscribers run first.
			Connection.OnFeatureUpdatingCanceled(e);
		}

		/// <summary>
		/// Deleting raises the class event before the connection event, so a class handler can
		/// cancel first.
		/// </summary>
		public void OnDeleting([NotNull] FidCancelEventArgs e) {
			if (suppressEvents.CheckState(e.FID)){ return; }
			Deleting?.Invoke(this, e);
			// Fire specific event for our FeatureClass
			Connection.OnFeatureDeleting(e);
		}
		public void OnDeleted([NotNull] FidEventArgs e) {
			if (suppressEvents.CheckState(e.FID)) { return; }
			// Fire specific event for our FeatureClass
			Deleted?.Invoke(this, e);
			Connection.OnFeatureDeleted(e);
		}
		public void OnDeletingCanceled([NotNull] FidEventArgs e) {
			if (suppressEvents.CheckState(e.FID)) { return; }
			// Fire specific event for our FeatureClass
			DeletingCanceled?.Invoke(this, e);
			Connection.OnFeatureDeletingCanceled(e);
		}

		/// <summary>
		/// For splitting and joining the FID comes from the feature in the args; the split, joined
		/// and canceled events carry it directly.
		/// </summary>
		private void OnSplitting([NotNull] FeatureSplitCancelEventArgs e) {
			if (suppressEvents.CheckState(e.Feature.FID)) { return; }
			// Fire specific event for our FeatureClass
			Splitting?.Invoke(this, e);
			Connection.OnFeatureSplitting(e);
		}
		private void OnSplit([NotNull] FeatureSplitEventArgs e) {
			if (suppressEvents.CheckState(e.FID)) { return; }
			// Fire specific event for our FeatureClass
			Split?.Invoke(this, e);
			Connection.OnFeatureSplit(e);
		}
		private void OnSplittingCanceled([NotNull] FeatureSplitEventArgs e) {
			if (suppressEvents.CheckState(e.FID)) { return; }
			// Fire specific event for our FeatureClass
			SplittingCanceled?.Invoke(this, e);
			Connection.OnFeatureSplittingCanceled(e);
		}

		private void OnJoining([NotNull] FeatureJoinCancelEventArgs e) {
			if (suppressEvents.CheckState(e.Feature.FID)) { return; }
			// Fire specific event for our FeatureClass
			Joining?.Invoke(this, e);
			Connection.OnFeatureJoining(e);
		}
		private void OnJoined([NotNull] FeatureJoinEventArgs e) {
			if (suppressEvents.CheckState(e.FID)) { return; }
			// Fire specific event for our FeatureClass
			Joined?.Invoke(this, e);
			Connection.OnFeatureJoined(e);
		}
		private void OnJoiningCanceled([NotNull] FeatureJoinEventArgs e) {
			if (suppressEvents.CheckState(e.FID)) { return; }
			// Fire specific event for our FeatureClass
			JoiningCanceled?.Invoke(this, e);
			Connection.OnFeatureJoiningCanceled(e);
		}
		/// <summary>
		/// Unlike the other raisers, this event is never suppressed by FID.
		/// </summary>
		private void OnRelatedFeaturesCollected([NotNull] RelatedFeaturesEventArgs e) {
			// Fire specific event for our FeatureClass
			RelatedFeaturesCollected?.Invoke(this, e);
		}

		public event FeatureCancelEventArrayHandler FRuleBeforeInsertArray;
		public event FeatureEventArrayHandler FRuleAfterInsertArray;
		public event FeatureCancelEventArrayHandler FRuleBeforeUpdateArray;
		public event FeatureEventArrayHandler FRuleAfterUpdateArray;
		public event FidCancelEventArrayHandler FRuleBeforeDeleteArray;
		public event FidEventArrayHandler FRuleAfterDeleteArray;


		public void OnFRuleBeforeInsert([NotNull] FeatureCancelEventArgs[] eventArgs) {
			FeatureCancelEventArgs[] args = eventArgs;
			// The copy and filter run only while some suppression validator is registered;
			// otherwise the caller's array goes to the handlers as it is.
			if (suppressEvents.ValidatorsCount != 0) {
				List<FeatureCancelEventArgs> argsList = new List<FeatureCancelEventArgs>(eventArgs);
				// Walks backwards so that RemoveAt does not shift the entries still to be visited.
				for (int i = argsList.Count - 1; i >= 0; i--) {
					if (suppressEvents.CheckState(argsList[i].Feature.FID)) {
						argsList.RemoveAt(i);
					}
				}
				// If every entry is suppressed, handlers are not raised at all, so they never see
				// an empty array.
				if (argsList.Count == 0) { return; }
				args = argsList.ToArray();
			}
			FRuleBeforeInsertArray?.Invoke(this, args);
		}

		public void OnFRuleAfterInsert([NotNull] FeatureEventArgs[] eventArgs) {
			FeatureEventArgs[] args = eventArgs;
			if (suppressEvents.ValidatorsCount != 0) {
				List<FeatureEventArgs> argsList = new List<FeatureEventArgs>(eventArgs);
				for (int i = argsList.Count - 1; i >= 0; i--) {
					if (suppressEvents.CheckState(argsList[i].FID)) {
						argsList.RemoveAt(i);
					}
				}
				if (argsList.Count == 0) { return; }
				args = argsList.ToArray();
			}
			FRuleAfterInsertArray?.Invoke(this, args);
		}

		public void OnFRuleBeforeUpdate([NotNull] FeatureCancelEventArgs[] eventArgs) {
			FeatureCancelEventArgs[] args = eventArgs;
			if (suppressEvents.ValidatorsCount != 0) {
				List<FeatureCancelEventArgs> argsList = new List<FeatureCancelEventArgs>(eventArgs);
				for (int i = argsList.Count - 1; i >= 0; i--) {
					if (suppressEvents.CheckState(argsList[i].Feature.FID)) {
						argsList.RemoveAt(i);
					}
				}
				if (argsList.Count == 0) { return; }
				args = argsList.ToArray();
			}
			FRuleBeforeUpdateArray?.Invoke(this, args);
		}

		public void OnFRuleAfterUpdate([NotNull] FeatureEventArgs[] eventArgs) {
			FeatureEventArgs[] args = eventArgs;
			if (suppressEvents.ValidatorsCount != 0) {
				List<FeatureEventArgs> argsList = new List<FeatureEventArgs>(eventArgs);
				for (int i = argsList.Count - 1; i >= 0; i--) {
					if (suppressEvents.CheckState(argsList[i].FID)) {
						argsList.RemoveAt(i);
					}
				}
				if (argsList.Count == 0) { return; }
				args = argsList.ToArray();
			}
			FRuleAfterUpdateArray?.Invoke(this, args);
		}

		public void OnFRuleBeforeDelete([NotNull] FidCancelEventArgs[] eventArgs) {
			FidCancelEventArgs[] args = eventArgs;
			if (suppressEvents.ValidatorsCount != 0) {
				List<FidCancelEventArgs> argsList = new List<FidCancelEventArgs>(eventArgs);
				for (int i = argsList.Count - 1; i >= 0; i--) {
					if (suppressEvents.CheckState(argsList[i].FID)) {
						argsList.RemoveAt(i);
					}
				}
				if (argsList.Count == 0) { return; }
				args = argsList.ToArray();
			}
			FRuleBeforeDeleteArray?.Invoke(this, args);
		}

		public void OnFRuleAfterDelete([NotNull] FidEventArgs[] eventArgs) {
			FidEventArgs[] args = eventArgs;
			if (suppressEvents.ValidatorsCount != 0) {
				List<FidEventArgs> argsList = new List<FidEventArgs>(eventArgs);
				for (int i = argsList.Count - 1; i >= 0; i--) {
					if (suppressEvents.CheckState(argsList[i].FID)) {
						argsList.RemoveAt(i);
					}
				}
				if (argsList.Count == 0) { return; }
				args = argsList.ToArray();
			}
			FRuleAfterDeleteArray?.Invoke(this, args);
		}

		[DelegationMethod]
		public bool JobEnable() {
			return JobEnable(Connection.DefaultFeatureLockingType);
		}

		[DelegationMethod]
		public bool JobEnable(FeatureLockingType lockingType) {
			return JobEnable(lockingType, true);
		}

		/// <summary>
		/// Enable this feature class for jobs.
		/// </summary>
		/// <param name="lockingType">The locking type to use for this feature class.</param>
		/// <param name="loadMetaTables">Load the meta tables after job enabling.</param>
		/// <returns>Because the amount of properties/relation is limited this method will always return true.</returns>
		internal bool JobEnable(FeatureLockingType lockingType, bool loadMetaTables) {
			// All five privileges are required; the check throws before any event is raised or the
			// state changes.
			VerifyDatabaseOperationsAllowed(
				PrivilegeType.Select,
				PrivilegeType.Insert,
				PrivilegeType.Update,
				PrivilegeType.Delete,
				PrivilegeType.Alter
			);
			bool ret = false;

			FeatureClassJobEnableStateChangeEventArgs eventArgs = new FeatureClassJobEnableStateChangeEventArgs(this, lockingType, true);
			// Subscribers may cancel, and may also replace the locking type that is applied below.
			Connection.FeatureClasses.OnJobEnableStateChanging(eventArgs);
			if (!eventArgs.Cancel) {
				try {
					// Triggers are turned off while job support changes the table, and the finally
					// block turns them back on even if that change throws.
					DisableTriggers();
					ret = JobSupport.JobEnable(this, eventArgs.LockingType);
				} finally {
					EnableTriggers();
				}
				Connection.FeatureClasses.OnJobEnableStateChanged(eventArgs);
			} else { Connection.FeatureClasses.OnJobEnableStateChangeCancel(eventArgs); }

			// Attributes are reloaded whether or not the change was canceled.
			Attributes.Load();

			// When callers pass false they must reset the job dictionary and relations themselves,
			// for example after a batch of classes.
			if (loadMetaTables) {
				Connection.JobDictionary.Reset();
				Connection.Relations.Reset();
			}

			return ret;
		}

		/// <summary>
		/// Checks whether job disabling of this feature class is possible (permissions & no active job touches this feature class).
		/// </summary>
		public bool JobDisablePossible() {
			string message;
			return JobDisablePossible(out message);
		}

		/// <summary>
		/// Checks whether job disabling of this feature class is possible (permissions & no active job touches this feature class).
		/// </summary>
		/// <param name="message">A description why disabling is not possible or true otherwise (permissions/...)</param>
		public bool JobDisablePossible(out string message) {
			if (!IsDatabaseOperationAllowed(new[] {
				PrivilegeType.Select,
				PrivilegeType.Insert,
				PrivilegeType.Update,
				PrivilegeType.Delete,
				PrivilegeType.Alter }, out message)) {
				return false;
			}

			// Only when the privileges allow it is the disabling check passed on to iFeatureClass.
			return iFeatureClass.JobDisablePossible(out message);
		}

		[DelegationMethod]
		public bool JobDisable() {
			return JobDisable(true);
		}

		/// <summary>
		/// Disable this featureclass for job handling.
		/// </summary>
		internal bool JobDisable(bool loadMetaTables) {
			VerifyDatabaseOperationsAllowed(
				PrivilegeType.Select,
				PrivilegeType.Insert,
				PrivilegeType.Update,
				PrivilegeType.Delete,
				PrivilegeType.Alter
			);

			// The disabling check runs after the privilege check and before the changing event, so
			// subscribers are never told about a disable that cannot take place.
			if (!JobDisablePossible()) {
				throw new JobFeatureClassDisableNotPossibleException(this);
			}

			bool ret = false;
			FeatureClassJobEnableStateChangeEventArgs eventArgs = new FeatureClassJobEnableStateChangeEventArgs(this, FeatureLockingType, false);
			Connection.FeatureClasses.OnJobEnableStateChanging(eventArgs);

			if (!eventArgs.Cancel) {
				try {
					// The perimeter link is cleared first, while the class is still job enabled;
					// the setter throws once the class is no longer enabled.
					PerimeterFeatureClass = null;
					DisableTriggers();
					ret = JobSupport.JobDisable(this);
				} finally {
					EnableTriggers();
				}
				Connection.FeatureClasses.OnJobEnableStateChanged(eventArgs);
			} else { Connection.FeatureClasses.OnJobEnableStateChangeCancel(eventArgs); }

			// Runs after the change, so the perimeter rule is removed once the class is no longer
			// job enabled; it also runs after a cancel.
			UpdatePerimeterFeatureRule();

			Attributes.Load();

			if (loadMetaTables) {
				Connection.JobDictionary.Reset();
				// Unlike enabling, disabling also resets the job list.
				Connection.Jobs.Reset();
				Connection.Relations.Reset();
			}

			return ret;
		}

		/// <summary>
		/// Gets a value indicating whether this class is enabled for jobs.
		/// </summary>
		/// <value><c>true</c> if this class is job enabled; otherwise, <c>false</c>.</value>
		public bool IsJobEnabled {
			get {
				return Autodesk.Map.IM.Data.Jobs3.JobSupport.IsJobEnabled(Connection, this);
			}
		}

		/// <summary>
		/// Gets or sets the job buffer of this <see cref="FeatureClass"/>. This represents the distance in meters around a perimeter
		/// used when new features are added to find a parent feature or a neighbour in this featureclass.
		/// </summary>
		public double JobBuffer {
			get {
				if (!IsJobEnabled) { throw new FeatureClassNotJobEnabledException(Name); }
				return Connection.JobDictionary[this].Buffer;
			}
			set {
				if (!IsJobEnabled) { throw new FeatureClassNotJobEnabledException(Name); }
				JobDictionaryEntry e = Connection.JobDictionary[this];
				e.Buffer = value;
				Connection.JobDictionary.Update(e);
			}
		}

		/// <summary>
		/// Gets or sets the locking type for this featureclass.
		/// </summary>
		/// <value>The locking type.</value>
		public FeatureLockingType FeatureLockingType {
			get {
				if (!IsJobEnabled) { throw new FeatureClassJobEnableStateException(this, false); }
				return Connection.JobDictionary[this].FeatureLockingType;
			}
			internal set {
				// Unlike the getter, the setter does not check that the class is job enabled.
				Connection.JobDictionary[this].FeatureLockingType = value;
				Connection.JobDictionary[this].Update();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this featureclass can act as perimeter featureclass for other (job enabled) featureclasses.
		/// </summary>
		/// <value>
		///   <c>true</c> if this featureclass is allowed as perimeter featureclass; otherwise, <c>false</c>.
		/// </value>
		public bool PerimeterFeatureClassAllowed {
			get {
				// Attribute tables, classes whose table does not exist, and label classes can
				// never be perimeter classes.
				if (IsAttributeTable) {
					return false;
				}

				if (TableDoesNotExist) {
					return false;
				}

				if (Type == FeatureClassType.Label) {
					return false;
				}

				// A class that already serves as perimeter for a job-enabled class is refused; the
				// last step lets event subscribers veto the result.
				foreach (FeatureClass cfc in Connection.FeatureClasses) {
					if (cfc.IsJobEnabled && cfc.PerimeterFeatureClass != null && cfc.PerimeterFeatureClass.Equals(this)) {
						return false;
					}
				}

				CheckingPerimterFcAllowedEventArgs eventArgs = new CheckingPerimterFcAllowedEventArgs(this);
				Connection.FeatureClasses.OnCheckingPerimeterFeatureClassAllowed(eventArgs);
				return eventArgs.PerimeterFeatureClassAllowed;
			}
		}

		[DelegationMethod]
		public FeatureClass PerimeterFeatureClass {
			get {
				if (!IsJobEnabled) { throw new FeatureClassNotJobEnabledException(Name); }
				return Connection.JobDictionary[this].PerimeterFeatureClass;
			}
			set {
				// Null is stored as ID -1, which means "no perimeter class".
				if (value == null) {
					PerimeterFeatureClassID = -1;
				} else {
					PerimeterFeatureClassID = value.ID;
				}
			}
		}

		[BlameCallerForException(typeof(FeatureClassNotJobEnabledException))]
		public long PerimeterFeatureClassID {
			get {
				if (!IsJobEnabled) { throw new FeatureClassNotJobEnabledException(Name); }
				return Connection.JobDictionary[this].PerimeterFeatureClassID;
			}
			set {
				if (!IsJobEnabled) { throw new FeatureClassNotJobEnabledException(Name); }

				// Clearing with -1 is always allowed; any other value needs this class to pass the
				// perimeter check.
				if (value != -1L && !PerimeterFeatureClassAllowed) {
					throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextPerimeterFcNotAllowed, Caption));
				}

				// Values of zero or below other than -1 are stored without looking up a class.
				if (value > 0) { //maybe it comes from job.createarea -> perimeterfc = job
					FeatureClass cfc = Connection.FeatureClasses[value];
					if (cfc == null) { throw new ArgumentOutOfRangeException(nameof(value)); }
					// A class that has its own perimeter class cannot serve as a perimeter class.
					if (cfc.IsJobEnabled && cfc.PerimeterFeatureClass != null) {
						throw new ArgumentOutOfRangeException(nameof(value), string.Format(Properties.Resources.ExceptionFeatureClassWithPerimeterNotAllowed, cfc.Caption));
					}
				}

				JobDictionaryEntry e = Connection.JobDictionary[this];
				e.PerimeterFeatureClassID = value;
				Connection.JobDictionary.Update(e);

				// Keeps the perimeter rule in step with the new value.
				UpdatePerimeterFeatureRule();
			}
		}

		/// <summary>
		/// Recoveres a specific, already deleted feature from a certain undo job.
		/// </summary>
		/// <param name="feature">The feature that has to be restored in this fc. Returns null when not applicable.</param>
		/// <returns>True if Feature is found. False otherwise.</returns>
		public bool UndeleteJobFeature(ref Feature feature) {
			if (feature == null) { throw new ArgumentNullException(nameof(feature)); }
			VerifyDatabaseOperationsAllowed(
				PrivilegeType.Select,
				PrivilegeType.Insert,
				PrivilegeType.Update,
				PrivilegeType.Delete
			);
			// The feature must belong to this very instance, not just to an equal class.
			if (!ReferenceEquals(this, feature.FeatureClass)) {
				throw new WrongFeatureClassException(this, feature);
			}
			if (!IsJobEnabled) {
				return false;
			}
			// A feature that was not deleted counts as restored and is left unchanged.
			if (feature.JobInfo.GetOperation() != Feature.JobFeatureInfo.JobInfoOperation.Deleted) {
				return true;
			}
			// Only the selected job's topics are searched; the first topic holding this class
			// decides the result.
			foreach (JobTopic job in Connection.Jobs.Selected.JobTopics) {
				if (job.ContainsFeatureClass(feature.FeatureClass)) {
					if (!job.RollbackFeature(feature)) { //in this case it's an update
						break;
					}
					// The feature is read again so that the caller gets the restored row.
					feature = GetFeature(feature.FID);
					return true;        //it's a delete and we found the right job
				}
			}

			// On failure the caller's reference is set to null.
			feature = null;
			return false;
		}

		private void UpdatePerimeterFeatureRule() {
			// Collects every feature class that supports any topology; a class in this set never
			// gets the perimeter rule, even when it has a perimeter class.
			Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> topologyCFC = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
			foreach (Topology top in Connection.Topologies) {
				foreach (FeatureClass cfc in top.SupportFeatureClasses) {
					topologyCFC.Add(cfc);
				}
			}

			// The perimeter rule must exist exactly when this class is not an attribute table, is
			// job enabled, has a perimeter class (ID not -1) and supports no topology. The check
			// runs on every call, so repeated calls add or remove the rule at most once.
			bool presence = !IsAttributeTable
				&& IsJobEnabled
				&& PerimeterFeatureClassID != -1
				&& !topologyCFC.Contains(this);

			RuleBase perimeterRB = null;
			// Only the first rule base with definition 26 for this class is taken as the perimeter
			// rule; further matches are left untouched.
			foreach (RuleBase rb in Connection.RuleBases[ID]) {
				if (rb.RuleDefId == 26) {
					perimeterRB = rb;
					break;
				}
			}

			if (presence) {
				if (perimeterRB == null) {
					RuleDef rd = Connection.RuleDefs[26];
					// Adding the rule needs definition 26 in the connection's rule definitions;
					// without it the method throws instead of skipping silently.
					if (rd == null) {
						throw new JobPerimeterRuleDefinitonNotFoundException();
					}
					RuleBase rb = new RuleBase(Connection, rd, this);
					Connection.RuleBases.Add(rb, true);
				}
			} else {
				if (perimeterRB != null) {
					Connection.RuleBases.Remove(perimeterRB, true);
				}
			}
		}

		/// <summary>
		/// With pessimistic locking, finds the FIDs that a job other than jobId has locked in this
		/// class. The FIDs are split into several IN clauses, one query each. The out dictionary
		/// stays null and the result is false when nothing is locked, when the class is not job
		/// enabled, or when it uses another locking mode.
		/// </summary>
		public bool CheckFeaturesLocked(long jobId, IEnumerable<long> fids, out IDictionary<long, long> lockedFidsToJobIds) {
			lockedFidsToJobIds = null;
			HashMap<long, long> lockedFidsToJobIdsTemp = new HashMap<long, long>();

			if (IsJobEnabled && FeatureLockingType == FeatureLockingType.PessimisticLocking) {
				foreach (KeyValuePair<string, IList<DataParameter>> inClause in Connection.BuildMultipleInConditionsEnumerable(DbDataType.Int64, fids, "TB_UFID", "FID")) {
					string queryText = string.Format(CultureInfo.InvariantCulture,
						"SELECT fid, locked FROM tb_ufid WHERE locked != :JobId  AND f_class_id = :fClassId  AND {0}", inClause.Key);

					using (var comm = new Command(queryText, Connection)) {
						comm.Parameters.Add(new DataParameter("JobId", DbDataType.Int64, jobId, ParameterDirection.Input));
						comm.Parameters.Add(new DataParameter("fClassId", DbDataType.Int64, ID, ParameterDirection.Input));
						comm.Parameters.AddRange(inClause.Value);

						using (DataReader r = comm.ExecuteReader()) {
							while (r.Read()) {
								long fid = r.GetInt64(0);
								long newJobId = r.GetInt64(1);
								// Put keeps one job per FID, so a FID that appears more than once
								// is stored once.
								lockedFidsToJobIdsTemp.Put(fid, newJobId);
							}
						}
					}
				}
			}

			if (lockedFidsToJobIdsTemp.Count > 0) {
				lockedFidsToJobIds = lockedFidsToJobIdsTemp;
				return true;
			}
			return false;
		}

		/// <summary>
		/// This method determines whether this instance and a specified object, which must also be a FeatureClass object, have the same value.
		/// </summary>
		/// <param name="other">The object to compare to this instance.</param>
		/// <returns><c>true</c> if <param name="other"></param> has the same ID as this instance; otherwise false.</returns>
		public override bool Equals(Table other) {
			return Equals(other as FeatureClass);
		}

		/// <summary>
		/// This method determines whether this instance and a specified object have the same value.
		/// </summary>
		/// <param name="obj">The object to compare to this instance.</param>
		/// <returns><c>true</c> if <param name="other"></param> has the same ID as this instance; otherwise false.</returns>
		public override bool Equals(object obj) {
			return Equals(obj as FeatureClass);
		}

		/// <summary>
		/// This method returns the hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode() {
			return ID.GetHashCode();
		}

		/// <summary>
		/// Determines whether this instance and a specified object, which must also be a FeatureClass object, have the same value.
		/// </summary>
		/// <param name="other">The object to compare to this instance.</param>
		/// <returns><c>true</c> if <param name="other"></param> has the same ID as this instance; otherwise false.</returns>
		public bool Equals(FeatureClass other) {
			// Equality needs both the same ID and the same connection; the hash code uses only the
			// ID, so classes from different connections may share a hash.
			return other != null && ID == other.ID && Connection.Equals(other.Connection);
		}

		/// <summary>
		/// Gets the string for user.
		/// </summary>
		/// <param name="fid">The fid.</param>
		/// <returns>The representation of a Feature for the user. If no representation is stores on the featureclass - <see cref="DefaultRepresentation"/> is used.</returns>
		public string GetStringForUser(long fid) {
			ITbDictionary<long, string> result = GetStringForUser(new[] { fid });
			if (result.TryGetValue(fid, out var representation)) {
				return representation;
			}

			// An unknown FID gives an empty string, not null.
			return string.Empty;
		}

		/// <summary>
		/// Gets the stringForUser for FID(s).
		/// </summary>
		/// <param name="fid">The FID.</param>
		/// <param name="template">Template containing valid expressions.</param>
		/// <param name="representation">The representation of this FID.</param>
		/// <returns>The stringForUser translated from db in the correct user language.</returns>
		public bool GetStringForUser(long fid, [NotNull] string template, [CanBeNull] out string representation) {
			ITbDictionary<long, string> results;
			IEnumerable<long> fids = new[] { fid };
			if (GetStringForUser(fids, template, out results) && results.TryGetValue(fid, out representation)) {
				return true;
			}

			representation = null;
			return false;
		}

		/// <summary>
		/// Gets the stringForUsers for FID(s).
		/// </summary>
		/// <param name="fids">The FIDs.</param>
		/// <returns>An enumeration of strings for the user.</returns>
		[NotNull]
		public ITbDictionary<long, string> GetStringForUser([NotNull] IEnumerable<long> fids) {
			ITbDictionary<long, string> result;

			string representation = Representation;
			// Falls back to DefaultRepresentation when no representation is set or the stored
			// template fails.
			if (string.IsNullOrEmpty(representation) || !GetStringForUser(fids, representation, out result)) {
				GetStringForUser(fids, DefaultRepresentation, out result);
			}

			return result;
		}
	}
}

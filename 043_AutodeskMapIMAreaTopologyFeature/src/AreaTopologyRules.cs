/*
 * Keeps area topologies in step with edits to the line and centroid feature classes they are built
 * from. Before-event rules record which topologies a feature currently matches and its geometry,
 * and store that snapshot on the event arguments. After-event rules compare the snapshot with the
 * new state and add, modify or remove the line or centroid in each topology. Every change goes
 * through a per-topology TopologyTransaction under a per-topology lock: either an open burst
 * transaction held in a map, or a one-shot transaction that is saved at once. Job rollback and
 * feature extraction read topology history before the operation and replay it afterwards. OnLoad
 * must run first, because it builds the maps that all other members read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using Autodesk.Map.IM.AreaTopology.ConflictResolution;
using Autodesk.Map.IM.AreaTopology.History;
using Autodesk.Map.IM.AreaTopology.FeatureRules.Properties;
using Autodesk.Map.IM.AreaTopology.OnlineMode;
using Autodesk.Map.IM.AreaTopology.Writer;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlaneGeometry;
using log4net;
using OperationCanceledException = Autodesk.Map.IM.Exception.OperationCanceledException;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;

namespace Autodesk.Map.IM.AreaTopology.FeatureRules
{
	using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
	using Exception = System.Exception;

	/// <summary>
	/// The area topology FeatureRule plug in.
	/// <para>
	/// It keep the consistency of area topology while line or purpose feature class feature is
	/// modified.
	/// </para>
	/// </summary>
	public class AreaTopologyRules : FeatureRulePlugIn, ITopologyFeatureRule
	{
		#region Instance variables

		// topology ID -> lock object
		private HashMap<long, object> _topologyIdToLock = new HashMap<long, object>();

		// Feature class ID -> Area topology(collection)
		private MultiHashMap<long, AreaTopology, AreaTopology[]> _fcIdToTopologies;

		// topology ID -> Topology transaction
		private HashMap<long, TopologyTransaction> _topologyIdToTransaction;

		// Feature class ID -> Relation(collection)
		private MultiHashMap<long, Relation, Relation[]> _fcIdToRelations;

		#endregion

		#region Static variables

		/// <summary>
		/// Passed as the version of every rule definition built in GetRules.
		/// </summary>
		private static readonly VersionNumber RuleVersionNumber = new VersionNumber("6.00.36");

		#endregion

		#region Overridden method

		/// <summary>
		/// The FeatureRule has a license available.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions")]
		public override bool LicenseAvailable()
		{
			// No license check is made; the plug-in always reports a license.
			return true;
		}

		/// <summary>
		/// This method provides all the feature rules using this plugin.
		/// it is only called at the very first time the plugin gets loaded
		/// NOTE: Assigning a rule to a featureclass will carry
		/// over to all its versions. Rules can be added to any versions, but the process
		/// of assigning the rule will always use the Archive version of the feature class.
		/// </summary>
		/// <returns></returns>
		public override FeatureRuleDef[] GetRules()
		{
			// Ten definitions: five line-class rules (the LS names) and five centroid-class rules
			// (the CE names), one per trigger event. Before-event rules get 75 as their first
			// argument and after-event rules get 115.
			FeatureRuleDef[] frDefs = new FeatureRuleDef[10];

			// Before insert/update: takes the pre-edit snapshot that the after-update rule reads
			// back through GetValue.
			frDefs[ 0] = new FeatureRuleDef(75, "UpdateAreaTopoLS_BU",
				Resources.UpdateAreaTopoLS_BU,
				RuleTriggerEvent.BeforeInsertUpdate,
				delegate(FeatureCancelEventArgs[] eventArgs, string[] parameters)
				{
					UpdateAreaTopoLS_BU(eventArgs, parameters);
				}, false, "AreaTopologyLine", RuleVersionNumber);
			// The line rules can be assigned only to LineString feature classes.
			frDefs[ 0].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));

			// After update: compares the stored snapshot with the saved feature and applies the
			// difference to each topology.
			frDefs[ 1] = new FeatureRuleDef(115, "UpdateAreaTopoLS_AU",
				Resources.UpdateAreaTopoLS_AU,
				RuleTriggerEvent.AfterUpdate,
				delegate(FeatureEventArgs[] eventArgs, string[] parameters)
				{
					UpdateAreaTopoLS_AU(eventArgs, parameters);
				}, false, "AreaTopologyLine", RuleVersionNumber);
			frDefs[ 1].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));

			// After insert: adds the new line to every matching topology; there is no
			// before-insert counterpart in this set.
			frDefs[ 2] = new FeatureRuleDef(115, "UpdateAreaTopoLS_AI",
				Resources.UpdateAreaTopoLS_AI,
				RuleTriggerEvent.AfterInsert,
				delegate(FeatureEventArgs[] eventArgs, string[] parameters)
				{
					UpdateAreaTopoLS_AI(eventArgs, parameters);
				}, false, "AreaTopologyLine", RuleVersionNumber);
			frDefs[ 2].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));

			// Before delete: the snapshot has to be taken here, while the feature can still be
			// read.
			frDefs[ 3] = new FeatureRuleDef(75, "UpdateAreaTopoLS_BD",
				Resources.UpdateAreaTopoLS_BD,
				RuleTriggerEvent.BeforeDelete,
				delegate(FidCancelEventArgs[] eventArgs, string[] parameters)
				{
					UpdateAreaTopoLS_BD(eventArgs, parameters);
				}, false, "AreaTopologyLine", RuleVersionNumber);
			frDefs[ 3].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));

			// After delete: removes the line using only the snapshot, because the feature no
			// longer exists.
			frDefs[ 4] = new FeatureRuleDef(115, "UpdateAreaTopoLS_AD",
				Resources.UpdateAreaTopoLS_AD,
				RuleTriggerEvent.AfterDelete,
				delegate(FidEventArgs[] eventArgs, string[] parameters)
				{
					UpdateAreaTopoLS_AD(eventArgs, parameters);
				}, false, "AreaTopologyLine", RuleVersionNumber);
			frDefs[ 4].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));

			// The centroid rules mirror the five line rules, but use the centroid filter and point
			// geometry.
			frDefs[5] = new FeatureRuleDef(75, "UpdateAreaTopoCE_BU",
				Resources.UpdateAreaTopoCE_BU,
				RuleTriggerEvent.BeforeInsertUpdate,
				delegate(FeatureCancelEventArgs[] eventArgs, string[] parameters)
				{
					UpdateAreaTopoCE_BU(eventArgs, parameters);
				}, false, "AreaTopologyCentroid", RuleVersionNumber);
			// The centroid rules can be assigned only to Point feature classes.
			frDefs[5].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Point));

			frDefs[6] = new FeatureRuleDef(115, "UpdateAreaTopoCE_AU",
				Resources.UpdateAreaTopoCE_AU,
				RuleTriggerEvent.AfterUpdate,
				delegate(FeatureEventArgs[] eventArgs, string[] parameters)
				{
					UpdateAreaTopoCE_AU(eventArgs, parameters);
				}, false, "AreaTopologyCentroid", RuleVersionNumber);
			frDefs[6].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Point));

			frDefs[7] = new FeatureRuleDef(115, "UpdateAreaTopoCE_AI",
				Resources.UpdateAreaTopoCE_AI,
				RuleTriggerEvent.AfterInsert,
				delegate(FeatureEventArgs[] eventArgs, string[] parameters)
				{
					UpdateAreaTopoCE_AI(eventArgs, parameters);
				}, false, "AreaTopologyCentroid", RuleVersionNumber);
			frDefs[7].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Point));

			frDefs[8] = new FeatureRuleDef(75, "UpdateAreaTopoCE_BD",
				Resources.UpdateAreaTopoCE_BD,
				RuleTriggerEvent.BeforeDelete,
				delegate(FidCancelEventArgs[] eventArgs, string[] parameters)
				{
					UpdateAreaTopoCE_BD(eventArgs, parameters);
				}, false, "AreaTopologyCentroid", RuleVersionNumber);
			frDefs[8].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Point));

			frDefs[9] = new FeatureRuleDef(115, "UpdateAreaTopoCE_AD",
				Resources.UpdateAreaTopoCE_AD,
				RuleTriggerEvent.AfterDelete,
				delegate(FidEventArgs[] eventArgs, string[] parameters)
				{
					UpdateAreaTopoCE_AD(eventArgs, parameters);
				}, false, "AreaTopologyCentroid", RuleVersionNumber);
			frDefs[9].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Point));

			// FindActiveInitTopologies looks up the two AfterDelete rules by name, so renaming
			// them changes what it finds.
			return frDefs;
		}

		/// <summary>
		/// This method is called when the plugin is initialized and connected
		/// this method is being called at connect time as well as when new
		/// feature rules get assigned to the plugin
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void OnLoad(object sender, EventArgs e)
		{
			// The base call runs first so that Connection is available to the registrations below.
			base.OnLoad(sender, e);

			TBConnection connection = Connection;

			// Registers this plug-in with the connection as a topology feature rule; OnUnload
			// reverses this.
			connection.RegisterTopologyFeatureRule(this);

			// JobSelecting blocks job switches while a burst transaction is open.
			connection.JobSelecting += JobSelecting;

			// Must run before the transaction map is sized, because that map takes its capacity
			// from the feature-class map this call fills.
			FindTopologies();

			// The capacity hint is the feature-class map's count halved by the shift, for example
			// 6 becomes 3; it is only a starting size.
			_topologyIdToTransaction = new HashMap<long, TopologyTransaction>(_fcIdToTopologies.Count >> 1,
				EqualityComparers.Int64EqualityComparer.Instance);

			_fcIdToRelations = new MultiHashMap<long, Relation, Relation[]>(EqualityComparers.Int64EqualityComparer.Instance,
				ContainerManipulators.CollectingArrayManipulator<Relation>.Instance);

			// These four handlers drive history capture and replay around job rollback and feature
			// extraction.
			Connection.JobAfterRollback += Connection_JobAfterRollback;
			Connection.JobBeforeRollback += Connection_JobBeforeRollback;
			Connection.FeaturesExtracting += Connection_FeaturesExtracting;
			Connection.FeaturesExtracted += Connection_FeaturesExtracted;
		}

		/// <summary>
		/// This method is called when the plugin is "disconnected"
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void OnUnload(object sender, EventArgs e)
		{
			// Undoes the subscriptions made in OnLoad, in a different order.
			base.OnUnload(sender, e);

			// The rollback and extraction handlers are removed before the burst check below, so if
			// that check throws they stay removed.
			Connection.JobAfterRollback -= Connection_JobAfterRollback;
			Connection.JobBeforeRollback -= Connection_JobBeforeRollback;
			Connection.FeaturesExtracting -= Connection_FeaturesExtracting;
			Connection.FeaturesExtracted -= Connection_FeaturesExtracted;

			TBConnection connection = Connection;

			// While any burst transaction is still open the plug-in refuses to unload. A throw
			// here leaves JobSelecting subscribed and the rule registered.
			if (_topologyIdToTransaction.Count > 0)
			{
				throw new InvalidOperationException(Resources.ReloadingMetaTablesInBurstMode);
			}

			connection.JobSelecting -= JobSelecting;

			connection.UnregisterTopologyFeatureRule(this);
		}

		#endregion

		#region ITopologyFeatureRule Members

		///<summary>
		/// Start a burst for the given feature classes in a test job.
		///</summary>
		///<param name="featureClasses">The feature classes to start a burst for.</param>
		public ITopologyBurst StartTopologyBurst(ICollection<FeatureClass> featureClasses)
		{
			// Distinct area topologies of all given classes; a topology reached through both its
			// line class and its centroid class is collected once.
			Autodesk.Map.IM.Collections.Generic.HashSet<Topology> topologies = new Autodesk.Map.IM.Collections.Generic.HashSet<Topology>();

			foreach (FeatureClass fc in featureClasses)
			{
				ICollection<AreaTopology> fcTopologies;

				if (_fcIdToTopologies.TryGetValue(fc.ID, out fcTopologies))
				{
					foreach (AreaTopology topology in fcTopologies)
					{
						topologies.Put(topology);
					}
				}
			}

			// None of the classes is part of an area topology, so a do-nothing burst is returned.
			if (topologies.Count == 0)
			{
				return NullTopologyBurst.Instance;
			}

			// The first list holds topologies that already had an open transaction; the second
			// holds those for which this call opened one. Only the second list is undone on
			// failure.
			List<long> nonEmptyTxTopologyIds = new List<long>();
			List<long> emptyTxTopologyIds = new List<long>();

			TopologyBurst burst = null;

			try
			{
				foreach (AreaTopology topology in topologies)
				{
					long topologyId = topology.ID;

					// Each topology's lock is taken separately, so the edit methods, which take
					// the same lock, cannot see a half-registered transaction.
					lock (_topologyIdToLock[topologyId])
					{
						TopologyTransaction transaction;

						// An existing transaction is reused, not replaced, so nested bursts share
						// it.
						if (_topologyIdToTransaction.TryGetValue(topologyId, out transaction))
						{
							nonEmptyTxTopologyIds.Add(topologyId);
						}
						else
						{
							TopologyTransaction newTransaction = CreateTopologyTransaction(topologyId);

							emptyTxTopologyIds.Add(topologyId);

							// From here on, edits to this topology go into this transaction and
							// are not saved until SaveAndDisposeTransaction runs.
							_topologyIdToTransaction[topologyId] = newTransaction;
						}
					}
				}

				// The burst is told which topologies it did not open itself.
				burst = new TopologyBurst(this, topologies, nonEmptyTxTopologyIds);
			}
			catch (Exception)
			{
				// On failure, only the transactions this call opened are saved, disposed and
				// removed from the map. Errors during that cleanup are ignored so the original
				// exception is the one rethrown.
				foreach (long topologyId in emptyTxTopologyIds)
				{
					try
					{
						SaveAndDisposeTransaction(topologyId);
					}
					catch (Exception)
					{
						// ignore
					}
				}

				throw;
			}

			return burst;
		}

		///<summary>
		/// Starts a burst for the given feature class in a test job.
		///</summary>
		///<param name="featureClass">The feature class to start a burst for.</param>
		///<returns></returns>
		public ITopologyBurst StartTopologyBurst(FeatureClass featureClass)
		{
			// Wraps the single class in an array and uses the collection overload.
			return StartTopologyBurst(new FeatureClass[]{featureClass});
		}

		#endregion

		#region FeatureRule implementation

		private void UpdateAreaTopoLS_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// The returned snapshot may be null, for example when the class is in no area
			// topology; then nothing is stored and the after-update rule does nothing.
			foreach (FeatureCancelEventArgs eventArg in eventArgs)
			{
				Feature feature = eventArg.Feature;

				FeatureClass fc = feature.FeatureClass;
				long fid = feature.FID;

				//  if the line feature modified, we need filter the line now
				bool lineFilterForUpdated = feature.Attributes["GEOM"].Modified;

				// When GEOM is unmodified, only topologies with a non-empty line filter expression
				// are checked, since only a filter can change membership. When the geometry
				// changed, every topology of the class is checked.
				LineInformation au = GetLineInformation(fc, fid, !lineFilterForUpdated);

				if (au != null)
				{
					// The snapshot is stored on this event argument; UpdateAreaTopoLS_AU reads it
					// back with GetValue.
					SetValue(eventArg, au);
				}
			}
		}

		private void UpdateAreaTopoLS_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (FeatureEventArgs eventArg in eventArgs)
			{
				Feature feature = eventArg.Feature;

				FeatureClass fc = feature.FeatureClass;
				long fid = feature.FID;

				// Null here means the before rule stored nothing, and then the whole update is
				// skipped.
				LineInformation before = GetValue(eventArg) as LineInformation;

				if (before != null)
				{
					// The post-edit state is read again from the database, including which
					// topologies the line now matches.
					LineInformation after = GetLineInformation(fc, fid);
					if (after != null)
					{
						// Set difference by topology: in both snapshots means modify, only in
						// before means remove, only in after means add. Example: before {1,2} and
						// after {2,3} gives remove from 1, modify in 2, add to 3.
						foreach (long topologyId in before.TopologyIds)
						{
							if (after.TopologyIds.Contains(topologyId))
							{
								ModifyLine(topologyId, fid, before.Line, after.Line);
							}
							else
							{
								RemoveLine(topologyId, fid, before.Line);
							}
						}
						foreach (long topologyId in after.TopologyIds)
						{
							if (!before.TopologyIds.Contains(topologyId))
							{
								AddLine(topologyId, fid, after.Line);
							}
						}
					}
					else
					{
						// The class or the feature can no longer be resolved, so the line is
						// removed from every topology it was in.
						foreach (long topologyId in before.TopologyIds)
						{
							RemoveLine(topologyId, fid, before.Line);
						}
					}
				}
			}
		}

		private void UpdateAreaTopoLS_AI(FeatureEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (FeatureEventArgs eventArg in eventArgs)
			{
				// Inserts that come from cloning are skipped.
				if (eventArg.Cloning)
				{
					continue;
				}

				Feature feature = eventArg.Feature;
				FeatureClass fc = feature.FeatureClass;
				long fid = feature.FID;

				// Only initialized topologies whose line filter matches the new FID appear in
				// TopologyIds.
				LineInformation after = GetLineInformation(fc, fid);

				if (after != null)
				{
					foreach (long topologyId in after.TopologyIds)
					{
						AddLine(topologyId, fid, after.Line);
					}
				}
			}
		}

		private void UpdateAreaTopoLS_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (FidCancelEventArgs eventArg in eventArgs)
			{
				long fid = eventArg.FID;
				FeatureClass fc = eventArg.FeatureClass;

				// Reads the state while the feature still exists; nothing is stored when the class
				// is in no area topology.
				LineInformation before = GetLineInformation(fc, fid);

				if (before != null)
				{
					SetValue(eventArg, before);
				}
			}
		}

		private void UpdateAreaTopoLS_AD(FidEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (FidEventArgs eventArg in eventArgs)
			{
				long fid = eventArg.FID;
				FeatureClass fc = eventArg.FeatureClass;

				// The after-delete rule depends only on this snapshot, because the feature can no
				// longer be read.
				LineInformation before = GetValue(eventArg) as LineInformation;

				if (before != null)
				{
					foreach (long topologyId in before.TopologyIds)
					{
						RemoveLine(topologyId, fid, before.Line);
					}
				}
			}
		}

		/// <summary>
		/// The method is called upon a RuleTriggerEvent.BeforeInsertUpdate
		/// on a feature edit.
		/// </summary>
		/// <param name="eventArgs">Before update event arguments.</param>
		private void UpdateAreaTopoCE_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// Same flow as the line version, but membership comes from the centroid filter and the
			// geometry is a point.
			foreach (FeatureCancelEventArgs eventArg in eventArgs)
			{
				Feature feature = eventArg.Feature;

				FeatureClass fc = feature.FeatureClass;
				long fid = feature.FID;

				//  if the line feature modified, we need filter the line now
				bool lineFilterForUpdated = feature.Attributes["GEOM"].Modified;

				// When GEOM is unmodified, only topologies with a non-empty centroid filter
				// expression are checked.
				CentroidInformation au = GetCentroidInformation(fc, fid, !lineFilterForUpdated);

				if (au != null)
				{
					SetValue(eventArg, au);
				}
			}
		}


		/// <summary>
		/// The method is called upon a RuleTriggerEvent.AfterUpdate
		/// on a feature edit.
		/// </summary>
		/// <param name="eventArgs">After update event arguments.</param>
		private void UpdateAreaTopoCE_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (FeatureEventArgs eventArg in eventArgs)
			{
				Feature feature = eventArg.Feature;

				FeatureClass fc = feature.FeatureClass;
				long fid = feature.FID;

				// Without a snapshot from the before rule, the update is ignored.
				CentroidInformation before = GetValue(eventArg) as CentroidInformation;

				if (before != null)
				{
					// A null result means the class is no longer mapped or the feature could not
					// be read, and the centroid is then removed everywhere.
					CentroidInformation after = GetCentroidInformation(fc, fid);
					if (after != null)
					{
						// Same three-way split as for lines: modify where the centroid stays,
						// remove where it left, add where it joined.
						foreach (long topologyId in before.TopologyIds)
						{
							if (after.TopologyIds.Contains(topologyId))
							{
								ModifyCentroid(topologyId, fid, before.Point, after.Point);
							}
							else
							{
								RemoveCentroid(topologyId, fid, before.Point);
							}
						}
						foreach (long topologyId in after.TopologyIds)
						{
							if (!before.TopologyIds.Contains(topologyId))
							{
								AddCentroid(topologyId, fid, after.Point);
							}
						}
					}
					else
					{
						foreach (long topologyId in before.TopologyIds)
						{
							RemoveCentroid(topologyId, fid, before.Point);
						}
					}
				}
			}
		}

		/// <summary>
		/// The method is called upon a RuleTriggerEvent.AfterInsert
		/// on a feature edit.
		/// </summary>
		/// <param name="eventArgs">After insert event arguments.</param>
		private void UpdateAreaTopoCE_AI(FeatureEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (FeatureEventArgs eventArg in eventArgs)
			{
				// Inserts that come from cloning are skipped, as for lines.
				if (eventArg.Cloning)
				{
					continue;
				}

				Feature feature = eventArg.Feature;
				FeatureClass fc = feature.FeatureClass;
				long fid = feature.FID;

				// Point2D.Undefined stands in for the point when no topology matched or the
				// geometry is not a Point.
				CentroidInformation after = GetCentroidInformation(fc, fid);

				if (after != null)
				{
					foreach (long topologyId in after.TopologyIds)
					{
						AddCentroid(topologyId, fid, after.Point);
					}
				}
			}
		}

		/// <summary>
		/// The method is called upon a RuleTriggerEvent.BeforeDelete
		/// on a feature edit.
		/// </summary>
		/// <param name="eventArgs">Before delete event arguments.</param>
		private void UpdateAreaTopoCE_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (FidCancelEventArgs eventArg in eventArgs)
			{
				long fid = eventArg.FID;
				FeatureClass fc = eventArg.FeatureClass;

				// Captured before the delete so that UpdateAreaTopoCE_AD knows which topologies
				// held the centroid.
				CentroidInformation before = GetCentroidInformation(fc, fid);

				if (before != null)
				{
					SetValue(eventArg, before);
				}
			}
		}

		/// <summary>
		/// The method is called upon a RuleTriggerEvent.AfterDelete
		/// on a feature edit.
		/// </summary>
		/// <param name="eventArgs">After delete event arguments.</param>
		private void UpdateAreaTopoCE_AD(FidEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (FidEventArgs eventArg in eventArgs)
			{
				long fid = eventArg.FID;
				FeatureClass fc = eventArg.FeatureClass;

				// The stored snapshot is the only source for the deleted centroid's topologies.
				CentroidInformation before = GetValue(eventArg) as CentroidInformation;

				if (before != null)
				{
					foreach (long topologyId in before.TopologyIds)
					{
						RemoveCentroid(topologyId, fid, before.Point);
					}
				}
			}
		}

		#endregion

		#region Job events

		/// <summary>
		/// Stores the history of the topologies related to this feature before the rollback.
		/// </summary>
		/// <param name="sender">The sender "object".</param>
		/// <param name="e"></param>
		private void Connection_JobBeforeRollback(TBConnection sender, JobRollbackEventArgs e)
		{
			// Runs before the job is rolled back, so history can still be read for the feature's
			// state in that job.
			Feature feature = e.Feature;
			Job job = e.Job;

			// No feature is given when the job does not touch geometry, for example when the job
			// is removed.
			if (feature == null)
			{
				// this situation can occur when the job doesn't affect geometry at all
				//   for example when the job is removed
				return;
			}

			// Considers only initialized area topologies whose line or centroid class has an
			// active AfterDelete rule.
			MultiHashMap<long, AreaTopology, AreaTopology[]> topologies = FindActiveInitTopologies();
			ICollection<AreaTopology> feTopologies;

			// The feature's class is in none of those topologies, so nothing is recorded.
			if (!topologies.TryGetValue(feature.FeatureClass.ID, out feTopologies)) return;

			HashMap<long, IHistoricalObject> topologyIdToHistory =
				new HashMap<long, IHistoricalObject>(EqualityComparers.Int64EqualityComparer.Instance);

			foreach (AreaTopology topology in feTopologies)
			{
				IHistoricalObject history = null;
				HistoryReader reader = new HistoryReader();
				// Each topology gets its own HistoryReader; a null history means nothing to replay
				// for that topology.
				history = reader.GetHistoryOfFeature(topology, job, e.JobConnection, feature);

				if (history != null)
				{
					topologyIdToHistory.Add(topology.ID, history);
				}
			}

			// save it
			if (topologyIdToHistory.Count > 0)
			{
				// Stored under this plug-in only when at least one history exists, so the
				// after-rollback handler finds no data otherwise.
				e.SetData(this, topologyIdToHistory);
			}
		}

		/// <summary>
		/// Try to rollback the topologies related to this feature.
		/// </summary>
		/// <param name="sender">The sender "object".</param>
		/// <param name="e"></param>
		private void Connection_JobAfterRollback(TBConnection sender, JobRollbackEventArgs e)
		{
			Feature feature = e.Feature;
			Job job = e.Job;

			if (feature == null)
			{
				// this situation can occur when the job doesn't affect geometry at all
				//   for example when the job is removed
				return;
			}

			// Recomputed rather than cached, so a rule or topology deactivated between the two
			// events is left out.
			MultiHashMap<long, AreaTopology, AreaTopology[]> topologies = FindActiveInitTopologies();
			ICollection<AreaTopology> feTopologies;

			if (!topologies.TryGetValue(feature.FeatureClass.ID, out feTopologies)) return;

			object value;

			// GetData fails when the before-rollback handler stored nothing, and then no rollback
			// is attempted.
			if (e.GetData(this, out value))
			{
				HashMap<long, IHistoricalObject> topologyIdToHistory =
					(HashMap<long, IHistoricalObject>)value;

				foreach (AreaTopology topology in feTopologies)
				{
					IHistoricalObject historicalObject;

					if (topologyIdToHistory.TryGetValue(topology.ID, out historicalObject))
					{
						// Each topology that has a recorded history is rolled back with a new
						// FeatureRollbacker.
						FeatureRollbacker rollbacker = new FeatureRollbacker(Connection);
						rollbacker.RollbackAreaTopolgoyFeature(historicalObject, topology);
					}
				}
			}
		}

		[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Xml.XmlConvert.ToString(System.Int64)"),
		SuppressMessage( "Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.Replace(System.String,System.String)" )]
		private void Connection_FeaturesExtracting(object sender, ExtractFeaturesEventArgs e)
		{
			// With no active, initialized area topologies nothing is recorded, and the extracted
			// handler then finds no data.
			MultiHashMap<long, AreaTopology, AreaTopology[]> topologies = FindActiveInitTopologies();
			if (topologies.Count == 0) return;

			HashMap<long, HashMap<long, IHistoricalObject>> rollbackInformation =
				new HashMap<long, HashMap<long, IHistoricalObject>>(EqualityComparers.Int64EqualityComparer.Instance);

			// determina la Job původného Featue na který se okopíruje
			Job job = Connection.Jobs.Selected;

			// The source job is selected temporarily so that histories are read against it; the
			// finally block restores the previous job.
			try
			{
				Connection.Jobs.Selected = e.JobToExtractFrom;

				foreach (JobConflictFeature jcf in e.FeaturesToExtract)
				{
					ICollection<AreaTopology> feTopologies;

					// Features whose class is in none of the active topologies are skipped.
					if (!topologies.TryGetValue(jcf.FeatureClass.ID, out feTopologies)) continue;

					HashMap<long, IHistoricalObject> topologyIdToHistory = new HashMap<long, IHistoricalObject>();

					foreach (AreaTopology topology in feTopologies)
					{
						IHistoricalObject history = null;
						HistoryReader reader = new HistoryReader();
						history = reader.GetHistoryOfFeature(topology, e.JobToExtractFrom, e.JobConnection, jcf.Feature);

						if (history != null)
						{
							topologyIdToHistory.Add(topology.ID, history);
						}
					}

					// An entry is added for every feature processed, even when its per-topology
					// map is empty.
					rollbackInformation.Add(jcf.FID, topologyIdToHistory);
				}
			}
			finally
			{
				// Restores the job only if it changed, so an unchanged selection is not set again.
				if (Connection.Jobs.Selected.ID != job.ID)
				{
					Connection.Jobs.Selected = job;
				}
			}

			// save it
			if (rollbackInformation.Count > 0)
			{
				// Stored for Connection_FeaturesExtracted, which reads it back with GetData and
				// casts it to the same nested map type.
				e.SetData(this, rollbackInformation);
			}
		}

		[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Xml.XmlConvert.ToString(System.Int64)"),
		SuppressMessage( "Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.Replace(System.String,System.String)" )]
		private void Connection_FeaturesExtracted(object sender, ExtractFeaturesEventArgs e)
		{
			// Recomputed here, so the extracted handler works on the current active and
			// initialized topologies.
			MultiHashMap<long, AreaTopology, AreaTopology[]> topologies = FindActiveInitTopologies();

			object value;
			// Without data from the extracting handler no rollback or rebuild happens at all.
			if (e.GetData(this, out value))
			{
				HashMap<long, HashMap<long, IHistoricalObject>> historicalObjects =
					(value as HashMap<long, HashMap<long, IHistoricalObject>>);

				// determina la Job původného Featue na který se okopíruje
				Job rollbackJob = Connection.Jobs.Selected;

				try
				{
					// první je potřeba rozhodnout které všechny topologie jsou ovlivněny
					Autodesk.Map.IM.Collections.Generic.HashSet<AreaTopology> allThTopologies = new Autodesk.Map.IM.Collections.Generic.HashSet<AreaTopology>();

					// Histories are replayed while the source job is selected, matching the job
					// they were read from.
					Connection.Jobs.Selected = e.JobToExtractFrom;

					foreach (JobConflictFeature jcf in e.FeaturesToExtract)
					{
						ICollection<AreaTopology> feTopologies;

						if (topologies.TryGetValue(jcf.FeatureClass.ID, out feTopologies))
						{
							foreach (AreaTopology topology in feTopologies)
							{
								// Every topology touching an extracted feature is collected for
								// the rebuild below, whether or not history was found for it.
								allThTopologies.Put(topology);
							}

							// test historie
							HashMap<long, IHistoricalObject> byTopologiesHistory;
							// Features with no recorded entry are still rebuilt below; they are
							// only left out of the replay.
							if (historicalObjects.TryGetValue(jcf.FID, out byTopologiesHistory))
							{
								foreach (AreaTopology topology in feTopologies)
								{
									IHistoricalObject hObj;
									if (byTopologiesHistory.TryGetValue(topology.ID, out hObj))
									{
										FeatureRollbacker rollbacker = new FeatureRollbacker(Connection);
										rollbacker.RollbackAreaTopolgoyFeature(hObj, topology);
									}
								}
							}
						}
					}

					// The target job is selected before the rebuild so that topology updates are
					// written in that job.
					Connection.Jobs.Selected = e.JobToExtractTo;

					// předělá se všechny potřebné topologie s tím že je přesune do jiného joby
					foreach (AreaTopology topology in allThTopologies)
					{
						// Each affected topology is rebuilt once for the target job, however many
						// extracted features it touched.
						AfterStateChangeTasks task = new AfterStateChangeTasks(topology, e.JobToExtractTo, e.JobConnection, Connection);
						task.UpdateTopology();
					}

				}
				finally
				{
					// Restores the job that was selected when the handler started.
					if (Connection.Jobs.Selected.ID != rollbackJob.ID)
					{
						Connection.Jobs.Selected = rollbackJob;
					}
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Ends burst mode for one topology: saves its open transaction, disposes it and removes it
		/// from the map.
		/// </summary>
		internal void SaveAndDisposeTransaction(long topologyId)
		{
			// Same lock as the edit methods, so no edit can reach the transaction while it is
			// being saved.
			lock (_topologyIdToLock[topologyId])
			{
				TopologyTransaction transaction = _topologyIdToTransaction[topologyId];
				// A null entry for the topology is reported as an argument error.
				if (transaction == null)
				{
					throw new ArgumentOutOfRangeException("topologyId");
				}

				try
				{
					SaveAndDispose(transaction);
				}
				finally
				{
					// Removed even when the save throws, so a failed save does not leave the
					// topology in burst mode.
					_topologyIdToTransaction.Remove(topologyId);
				}
			}
		}

		private void FindTopologies()
		{
			// Built once at load time and cached; any area topology, initialized or not, is
			// included here.
			_fcIdToTopologies = new MultiHashMap<long, AreaTopology, AreaTopology[]>(EqualityComparers.Int64EqualityComparer.Instance,
				ContainerManipulators.ArrayManipulator<AreaTopology>.Instance);

			foreach (Topology topology in Connection.Topologies)
			{
				// Only area topologies are kept. Each is keyed under both its centroid class and
				// its line class, so an edit to either class finds it.
				if (topology.Type == TopologyType.Area)
				{
					AreaTopology areaTopology = (AreaTopology)topology;
					_fcIdToTopologies.AddValue(areaTopology.CentroidClass.ID, areaTopology);
					_fcIdToTopologies.AddValue(areaTopology.LineClass.ID, areaTopology);
					// One lock object per area topology; the edit methods and
					// SaveAndDisposeTransaction lock on it.
					_topologyIdToLock.Put(topology.ID, new object());
				}
			}
		}

		/// <summary>
		/// Unlike the cached map, this one is rebuilt on each call and keeps only initialized
		/// topologies of classes with an active rule.
		/// </summary>
		private MultiHashMap<long, AreaTopology, AreaTopology[]> FindActiveInitTopologies()
		{
			MultiHashMap<long, AreaTopology, AreaTopology[]> result
				= new MultiHashMap<long, AreaTopology, AreaTopology[]>(EqualityComparers.Int64EqualityComparer.Instance,
					ContainerManipulators.ArrayManipulator<AreaTopology>.Instance);

			TBConnection connection = Connection;

			// The two AfterDelete rules serve as markers that the plug-in is assigned to a class.
			RuleDef ldDef = connection.RuleDefs.FindRuleDef(this.GetType(), "UpdateAreaTopoLS_AD");

			RuleDef ccDef = connection.RuleDefs.FindRuleDef(this.GetType(), "UpdateAreaTopoCE_AD");

			// If either rule definition is missing, no topology is reported as active.
			if (ldDef == null || ccDef == null) return result;

			Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> fcs = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();

			// Collects every feature class that has an active assignment of either marker rule.
			foreach (RuleBase rb in connection.RuleBases[ldDef])
			{
				if (rb.Active) fcs.Put(rb.FeatureClass);
			}

			foreach (RuleBase rb in connection.RuleBases[ccDef])
			{
				if (rb.Active) fcs.Put(rb.FeatureClass);
			}

			if (fcs.Count > 0)
			{
				foreach (Topology topology in Connection.Topologies)
				{
					// Topologies that are not area topologies, or that are not initialized, are
					// skipped.
					if (topology.Type != TopologyType.Area || !topology.Initialized)
					{
						continue;
					}

					AreaTopology areaTopology = (AreaTopology)topology;

					// A topology is keyed only under the class or classes that have an active
					// rule, not always both.
					if ((fcs.Contains(areaTopology.CentroidClass)))
					{
						result.AddValue(areaTopology.CentroidClass.ID, areaTopology);
					}
					if ((fcs.Contains(areaTopology.LineClass)))
					{
						result.AddValue(areaTopology.LineClass.ID, areaTopology);
					}
				}
			}

			return result;
		}

		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
				MessageId = "Autodesk.Map.IM.Exception.OperationCanceledException.#ctor(System.String)"),
		 SuppressMessage( "Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Xml.XmlConvert.ToString(System.Int64)" )]
		void JobSelecting(object sender, JobCancelEventArgs e)
		{
			// While any burst transaction is open, switching to a different job is cancelled;
			// selecting the current job again is allowed.
			if (_topologyIdToTransaction.Count > 0 && e.Job.ID != Connection.Jobs.Selected.ID)
			{
				throw new OperationCanceledException(Resources.UnableToChangeJobInBurstMode);
			}
		}

		private TopologyTransaction CreateTopologyTransaction(long topologyId)
		{
			TBConnection connection = Connection;

			// create tollerance
			AreaTopology topology = (AreaTopology)connection.Topologies[topologyId];

			// The reader, tolerance and writer are bundled into the transaction; SaveAndDispose
			// disposes them.
			IDbReader dbReader = new DbReader(topology, connection);

			// The tolerance is twice the topology's spatial tolerance, for example 0.01 becomes
			// 0.02, and uses the topology's arc linearization setting.
			Tolerance tolerance = Tolerance.Create(topology.SpatialTolerance * 2, topology.ArcLinearize);

			FidGetter fidGetter = FidGetter.Create(connection);

			IDbWriter dbWriter = new SimpleDbWriter(connection, topology, tolerance, fidGetter);

			// The writer's FID getter reserves one ID at a time.
			dbWriter.FidGetter.AutoReserveAmount = 1;

			return new TopologyTransaction(dbReader, tolerance, dbWriter);
		}

		private void SaveAndDispose(TopologyTransaction transaction)
		{
			// Set once SaveToDb has failed, so a later failure from WaitForCompletion is not
			// reported a second time.
			bool canHandled = false;

			try
			{
				transaction.SaveToDb();
			}
			catch (Exception ex)
			{
				canHandled = true;
				CanHandleExceptionResult cheResult = ex.CanHandleException(Connection);
				// Errors whose response includes AbortAction are logged and shown, then swallowed;
				// any other error is rethrown.
				if(cheResult.Response.Test(Response.AbortAction))
				{
					ShowCanNotModifyTopologyMessage(transaction.Writer.Topology, cheResult.GetMessageFor(Response.AbortAction), ex);
				}
				else
				{
					throw;
				}
			}
			finally
			{
				// Reader and FID getter are disposed whether the save succeeded or not.
				transaction.DbReader.Dispose();

				transaction.FidGetter.Dispose();

				try
				{
					// Waits for the writer to finish. Its errors are handled only if the save
					// itself succeeded; after a failed save they are dropped so the first error
					// stands.
					transaction.Writer.WaitForCompletion();
				}
				catch (Exception ex)
				{
					if (!canHandled)
					{
						CanHandleExceptionResult cheResult = ex.CanHandleException(Connection);
						if (cheResult.Response.Test(Response.AbortAction))
						{
							ShowCanNotModifyTopologyMessage(transaction.Writer.Topology, cheResult.GetMessageFor(Response.AbortAction), ex);
						}
						else
						{
							throw;
						}
					}
				}
				finally
				{
					// The writer is disposed in every case, after its completion has been awaited.
					transaction.Writer.Dispose();
				}

			}
		}

		private LineInformation GetLineInformation(FeatureClass fc, long fid)
		{
			// The unfiltered form: every topology of the class is considered.
			return GetLineInformation(fc, fid, false);
		}

		private LineInformation GetLineInformation(FeatureClass fc, long fid, bool filteredTopologiesOnly)
		{
			ICollection<AreaTopology> topologies;

			// Null when the class belongs to no area topology.
			if (!_fcIdToTopologies.TryGetValue(fc.ID, out topologies))
			{
				return null;
			}

			// Keeps only topologies with a non-empty LineFilterExpression.
			if (filteredTopologiesOnly)
			{
				List<AreaTopology> areaTopologies = new List<AreaTopology>();
				foreach (AreaTopology topology in topologies)
				{
					string filter = topology.LineFilterExpression;
					if (!string.IsNullOrEmpty(filter))
					{
						areaTopologies.Add(topology);
					}
				}

				topologies = areaTopologies;
			}

			// Null when filtering left no topology, so the before rule stores nothing.
			if (topologies.Count == 0)
			{
				return null;
			}

			TBConnection connection = Connection;

			// find intersecting topologies
			Autodesk.Map.IM.Collections.Generic.HashSet<long> thIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(topologies.Count);

			foreach (AreaTopology topology in topologies)
			{
				// Uninitialized topologies are never reported as holding the line.
				if (topology.Initialized)
				{
					// A filter object is created and disposed for each topology to test this one
					// FID against that topology's line filter.
					using (ITopologyFilter topologyFilter = new TopologyFilter(topology, connection))
					{
						if (topologyFilter.MatchesLineFilter(fid))
						{
							thIds.Add(topology.ID);
						}
					}
				}
			}

			// No topology matches: a non-null result with a null line and an empty ID set. An
			// after-update diff then only removes, and an insert adds nothing.
			if (thIds.Count == 0)
			{
				return new LineInformation(fc.ID, fid, null, thIds);
			}

			// get feature
			Feature feature = fc.GetFeature(fid, true, true);
			// Null when the feature cannot be read, which the after-update rule treats as the line
			// leaving every topology.
			if (feature == null)
			{
				return null;
			}

			// get geometry
			LineString geom;

			geom = feature.Geometry as LineString;

			// A geometry that is not a LineString gives a null line while the topology IDs are
			// kept.
			Line2D line2D = geom == null ? null : geom.ToLine2D();

			return new LineInformation(fc.ID, fid, line2D, thIds);
		}

		private CentroidInformation GetCentroidInformation(FeatureClass fc, long fid)
		{
			// The unfiltered form: every topology of the class is considered.
			return GetCentroidInformation(fc, fid, false);
		}

		private CentroidInformation GetCentroidInformation(FeatureClass fc, long fid, bool filteredTopologiesOnly)
		{
			ICollection<AreaTopology> topologies;

			if (!_fcIdToTopologies.TryGetValue(fc.ID, out topologies))
			{
				return null;
			}

			// Keeps only topologies with a non-empty CentroidFilterExpression.
			if (filteredTopologiesOnly)
			{
				List<AreaTopology> areaTopologies = new List<AreaTopology>();
				foreach (AreaTopology topology in topologies)
				{
					string filter = topology.CentroidFilterExpression;
					if (!string.IsNullOrEmpty(filter))
					{
						areaTopologies.Add(topology);
					}
				}

				topologies = areaTopologies;
			}

			// Null when filtering left no topology, so the before rule stores nothing.
			if (topologies.Count == 0)
			{
				return null;
			}

			TBConnection connection = Connection;

			// find intersecting topologies
			Autodesk.Map.IM.Collections.Generic.HashSet<long> thIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(topologies.Count);

			foreach (AreaTopology topology in topologies)
			{
				// Uninitialized topologies are never reported as holding the centroid.
				if (topology.Initialized)
				{
					using (ITopologyFilter topologyFilter = new TopologyFilter(topology, connection))
					{
						// Tests this FID against each topology's centroid filter.
						if (topologyFilter.MatchesCentroidFilter(fid))
						{
							thIds.Add(topology.ID);
						}
					}
				}
			}

			// No topology matches: a non-null result with an undefined point and an empty ID set.
			if (thIds.Count == 0)
			{
				return new CentroidInformation(fc.ID, fid, Point2D.Undefined, thIds);
			}

			// get feature
			Feature feature = fc.GetFeature(fid, true, true);
			if (feature == null)
			{
				// Null when the feature cannot be read.
				return null;
			}

			// get geometry
			Point geom;

			geom = feature.Geometry as Point;

			// A geometry that is not a Point gives Point2D.Undefined.
			Point2D point2D = geom == null ? Point2D.Undefined : geom.ToPoint2D();

			return new CentroidInformation(fc.ID, fid, point2D, thIds);
		}

		private void AddLine(long topologyId, long fid, Line2D newGeometry)
		{
			// All six edit methods follow one pattern: within a burst the change goes into the
			// open transaction; otherwise a one-shot transaction is created, applied and saved at
			// once.
			lock (_topologyIdToLock[topologyId])
			{
				TopologyTransaction transaction;

				// does transaction exist?
				if (!_topologyIdToTransaction.TryGetValue(topologyId, out transaction))
				{
					// The finally block saves the one-shot transaction even when AddLine throws.
					// If the transaction could not be created it stays null and nothing is saved.
					try
					{
						// try to add row to DB
						transaction = CreateTopologyTransaction(topologyId);
						transaction.AddLine(fid, newGeometry);
					}
					finally
					{
						if (transaction != null)
						{
							SaveAndDispose(transaction);
						}
					}
				}
				else
				{
					// Burst mode: the change waits in the open transaction until
					// SaveAndDisposeTransaction runs.
					transaction.AddLine(fid, newGeometry);
				}
			}
		}

		private void ModifyLine(long topologyId, long fid, Line2D oldGeometry, Line2D newGeometry)
		{
			// Serialized with the burst bookkeeping by the per-topology lock.
			lock (_topologyIdToLock[topologyId])
			{
				TopologyTransaction transaction;

				// does transaction exist?
				if (!_topologyIdToTransaction.TryGetValue(topologyId, out transaction))
				{
					try
					{
						// try to modify row to DB
						transaction = CreateTopologyTransaction(topologyId);
						// Both the old and the new geometry are passed to the transaction.
						transaction.ModifyLine(fid, oldGeometry, newGeometry);
					}
					finally
					{
						if (transaction != null)
						{
							SaveAndDispose(transaction);
						}
					}
				}
				else
				{
					// Burst mode: the change waits in the open transaction.
					transaction.ModifyLine(fid, oldGeometry, newGeometry);
				}
			}
		}

		private void RemoveLine(long topologyId, long fid, Line2D oldGeometry)
		{
			lock (_topologyIdToLock[topologyId])
			{
				TopologyTransaction transaction;

				// does transaction exist?
				if (!_topologyIdToTransaction.TryGetValue(topologyId, out transaction))
				{
					try
					{
						// try to remove row from db
						transaction = CreateTopologyTransaction(topologyId);
						// Removal passes the old geometry along with the FID.
						transaction.RemoveLine(fid, oldGeometry);
					}
					finally
					{
						if (transaction != null)
						{
							SaveAndDispose(transaction);
						}
					}
				}
				else
				{
					// Burst mode: the change waits in the open transaction.
					transaction.RemoveLine(fid, oldGeometry);
				}
			}
		}

		private void AddCentroid(long topologyId, long fid, Point2D newGeometry)
		{
			lock (_topologyIdToLock[topologyId])
			{
				TopologyTransaction transaction;

				// does transaction exist?
				if (!_topologyIdToTransaction.TryGetValue(topologyId, out transaction))
				{
					try
					{
						// try to add row to DB
						transaction = CreateTopologyTransaction(topologyId);
						// The new point is added under the feature's FID in a one-shot
						// transaction.
						transaction.AddCentorid(fid, newGeometry);
					}
					finally
					{
						if (transaction != null)
						{
							SaveAndDispose(transaction);
						}
					}
				}
				else
				{
					// Burst mode: the change waits in the open transaction.
					transaction.AddCentorid(fid, newGeometry);
				}
			}
		}

		private void ModifyCentroid(long topologyId, long fid, Point2D oldGeometry, Point2D newGeometry)
		{
			lock (_topologyIdToLock[topologyId])
			{
				TopologyTransaction transaction;

				// does transaction exist?
				if (!_topologyIdToTransaction.TryGetValue(topologyId, out transaction))
				{
					try
					{
						// try to modify row to DB
						transaction = CreateTopologyTransaction(topologyId);
						// Only the FID and the new point are passed to the transaction.
						transaction.ModifyCentroid(fid, newGeometry);
					}
					finally
					{
						if (transaction != null)
						{
							SaveAndDispose(transaction);
						}
					}
				}
				else
				{
					// Burst mode: the change waits in the open transaction.
					transaction.ModifyCentroid(fid, newGeometry);
				}
			}
		}

		private void RemoveCentroid(long topologyId, long fid, Point2D oldGeometry)
		{
			lock (_topologyIdToLock[topologyId])
			{
				TopologyTransaction transaction;

				// does transaction exist?
				if (!_topologyIdToTransaction.TryGetValue(topologyId, out transaction))
				{
					try
					{
						// try to remove row from db
						transaction = CreateTopologyTransaction(topologyId);
						// The centroid is removed by its FID alone.
						transaction.RemoveCentroid(fid);
					}
					finally
					{
						if (transaction != null)
						{
							SaveAndDispose(transaction);
						}
					}
				}
				else
				{
					// Burst mode: the change waits in the open transaction.
					transaction.RemoveCentroid(fid);
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"),
		 SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
				MessageId = "Autodesk.Map.IM.Exception.OperationCanceledException.#ctor(System.String)"),
		 SuppressMessage( "Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions" ),
		 SuppressMessage( "Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Xml.XmlConvert.ToString(System.Int64)" ),
		 SuppressMessage( "Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.Replace(System.String,System.String)" )]
		private void ShowCanNotModifyTopologyMessage(AreaTopology topology, string exceptionMessage, Exception ex)
		{
			// Formats the localized message with the topology name and the handled error's
			// message, using the current culture.
			string message = string.Format(CultureInfo.CurrentCulture,
					Resources.CanNotUpdateTopology, topology.Name, exceptionMessage);

			ILog log = LogManager.GetLogger(typeof(AreaTopologyRules));
			// The full exception goes to the log; the user sees only the formatted message.
			log.Error(message, ex);

			ShowErrorMessage(message);
		}

		private void ShowErrorMessage(string message)
		{
			// Shown through the base plug-in's message display at error level.
			base.ShowMessage(message, Logging.LogLevel.Error);
		}

		#endregion
	}
}

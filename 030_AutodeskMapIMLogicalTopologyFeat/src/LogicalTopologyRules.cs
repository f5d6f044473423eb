using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.FeatureRules;
using static Autodesk.Map.IM.LogicalTopology.Analysis.ElementFinder;
using Autodesk.Map.IM.LogicalTopology.FeatureRules.Properties;
using Autodesk.Map.IM.LogicalTopology.History;
using Autodesk.Map.IM.LogicalTopology.Initialization;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.LogicalTopology.Writer;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;
using log4net;
using Attribute=Autodesk.Map.IM.Data.Attribute;
using FeatureRulePlugIn=Autodesk.Map.IM.FeatureRules.FeatureRulePlugIn;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;

// ReSharper disable once CheckNamespace
namespace Autodesk.Map.IM.LogicalTopology.FeatureRules
{
	using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

	/// <summary>
	/// A rule that updates the logical topology tables after modification.
	/// </summary>
	public class LogicalTopologyRules : FeatureRulePlugIn, ITopologyFeatureRule
	{
		#region Constants

		private const string RuleVersionNumber = "6.00.44";
		private const String GroupName = "LogicalTopology";

		#endregion

		#region Variables

		/// <summary>
		/// Contains the updaters that should run after modifying some feature. The fid of the feature that is modified identifies the
		/// list of updaters. The list of updaters is again in a hash map where the fid matches the id of a topology.
		/// </summary>
		private HashMap<long, MultiHashMap<long, TopologyUpdater, TopologyUpdater[]>> fcIdTopologyIdUpdaters;
		/// <summary>
		/// Contains the mapping between topology id and transaction
		/// </summary>
		private HashMap<long, TopologyTransaction> topologyIdToTransaction;
		/// <summary>
		/// Contains the lock objects for the transactions
		/// </summary>
		private HashMap<long, object> topologyIdToLock;
		/// <summary>
		/// A private object used as the key for the ignored fids, on the recursion context and on
		/// event args, so no outside code can produce the same key.
		/// </summary>
		private readonly object ignoreConnectionKey = new object();
		private List<TopologyUpdater> allTopologyUpdaters;
		private HashMap<long, MultiHashMap<long, String, Object>> topologyFcAttributes;

		#endregion

		public override bool LicenseAvailable()
		{
			return true;
		}

		/// <summary>
		/// Called upon loading of the plug in, this method stores information about the topologies to the fcIdTopologyIdUpdaters hash map
		/// </summary>
		/// <param name="sender">ignored</param>
		/// <param name="e">ignored</param>
		/// <remarks>
		/// <note>
		/// This method may throw an InvalidTopologyPlugInException if a topology was loaded that is invalid according to this plug-in.
		/// </note>
		/// </remarks>
		public override void OnLoad(object sender, EventArgs e)
		{
			TBConnection conn = Connection;
			conn.RegisterTopologyFeatureRule(this);
			conn.JobSelecting += JobSelecting;
			FindTopologies();
			conn.JobAfterRollback += Connection_JobAfterRollback;
			conn.JobBeforeRollback += Connection_JobBeforeRollback;
			allTopologyUpdaters = new List<TopologyUpdater>();
			topologyFcAttributes = new HashMap<long, MultiHashMap<long, String, object>>(EqualityComparers.Int64EqualityComparer.Instance);
			UserTagKey tagKey;
			tagKey = new UserTagKey(typeof (GetTransaction));
			// An existing tag under the same key is removed first, so the tag always points to
			// this instance's delegate.
			if (conn.UserTags.ContainsKey(tagKey))
			{
				conn.UserTags.Remove(tagKey);
			}
			conn.UserTags.Add(tagKey, new GetTransaction(GetCurrentTransactionFor), false);
			tagKey = new UserTagKey(typeof(Maintainance.GetInitializationLogic));
			if (conn.UserTags.ContainsKey(tagKey))
			{
				conn.UserTags.Remove(tagKey);
			}
			conn.UserTags.Add(tagKey, new Maintainance.GetInitializationLogic(GetInitializationLogicFor), false);
			base.OnLoad(sender, e);
		}

		/// <summary>
		/// Called upon unloading of the plug in
		/// </summary>
		/// <param name="sender">ignored</param>
		/// <param name="e">ignored</param>
		/// <exception cref="InvalidOperationException">Thrown if a topology burst transaction is still in progress. This should not happen as
		/// such transactions are basically synchronous.</exception>
		public override void OnUnload(object sender, EventArgs e)
		{
			// Unloading with open transactions would leave them unsaved, so unloading is refused
			// instead.
			if (topologyIdToTransaction.Count > 0)
			{
				throw new InvalidOperationException(Resources.ReloadingMetaTablesInBurstMode);
			}
			TBConnection conn = Connection;
			conn.JobBeforeRollback -= Connection_JobBeforeRollback;
			conn.JobAfterRollback -= Connection_JobAfterRollback;
			conn.JobSelecting -= JobSelecting;
			conn.UnregisterTopologyFeatureRule(this);
			var tagKey = new UserTagKey(typeof(GetTransaction));
			conn.UserTags.Remove(tagKey);
			tagKey = new UserTagKey(typeof(Maintainance.GetInitializationLogic));
			conn.UserTags.Remove(tagKey);
			base.OnUnload(sender, e);
		}

		public ITopologyBurst StartTopologyBurst(ICollection<FeatureClass> featureClasses)
		{
			Autodesk.Map.IM.Collections.Generic.HashSet<Topology> topologies = new Autodesk.Map.IM.Collections.Generic.HashSet<Topology>();

			foreach (FeatureClass featureClass in featureClasses)
			{
				MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologyIdUpdaters;
				if (fcIdTopologyIdUpdaters.TryGetValue(featureClass.ID, out topologyIdUpdaters))
				{
					foreach (long topologyId in topologyIdUpdaters.Keys)
					{
						topologies.Put(Connection.Topologies[topologyId]);
					}
				}
			}

			// Feature classes in no logical topology get a burst that does nothing.
			if (topologies.Count == 0)
			{
				return NullTopologyBurst.Instance;
			}

			List<long> topologiesNeedingTransaction = new List<long>();
			List<long> transactedTopologies = new List<long>();
			TopologyBurst toReturn = null;
			try
			{
				foreach (LogicalTopology topology in topologies)
				{
					long topologyId = topology.ID;
					// The per-topology lock guards the check and insertion, so another thread
					// cannot create a second transaction for the same topology.
					lock (topologyIdToLock[topologyId])
					{
						TopologyTransaction transaction;
						// A topology that already has a transaction reuses it. Only transactions
						// created here are added to transactedTopologies and saved by the cleanup
						// below.
						if (topologyIdToTransaction.TryGetValue(topologyId, out transaction))
						{
							topologiesNeedingTransaction.Add(topologyId);
						}
						else
						{
							TopologyTransaction trans = CreateTopologyTransaction(topologyId);
							transactedTopologies.Add(topologyId);
							topologyIdToTransaction[topologyId] = trans;
						}
					}
				}

				toReturn = new TopologyBurst(this, topologies, topologiesNeedingTransaction);
			}
			catch (System.Exception)
			{
				// If setup fails partway, the transactions created so far are saved and closed.
				// Errors from that cleanup are dropped so the original exception is the one
				// rethrown.
				foreach (long transactedTopology in transactedTopologies)
				{
					try
					{
						SaveAndDisposeTransaction(transactedTopology);
					}
					catch (System.Exception)
					{
					}
				}
				throw;
			}
			return toReturn;
		}

		/// <summary>
		/// Starts a 'topology burst' where the batch operation is passed to the topology requiring this, because all 
		/// updates must be done as one transaction only per topology in order to guarantee a correct result.
		/// </summary>
		/// <param name="featureClass">The feature class that should manage the batch operation</param>
		/// <returns>An object to be used to mark a successful update and to manage exceptions.</returns>
		public ITopologyBurst StartTopologyBurst(FeatureClass featureClass)
		{
			return StartTopologyBurst(new[] {featureClass});
		}

		/// <summary>
		/// Updates the logical topology metadata tables in <see cref="SignalRuleTrigger.BeforeInsertUpdate"/> mode.
		/// </summary>
		/// <param name="eventArgs">the event arguments</param>
		/// <param name="parameters">no parameters required</param>
		/// <note>Reason for update mode is to set ignore pairings that are enabled only when inserting/updating. In addition
		/// compare in 'after' update mode is done before the attributes are updated in the database.</note>
		[BeforeInsertUpdateFeatureRuleDef(75, "UpdateLogicalTopo_BU", "UpdateLogicalTopo_BU", RuleTriggerEvent.BeforeUpdate,
			RuleVersionNumber, Group=GroupName)]
		private void UpdateLogicalTopo_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
		{
			// group by feature class
			MultiHashMap<FeatureClass, FeatureCancelEventArgs, List<FeatureCancelEventArgs>> featureClassGroupByEvent =
				new MultiHashMap<FeatureClass, FeatureCancelEventArgs, List<FeatureCancelEventArgs>>(
					EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, 
					ContainerManipulators.CollectingListManipulator<FeatureCancelEventArgs>.Instance);
			foreach (FeatureCancelEventArgs args in eventArgs)
			{
				FeatureClass fc = args.Feature.FeatureClass;
				featureClassGroupByEvent.AddValue(fc, args);
			}

			// read from database when necessary
			// hack should use a more optimized method, but this is absolutely required because Feature.Parents[x].GetFeature()
			// forces a lookup in the database
			foreach (KeyValuePair<FeatureClass, ICollection<FeatureCancelEventArgs>> pair in featureClassGroupByEvent)
			{
				FeatureClass fc = pair.Key;
				MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologyIdUpdaters;
				if (fcIdTopologyIdUpdaters.TryGetValue(fc.ID, out topologyIdUpdaters) && topologyIdUpdaters.ValuesCount > 0)
				{
					// The rows are only read when at least one topology with updaters for this
					// class is initialized.
					bool hasUninitializedTopologies = true;
					foreach (KeyValuePair<long, ICollection<TopologyUpdater>> pair2 in topologyIdUpdaters)
					{
						if (pair2.Value.Count != 0 && Connection.Topologies[pair2.Key].Initialized)
						{
							hasUninitializedTopologies = false;
							break;
						}
					}
					if (!hasUninitializedTopologies)
					{
						// get map containing features
						MultiHashMap<long, FeatureCancelEventArgs, object> fidEvent = new MultiHashMap<long, FeatureCancelEventArgs, object>(
							EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.DynamicManipulator<FeatureCancelEventArgs>.Instance, 
							EqualityComparers.ReferenceEqualityComparer<FeatureCancelEventArgs>.Instance);
						ICollection<string> attributes = GetAttributesFor(fc);
						foreach (FeatureCancelEventArgs args in pair.Value)
						{
							Feature f = args.Feature;
							foreach (string attribute in attributes)
							{
								// A feature is reread only when at least one attribute used by a
								// topology changed. Edits to other attributes never reach the
								// topology.
								if (f.Attributes[attribute].Modified)
								{
									fidEvent.PutValue(f.FID, args);
									break;
								}
							}
						}

						if (fidEvent.KeysCount != 0)
						{
							List<Feature> features = ReadFeaturesFromDatabase(fc, fidEvent.Keys, attributes);

							foreach (Feature f in features)
							{
								ICollection<FeatureCancelEventArgs> matchingArgs = null;
								if (fidEvent.TryGetValue(f.FID, out matchingArgs))
								{
									foreach (FeatureCancelEventArgs args in matchingArgs)
									{
										SetValue(args, f);
										// hack because FeatureAttributes don't always have the right values
										foreach (string attribute in attributes)
										{
											// The database copy is stored on the event in every
											// case, and stored again when a relevant attribute is
											// null in either copy. The after-update rule
											// only processes events that carry this value.
											if (args.Feature.Attributes[attribute].IsDBNull || f.Attributes[attribute].IsDBNull)
											{
												SetValue(args, f); // uses fall back which guarantees correct values!
												break;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Updates the logical topology metadata tables in <see cref="SignalRuleTrigger.AfterInsertUpdate"/> mode.
		/// </summary>
		/// <param name="eventArgs">the event arguments</param>
		/// <param name="parameters">no parameters required</param>
		[AfterInsertUpdateFeatureRuleDef(115, "UpdateLogicalTopo_AU", "UpdateLogicalTopo_AU", RuleTriggerEvent.AfterUpdate,
			RuleVersionNumber, Group=GroupName)]
		private void UpdateLogicalTopo_AU(FeatureEventArgs[] eventArgs, params String[] parameters)
		{
			// group by feature class
			MultiHashMap<FeatureClass, FeatureEventArgs, List<FeatureEventArgs>> featureClassGroupByEvent =
				new MultiHashMap<FeatureClass, FeatureEventArgs, List<FeatureEventArgs>>(
					EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, 
					ContainerManipulators.CollectingListManipulator<FeatureEventArgs>.Instance);
			foreach (FeatureEventArgs eventArg in eventArgs)
			{
				// Only events that got a database copy in UpdateLogicalTopo_BU are processed.
				// Updates that touched no relevant attribute, or hit no initialized topology, are
				// skipped here.
				Feature feature = (Feature) GetValue(eventArg);
				if (feature != null)
				{
					FeatureClass fc = eventArg.FeatureClass;
					featureClassGroupByEvent.AddValue(fc, eventArg);
				}
			}

			using (RecursionContext context = GetRecursionContext(null))
			{
				long[] ignoreConnectionsBetween = context.GetValue<long[]>(ignoreConnectionKey);

				// read the updated features from database and match to corresponding eventargs
				// hack should use a more optimized method, but this is absolutely required because Feature.Parents[x].GetFeature()
				// forces a lookup in the database, and the FeatureAttributes are not always correct
				foreach (KeyValuePair<FeatureClass, ICollection<FeatureEventArgs>> pair in featureClassGroupByEvent)
				{
					FeatureClass fc = pair.Key;
					MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologyIdUpdaters;
					if (fcIdTopologyIdUpdaters.TryGetValue(fc.ID, out topologyIdUpdaters) && topologyIdUpdaters.ValuesCount > 0)
					{
						// get map containing features
						MultiHashMap<long, FeatureEventArgs, object> fidEvent = new MultiHashMap<long, FeatureEventArgs, object>(
							EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.DynamicManipulator<FeatureEventArgs>.Instance, 
							EqualityComparers.ReferenceEqualityComparer<FeatureEventArgs>.Instance);
						ICollection<string> attributes = GetAttributesFor(fc);
						foreach (FeatureEventArgs eventArg in pair.Value)
						{
							Feature f = eventArg.Feature;
							fidEvent.PutValue(f.FID, eventArg);
						}
						// read from database
						if (fidEvent.KeysCount != 0)
						{
							List<Feature> features = ReadFeaturesFromDatabase(fc, fidEvent.Keys, attributes);

							// match features
							foreach (Feature f in features)
							{
								ICollection<FeatureEventArgs> matchingArgs = null;
								if (fidEvent.TryGetValue(f.FID, out matchingArgs))
								{
									foreach (FeatureEventArgs args in matchingArgs)
									{
										Feature newFeature = (Feature) GetValue(args);
										// The value stored in UpdateLogicalTopo_BU is the state
										// before the update, and f is freshly read after it. They
										// are passed in that order as old and new.
										long[] combinedIgnoreArray = GetCombinedIgnoreArray(ignoreConnectionsBetween, args);
										ModifyFeature(newFeature, f, topologyIdUpdaters, combinedIgnoreArray);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Updates the logical topology metadata tables in <see cref="SignalRuleTrigger.AfterInsert"/> mode.
		/// </summary>
		/// <param name="eventArgs">the event arguments</param>
		/// <param name="parameters">no parameters required</param>
		[AfterInsertUpdateFeatureRuleDef(115, "UpdateLogicalTopo_AI", "UpdateLogicalTopo_AI", RuleTriggerEvent.AfterInsert,
			RuleVersionNumber, Group=GroupName)]
		private void UpdateLogicalTopo_AI(FeatureEventArgs[] eventArgs, params String[] parameters)
		{
			// group by feature class
			MultiHashMap<FeatureClass, FeatureEventArgs, List<FeatureEventArgs>> featureClassGroupByEvent =
				new MultiHashMap<FeatureClass, FeatureEventArgs, List<FeatureEventArgs>>(
					EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
					ContainerManipulators.CollectingListManipulator<FeatureEventArgs>.Instance);
			foreach (FeatureEventArgs eventArg in eventArgs)
			{
				// Cloned inserts are ignored by the topology.
				if (eventArg.Cloning)
				{
					continue;
				}
				FeatureClass fc = eventArg.FeatureClass;
				featureClassGroupByEvent.AddValue(fc, eventArg);
			}

			using (RecursionContext context = GetRecursionContext(null))
			{
				long[] ignoreConnectionsBetween = context.GetValue<long[]>(ignoreConnectionKey);

				// read the updated features from database and match to corresponding eventargs
				// hack should use a more optimized method, but this is absolutely required because Feature.Parents[x].GetFeature()
				// forces a lookup in the database, and the FeatureAttributes are not always correct
				foreach (KeyValuePair<FeatureClass, ICollection<FeatureEventArgs>> pair in featureClassGroupByEvent)
				{
					FeatureClass fc = pair.Key;
					MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologyIdUpdaters;
					if (fcIdTopologyIdUpdaters.TryGetValue(fc.ID, out topologyIdUpdaters) && topologyIdUpdaters.ValuesCount > 0)
					{
						bool hasOnlyUninitializedTopologies = true;
						foreach (KeyValuePair<long, ICollection<TopologyUpdater>> pair2 in topologyIdUpdaters)
						{
							if (pair2.Value.Count != 0 && Connection.Topologies[pair2.Key].Initialized)
							{
								hasOnlyUninitializedTopologies = false;
								break;
							}
						}
						if (!hasOnlyUninitializedTopologies)
						{
							// get map containing features
							HashMap<long, FeatureEventArgs> fidEvent = new HashMap<long, FeatureEventArgs>(
								EqualityComparers.Int64EqualityComparer.Instance);
							ICollection<string> attributes = GetAttributesFor(fc);
							foreach (FeatureEventArgs eventArg in pair.Value)
							{
								Feature f = eventArg.Feature;
								fidEvent.Put(f.FID, eventArg);
							}
							// read from database
							if (fidEvent.Count != 0)
							{
								List<Feature> features = ReadFeaturesFromDatabase(fc, fidEvent.Keys, attributes);

								// match features
								foreach (Feature f in features)
								{
									FeatureEventArgs eventArg = fidEvent[f.FID];

									if (eventArg.IsPartOfSplit)
									{
										// A value that is null or of another type means this
										// insert is treated as a plain insert in the else branch
										// below. A pair whose flag is already true means the split
										// was handled by an earlier piece.
										object value = GetValue(eventArg.SplitEventArgs); //split is done when this value is null or contains the pair firstFeaturexhasSetNewFeatures = true
										if (value != null && value is KeyValuePair<Feature, bool>)
										{
											KeyValuePair<Feature, bool> valuePair = (KeyValuePair<Feature, bool>) value;
											// The split state starts as (old feature, false) in
											// UpdateLogicalTopo_BD. The first inserted piece flips
											// it to true, so the split runs once per split and the
											// remaining pieces of the same split fall through
											// doing nothing.
											if (valuePair.Value == false)
											{
												// split when proper result has been returned.
												value = new KeyValuePair<Feature, bool>(valuePair.Key, true);
												SetValue(eventArg.SplitEventArgs, value);
												Feature oldFeature = valuePair.Key;
												List<Feature> newFeatures = new List<Feature>();
												// The pieces are looked up first among the features
												// already read for this batch. Only pieces not in
												// that list cost an extra single-row query. A piece
												// that cannot be read is left out of the split.
												foreach (Feature newSplitFeature in eventArg.SplitEventArgs.NewFeatures)
												{
													bool foundFeature = false;
													for (int i = 0; i < features.Count; i++)
													{
														if (features[i].FID == newSplitFeature.FID)
														{
															newFeatures.Add(features[i]);
															foundFeature = true;
															break;
														}
													}
													if (!foundFeature)
													{
														Feature createdFeature = ReadFeatureFromDatabase(
															newSplitFeature.FeatureClass, newSplitFeature.FID, attributes);
														if (createdFeature != null)
														{
															newFeatures.Add(createdFeature);
														}
													}
												}
												long[] combinedIgnoreArray = GetCombinedIgnoreArray(ignoreConnectionsBetween, eventArg.SplitEventArgs);
												SplitFeature(oldFeature, newFeatures, topologyIdUpdaters, combinedIgnoreArray);
											}
										}
										else
										{
											long[] combinedIgnoreArray = GetCombinedIgnoreArray(ignoreConnectionsBetween, eventArg);
											ModifyFeature(null, f, topologyIdUpdaters, combinedIgnoreArray);
										}

									}
									else if (eventArg.IsPartOfJoin)
									{
										// UpdateLogicalTopo_BD fills this list with database
										// copies of the joined features. Without it the insert is
										// handled as a plain insert.
										List<Feature> oldFeatures = GetValue(eventArg.JoinEventArgs) as List<Feature>;
										if (oldFeatures != null)
										{
											HashMap<long, Feature> map = new HashMap<long, Feature>(EqualityComparers.Int64EqualityComparer.Instance);
											foreach (Feature feature in oldFeatures)
											{
												map.Put(feature.FID, feature);
											}
											// The list is cleared and refilled in place, reordered
											// to match JoinEventArgs.OldFeatures. Features missing
											// from the database copies are dropped, so the list
											// may end up shorter than OldFeatures.
											oldFeatures.Clear();
											foreach (Feature feature in eventArg.JoinEventArgs.OldFeatures)
											{
												Feature tempF;
												if (map.TryGetValue(feature.FID, out tempF))
												{
													oldFeatures.Add(tempF);
												}
											}
											long[] combinedIgnoreArray = GetCombinedIgnoreArray(ignoreConnectionsBetween, eventArg.JoinEventArgs);
											JoinFeatures(oldFeatures, f, topologyIdUpdaters, combinedIgnoreArray);
										}
										else
										{
											long[] combinedIgnoreArray = GetCombinedIgnoreArray(ignoreConnectionsBetween, eventArg);
											ModifyFeature(null, f, topologyIdUpdaters, combinedIgnoreArray);
										}

									}
									else
									{
										long[] combinedIgnoreArray = GetCombinedIgnoreArray(ignoreConnectionsBetween, eventArg);
										ModifyFeature(null, f, topologyIdUpdaters, combinedIgnoreArray);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Updates the logical topology metadata tables in <see cref="SignalRuleTrigger.BeforeDelete"/> mode.
		/// </summary>
		/// <param name="eventArgs">the event arguments</param>
		/// <param name="parameters">no parameters required</param>
		[BeforeDeleteFeatureRuleDef(75, "UpdateLogicalTopo_BD", "UpdateLogicalTopo_BD", RuleVersionNumber, Group=GroupName)]
		private void UpdateLogicalTopo_BD(FidCancelEventArgs[] eventArgs, params String[] parameters)
		{
			// group by feature class
			MultiHashMap<FeatureClass, FidCancelEventArgs, List<FidCancelEventArgs>> featureClassGroupByEvent = 
				new MultiHashMap<FeatureClass, FidCancelEventArgs, List<FidCancelEventArgs>>(
					EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, 
					ContainerManipulators.CollectingListManipulator<FidCancelEventArgs>.Instance);
			foreach (FidCancelEventArgs args in eventArgs)
			{
				FeatureClass fc = args.FeatureClass;
				featureClassGroupByEvent.AddValue(fc, args);
			}

			// read from database when necessary
			// hack should use a more optimized method, but this is absolutely required because Feature.Parents[x].GetFeature()
			// forces a lookup in the database
			foreach (KeyValuePair<FeatureClass, ICollection<FidCancelEventArgs>> pair in featureClassGroupByEvent)
			{
				FeatureClass fc = pair.Key;
				MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologyIdUpdaters;
				if (fcIdTopologyIdUpdaters.TryGetValue(fc.ID, out topologyIdUpdaters) && topologyIdUpdaters.ValuesCount > 0)
				{
					bool hasUninitializedTopologies = true;
					foreach (KeyValuePair<long, ICollection<TopologyUpdater>> pair2 in topologyIdUpdaters)
					{
						if (pair2.Value.Count != 0 && Connection.Topologies[pair2.Key].Initialized)
						{
							hasUninitializedTopologies = false;
							break;
						}
					}
					if (!hasUninitializedTopologies)
					{
						// get map containing features
						MultiHashMap<long, FidCancelEventArgs, object> fidEvent = new MultiHashMap<long, FidCancelEventArgs, object>(
							EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.DynamicManipulator<FidCancelEventArgs>.Instance, 
							EqualityComparers.ReferenceEqualityComparer<FidCancelEventArgs>.Instance);
						ICollection<string> attributes = GetAttributesFor(fc);
						foreach (FidCancelEventArgs args in pair.Value)
						{
							// The rows are read before the delete, because after it the database
							// copy that the after-delete rule needs no longer exists.
							fidEvent.PutValue(args.FID, args);
						}
						// read from database
						if (fidEvent.KeysCount != 0)
						{
							List<Feature> features = ReadFeaturesFromDatabase(fc, fidEvent.Keys, attributes);

							// match features
							foreach (Feature f in features)
							{
								ICollection<FidCancelEventArgs> matchingArgs = null;
								if (fidEvent.TryGetValue(f.FID, out matchingArgs))
								{
									foreach (FidCancelEventArgs args in matchingArgs) // not really going to happen
									{
										if (args.IsPartOfSplit) // not really going to happen either, because deleted features inside a split are generated by topology 
										{
											// False marks the split as not yet processed. The
											// first inserted piece in UpdateLogicalTopo_AI sets it
											// to true.
											SetValue(args.SplitEventArgs, new KeyValuePair<Feature, bool>(f, false));
										}
										// A join deletes every joined feature, so each one is kept for the joined insert.
										else if (args.IsPartOfJoin) // not really going to happen either, because deleted features inside a join are generated by topology 
										{
											List<Feature> oldFeatures = GetValue(args.JoinEventArgs) as List<Feature>;
											if (oldFeatures == null)
											{
												oldFeatures = new List<Feature>();
												SetValue(args.JoinEventArgs, oldFeatures);
											}
											oldFeatures.Add(f);
										}
										else // generated by user
										{
											SetValue(args, f);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Updates the logical topology metadata tables in <see cref="SignalRuleTrigger.AfterDelete"/> mode.
		/// </summary>
		/// <param name="eventArgs">the event arguments</param>
		/// <param name="parameters">no parameters required</param>
		[AfterDeleteFeatureRuleDef(115, "UpdateLogicalTopo_AD", "UpdateLogicalTopo_AD", RuleVersionNumber, Group=GroupName)]
		private void UpdateLogicalTopo_AD(FidEventArgs[] eventArgs, params String[] parameters)
		{
			// group by feature class
			MultiHashMap<FeatureClass, FidEventArgs, List<FidEventArgs>> featureClassGroupByEvent =
				new MultiHashMap<FeatureClass, FidEventArgs, List<FidEventArgs>>(
					EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, 
					ContainerManipulators.CollectingListManipulator<FidEventArgs>.Instance);
			foreach (FidEventArgs eventArg in eventArgs)
			{
				// Only deletes that had a database copy stored before deletion are processed.
				Feature feature = GetValue(eventArg) as Feature;
				if (feature != null)
				{
					FeatureClass fc = eventArg.FeatureClass;
					featureClassGroupByEvent.AddValue(fc, eventArg);
				}
			}

			using (RecursionContext context = GetRecursionContext(null))
			{
				long[] ignoreConnectionsBetween = context.GetValue<long[]>(ignoreConnectionKey);

				// hack should use a more optimized method, but this is absolutely required because Feature.Parents[x].GetFeature()
				// forces a lookup in the database
				foreach (KeyValuePair<FeatureClass, ICollection<FidEventArgs>> pair in featureClassGroupByEvent)
				{
					FeatureClass fc = pair.Key;
					MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologyIdUpdaters;
					if (fcIdTopologyIdUpdaters.TryGetValue(fc.ID, out topologyIdUpdaters) && topologyIdUpdaters.ValuesCount > 0)
					{
						foreach (FidEventArgs eventArg in pair.Value)
						{
							Feature oldFeature = (Feature) GetValue(eventArg);
							long[] combinedIgnoreArray = GetCombinedIgnoreArray(ignoreConnectionsBetween, eventArg);
							// A null new feature makes this a removal from every topology that has
							// updaters.
							ModifyFeature(oldFeature, null, topologyIdUpdaters, combinedIgnoreArray);
						}
					}
				}
			}
		}

		private void Connection_JobBeforeRollback(TBConnection sender, JobRollbackEventArgs e)
		{
			FeatureClass fc = (e.Feature == null ? e.FeatureClass : e.Feature.FeatureClass);
			if (fc == null)
			{
				return;
			}
			MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologyIdUpdaters;
			if (fcIdTopologyIdUpdaters.TryGetValue(fc.ID, out topologyIdUpdaters) && topologyIdUpdaters.ValuesCount > 0)
			{
				bool hasUninitializedTopologies = true;
				foreach (KeyValuePair<long, ICollection<TopologyUpdater>> pair2 in topologyIdUpdaters)
				{
					if (pair2.Value.Count != 0 && Connection.Topologies[pair2.Key].Initialized)
					{
						hasUninitializedTopologies = false;
						break;
					}
				}
				if (hasUninitializedTopologies)
				{
					return;
				}

				// History is gathered before the rollback, while the job still holds the edits. It
				// is handed to the after-rollback handler through SetData, keyed by this rule.
				List<HistoricalFeature> historyOfFeatures = null;

				if (e.Feature != null)
				{
					var reader = new HistoryReader();
					HistoricalFeature hf = reader.GetHistoryOfFeature(e.Job, e.JobConnection, e.Feature);
					if (hf != null)
					{
						historyOfFeatures = new List<HistoricalFeature>();
						historyOfFeatures.Add(hf);
					}
				}
				else if (e.FeatureClass != null)
				{
					var reader = new HistoryReader();
					historyOfFeatures = reader.GetHistory(e.Job, e.JobConnection, e.FeatureClass);
				}

				// Nothing is stored when no history was found, so the after-rollback handler's
				// GetData fails and it does no work.
				if (historyOfFeatures != null && historyOfFeatures.Count > 0)
				{
					e.SetData(this, historyOfFeatures);
				}
			}
		}

		private void Connection_JobAfterRollback(TBConnection sender, JobRollbackEventArgs e)
		{
			FeatureClass fc = (e.Feature == null ? e.FeatureClass : e.Feature.FeatureClass);
			if (fc == null)
			{
				return;
			}
			MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologyIdUpdaters;
			object data;
			if (fcIdTopologyIdUpdaters.TryGetValue(fc.ID, out topologyIdUpdaters) && topologyIdUpdaters.ValuesCount > 0 && e.GetData(this, out data))
			{
				using (RecursionContext context = GetRecursionContext(null))
				{
					long[] ignoreConnectionsBetween = context.GetValue<long[]>(ignoreConnectionKey);
					// A burst groups all replayed features into one transaction per topology
					// instead of one per feature.
					using (Connection.StartTopologyBurst(fc))
					{
						List<HistoricalFeature> historyOfFeatures = (List<HistoricalFeature>) data;
						foreach (HistoricalFeature historyOfFeature in historyOfFeatures)
						{
							// New and old are passed in reverse order, so the topology moves from
							// the edited state back to the rolled-back state.
							ModifyFeature(historyOfFeature.NewFeature, historyOfFeature.OldFeature,
								topologyIdUpdaters, ignoreConnectionsBetween);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the updaters of the topologies.
		/// </summary>
		public ICollection<TopologyUpdater> TopologyUpdaters
		{
			get { return new ReadOnlyCollection<TopologyUpdater, List<TopologyUpdater>>(allTopologyUpdaters); }
		}

#pragma warning disable 1591
		/// <summary>
		/// No longer needed because child features are deleted on client side.
		/// </summary>
		[Obsolete("No longer needed because child features are deleted on client side.", true)]
		public void IgnoreDeletionOfParentFid(long fidParent)
		{
		}

		/// <summary>
		/// No longer needed because child features are deleted on client side.
		/// </summary>
		[Obsolete("No longer needed because child features are deleted on client side.", true)]
		public void StopIgnoringDeletionOfParentFid(long fidParent)
		{
		}
#pragma warning restore 1591

		/// <summary>
		/// Gets the topology initialization logic used to initialize this topology. This method is automatically
		/// registered using a user tag (Maintainance.GetInitializationLogic), and can handle multiple topologies at
		/// once. If you are overriding this method you should call base.GetInitializationLogicFor and use the return
		/// value to combine with the functionality you are writing, to get full functionality.
		/// </summary>
		/// <param name="topology">The topology to get the initialization logic for.</param>
		/// <returns>The initialization logic for initializing only this topology, or null if unable to generate any.</returns>
		public ITopologyInitializationLogic GetInitializationLogicFor(LogicalTopology topology)
		{
			List<ITopologyInitializationLogic> logics = new List<ITopologyInitializationLogic>();
			foreach (TopologyUpdater topologyUpdater in allTopologyUpdaters)
			{
				if (topologyUpdater.HandleInitializationOf(topology))
				{
					logics.Add(topologyUpdater);
				}
			}

			// Returns null when no updater handles the topology, a single logic directly, and
			// several combined.
			if (logics.Count == 0)
			{
				return null;
			}
			if (logics.Count == 1)
			{
				return logics[0];
			}
			return new CombinedTopologyInitializationLogic(logics);
		}

        /// <summary>
        /// <para>Gets or creates a transaction for a topology. This method is automatically
        /// registered using a user tag (GetTransaction), but is available if you
        /// wish to call it manually.</para>
        /// <para><b>WARNING: Once the transaction is accessed, access to it is locked until the returned object is disposed.</b></para>
        /// </summary>
        /// <param name="topology">The topology to get the transaction for.</param>
        /// <returns>The topology transaction container of the topology.</returns>
        [Autodesk.Map.IM.Exception.DelegationMethod]
		public TopologyTransactionContainer GetCurrentTransactionFor(LogicalTopology topology)
		{
			return new TopologyTransactionContainer(this, topology);
		}

        /// <summary>
        /// <para>Ignores connectivity of the specified fids to any other feature.</para>
        /// <para><b>Warning: This state will reset at the end of the current rule state scope.</b></para>
        /// <para>Example of use: fids = the fid of the feature created to correct an overlap, 
        /// you want the original overlapping features to remain connected, but you do not want the new feature to
        /// connect to these features as the person making the edits intends for the new features to remain un-connected
        /// after this operation.</para>
        /// </summary>
        /// <param name="fids">The fids of the feature to ignore connectivity of.</param>
        /// <returns>A IDisposable instance to reverse the changes to the state of this plugin.</returns>
        public IDisposable FreezeConnectionsBetween([NotNull] ICollection<long> fids)
        {
            if (fids == null)
            {
                throw new ArgumentNullException("fids");
            }
            RecursionContext context = GetRecursionContext(null);
            // The fids are set on the current recursion context. Disposing the returned context
            // ends the freeze.
            long[] existingIgnore = context.GetValue<long[]>(ignoreConnectionKey);
            long[] toIgnore;
            if (existingIgnore == null)
            {
                toIgnore = fids.ToArray();
            }
            else
            {
                toIgnore = Autodesk.Map.IM.Collections.Generic.HashSet<long>.Union(EqualityComparers.Int64EqualityComparer.Instance, fids, existingIgnore).ToArray();
            }
            context.SetValue(ignoreConnectionKey, toIgnore);
            return context;
        }

		/// <summary>
		/// Ignores connectivity of the specified fids to any other feature.
		/// </summary>
		/// <param name="eventArgs">A collection of event args that supports Setting and Getting custom data</param>
		/// <param name="fids">The fids to ignore connectivity to.</param>
		public void FreezeConnectionsBetween([NotNull] ICollection<IDataContainer> eventArgs, [NotNull] ICollection<long> fids)
		{
			if (eventArgs == null)
			{
				throw new ArgumentNullException("eventArgs");
			}
			if (fids == null)
			{
				throw new ArgumentNullException("fids");
			}

			// The cache is keyed by array reference. Containers sharing the same existing array,
			// or none, which uses the null key, get one shared union array instead of one array
			// each.
			HashMap<long[], long[]> cache = new HashMap<long[], long[]>(EqualityComparers.ReferenceEqualityComparer<long[]>.Instance);

			foreach (IDataContainer container in eventArgs)
			{
				long[] existingIgnore = null;
				object data;
				if (container.TryGetValue(ignoreConnectionKey, out data))
				{
					existingIgnore = (long[]) data;
				}
				long[] toIgnore;
				if (!cache.TryGetValue(existingIgnore, out toIgnore))
				{
					if (existingIgnore == null)
					{
						// Items removes duplicate fids, so the stored array has each fid once.
						toIgnore = Autodesk.Map.IM.Collections.Generic.HashSet<long>.Items(EqualityComparers.Int64EqualityComparer.Instance, fids).ToArray();
					}
					else
					{
						toIgnore = Autodesk.Map.IM.Collections.Generic.HashSet<long>.Union(EqualityComparers.Int64EqualityComparer.Instance, fids, existingIgnore).ToArray();
					}
					cache.Add(existingIgnore, toIgnore);
				}
				container.SetValue(ignoreConnectionKey, toIgnore);
			}
		}

		/// <summary>
		/// Registers a topology updater.
		/// </summary>
		/// <param name="updater"></param>
		internal void Register(TopologyUpdater updater)
		{
			allTopologyUpdaters.Add(updater);
		}

		/// <summary>
		/// Registers an updater with online mode operation for the topology identified with the 
		/// given id.
		/// </summary>
		internal void RegisterOnlineMode(TopologyUpdater updater, long topologyId)
		{
			LogicalTopology topology = Connection.Topologies[topologyId] as LogicalTopology;
			if (topology == null)
			{
				throw new ArgumentOutOfRangeException("topologyId");
			}
			MultiHashMap<long, string, Object> attributes;
			if (!topologyFcAttributes.TryGetValue(topologyId, out attributes))
			{
				attributes = new MultiHashMap<long, string, object>(2, EqualityComparers.Int64EqualityComparer.Instance, 
					ContainerManipulators.DynamicManipulator<string>.Instance, EqualityComparers.StringEqualityComparer.Instance);
				topologyFcAttributes.Add(topologyId, attributes);
			}
			Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> allBaseFcs = Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>.Items(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, 
				topology.BaseClasses);
			ICollection<FeatureClass> updaterFcs = updater.GetSupportedFeatureClasses(topology);
			if (updaterFcs != null)
			{
				// register the feature classes
				foreach (FeatureClass updaterFc in updaterFcs)
				{
					if (updaterFc == null)
					{
						System.Reflection.MethodInfo mInfo = updater.GetType().GetMethod("GetSupportedFeatureClasses", new Type[] {typeof(LogicalTopology)});
						throw new InvalidTopologyPlugInException(String.Format(Resources.InvalidTopologyPlugInSupportedFeatureClassNull, updater.GetType().FullName, topology.Name), mInfo);
					}
					// Updaters may only claim feature classes that are base classes of the
					// topology, and only attributes of that class. Otherwise loading fails with
					// InvalidTopologyPlugInException.
					if (!allBaseFcs.Contains(updaterFc))
					{
						System.Reflection.MethodInfo mInfo = updater.GetType().GetMethod("GetSupportedFeatureClasses", new Type[] {typeof(LogicalTopology)});
						throw new InvalidTopologyPlugInException(String.Format(Resources.InvalidTopologyPlugInBadSupportedFeatureClass, updater.GetType().FullName, updaterFc.Name, topology.Name), mInfo);
					}
					// The feature-class entry exists only for base classes of logical topologies,
					// created in FindTopologies. The check above guarantees the class is one of
					// them.
					fcIdTopologyIdUpdaters[updaterFc.ID].PutValue(topologyId, updater);
					// register the needed attributes
					ICollection<Autodesk.Map.IM.Data.Attribute> updaterAttr = updater.GetNeededAttributes(topology, updaterFc);
					if (updaterAttr != null)
					{
						foreach (Autodesk.Map.IM.Data.Attribute attribute in updaterAttr)
						{
							if (attribute == null)
							{
								System.Reflection.MethodInfo mInfo = updater.GetType().GetMethod("GetNeededAttributes", new Type[] { typeof(LogicalTopology), typeof(FeatureClass) });
								throw new InvalidTopologyPlugInException(String.Format(Resources.InvalidTopologyPlugInNeededAttributeNull, updater.GetType().FullName, updaterFc.Name), mInfo);
							}
							if (!updaterFc.Attributes.Contains(attribute))
							{
								System.Reflection.MethodInfo mInfo = updater.GetType().GetMethod("GetNeededAttributes", new Type[] { typeof(LogicalTopology), typeof(FeatureClass) });
								throw new InvalidTopologyPlugInException(String.Format(Resources.InvalidTopologyPlugInBadNeededAttribute, updater.GetType().FullName, attribute.Name, updaterFc.Name), mInfo);
							}
							// note that the keys are used in subsequent queries as they are surely unique and malicious on/off strings can't be constructed by the user (such as u and nu)
							attributes.PutValue(updaterFc.ID, attribute.Name.ToUpperInvariant());
						}
					}
				}
			}
		}

		/// <summary>
		/// Called by this plug-in to save and close a topology transaction
		/// </summary>
		/// <param name="topologyId"></param>
		internal void SaveAndDisposeTransaction(long topologyId)
		{
			object lockObject = topologyIdToLock[topologyId];
			lock (lockObject)
			{
				TopologyTransaction transaction = topologyIdToTransaction[topologyId];
				if (transaction == null)
				{
					throw new ArgumentOutOfRangeException("topologyId");
				}
				try
				{
					SaveAndDispose(transaction);
				}
				catch (System.Exception e)
				{
					// Failures the connection allows to cancel are logged and shown, not rethrown.
					// The caller cannot tell a shown failure from a success.
					CanHandleExceptionResult result = e.CanHandleException(Connection);
					if (result.Response.Test(Response.AbortAction))
					{
						ShowCanNotModifyTopologyMessage(Connection.Topologies[topologyId], e, result.GetMessageFor(Response.AbortAction));
					}
					else
					{
						throw;
					}
				}
				finally
				{
					// The entry is removed even when saving fails, so a later call creates a new
					// transaction instead of reusing a failed one.
					topologyIdToTransaction.Remove(topologyId);
				}
			}
		}

		/// <summary>
		/// Gets the attributes for the feature class
		/// </summary>
		/// <param name="fc">The feature class</param>
		/// <returns>The attributes of the feature class that are supported by this plug-in.</returns>
		private ICollection<string> GetAttributesFor(FeatureClass fc)
		{
			var toReturn = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(fc.Attributes.Count,EqualityComparers.StringEqualityComparer.Instance);
			// The primary key is always included. Names are upper-cased so the same attribute in
			// different case is listed only once.
			toReturn.Add(fc.Attributes.PrimaryKey.Name.ToUpperInvariant());
			MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologyIdUpdaters;
			if (fcIdTopologyIdUpdaters.TryGetValue(fc.ID, out topologyIdUpdaters))
			{
				foreach (long t in topologyIdUpdaters.Keys)
				{
					LogicalTopology topology = (LogicalTopology)Connection.Topologies[t];
					// Every topology registered for this feature class is expected to have a
					// TopologyDef for it.
					TopologyDef topologyDef = topology.TopologyDefs[fc];
					if (!String.IsNullOrEmpty(topologyDef.SplitAttributeName))
					{
						toReturn.Put(topologyDef.SplitAttributeName.ToUpperInvariant());
					}
					if (!String.IsNullOrEmpty(topologyDef.FlowAttributeName))
					{
						toReturn.Put(topologyDef.FlowAttributeName.ToUpperInvariant());
					}
					MultiHashMap<long, String, Object> fcIdToAttributes;
					if (!topologyFcAttributes.TryGetValue(topology.ID, out fcIdToAttributes))
					{
						fcIdToAttributes = new MultiHashMap<long, string, object>(2, EqualityComparers.Int64EqualityComparer.Instance, 
							ContainerManipulators.DynamicManipulator<String>.Instance, EqualityComparers.StringEqualityComparer.Instance);
						topologyFcAttributes.Add(topology.ID, fcIdToAttributes);
					}
					ICollection<String> rulesFcAttributes = null;
					if (fcIdToAttributes.TryGetValue(fc.ID, out rulesFcAttributes))
					{
						foreach (string rulesFcAttr in rulesFcAttributes)
						{
							toReturn.Put(rulesFcAttr.ToUpperInvariant());
						}
					}
				}
			}
			return toReturn;
		}

		/// <summary>
		/// Reads a feature from the database
		/// </summary>
		/// <param name="fc"></param>
		/// <param name="fid"></param>
		/// <param name="attributes"></param>
		/// <returns></returns>
		private Feature ReadFeatureFromDatabase(FeatureClass fc, long fid, ICollection<String> attributes)
		{
			List<Feature> features = ReadFeaturesFromDatabase(fc, new long[] {fid}, attributes);
			// Returns null when the row is not in the database.
			return features.Count == 0 ? null : features[0];
		}

		/// <summary>
		/// Reads a set of features from the database
		/// </summary>
		/// <param name="fc"></param>
		/// <param name="fids"></param>
		/// <param name="attributes"></param>
		/// <returns></returns>
		private List<Feature> ReadFeaturesFromDatabase(FeatureClass fc, ICollection<long> fids, ICollection<string> attributes)
		{
			List<Feature> toReturn = new List<Feature>();
			if (fids.Count != 0)
			{
				string pkName = fc.Attributes.PrimaryKey.Name;
				ITable table = Connection.GetSchemaInfo().GetTable(fc.Name);
				List<KeyValuePair<IAttribute, Type>> attributesToSelect = new List<KeyValuePair<IAttribute, Type>>();
				// The primary key is selected first, so objects[0] is always the fid used below.
				attributesToSelect.Add(new KeyValuePair<IAttribute, Type>(table.GetAttribute(pkName), typeof(long)));
				foreach (string attr in attributes)
				{
					Attribute attribute = fc.Attributes[attr];
					if (!attribute.IsPrimaryKey)
					{
						Type type = TopologyFeature.GetTypeFor(attribute);
						attributesToSelect.Add(new KeyValuePair<IAttribute, Type>(table.GetAttribute(attribute.Name), type));
					}
				}

				// The fids may be split over several IN conditions, giving one select per chunk.
				foreach (KeyValuePair<string, IList<DataParameter>> keyValuePair in Connection.BuildMultipleInConditionsEnumerable(fids, fc.Attributes.PrimaryKey))
				{
					foreach (object[] objects in table.Select(attributesToSelect.ToArray(), keyValuePair.Key, keyValuePair.Value))
					{
						Feature feature = fc.CreateFeature((long) objects[0]);
						for (int i = 1; i < attributesToSelect.Count; i++)
						{
							feature.Attributes[attributesToSelect[i].Key.Name].Value = objects[i];
							// Loaded values are marked unmodified, so they are not taken for edits
							// of the copy.
							feature.Attributes[attributesToSelect[i].Key.Name].Modified = false;
						}
						toReturn.Add(feature);
					}
				}
			}
			return toReturn;
		}

		/// <summary>
		/// Performs the necessary actions at startup, finding the topologies that exist and what feature classes they contain.
		/// </summary>
		private void FindTopologies()
		{
			fcIdTopologyIdUpdaters = new HashMap<long, MultiHashMap<long, TopologyUpdater, TopologyUpdater[]>>(
				EqualityComparers.Int64EqualityComparer.Instance);
			topologyIdToTransaction = new HashMap<long, TopologyTransaction>(EqualityComparers.Int64EqualityComparer.Instance);
			topologyIdToLock = new HashMap<long, object>(EqualityComparers.Int64EqualityComparer.Instance);
			foreach (Topology topology in Connection.Topologies)
			{
				if (topology.Type == TopologyType.Logical)
				{
					LogicalTopology logicalTopology = (LogicalTopology) topology;
					foreach (FeatureClass fc in logicalTopology.BaseClasses)
					{
						MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologiesForFc;
						if (!fcIdTopologyIdUpdaters.TryGetValue(fc.ID, out topologiesForFc))
						{
							topologiesForFc =
								new MultiHashMap<long, TopologyUpdater, TopologyUpdater[]>(EqualityComparers.Int64EqualityComparer.Instance,
																						   ContainerManipulators.CollectingArrayManipulator<TopologyUpdater>.
																							   Instance,
																						   EqualityComparers.ReferenceEqualityComparer
																							   <TopologyUpdater>.Instance);
							fcIdTopologyIdUpdaters.Add(fc.ID, topologiesForFc);
						}
						// Topology ids are added here with no updaters yet. Callers therefore skip
						// entries whose updater count is zero.
						topologiesForFc.Add(topology.ID);
					}
					// create locks
					topologyIdToLock.Add(topology.ID, new object());
					
				}
			}
		}

		/// <summary>
		/// Called when a job is selected
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void JobSelecting(object sender, JobCancelEventArgs e)
		{
			// cancels the selecting of a job if the burst is activated...
			if (topologyIdToTransaction.Count > 0 && e.Job.ID != Connection.Jobs.Selected.ID)
			{
				throw new Autodesk.Map.IM.Exception.OperationCanceledException(Resources.UnableToChangeJobInBurstMode);
			}
		}

		/// <summary>
		/// Creates a TopologyTransaction for the given topology id. 
		/// </summary>
		/// <param name="topologyId"></param>
		/// <returns></returns>
		private TopologyTransaction CreateTopologyTransaction(long topologyId)
		{
			TBConnection conn = Connection;
			LogicalTopology topology = (LogicalTopology) conn.Topologies[topologyId];
			MultiHashMap<long, String, Object> attributes;
			if (!topologyFcAttributes.TryGetValue(topologyId, out attributes))
			{
				attributes = new MultiHashMap<long, string, object>(2, EqualityComparers.Int64EqualityComparer.Instance,
						 ContainerManipulators.DynamicManipulator<String>.Instance, EqualityComparers.StringEqualityComparer.Instance);
				topologyFcAttributes.Add(topologyId, attributes);
			}
			IDbReader reader = new DbReader(topology, conn, attributes);
			FidGetter fidGetter = FidGetter.Create(conn);
			// Fids are reserved one at a time.
			fidGetter.AutoReserveAmount = 1;
			IDbWriter writer = new BulkDbWriter(conn, fidGetter, topology);
			return new TopologyTransaction(reader, writer, fidGetter, Tolerance.Create(topology.DefaultPointSnap), topology);
		}

		/// <summary>
		/// Saves and disposes a transaction. Allows properly disposing of all resources.
		/// </summary>
		/// <param name="transaction"></param>
		private void SaveAndDispose(TopologyTransaction transaction)
		{
			// This flag keeps a failure in WaitForCompletion from replacing the exception already
			// thrown by SaveToDb. The writer is disposed in every case.
			bool writeError = false;
			try
			{
				transaction.SaveToDb();
			}
			catch (System.Exception)
			{
				writeError = true;
				throw;
			}
			finally
			{
				// The reader and the fid getter are disposed before waiting for the writer, even
				// when the save failed.
				transaction.DbReader.Dispose();
				transaction.FidGetter.Dispose();
				try
				{
					transaction.Writer.WaitForCompletion();
				}
				catch (System.Exception)
				{
					if (!writeError)
					{
						throw;
					}
				}
				finally
				{
					// ReSharper disable once AssignNullToNotNullAttribute
					transaction.Writer.Dispose();
				}
			}
		}

		/// <summary>
		/// At several times this click is activated, where the oldFeature will be removed from the database and the new feature will
		/// be added and connected to the topology. Updaters are then executed accordingly.
		/// </summary>
		/// <param name="oldFeature"></param>
		/// <param name="newFeature"></param>
		/// <param name="topologyIdUpdaters"></param>
		/// <param name="ignoreConnectionFids"> </param>
		private void ModifyFeature(Feature oldFeature, Feature newFeature, MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologyIdUpdaters, long[] ignoreConnectionFids)
		{
			// we're assured topology id updaters do not contain 0 values
			foreach (KeyValuePair<long, ICollection<TopologyUpdater>> kvp in topologyIdUpdaters)
			{
				if (kvp.Value.Count == 0)
				{
					continue;
				}
				if (!Connection.Topologies[kvp.Key].Initialized)
				{
					continue;
				}
				// Taking the per-topology lock serializes this update with bursts and with
				// TopologyTransactionContainer, which hold the same lock.
				lock (topologyIdToLock[kvp.Key])
				{
					try
					{
						TopologyTransaction transaction = null;
						bool disposeTransaction = false;
						List<KeyValuePair<long, List<long>>> undoList = null;
						try
						{
							// Outside a burst or container each call creates its own transaction.
							// That transaction is saved and disposed in the finally block below.
							if (!topologyIdToTransaction.TryGetValue(kvp.Key, out transaction))
							{
								disposeTransaction = true;
								transaction = CreateTopologyTransaction(kvp.Key);
							}
							TopologyFeature oldTopologyFeature = oldFeature == null ? null : transaction.ConvertToTopologyFeature(oldFeature);
							// For a delete, the old fid is registered in the transaction data with
							// no feature. For an insert or update, the new feature's data is
							// stored under its fid.
							TopologyFeature newTopologyFeature = newFeature == null ? (oldFeature == null ? null : transaction.Data.AddOrUpdateFeature(oldFeature.FID, null)) : transaction.Data.AddOrUpdateFeature(newFeature.FID, newFeature);
							// Ignored pairs are set on the transaction only for the duration of
							// the updaters. A shared transaction has them removed again
							// afterwards, so later features in the same burst still connect.
							undoList = SetIgnoredConnectionsBetween(transaction, ignoreConnectionFids);
							RunUpdaters(kvp.Value, oldTopologyFeature, newTopologyFeature, transaction);
						}
						finally
						{
							if (transaction != null)
							{
								if (disposeTransaction)
								{
									SaveAndDispose(transaction);
								}
								else
								{
									UnSetIgnoreConnectionsBetween(transaction, undoList);
								}
							}
						}
					}
					catch (System.Exception e)
					{
						CanHandleExceptionResult result = e.CanHandleException(Connection);
						if (result.Response.Test(Response.AbortAction))
						{
							ShowCanNotModifyTopologyMessage(Connection.Topologies[kvp.Key], e, result.GetMessageFor(Response.AbortAction));
						}
						else
						{
							throw;
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs updaters, where the updaters can be of three types; one for adding (oldFeature = null), one for removeing (newFeature = null) and 
		/// one for operating on both (both features != null). 
		/// </summary>
		/// <param name="trans"></param>
		private void RunUpdaters(ICollection<TopologyUpdater> updaters, TopologyFeature oldFeature, TopologyFeature newFeature, TopologyTransaction trans)
		{
			// This flag is passed by ref from updater to updater in one call. Each updater sees
			// whether an earlier one has already brought the topology attributes up to date.
			bool topologyAttributesAreUpToUpdate = false;
			if (oldFeature == null)
			{
				if (newFeature != null)
				{
					foreach (var updater in updaters)
					{
						updater.AddFeature(newFeature, trans, ref topologyAttributesAreUpToUpdate);
					}
				}
			}
			else if (newFeature != null)
			{
				foreach (var updater in updaters)
				{
					updater.ModifyFeature(oldFeature, newFeature, trans, ref topologyAttributesAreUpToUpdate);
				}
			}
			else
			{
				foreach (var updater in updaters)
				{
					updater.RemoveFeature(oldFeature, trans, ref topologyAttributesAreUpToUpdate);
				}
			}
		}

		private void SplitFeature(Feature oldFeature, List<Feature> newFeatures, MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologyIdUpdaters, long[] ignoreConnectionFids)
		{
			// we're assured topology id updaters do not contain 0 values
			foreach (KeyValuePair<long, ICollection<TopologyUpdater>> kvp in topologyIdUpdaters)
			{
				if (kvp.Value.Count == 0)
				{
					continue;
				}
				if (!Connection.Topologies[kvp.Key].Initialized)
				{
					continue;
				}
				lock (topologyIdToLock[kvp.Key])
				{
					try
					{
						TopologyTransaction transaction = null;
						bool disposeTransaction = false;
						List<KeyValuePair<long, List<long>>> undoList = null;
						try
						{
							if (!topologyIdToTransaction.TryGetValue(kvp.Key, out transaction))
							{
								disposeTransaction = true;
								transaction = CreateTopologyTransaction(kvp.Key);
							}
							TopologyFeature oldTopologyFeature = transaction.ConvertToTopologyFeature(oldFeature);
							if (oldTopologyFeature == null)
							{
								// The continue still runs the finally block, so a transaction
								// created here is saved and disposed.
								continue;
							}
							List<TopologyFeature> newTopologyFeatures = new List<TopologyFeature>(newFeatures.Count);
							bool skip = false;
							for (int i = 0; i < newFeatures.Count; i++ )
							{
								TopologyFeature topologyFeature = transaction.ConvertToTopologyFeature(newFeatures[i]);
								if (topologyFeature == null)
								{
									skip = true;
									break;
								}
								newTopologyFeatures.Add(topologyFeature);
							}
							// If any piece cannot be converted, the whole split is skipped for
							// this topology rather than done with some pieces missing.
							if (skip)
							{
								continue;
							}

							bool topologyAttributesAreUpToUpdate = false;
							undoList = SetIgnoredConnectionsBetween(transaction, ignoreConnectionFids);
							foreach (var updater in kvp.Value)
							{
								updater.SplitFeature(oldTopologyFeature, newTopologyFeatures, transaction, ref topologyAttributesAreUpToUpdate);
							}
						}
						finally
						{
							if (transaction != null)
							{
								if (disposeTransaction)
								{
									SaveAndDispose(transaction);
								}
								else
								{
									UnSetIgnoreConnectionsBetween(transaction, undoList);
								}
							}
						}
					}
					catch (System.Exception e)
					{
						CanHandleExceptionResult result = e.CanHandleException(Connection);
						if (result.Response.Test(Response.AbortAction))
						{
							ShowCanNotModifyTopologyMessage(Connection.Topologies[kvp.Key], e, result.GetMessageFor(Response.AbortAction));
						}
						else
						{
							throw;
						}
					}
				}
			}
		}

		private void JoinFeatures(List<Feature> oldFeatures, Feature newFeature, MultiHashMap<long, TopologyUpdater, TopologyUpdater[]> topologyIdUpdaters, long[] ignoreConnectionFids)
		{
			// we're assured topology id updaters do not contain 0 values
			foreach (KeyValuePair<long, ICollection<TopologyUpdater>> kvp in topologyIdUpdaters)
			{
				if (kvp.Value.Count == 0)
				{
					continue;
				}
				if (!Connection.Topologies[kvp.Key].Initialized)
				{
					continue;
				}
				lock (topologyIdToLock[kvp.Key])
				{
					try
					{
						TopologyTransaction transaction = null;
						bool disposeTransaction = false;
						List<KeyValuePair<long, List<long>>> undoList = null;
						try
						{
							if (!topologyIdToTransaction.TryGetValue(kvp.Key, out transaction))
							{
								disposeTransaction = true;
								transaction = CreateTopologyTransaction(kvp.Key);
							}
							List<TopologyFeature> oldTopologyFeatures = new List<TopologyFeature>(oldFeatures.Count);
							for (int i = 0; i < oldFeatures.Count; i++)
							{
								// Converted entries are added without a null check, so the
								// updaters may receive null elements in the list.
								oldTopologyFeatures.Add(transaction.ConvertToTopologyFeature(oldFeatures[i]));
							}
							TopologyFeature newTopologyFeature = transaction.ConvertToTopologyFeature(newFeature);

							bool topologyAttributesAreUpToUpdate = false;
							undoList = SetIgnoredConnectionsBetween(transaction, ignoreConnectionFids);
							foreach (var updater in kvp.Value)
							{
								updater.JoinFeatures(oldTopologyFeatures, newTopologyFeature, transaction, ref topologyAttributesAreUpToUpdate);
							}
						}
						finally
						{
							if (transaction != null)
							{
								if (disposeTransaction)
								{
									SaveAndDispose(transaction);
								}
								else
								{
									UnSetIgnoreConnectionsBetween(transaction, undoList);
								}
							}
						}
					}
					catch (System.Exception e)
					{
						CanHandleExceptionResult result = e.CanHandleException(Connection);
						if (result.Response.Test(Response.AbortAction))
						{
							ShowCanNotModifyTopologyMessage(Connection.Topologies[kvp.Key], e, result.GetMessageFor(Response.AbortAction));
						}
						else
						{
							throw;
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows a message to the user. Should only be used for messages that indicate an unrecoverable failure is imminent, and that QA
		/// needs to look into this situation.
		/// </summary>
		/// <param name="topology"></param>
		/// <param name="ex"></param>
		/// <param name="exMessage"></param>
		private void ShowCanNotModifyTopologyMessage(Topology topology, System.Exception ex, string exMessage)
		{

			string message = String.Format(Resources.CanNotUpdateTopology, topology.Caption, exMessage);
			// The failure is logged with the exception before the message is shown.
			ILog logger = LogManager.GetLogger(typeof (LogicalTopologyRules));
			logger.Error(message, ex);

			ShowErrorMessage(message);
		}

		/// <summary>
		/// Shows a message to the user. Should only be used for messages that indicate an unrecoverable failure is imminent, and that QA
		/// needs to look into this situation.
		/// </summary>
		/// <param name="message"></param>
		private void ShowErrorMessage(String message)
		{
			ShowMessage(message, LogLevel.Error);
		}

		/// <summary>
		/// Combines the combinedIgnoreArray that is static with the array of fids in the eventdata if any
		/// </summary>
		/// <param name="ignoreConnectionsBetween"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		private long[] GetCombinedIgnoreArray(long[] ignoreConnectionsBetween, IDataContainer e)
		{
			long[] eventDataArray = null;
			object value;
			if (e.TryGetValue(ignoreConnectionKey, out value))
			{
				eventDataArray = (long[])value;
			}
			// When one side is empty the other array is returned as is. The union only allocates
			// when both sides contribute fids.
			if (eventDataArray == null || eventDataArray.Length == 0)
			{
				return ignoreConnectionsBetween;
			}
			if (ignoreConnectionsBetween == null || ignoreConnectionsBetween.Length == 0)
			{
				return eventDataArray;
			}

			return Autodesk.Map.IM.Collections.Generic.HashSet<long>.Union(EqualityComparers.Int64EqualityComparer.Instance, ignoreConnectionsBetween, eventDataArray).ToArray();
		}

		/// <summary>
		/// Sets the pairs of tcds that should be ignored for connectivity
		/// </summary>
		/// <param name="transaction"></param>
		/// <param name="fids"></param>
		private List<KeyValuePair<long, List<long>>> SetIgnoredConnectionsBetween(TopologyTransaction transaction, long[] fids)
		{
			if (fids == null || fids.Length == 0)
			{
				return null;
			}
			List<KeyValuePair<long, List<long>>> toReturn = new List<KeyValuePair<long, List<long>>>();
			for (int i = 0; i < fids.Length; i++)
			{
				long fid = fids[i];
				List<long> undoArguments = new List<long>();
				// The inner loop starting at i visits each unordered pair once, including a fid
				// with itself. For fids {1, 2, 3} that is (1,1), (1,2), (1,3), (2,2), (2,3),
				// (3,3): six calls, n(n+1)/2.
				for (int j = i; j < fids.Length; j++)
				{
					long otherFid = fids[j];
					// Only pairs that this call newly marked are recorded. The undo then leaves
					// pairs that were already ignored beforehand untouched.
					if (transaction.SetPairIgnored(fid, otherFid))
					{
						undoArguments.Add(otherFid);
					}
				}
				toReturn.Add(new KeyValuePair<long, List<long>>(fid, undoArguments));
			}
			return toReturn;
		}

		/// <summary>
		/// Unsets the pairs of tcds that should be ignored for connectivity
		/// </summary>
		/// <param name="transaction"></param>
		/// <param name="undoList"></param>
		private void UnSetIgnoreConnectionsBetween(TopologyTransaction transaction, List<KeyValuePair<long, List<long>>> undoList)
		{
			if (undoList == null)
			{
				return;
			}
			foreach (KeyValuePair<long, List<long>> tcdFidToFids in undoList)
			{
				long fid = tcdFidToFids.Key;
				foreach (long otherTcdFid in tcdFidToFids.Value)
				{
					transaction.UnsetPairIgnored(fid, otherTcdFid);
				}
			}
		}

		#region Nested Types

		#region TopologyTransactionContainer

		/// <summary>
		/// Represents a container for a topology transaction created by the LogicalTopologyRules.
		/// Once the transaction is first accessed, the container locks the transaction's creation for the
		/// corresponding topology, so until this object is disposed no other topology transaction will be
		/// created for the same topology.
		/// </summary>
		public class TopologyTransactionContainer : ITopologyTransactionContainer, IDisposable
		{
			#region Variables

			private LogicalTopologyRules rules;
			private readonly LogicalTopology topology;
			private object lockObject;
			private bool disposeTransaction;
			private bool disposed;

			#endregion

			/// <summary>
			/// Create a new TopologyTransactionContainer
			/// </summary>
			/// <param name="rules">The rule containing the transaction of the topology</param>
			/// <param name="topology">The topology the transaction should be focused on</param>
			internal TopologyTransactionContainer(LogicalTopologyRules rules, LogicalTopology topology)
			{
				if (rules == null)
				{
					throw new ArgumentNullException("rules");
				}
				if (topology == null)
				{
					throw new ArgumentNullException("topology");
				}
				this.rules = rules;
				this.topology = topology;
			}

#pragma warning disable 1591
			/// <summary>
			/// Get the transaction if it exists, otherwise null is returned.
			/// </summary>
			public TopologyTransaction Transaction
			{
				get
				{
					if (disposed)
					{
						throw new ObjectDisposedException("TopologyTransactionContainer");
					}
					if (lockObject == null)
					{
						// The lock is entered on first access and held until Dispose, across
						// calls. Dispose has to run on the same thread, because Monitor.Exit only
						// releases a lock owned by the calling thread.
						lockObject = rules.topologyIdToLock[topology.ID];
						// Monitor is reentrant, so a thread already holding this topology's lock
						// can still access the transaction here.
						Monitor.Enter(lockObject);
					}
					TopologyTransaction trans;
					return rules.topologyIdToTransaction.TryGetValue(topology.ID, out trans) ? trans : null;
				}
			}
#pragma warning restore 1591

            /// <summary>
            /// Gets the transaction or crates a new one if none is available.
            /// </summary>
            /// <returns>An instance of TopologyTransaction</returns>
            [Autodesk.Map.IM.Exception.BlameCallerForException(typeof(ObjectDisposedException))]
			public TopologyTransaction GetOrCreateTransaction()
			{
				TopologyTransaction trans = Transaction;
				if (trans == null)
				{
					trans = rules.CreateTopologyTransaction(topology.ID);
					rules.topologyIdToTransaction[topology.ID] = trans;
					// Only a container that created the transaction saves it on Dispose. One that
					// found an existing burst transaction leaves it to its owner.
					disposeTransaction = true;
				}
				return trans;
			}

			/// <summary>
			/// If a transaction was created, that transaction is saved to the database after which the transaction and
			/// this instance is disposed.
			/// </summary>
			public void Dispose()
			{
				if (!disposed)
				{
					try
					{
						if (disposeTransaction)
						{
							// The transaction is looked up again by topology id at dispose time,
							// and its entry is removed even when saving fails.
							TopologyTransaction trans = rules.topologyIdToTransaction[topology.ID];
							try
							{
								rules.SaveAndDispose(trans);
							}
							finally
							{
								rules.topologyIdToTransaction.Remove(topology.ID);
							}
						}
					}
					finally
					{
						// Unlocking and marking as disposed happen in finally, so a failed save
						// does not leave the topology locked.
						rules = null;
						if (lockObject != null)
						{
							Monitor.Exit(lockObject);
						}
						disposed = true;
					}
				}
			}
		}
		#endregion

		#endregion
	}
}

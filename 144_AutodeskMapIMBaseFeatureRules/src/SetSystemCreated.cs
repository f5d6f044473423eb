/*
 * Keeps the SYSTEM_CREATED flag up to date on compound line string features through three default
 * rules, each handed a batch of event arguments. Before insert, a piece made by a split or join
 * gets 1. The exception is when the selected job has a TB_JOB_VERSION row with JOB_OPERATION_ID 1
 * for the source feature. Before a geometry update the flag is cleared to null. Before delete, the
 * features named in the batch are loaded again and rewritten in one update per feature class. The
 * rules share no state beyond the constants at the end of the class.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Provider = Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.BaseFeatureRules {
	public class SetSystemCreated : FeatureRulePlugIn {
		/// <summary>
		/// Always returns true, so licensing never keeps these rules from running.
		/// </summary>
		public override bool LicenseAvailable() {
			return true;
		}

		#region Insert/Update

		[BeforeInsertUpdateFeatureRuleDef(35, "SetSystemCreated_BI", DESCRIPTION_RESOURCE, RuleTriggerEvent.Insert, VERSION, Group = GROUP_NAME, IsDefaultRule = true)]
		[RuleFeatureClassType(FeatureClassType.CompoundLineString)]
		private void SetSystemCreated_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters) {
			// Declared outside the loop because the join branch also uses it as the out target of
			// TryGetValue.
			Feature parentFeature;
			foreach (FeatureCancelEventArgs args in eventArgs) {
				// Split is tested before join; an insert that is neither leaves the flag as it
				// arrives.
				if (args.IsPartOfSplit) {
					parentFeature = ((FeatureCancelEventArgs)args.SplitEventArgs).Feature;
					if (parentFeature != null) {
						Attribute parentSystemCreated = parentFeature.Attributes[DEFAULT_ATTRIBUTE_NAME];
						Attribute childSystemCreated = args.Feature.Attributes[DEFAULT_ATTRIBUTE_NAME];
						// Only a parent flag of 0 leads to marking the child; a parent with
						// another value, or without the attribute, leaves the child untouched.
						// Example: a parent with flag 0 in a class that is not job-enabled gives
						// the child 1.
						if (parentSystemCreated != null && parentSystemCreated.ValueInt == 0) {
							if (parentFeature.FeatureClass.IsJobEnabled) {
								// Looks only for the parent FID within the currently selected job;
								// any row found means the child keeps its incoming value.
								string sql = "select 1 from TB_JOB_VERSION where FID=:fid and JOB_ID=:jobid and JOB_OPERATION_ID=1";
								using (Provider.Command command = new Provider.Command(sql, (Provider.Connection)Connection)) {
									command.Parameters.Add(new Provider.DataParameter("fid", Provider.DbDataType.Int64, parentFeature.FID, System.Data.ParameterDirection.Input));
									command.Parameters.Add(new Provider.DataParameter("jobid", Provider.DbDataType.Int64, parentFeature.FeatureClass.Connection.Jobs.Selected.ID, System.Data.ParameterDirection.Input));
									using (Provider.DataReader reader = command.ExecuteReader()) {
										if (reader.Read()) {
											// Skips the assignment to 1 below and moves on to the
											// next event argument.
											continue;
										}
									}
								}
							}
							childSystemCreated.Value = 1;
						}
					}
				} else if (args.IsPartOfJoin) {
					Attribute systemCreated = args.Feature.Attributes[DEFAULT_ATTRIBUTE_NAME];
					if (systemCreated != null) {
						if (args.Feature.FeatureClass.IsJobEnabled) {
							// Keys the old features by FID so each row of the job query can be
							// matched without rescanning the list.
							HashMap<long, Feature> oldFeaturesMap = new HashMap<long, Feature>();
							foreach (Feature oldFeature in args.JoinEventArgs.OldFeatures) {
								oldFeaturesMap.Add(oldFeature.FID, oldFeature);
							}
							// Unlike the split query this one has no FID filter, so it returns
							// every matching row of the selected job and the lookup in the map
							// does the filtering.
							using (Provider.Command command = new Provider.Command("select FID from TB_JOB_VERSION where JOB_ID=:jobid and JOB_OPERATION_ID=1", (Provider.Connection)Connection)) {
								command.Parameters.Add(new Provider.DataParameter("jobid", Provider.DbDataType.Int64, args.Feature.FeatureClass.Connection.Jobs.Selected.ID, System.Data.ParameterDirection.Input));
								using (Provider.DataReader reader = command.ExecuteReader()) {
									bool systemCreatedFound = false;
									while (reader.Read()) {
										long fid = reader.GetInt64(0);
										if (oldFeaturesMap.TryGetValue(fid, out parentFeature)) {
											Attribute parentSystemCreated = parentFeature.Attributes[DEFAULT_ATTRIBUTE_NAME];
											// Here a missing attribute counts like 0, unlike the
											// split branch; the first such old feature sets the
											// joined feature to null and stops reading.
											if (parentSystemCreated == null || parentSystemCreated.ValueInt == 0) {
												systemCreated.Value = null;
												systemCreatedFound = true;
												break;
											}
										}
									}
									if (systemCreatedFound) {
										continue;
									}
								}
							}
						}
						// Reached when the class is not job-enabled or no old feature matched; the
						// joined feature then gets 1.
						systemCreated.Value = 1;
					}
				}
			}
		}

		[BeforeInsertUpdateFeatureRuleDef(39, "SetSystemCreated_BU", DESCRIPTION_RESOURCE, RuleTriggerEvent.Update, VERSION, Column = "GEOM", Group = GROUP_NAME, IsDefaultRule = true)]
		[RuleFeatureClassType(FeatureClassType.CompoundLineString)]
		private void SetSystemCreated_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters) {
			foreach (FeatureCancelEventArgs args in eventArgs) {
				// Every feature in the batch that has the attribute loses its flag; the rule is
				// declared for the GEOM column.
				Attribute systemCreated = args.Feature.Attributes[DEFAULT_ATTRIBUTE_NAME];
				if (systemCreated != null) {
		       		systemCreated.Value = null;
				}
			}
		}

		#endregion

		#region Delete

		[BeforeDeleteFeatureRuleDef(99, "SetSystemCreated_BD", DESCRIPTION_RESOURCE, VERSION, Group = GROUP_NAME, IsDefaultRule = true)]
		[RuleFeatureClassType(FeatureClassType.CompoundLineString)]
		private void SetSystemCreated_BD(FidCancelEventArgs[] eventArgs, params string[] parameters) {
			// Both maps are created on first use, so a batch with no qualifying feature allocates
			// nothing and runs no update; each collects FIDs per feature class.
			MultiHashMap<FeatureClass, long, List<long>> splittedFidsMap = null;
			MultiHashMap<FeatureClass, long, List<long>> joinedFidsMap = null;
			foreach (FidCancelEventArgs args in eventArgs) {
				FeatureClass featureClass = args.FeatureClass;
				if (featureClass.IsJobEnabled && featureClass.Attributes.Contains(DEFAULT_ATTRIBUTE_NAME)) {
					// Deletes that are part of a split or a join go to splittedFidsMap, all others
					// to joinedFidsMap.
					if (args.IsPartOfSplit || args.IsPartOfJoin) {
						splittedFidsMap = splittedFidsMap ?? new MultiHashMap<FeatureClass, long, List<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, ContainerManipulators.CollectingListManipulator<long>.Instance);
				       	splittedFidsMap.PutValue(featureClass, args.FID);
					} else {
						joinedFidsMap = joinedFidsMap ?? new MultiHashMap<FeatureClass, long, List<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, ContainerManipulators.CollectingListManipulator<long>.Instance);
				       	joinedFidsMap.PutValue(featureClass, args.FID);
					}
				}
			}
			if (splittedFidsMap != null) {
				foreach (KeyValuePair<FeatureClass, ICollection<long>> featureClassKV in splittedFidsMap) {
					FeatureClass featureClass = featureClassKV.Key;
					List<Feature> featureList = new List<Feature>();
					// Loads all collected FIDs of one class in a single call.
					foreach (Feature feature in featureClass.GetFeatures(false, featureClassKV.Value)) {
						Attribute systemCreated = feature.Attributes[DEFAULT_ATTRIBUTE_NAME];
						// Only features whose flag is null or differs from 1 are changed and
						// queued, so features already at 1 are not rewritten.
						if (systemCreated.IsDBNull || systemCreated.ValueInt != 1) {
							systemCreated.Value = 1;
							featureList.Add(feature);
						}
					}
					// One batched update per feature class; the list may be empty when every
					// feature already had 1.
					featureClass.UpdateFeatures(featureList, false);
				}
			}
			if (joinedFidsMap != null) {
				foreach (KeyValuePair<FeatureClass, ICollection<long>> featureClassKV in joinedFidsMap) {
					FeatureClass featureClass = featureClassKV.Key;
					List<Feature> featureList = new List<Feature>();
					foreach (Feature feature in featureClass.GetFeatures(false, featureClassKV.Value)) {
						Attribute systemCreated = feature.Attributes[DEFAULT_ATTRIBUTE_NAME];
						// Features already null are skipped, so only real changes are written.
						if (!systemCreated.IsDBNull) {
							systemCreated.Value = null;
							featureList.Add(feature);
						}
					}
					featureClass.UpdateFeatures(featureList, false);
				}
			}
		}
		#endregion

		private const string DESCRIPTION_RESOURCE = "SetSystemCreated";
		private const string GROUP_NAME = "SetSystemCreated";
		private const string VERSION = "7.24.00";
		/// <summary>
		/// The column every rule in this class reads and writes.
		/// </summary>
		private const string DEFAULT_ATTRIBUTE_NAME = "SYSTEM_CREATED";
	}
}

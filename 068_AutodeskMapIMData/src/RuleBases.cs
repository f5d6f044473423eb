using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DataValidation;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// A collection of <seealso cref="RuleBase"/> entries.
    /// </summary>
    public class RuleBases : MetaDataList<RuleBase>
    {
        #region Members

        [NotNull]
        readonly TBConnection connection;
        DBTable table;
        /// <summary>
        /// Feature classes whose triggers still need rebuilding after a change made with
        /// updateTrigger set to false, keyed by feature class ID. Null means nothing is pending; it
        /// is created on first use and set back to null once flushed or cleared.
        /// </summary>
        HashMap<long, FeatureClass> notUpdatedFeatureClassTriggers;

        #endregion

        #region Creation & Destruction

        /// <summary>
        /// The factory passed to the base creates each loaded RuleBase bound to the same connection
        /// as this collection, so entries read from TB_RULE_BASE share its schema and ID sequence.
        /// </summary>
        internal RuleBases([NotNull] TBConnection tbConnection)
            : base(() => new RuleBase(tbConnection))
        {
            if (tbConnection == null)
                throw new ArgumentNullException("tbConnection");

            connection = tbConnection;
        }

        #endregion

        #region Internal Members

        internal Table GetTable()
        {
            return Table;
        }

        #endregion

        #region MetaDataList<RuleBase> Members

        protected override Table Table
        {
            get
            {
                // The table wrapper is created lazily on first access and then reused for the
                // lifetime of this collection.
                if (table == null)
                    table = new DBTable(connection, "TB_RULE_BASE");
                return table;
            }
        }

        /// <summary>
        /// Every new row takes its key from the TB_RULE_BASE_S sequence. The entry argument is
        /// ignored, so a key already set on the entry does not survive an insert.
        /// </summary>
        protected override object GetPrimaryKeyValue(RuleBase entry)
        {
            return (connection.GetNextID("TB_RULE_BASE_S"));
        }

        #endregion

        #region Indexers

        /// <summary>
        /// Gets the rule bases with the given index.
        /// </summary>
        /// <value>The rule bases with the specified index. Null if not found.</value>
        public RuleBase this[int index]
        {
            get
            {
                RuleBase ret;
                // An index outside the list yields null here rather than an exception; RemoveAt
                // relies on that to raise its own range error.
                TryGetItemByIndex(index, out ret);
                return ret;
            }
        }

        /// <summary>
        /// Gets the <see cref="RuleBases"/> with the specified feature class.
        /// </summary>
        /// <value>Returns a list of all rule bases of the feature class, or an empty list if the given feature class has no rules bases</value>
        public RuleBaseList this[[NotNull] FeatureClass featureClass]
        {
            get
            {
                if (featureClass == null)
                    throw new ArgumentNullException("featureClass");

                ICollection<RuleBase> items;
                // The lookup goes through the F_CLASS_ID index. A feature class without links
                // returns a fresh empty list instead of null, so callers can enumerate the result
                // directly.
                if (TryGetWithIndex("F_CLASS_ID", featureClass.ID, out items) == false)
                    return new RuleBaseList();
                return new RuleBaseList(items);
            }
        }

        /// <summary>
        /// Gets the rule bases of the specified feature class name.
        /// </summary>
        /// <value>Returns a list of all rule bases of the feature class, or an empty list if the given feature class has no rules bases</value>
        public RuleBaseList this[[NotNull] string featureClassName]
        {
            get
            {
                // An empty name is rejected in the same way as null, with ArgumentNullException.
                if (string.IsNullOrEmpty(featureClassName))
                    throw new ArgumentNullException("featureClassName");

                FeatureClass fc = connection.FeatureClasses[featureClassName];

                if (fc == null)
                {
                    // An unknown name is an error here, whereas an unknown ID in the long indexer
                    // only returns an empty list.
                    throw new ArgumentException("Could not find a feature class with the given name", "featureClassName");
                }
                else
                {
                    ICollection<RuleBase> items;
                    if (TryGetWithIndex("F_CLASS_ID", fc.ID, out items) == false)
                        return new RuleBaseList();
                    return new RuleBaseList(items);
                }
            }
        }

        /// <summary>
        /// Gets the rule bases of the feature class with the specified ID.
        /// </summary>
        /// <value>Returns a list of all rule bases of the feature class, or an empty list if the given feature class has no rules bases</value>
        public RuleBaseList this[long featureClassId]
        {
            get
            {
                // Zero is accepted as a valid feature class ID; only negative values are rejected.
                if (featureClassId < 0)
                    throw new ArgumentException("The id of a feature class must be 0 or greater.", "featureClassId");

                ICollection<RuleBase> items;
                if (TryGetWithIndex("F_CLASS_ID", featureClassId, out items) == false)
                    return new RuleBaseList();
                return new RuleBaseList(items);
            }
        }

        /// <summary>
        /// Gets the <see cref="RuleBases"/> with the specified rule definition.
        /// </summary>
        /// <value>Returns a list of all rule bases with the given rule definition, or an empty list if the given rule definition is not bound to any feature class</value>
        public RuleBaseList this[[NotNull] RuleDef ruleDef]
        {
            get
            {
                if (ruleDef == null)
                    throw new ArgumentNullException("ruleDef");

                ICollection<RuleBase> items;
                // Lookup by the RULE_DEF_ID index gives every feature class the definition is
                // bound to, one link per entry.
                if (TryGetWithIndex("RULE_DEF_ID", ruleDef.ID, out items) == false)
                    return new RuleBaseList();
                return new RuleBaseList(items);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the specified TbFeatureClass contains the specified TbRuleDef.
        /// </summary>
        /// <param name="fc">The feature class to check.</param>
        /// <param name="ruleDef">The rule def.</param>
        /// <returns>
        /// 	<c>true</c> if the specified feature class contains the specified rule def; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains([NotNull] FeatureClass fc, [NotNull] RuleDef ruleDef)
        {
            if (fc == null)
                throw new ArgumentNullException("fc");
            if (ruleDef == null)
                throw new ArgumentNullException("ruleDef");

            // Membership is decided by the per-class list, so this costs one index lookup and a
            // scan of that class's links.
            return this[fc].Contains(ruleDef);
        }

        /// <summary>
        /// Adds the specified rule definition to the rule bases without custom parameters.
        /// </summary>
        /// <param name="def">The rule definition to add.</param>
        /// <param name="fc">The feature class to add the rule to.</param>
        /// <returns>Returns the new added <see cref="RuleBase"/> or null if the specified rule definition has already been added to the feature class.</returns>
        public RuleBase Add([NotNull] RuleDef def, [NotNull] FeatureClass fc)
        {
            return Add(def, fc, null);
        }

        /// <summary>
        /// Adds the specified rule definition to the rule bases.
        /// </summary>
        /// <param name="def">The definition.</param>
        /// <param name="fc">The feature class.</param>
        /// <param name="parameters">Custom parameters</param>
        /// <returns>Returns the new added <see cref="RuleBase"/> or null if the specified rule definition has already been added to the feature class.</returns>
        public RuleBase Add([NotNull] RuleDef def, [NotNull] FeatureClass fc, params string[] parameters)
        {
            return Add(def, true, fc, parameters);
        }

        /// <summary>
        /// Adds the specified rule definition to the rule bases.
        /// </summary>
        /// <param name="def">The definition.</param>
        /// <param name="updateTrigger">if set to <c>true</c> the feature class' triggers are updated when calling this method, otherwise not.</param>
        /// <param name="fc">The feature class.</param>
        /// <param name="parameters">Custom parameters</param>
        /// <returns>Returns the new added <see cref="RuleBase"/> or null if the specified rule definition has already been added to the feature class.</returns>
        public RuleBase Add([NotNull] RuleDef def, bool updateTrigger, [NotNull] FeatureClass fc, params string[] parameters)
        {
            if (def == null)
                throw new ArgumentNullException("def");
            if (fc == null)
                throw new ArgumentNullException("fc");

            // Duplicate check by rule definition ID. A definition already linked to the class
            // returns null and writes nothing, which makes repeated Add calls harmless.
            foreach (RuleBase ruleBase in this[fc])
            {
                if (ruleBase.RuleDefId == def.ID)
                    return null;
            }

            // The link is built on the feature class's own connection, not on this collection's
            // connection.
            RuleBase newRuleBase = new RuleBase(fc.Connection);
            newRuleBase.FeatureClass = fc;
            newRuleBase.RuleDef = def;

            if (parameters != null)
            {
                // Parameters are numbered from 1, so parameters[0] becomes parameter 1. For
                // example, ("a", "b") sets parameter 1 to "a" and parameter 2 to "b". A null array
                // leaves all parameters unset.
                for (int i = 0; i < parameters.Length; i++)
                    newRuleBase.SetParameter(i + 1, parameters[i]);
            }

            // This goes through Add(RuleBase, bool), so the trigger rebuild or deferral there also
            // applies to links created from a definition.
            this.Add(newRuleBase, updateTrigger);
            return newRuleBase;
        }

        /// <summary>
        /// Adds the specified rule base to the ECM_TB_RULE_BASE table.
        /// </summary>
        /// <param name="ruleBase">The rule base to add.</param>
        /// <remarks>Updates the trigger of the according feature class when calling this method. If you do not want to update the trigger directly, use <see cref="Add(RuleBase,bool)"/></remarks>
        public override void Add([NotNull] RuleBase ruleBase)
        {
            if (ruleBase == null)
                throw new ArgumentNullException("ruleBase");

            // The single-argument overload always rebuilds triggers immediately.
            Add(ruleBase, true);
        }

        /// <summary>
        /// Adds the specified rule base to the ECM_TB_RULE_BASE table.
        /// </summary>
        /// <param name="ruleBase">The rule base to add.</param>
        /// <param name="updateTrigger">if set to <c>true</c> the trigger of the according feature class is updated when calling this method. If set to <c>false</c> you have to call <see cref="UpdateTriggers()"/> manually to propagate the rule modification
        /// to all triggers, or the rule modification will not have any effect. You can also use <see cref="ClearPendingTriggerUpdates"/> to reset your modifications. In this case, the modifications are ignored.</param>
        public void Add([NotNull] RuleBase ruleBase, bool updateTrigger)
        {
            if (ruleBase == null)
                throw new ArgumentNullException("ruleBase");

            // The feature class must be set before the base insert, because the trigger handling
            // below needs it. Checking it first avoids writing a row whose triggers could never be
            // rebuilt.
            if (ruleBase.FeatureClass == null)
                throw new ArgumentException("feature class of the ruleBase is null", "ruleBase");

            // The row is stored first and triggers are regenerated afterwards, so the regenerated
            // trigger text can include the new link.
            base.Add(ruleBase);
            // Only server-side definitions, those with no Assembly, take part in database
            // triggers. Client-side links never touch triggers and are never queued.
            if (ruleBase.RuleDef.IsServerRuleDef)
            {
                if (updateTrigger)
                    ruleBase.FeatureClass.CreateOrReplaceTriggers();
                else
                {
                    if (notUpdatedFeatureClassTriggers == null)
                        notUpdatedFeatureClassTriggers = new HashMap<long, FeatureClass>(EqualityComparers.Int64EqualityComparer.Instance);
                    // Put keyed by ID collapses repeated changes to the same feature class into
                    // one pending rebuild, however many links were touched.
                    notUpdatedFeatureClassTriggers.Put(ruleBase.FeatureClass.ID, ruleBase.FeatureClass);
                }
            }
        }

        /// <summary>
        /// The given parameter <paramref name="ruleBase"/> is inserted at the specified <paramref name="index"/>.
        /// </summary>
        /// <remarks>Updates the trigger of the according feature class when calling this method. If you do not want to update the trigger directly, use <see cref="Insert(int,RuleBase,bool)"/></remarks>
        public override void Insert(int index, [NotNull] RuleBase ruleBase)
        {
            Insert(index, ruleBase, true);
        }

        /// <summary>
        /// The given parameter <paramref name="ruleBase"/> is inserted at the specified <paramref name="index"/>.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="ruleBase">The rule base.</param>
        /// <param name="updateTrigger">if set to <c>true</c> the trigger of the according feature class is updated when calling this method. If set to <c>false</c> you have to call <see cref="UpdateTriggers()"/> manually to propagate the rule modification
        /// to all triggers, or the rule modification will not have any effect. You can also use <see cref="ClearPendingTriggerUpdates"/> to reset your modifications. In this case, the modifications are ignored.</param>
        public void Insert(int index, [NotNull] RuleBase ruleBase, bool updateTrigger)
        {
            if (ruleBase == null)
                throw new ArgumentNullException("ruleBase");

            if (ruleBase.FeatureClass == null)
                throw new ArgumentException("feature class of the ruleBase is null", "ruleBase");

            // Same order as in Add: insert first, then rebuild or queue the triggers of the link's
            // feature class.
            base.Insert(index, ruleBase);
            if (ruleBase.RuleDef.IsServerRuleDef)
            {
                if (updateTrigger)
                    ruleBase.FeatureClass.CreateOrReplaceTriggers();
                else
                {
                    if (notUpdatedFeatureClassTriggers == null)
                        notUpdatedFeatureClassTriggers = new HashMap<long, FeatureClass>(EqualityComparers.Int64EqualityComparer.Instance);
                    notUpdatedFeatureClassTriggers.Put(ruleBase.FeatureClass.ID, ruleBase.FeatureClass);
                }
            }
        }

        /// <summary>
        /// Updates the specified rule base in the ECM_TB_RULE_BASE table.
        /// </summary>
        /// <param name="ruleBase">The rule base.</param>
        public override void Update([NotNull] RuleBase ruleBase)
        {
            if (ruleBase == null)
                throw new ArgumentNullException("ruleBase");

            Update(ruleBase, true);
        }

        /// <summary>
        /// Updates the specified rule base in the ECM_TB_RULE_BASE table.
        /// </summary>
        /// <param name="ruleBase">The rule base.</param>
        /// <param name="updateTrigger">if set to <c>true</c> the trigger of the according feature class is updated when calling this method. If set to <c>false</c> you have to call <see cref="UpdateTriggers()"/> manually to propagate the rule modification
        /// to all triggers, or the rule modification will not have any effect. You can also use <see cref="ClearPendingTriggerUpdates"/> to reset your modifications. In this case, the modifications are ignored.</param>
        public void Update([NotNull] RuleBase ruleBase, bool updateTrigger)
        {
            if (ruleBase == null)
                throw new ArgumentNullException("ruleBase");

            if (ruleBase.FeatureClass == null)
                throw new ArgumentException("feature class of the ruleBase is null", "ruleBase");

            // Same order as in Add: write the change first, then rebuild or queue the triggers.
            base.Update(ruleBase);
            if (ruleBase.RuleDef.IsServerRuleDef)
            {
                if (updateTrigger)
                    ruleBase.FeatureClass.CreateOrReplaceTriggers();
                else
                {
                    if (notUpdatedFeatureClassTriggers == null)
                        notUpdatedFeatureClassTriggers = new HashMap<long, FeatureClass>(EqualityComparers.Int64EqualityComparer.Instance);
                    notUpdatedFeatureClassTriggers.Put(ruleBase.FeatureClass.ID, ruleBase.FeatureClass);
                }
            }
        }

        /// <summary>
        /// Removes the specified rule base from the ECM_TB_RULE_BASE table.
        /// </summary>
        /// <param name="ruleBase">The rule base.</param>
        /// <remarks>Updates the trigger of the according feature class when calling this method. If you do not want to update the trigger directly, use <see cref="Remove(RuleBase,bool)"/></remarks>
        public override bool Remove([NotNull] RuleBase ruleBase)
        {
            if (ruleBase == null)
                throw new ArgumentNullException("ruleBase");

            return Remove(ruleBase, true);
        }

        /// <summary>
        /// Removes the specified rule base from the ECM_TB_RULE_BASE table.
        /// </summary>
        /// <param name="ruleBase">The rule base.</param>
        /// <param name="updateTrigger">if set to <c>true</c> the trigger of the according feature class is updated when calling this method. If set to <c>false</c> you have to call <see cref="UpdateTriggers()"/> manually to propagate the rule modification
        /// to all triggers, or the rule modification will not have any effect. You can also use <see cref="ClearPendingTriggerUpdates"/> to reset your modifications. In this case, the modifications are ignored.</param>
        public bool Remove([NotNull] RuleBase ruleBase, bool updateTrigger)
        {
            if (ruleBase == null)
                throw new ArgumentNullException("ruleBase");

            // When the base removal fails, triggers are left alone and false is returned, so a
            // missing entry causes no trigger work.
            if (base.Remove(ruleBase) == false)
                return false;

            if (ruleBase.RuleDef.IsServerRuleDef)
            {
                // Unlike Add, Insert and Update, removal accepts a link without a feature class.
                // In that case the row is removed and no trigger rebuild is attempted.
                FeatureClass fc = ruleBase.FeatureClass;
                if (fc != null)
                {
                    if (updateTrigger)
                        fc.CreateOrReplaceTriggers();
                    else
                    {
                        if (notUpdatedFeatureClassTriggers == null)
                            notUpdatedFeatureClassTriggers = new HashMap<long, FeatureClass>(EqualityComparers.Int64EqualityComparer.Instance);
                        notUpdatedFeatureClassTriggers.Put(fc.ID, fc);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the <see cref="RuleBase"/> at the specified index.
        /// </summary>
        /// <param name="index">The index of the <see cref="RuleBase"/> to remove.</param>
        /// <remarks>Updates the trigger of the according feature class when calling this method. If you do not want to update the trigger directly, use <see cref="RemoveAt(int,bool)"/></remarks>
        public override void RemoveAt(int index)
        {
            RemoveAt(index, true);
        }

        /// <summary>
        /// Removes the <see cref="RuleBase"/> at the specified index.
        /// </summary>
        /// <param name="index">The index of the <see cref="RuleBase"/> to remove.</param>
        /// <param name="updateTrigger">if set to <c>true</c> the trigger of the according feature class is updated when calling this method. If set to <c>false</c> you have to call <see cref="UpdateTriggers()"/> manually to propagate the rule modification
        /// to all triggers, or the rule modification will not have any effect. You can also use <see cref="ClearPendingTriggerUpdates"/> to reset your modifications. In this case, the modifications are ignored.</param>
        public void RemoveAt(int index, bool updateTrigger)
        {
            // The entry is read before removal, because its RuleDef and FeatureClass are needed
            // afterwards to decide on the trigger rebuild.
            RuleBase ruleBase = this[index];
            if (ruleBase == null)
                throw new ArgumentOutOfRangeException("index", index, "Index was " + index + " but must be between 0 and " + (Count - 1) + ".");

            base.RemoveAt(index);
            if (ruleBase.RuleDef.IsServerRuleDef)
            {
                FeatureClass fc = ruleBase.FeatureClass;
                if (fc != null)
                {
                    if (updateTrigger)
                        fc.CreateOrReplaceTriggers();
                    else
                    {
                        if (notUpdatedFeatureClassTriggers == null)
                            notUpdatedFeatureClassTriggers = new HashMap<long, FeatureClass>(EqualityComparers.Int64EqualityComparer.Instance);
                        notUpdatedFeatureClassTriggers.Put(fc.ID, fc);
                    }
                }
            }
        }

        /// <summary>
        /// Updates all pending trigger updates
        /// </summary>
        public void UpdateTriggers()
        {
            if (notUpdatedFeatureClassTriggers != null)
            {
                // The values are copied before rebuilding, so the loop does not enumerate the map
                // while trigger creation runs. A rebuild that throws leaves the whole pending map
                // in place, including classes that were already rebuilt.
                List<FeatureClass> featureClassesToUpdate = new List<FeatureClass>(notUpdatedFeatureClassTriggers.Values);
                foreach (FeatureClass fc in featureClassesToUpdate)
                    fc.CreateOrReplaceTriggers();
                // The pending set is cleared only after every rebuild has succeeded.
                notUpdatedFeatureClassTriggers = null;
            }
        }

        /// <summary>
        /// Removes all pending trigger updates
        /// </summary>
        public void ClearPendingTriggerUpdates()
        {
            // Dropping the pending set leaves the stored rule links in place but without matching
            // database triggers, until those classes are rebuilt by some other call.
            notUpdatedFeatureClassTriggers = null;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Keeps one link per (feature class ID, rule definition ID) pair, always the one with the
        /// smallest ID, and deletes the others. For example, links with IDs 7, 3 and 9 for the same
        /// pair leave only ID 3.
        /// </summary>
        internal void RemoveDuplicateEntries()
        {
            List<int> indexesToRemove = new List<int>();
            HashMap<OrderedPair<long>, int> pairsList = new HashMap<Collections.Generic.OrderedPair<long>, int>();

            for (int i = 0; i < Count; i++)
            {
                RuleBase currentRuleBase = this[i];
                var pair = new OrderedPair<long>(currentRuleBase.FeatureClassId, currentRuleBase.RuleDefId);
                // Put returns false when the pair is already present; the index of the earlier
                // entry is then read back from the map.
                if (pairsList.Put(pair, i) == false)
                {
                    //There is another pair in the list that has the same values, thus we must delete one of those.
                    //Decide on id, the one with the smaller id wins (might not be the one that was created last)
                    int existingIndex = pairsList[pair];
                    RuleBase existingRuleBase = this[existingIndex];

                    //Take the one with the smaller id
                    if (currentRuleBase.ID < existingRuleBase.ID)
                    {
                        //Take the new one... put it into the list, but delete the other...
                        pairsList[pair] = i;
                        indexesToRemove.Add(existingIndex);
                    }
                    else
                    {
                        //Keep the old one, mark the new one for deletion
                        indexesToRemove.Add(i);
                    }
                }
            }

            if (indexesToRemove.Count != 0)
            {
                // Sorting and then deleting from the highest index down keeps the lower indexes
                // valid while entries are removed. Each index is queued only once, because a
                // losing entry is never looked at again.
                indexesToRemove.Sort();

                for (int i = indexesToRemove.Count - 1; i >= 0; i--)
                {
                    // Removal defers the trigger work, so a class with several duplicates is
                    // rebuilt once instead of once per removed link.
                    RemoveAt(indexesToRemove[i], false);
                }

                //Make sure the new triggers get updated, which we have to do manually if update = false...
                UpdateTriggers();
            }
        }

        /// <summary>
        /// Remove the feature class with the specified id from the pending trigger updates.
        /// </summary>
        /// <param name="featureClass">The feature class to remove.</param>
        internal void RemoveFeatureClassFromPendingTriggerUpdates([NotNull] FeatureClass featureClass)
        {
            if (featureClass == null)
                throw new ArgumentNullException("featureClass");

            // An empty map is turned back into null, so "nothing pending" is always represented by
            // null.
            if (notUpdatedFeatureClassTriggers != null && notUpdatedFeatureClassTriggers.Remove(featureClass.ID))
            {
                if (notUpdatedFeatureClassTriggers.Count == 0)
                    notUpdatedFeatureClassTriggers = null;
            }
        }
        #endregion
    }
}

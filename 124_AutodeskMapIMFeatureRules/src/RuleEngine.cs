/*
 * Keeps rule entities in one map per trigger event, keyed by feature class ID, with each list
 * ordered by priority. It subscribes its own handler to a feature class's insert, update or delete
 * rule event only when the first rule for that class and event arrives, and unsubscribes it when
 * the last one leaves. When a feature class raises such an event with a batch of args, the handler
 * forwards to a Fire method. For each rule in priority order, that method filters the batch
 * through CheckFeatureRuleBeforeFiring and invokes the rule inside a draw burst, logging begin/end
 * markers to a performance logger. Misconfigured rules are reported through MessageOccurred, rule
 * exceptions go first to the rule's own TryHandleException, and a separate registry holds plugins
 * keyed by runtime type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Autodesk.Map.IM.Collections.Generic;
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Services;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules.Properties;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Services;

using log4net;
using Autodesk.Map.IM.Tools.Extensions;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.FeatureRules
{
    /// <summary>
    /// Routes feature class rule events to attached rule entities. The plugin registry and the
    /// container helpers are independent of the attach/detach bookkeeping; they only share the
    /// engine instance.
    /// </summary>
    [DebuggerDisplay("Connection: {Connection}, Plugins: {FeatureRulePlugins.Count}")]
    public class RuleEngine
    {
        #region Statics

        /// <summary>
        /// Receives the begin/end operation markers written around every rule pass and every single
        /// rule invocation. Each marker pair shares one Guid, so log entries for a pass and its
        /// nested rule calls can be matched up.
        /// </summary>
        private static ILog LogPerformance = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);

        #endregion Statics

        #region Nested classes

        /// <summary>
        /// Orders rules by ascending Priority, so a rule with a lower Priority value sits earlier
        /// in a list and runs first.
        /// </summary>
        private class RuleEntityPriorityComparer : IComparer<IRuleEntity>
        {
            #region Statics

            /// <summary>
            /// Created on first access to Instance and reused afterwards; the constructor is
            /// private, so Instance is the only way to obtain one.
            /// </summary>
            private static RuleEntityPriorityComparer instance = null;
            public static RuleEntityPriorityComparer Instance
            {
                get
                {
                    if (instance == null)
                        instance = new RuleEntityPriorityComparer();
                    return instance;
                }
            }

            #endregion Statics

            #region Constructors

            private RuleEntityPriorityComparer() {}

            #endregion Constructors

            public int Compare(IRuleEntity x, IRuleEntity y)
            {
                // Compares only Priority, so two different rules with the same priority compare as
                // equal. BinarySearch then treats them as interchangeable when choosing an
                // insertion point.
                return Comparers.Int32Comparer.Instance.Compare(x.Priority, y.Priority);
            }
        }
        #endregion Nested classes

        #region Nested types

        /// <summary>
        /// The numeric values 0 to 5 are used directly as indexes into ruleEntities.
        /// CheckFeatureRuleBeforeFiring also relies on this order: delete events are the two
        /// highest values, and every After value is odd.
        /// </summary>
        private enum TriggerEvent
        {
            BeforeInsert,
            AfterInsert,
            BeforeUpdate,
            AfterUpdate,
            BeforeDelete,
            AfterDelete
        }

        #endregion Nested types

        #region Constants

        /// <summary>
        /// Must equal the number of TriggerEvent members, because ruleEntities is sized by it and
        /// indexed by the enum's integer value.
        /// </summary>
        private const int NrOfTriggerEvents = 6;

        #endregion Constants

        #region Fields

        /// <summary>
        /// Used to resolve feature classes by ID when attaching, detaching and building error log
        /// messages.
        /// </summary>
        private readonly TBConnection connection;
        /// <summary>
        /// Supplies the draw burst scope that wraps every rule pass.
        /// </summary>
        private readonly MapLogic mapLogic;
        /// <summary>
        /// Indexed by (int)TriggerEvent. Each map goes from feature class ID to that class's rules
        /// for the event, kept in ascending priority order. A key is present exactly while this
        /// engine's handler is subscribed to that class's event, except for entries whose class no
        /// longer resolves.
        /// </summary>
        private readonly HashMap<long, List<IRuleEntity>>[] ruleEntities;
        /// <summary>
        /// One plugin per runtime type; FeatureRulePlugins exposes this map's values.
        /// </summary>
        private readonly HashMap<Type, FeatureRulePlugIn> plugins;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Both arguments are required. All six per-event maps are created up front, so later code
        /// can index ruleEntities without null checks.
        /// </summary>
        public RuleEngine(TBConnection connection, MapLogic mapLogic)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (mapLogic == null)
                throw new ArgumentNullException("mapLogic");

            this.connection = connection;
            this.mapLogic = mapLogic;

            // One map per trigger event, each keyed by a long feature class ID compared with the
            // Int64 comparer.
            this.ruleEntities = new HashMap<long, List<IRuleEntity>>[NrOfTriggerEvents];
            for (int i = 0; i < this.ruleEntities.Length; i++)
                this.ruleEntities[i] = new HashMap<long, List<IRuleEntity>>(EqualityComparers.Int64EqualityComparer.Instance);
            this.plugins = new HashMap<Type, FeatureRulePlugIn>();
        }

        #endregion Constructors

        #region Properties

        public TBConnection Connection { get { return this.connection; } }

        public MapLogic MapLogic { get { return this.mapLogic; } }

        /// <summary>
        /// Returns the registry's live value collection, not a copy.
        /// </summary>
        public ICollection<FeatureRulePlugIn> FeatureRulePlugins { get { return this.plugins.Values; } }

        #endregion Properties

        #region Events

        public event EventHandler<LogEventArgs> MessageOccurred;
        /// <summary>
        /// This is not a public method because the IRuleEntity uses
        /// it. A public method that occurs in an interface while the
        /// argument is not part of the public interface of a program
        /// does not belong in the public interface.
        /// </summary>
        protected internal bool InvokeMessageOccurred(LogEventArgs eventArgs)
        {
            // The return value tells the caller whether processing may go on. Only
            // AnomalyLogEventArgs can stop it, and only if its Handled flag is false after all
            // subscribers have run.
            if (eventArgs == null)
                throw new ArgumentNullException("eventArgs");

            // Reading the delegate into a local before the null check means a subscriber removed
            // between the check and the call cannot cause a null invocation.
            EventHandler<LogEventArgs> eh = MessageOccurred;
            if (eh != null)
                eh(this, eventArgs);

            // Plain log args always yield true. For anomaly args the result is whatever Handled
            // holds after the handlers, so with no subscribers it is that flag's initial value.
            return !(eventArgs is AnomalyLogEventArgs) || ((AnomalyLogEventArgs)eventArgs).Handled;
        }
        public event EventHandler<EventArgs> RulesAttached;
        /// <summary>
        /// Raises RulesAttached through a local copy of the delegate, so a concurrent unsubscribe
        /// between check and call is harmless.
        /// </summary>
        internal void InvokeRulesAttached(EventArgs e)
        {
            EventHandler<EventArgs> eh = RulesAttached;
            if (eh != null)
                eh(this, e);
        }
        public event EventHandler<EventArgs> RulesDetached;
        /// <summary>
        /// Raises RulesDetached in the same way as InvokeRulesAttached.
        /// </summary>
        internal void InvokeRulesDetached(EventArgs e)
        {
            EventHandler<EventArgs> eh = RulesDetached;
            if (eh != null)
                eh(this, e);
        }
        #endregion Events

        #region Methods

        /// <summary>
        /// For each event flag set on the entity, inserts it into that event's list for its feature
        /// class. The class handler is subscribed only when the private AttachRule reports that the
        /// list was newly created, so each class and event gets at most one subscription. An
        /// unknown feature class ID is ignored silently. Attaching the same entity twice stores it
        /// twice.
        /// </summary>
        public void AttachRule([NotNull] IRuleEntity entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            // A null result means the ID does not resolve on this connection; the rule is then
            // neither stored nor hooked up.
            FeatureClass fc = this.Connection.FeatureClasses[entity.FeatureClassId];
            if (fc == null)
                return;

            // The && short-circuits, so the list is only touched for events the entity declares.
            // The += runs only when this was the class's first rule for the event.
            if (entity.BeforeInsert &&
                this.AttachRule(fc, entity, TriggerEvent.BeforeInsert))
                fc.FRuleBeforeInsertArray += this.fc_FRuleBeforeInsert;
            if (entity.AfterInsert &&
                this.AttachRule(fc, entity, TriggerEvent.AfterInsert))
                fc.FRuleAfterInsertArray += this.fc_FRuleAfterInsert;
            if (entity.BeforeUpdate &&
                this.AttachRule(fc, entity, TriggerEvent.BeforeUpdate))
                fc.FRuleBeforeUpdateArray += this.fc_FRuleBeforeUpdate;
            if (entity.AfterUpdate &&
                this.AttachRule(fc, entity, TriggerEvent.AfterUpdate))
                fc.FRuleAfterUpdateArray += this.fc_FRuleAfterUpdate;
            if (entity.BeforeDelete &&
                this.AttachRule(fc, entity, TriggerEvent.BeforeDelete))
                fc.FRuleBeforeDeleteArray += this.fc_FRuleBeforeDelete;
            if (entity.AfterDelete &&
                this.AttachRule(fc, entity, TriggerEvent.AfterDelete))
                fc.FRuleAfterDeleteArray += this.fc_FRuleAfterDelete;
        }

        /// <summary>
        /// Mirrors AttachRule. The private DetachRule removes the entity, and the handler is
        /// unsubscribed only once no rule is left for that class and event. A class whose ID no
        /// longer resolves is left untouched in the maps.
        /// </summary>
        public void DetachRule([NotNull] IRuleEntity entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            FeatureClass fc = this.Connection.FeatureClasses[entity.FeatureClassId];
            if (fc == null)
                return;

            // Detaches only from events the entity currently declares. If its flags changed after
            // attaching, entries under other events stay in place.
            if (entity.BeforeInsert &&
                this.DetachRule(fc, entity, TriggerEvent.BeforeInsert))
                fc.FRuleBeforeInsertArray -= this.fc_FRuleBeforeInsert;
            if (entity.AfterInsert &&
                this.DetachRule(fc, entity, TriggerEvent.AfterInsert))
                fc.FRuleAfterInsertArray -= this.fc_FRuleAfterInsert;
            if (entity.BeforeUpdate &&
                this.DetachRule(fc, entity, TriggerEvent.BeforeUpdate))
                fc.FRuleBeforeUpdateArray -= this.fc_FRuleBeforeUpdate;
            if (entity.AfterUpdate &&
                this.DetachRule(fc, entity, TriggerEvent.AfterUpdate))
                fc.FRuleAfterUpdateArray -= this.fc_FRuleAfterUpdate;
            if (entity.BeforeDelete &&
                this.DetachRule(fc, entity, TriggerEvent.BeforeDelete))
                fc.FRuleBeforeDeleteArray -= this.fc_FRuleBeforeDelete;
            if (entity.AfterDelete &&
                this.DetachRule(fc, entity, TriggerEvent.AfterDelete))
                fc.FRuleAfterDeleteArray -= this.fc_FRuleAfterDelete;
        }

        /// <summary>
        /// Removes every rule at once. For each event, every class key that still resolves is
        /// unsubscribed from the matching handler, then the whole map is cleared. Keys whose class
        /// no longer resolves are not unsubscribed, but they are still dropped by Clear.
        /// </summary>
        public void DetachRules()
        {
            {   // insert before
                var dic = this.ruleEntities[(int) TriggerEvent.BeforeInsert];
                // Unsubscribing does not change dic, so enumerating its keys here is unaffected;
                // Clear runs only after the loop.
                foreach (var key in dic.Keys)
                {
                    FeatureClass fc = this.Connection.FeatureClasses[key];
                    if (fc != null)
                        fc.FRuleBeforeInsertArray -= this.fc_FRuleBeforeInsert;
                }
                dic.Clear();
            }
            {   // insert after
                var dic = this.ruleEntities[(int) TriggerEvent.AfterInsert];
                foreach (var key in dic.Keys)
                {
                    FeatureClass fc = this.Connection.FeatureClasses[key];
                    if (fc != null)
                        fc.FRuleAfterInsertArray -= this.fc_FRuleAfterInsert;
                }
                dic.Clear();
            }
            {   // update before
                var dic = this.ruleEntities[(int) TriggerEvent.BeforeUpdate];
                foreach (var key in dic.Keys)
                {
                    FeatureClass fc = this.Connection.FeatureClasses[key];
                    if (fc != null)
                        fc.FRuleBeforeUpdateArray -= this.fc_FRuleBeforeUpdate;
                }
                dic.Clear();
            }
            {   // update after
                var dic = this.ruleEntities[(int) TriggerEvent.AfterUpdate];
                foreach (var key in dic.Keys)
                {
                    FeatureClass fc = this.Connection.FeatureClasses[key];
                    if (fc != null)
                        fc.FRuleAfterUpdateArray -= this.fc_FRuleAfterUpdate;
                }
                dic.Clear();
            }
            {   // delete before
                var dic = this.ruleEntities[(int) TriggerEvent.BeforeDelete];
                foreach (var key in dic.Keys)
                {
                    FeatureClass fc = this.Connection.FeatureClasses[key];
                    if (fc != null)
                        fc.FRuleBeforeDeleteArray -= this.fc_FRuleBeforeDelete;
                }
                dic.Clear();
            }
            {   // delete after
                var dic = this.ruleEntities[(int) TriggerEvent.AfterDelete];
                foreach (var key in dic.Keys)
                {
                    FeatureClass fc = this.Connection.FeatureClasses[key];
                    if (fc != null)
                        fc.FRuleAfterDeleteArray -= this.fc_FRuleAfterDelete;
                }
                dic.Clear();
            }
        }

        /// <summary>
        /// Collects every rule attached to one feature class across all six events. The set uses
        /// reference equality, so a rule registered for, say, both BeforeInsert and AfterUpdate
        /// appears once. The returned set is built fresh on each call, so changing it does not
        /// affect the engine.
        /// </summary>
        public ICollection<IRuleEntity> GetRules(long featureClassId)
        {
            var retVal = new Autodesk.Map.IM.Collections.Generic.HashSet<IRuleEntity>(EqualityComparers.ReferenceEqualityComparer<IRuleEntity>.Instance);
            foreach (var rules in this.ruleEntities)
            {
                List<IRuleEntity> rs;
                if (rules.TryGetValue(featureClassId, out rs))
                {
                    foreach (var rule in rs)
                        retVal.Put(rule);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Same as the per-class overload but across every class, again deduplicated by reference.
        /// </summary>
        public ICollection<IRuleEntity> GetRules()
        {
            var retVal = new Autodesk.Map.IM.Collections.Generic.HashSet<IRuleEntity>(EqualityComparers.ReferenceEqualityComparer<IRuleEntity>.Instance);
            foreach (var entry in this.ruleEntities)
            foreach (var rules in entry.Values)
                foreach (var rule in rules)
                    retVal.Put(rule);
            return retVal;
        }

        /// <summary>
        /// Each plugin stores its data under its own Key, so several plugins can keep values in one
        /// container without colliding.
        /// </summary>
        public bool TryGetValueFromContainer(IDataContainer container, FeatureRulePlugIn plugIn, out object obj)
        {
            return container.TryGetValue(plugIn.Key, out obj);
        }
        /// <summary>
        /// Writes under the plugin's Key; the counterpart of TryGetValueFromContainer.
        /// </summary>
        public void SetValueInContainer(IDataContainer container, FeatureRulePlugIn plugIn, object obj)
        {
            container.SetValue(plugIn.Key, obj);
        }

        /// <summary>
        /// Keys the plugin by its concrete runtime type, so TryGetFeatureRulePlugin must be given
        /// that exact type, not a base type.
        /// </summary>
        public void RegisterFeatureRulePlugin(FeatureRulePlugIn plugin)
        {
            this.plugins.Add(plugin.GetType(), plugin);
        }
        public bool TryGetFeatureRulePlugin(Type type, out FeatureRulePlugIn plugin)
        {
            return this.plugins.TryGetValue(type, out plugin);
        }
        /// <summary>
        /// Clears only the plugin registry; attached rules and subscriptions are unaffected.
        /// </summary>
        public void ClearFeatureRulePlugins()
        {
            this.plugins.Clear();
        }

        /// <summary>
        /// Returns true only when no list existed yet for this class and event; that is the
        /// caller's signal to subscribe its handler. If the list exists, the entity is inserted at
        /// its priority position and false is returned. A null entity on a new key still registers
        /// an empty list and returns true.
        /// </summary>
        private bool AttachRule(FeatureClass fc, IRuleEntity entity, TriggerEvent tEvent)
        {
            var dic = this.ruleEntities[(int)tEvent];
            List<IRuleEntity> rules;
            if (dic.TryGetValue(fc.ID, out rules))
            {
                if (entity != null)
                {
                    // For a missing priority, BinarySearch returns the complement of the insertion
                    // index. With priorities [1,3,5] and a new rule of priority 4, it returns ~2 =
                    // -3, and ~(-3) = 2 gives [1,3,4,5]. With an equal priority it returns some
                    // matching index, and the rule is inserted there.
                    int pos = rules.BinarySearch(entity, RuleEntityPriorityComparer.Instance);
                    if (pos < 0)
                        pos = ~pos;
                    rules.Insert(pos, entity);
                }
                return false;
            }
            else
            {
                // A fresh list holds one element, so it is trivially sorted; later inserts keep it
                // ordered.
                rules = new List<IRuleEntity>(2);
                if (entity != null)
                    rules.Add(entity);
                dic.Put(fc.ID, rules);
                return true;
            }
        }
        /// <summary>
        /// Returns true only when the class's list becomes empty and its key is removed, which is
        /// the caller's signal to unsubscribe. A missing key, or a list that still holds rules,
        /// returns false.
        /// </summary>
        private bool DetachRule(FeatureClass fc, IRuleEntity entity, TriggerEvent tEvent)
        {
            var dic = this.ruleEntities[(int)tEvent];
            List<IRuleEntity> rules;
            if (dic.TryGetValue(fc.ID, out rules))
            {
                // Walks backwards so RemoveAt does not shift elements that have not been visited
                // yet. Every reference-equal copy is removed, including duplicates left by
                // attaching twice.
                if (entity != null)
                    for (int i = rules.Count - 1; i >= 0; --i)
                        if (ReferenceEquals(entity, rules[i]))
                            rules.RemoveAt(i);
                if (rules.Count == 0)
                {
                    dic.Remove(fc.ID);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the before-insert or before-update rules for one batch. The rule list is chosen
        /// from the first arg's feature class only. Each rule in priority order receives those args
        /// that are not cancelled and pass CheckFeatureRuleBeforeFiring. A rule exception that its
        /// own TryHandleException does not absorb is logged and rethrown, skipping the remaining
        /// rules.
        /// </summary>
        private void FireBeforeInsertUpdate(bool isInsert, FeatureCancelEventArgs[] eventArgs)
        {
            if (eventArgs == null)
                throw new ArgumentNullException("eventArgs");

            TriggerEvent tEvent = isInsert ? TriggerEvent.BeforeInsert : TriggerEvent.BeforeUpdate;
            HashMap<long, List<IRuleEntity>> dic = ruleEntities[(int)tEvent];
            // Client assumes that all featureclasses of the given args are the same
            List<IRuleEntity> rules;
            // The && chain stops before eventArgs[0] is touched when the batch is empty, and
            // nothing is done when the class has no rules for this event.
            if (eventArgs.Length > 0 && dic.TryGetValue(eventArgs[0].Feature.FeatureClass.ID, out rules) &&
                rules.Count > 0)
            {
                // Read once per batch. A feature counts as an undo event only when undo recording
                // is enabled and the arg itself is flagged Undoing.
                bool recordingUndo = ServiceRegistry.Active.UndoRecordingEnabled();

                // One draw burst scope spans every rule in the pass. The using block disposes it
                // even when a rule rethrows.
                using (this.MapLogic.InitiateDrawBurst())
                {
                    Guid guidOperation = Guid.Empty;
                    try
                    {
                        if (LogPerformance.IsDebugEnabled)
                        {
                            guidOperation = Guid.NewGuid();
                            LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, guidOperation, "Before Insert Delete Feature Rules");
                            if (PerformanceStrings.LogStackTrace)
                                LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                        }
                        foreach (IRuleEntity rule in rules)
                        {
                            // Rebuilt for every rule, so Cancel is re-read each time. A feature
                            // cancelled by an earlier, lower-priority-value rule is excluded from
                            // all later rules.
                            List<FeatureCancelEventArgs> checkedFeatures = new List<FeatureCancelEventArgs>(eventArgs.Length);

                            for (int i = 0; i < eventArgs.Length; ++i)
                            {
                                FeatureCancelEventArgs eventArg = eventArgs[i];
                                if (!eventArg.Cancel)
                                {
                                    if (CheckFeatureRuleBeforeFiring(tEvent, recordingUndo && eventArg.Undoing, eventArg.Feature.FeatureClass,
                                        eventArg.Feature, rule))
                                    {
                                        checkedFeatures.Add(eventArg);
                                    }
                                }
                            }
                            // A rule with no qualifying features is not invoked at all, and no
                            // per-rule performance markers are written.
                            if (checkedFeatures.Count == 0) continue;

                            Guid guidOperationRule = Guid.Empty;
                            try
                            {
                                if (LogPerformance.IsDebugEnabled)
                                {
                                    guidOperationRule = Guid.NewGuid();
                                    LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, guidOperationRule, rule.RuleName + " - " + PerformanceStrings.FRBInsertUpdate);
                                    string ids = checkedFeatures.JoinToString(",", x => x.Feature.FID.ToString());
                                    LogPerformance.DebugFormat(PerformanceStrings.IDArray, ids);
                                    if (PerformanceStrings.LogStackTrace)
                                        LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                                }
                                // The rule receives a new array of the surviving args, not the
                                // original batch.
                                rule.InvokeBeforeInsertUpdate(checkedFeatures.ToArray());
                            }
                            catch (System.Exception ex)
                            {
                                // If the rule absorbs its own exception, the loop moves on to the
                                // next rule. Otherwise the error is logged with rule, class and
                                // event names, and the original exception is rethrown unchanged.
                                if (!rule.TryHandleException(ex))
                                {
                                    ILog log = LogManager.GetLogger(typeof(RuleEngine));
                                    log.Error(string.Format("Exception in rule '{0}' (event '{2}' on '{1}').",
                                        rule.RuleName, this.Connection.FeatureClasses[rule.FeatureClassId].Name, tEvent), ex);
                                    throw;
                                }
                            }
                            finally
                            {
                                // Written in finally, so the end marker follows the begin marker
                                // whether the rule returned, swallowed or rethrew.
                                LogPerformance.DebugFormat(PerformanceStrings.EndOperation, guidOperationRule);
                            }
                        }
                    }
                    finally
                    {
                        LogPerformance.DebugFormat(PerformanceStrings.EndOperation, guidOperation);
                    }
                }
            }
        }
        /// <summary>
        /// Runs after-insert or after-update rules. Unlike the before path, the args carry no
        /// Cancel flag, so every arg that passes CheckFeatureRuleBeforeFiring reaches each rule.
        /// Exception handling and logging follow the before path.
        /// </summary>
        private void FireAfterInsertUpdate(bool isInsert, FeatureEventArgs[] eventArgs)
        {
            if (eventArgs == null)
                throw new ArgumentNullException("eventArgs");

            TriggerEvent tEvent = isInsert ? TriggerEvent.AfterInsert : TriggerEvent.AfterUpdate;
            HashMap<long, List<IRuleEntity>> dic = ruleEntities[(int)tEvent];
            // Client assumes that all featureclasses of the given args are the same
            List<IRuleEntity> rules;
            // The rules are looked up for eventArgs[0].FeatureClass only, so all args in the batch
            // are treated as belonging to that class.
            if (eventArgs.Length > 0 && dic.TryGetValue(eventArgs[0].FeatureClass.ID, out rules))
            {
                if (rules.Count > 0)
                {
                    bool recordingUndo = ServiceRegistry.Active.UndoRecordingEnabled();

                    using (this.MapLogic.InitiateDrawBurst())
                    {
                        Guid guidOperation = Guid.Empty;
                        try
                        {
                            if (LogPerformance.IsDebugEnabled)
                            {
                                guidOperation = Guid.NewGuid();
                                LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, guidOperation, "After Insert Update Feature Rules");
                                if (PerformanceStrings.LogStackTrace)
                                    LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                            }
                            foreach (IRuleEntity rule in rules)
                            {
                                List<FeatureEventArgs> checkedFeatures = new List<FeatureEventArgs>(eventArgs.Length);

                                for (int i = 0; i < eventArgs.Length; ++i)
                                {
                                    FeatureEventArgs eventArg = eventArgs[i];
                                    // The arg's own FeatureClass and Feature are passed, so
                                    // per-feature checks such as Undoing use each arg rather than
                                    // the first one.
                                    if (CheckFeatureRuleBeforeFiring(tEvent, recordingUndo && eventArg.Undoing, eventArg.FeatureClass, eventArg.Feature, rule))
                                    {
                                        checkedFeatures.Add(eventArg);
                                    }
                                }
                                if (checkedFeatures.Count == 0) continue;

                                Guid guidOperationRule = Guid.Empty;
                                try
                                {
                                    if (LogPerformance.IsDebugEnabled)
                                    {
                                        guidOperationRule = Guid.NewGuid();
                                        LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, guidOperationRule, rule.RuleName + " " + PerformanceStrings.FRAInsertUpdate);
                                        string ids = checkedFeatures.JoinToString(",", x => x.FID.ToString());
                                        LogPerformance.DebugFormat(PerformanceStrings.IDArray, ids);
                                        if (PerformanceStrings.LogStackTrace)
                                            LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                                    }
                                    // Receives only the filtered subset, in the order of the
                                    // original batch.
                                    rule.InvokeAfterInsertUpdate(checkedFeatures.ToArray());
                                }
                                catch (System.Exception ex)
                                {
                                    if (!rule.TryHandleException(ex))
                                    {
                                        ILog log = LogManager.GetLogger(typeof(RuleEngine));
                                        log.Error(string.Format("Exception in rule '{0}' (event '{2}' on '{1}').",
                                            rule.RuleName, this.Connection.FeatureClasses[rule.FeatureClassId].Name, tEvent), ex);
                                        throw;
                                    }
                                }
                                finally
                                {
                                    LogPerformance.DebugFormat(PerformanceStrings.EndOperation, guidOperationRule);
                                }
                            }
                        }
                        finally
                        {
                            LogPerformance.DebugFormat(PerformanceStrings.EndOperation, guidOperation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs before-delete rules. No feature object is available, so null is passed to the
        /// check; a rule with an ExecuteColumn is therefore rejected for delete events before any
        /// attribute access. Args already cancelled are skipped, and that is re-read per rule.
        /// </summary>
        private void FireBeforeDelete(FidCancelEventArgs[] eventArgs)
        {
            if (eventArgs == null)
                throw new ArgumentNullException("eventArgs");

            HashMap<long, List<IRuleEntity>> dic = ruleEntities[(int)TriggerEvent.BeforeDelete];
            // Client assumes that all featureclasses of the given args are the same
            List<IRuleEntity> rules;
            if (eventArgs.Length > 0 && dic.TryGetValue(eventArgs[0].FeatureClass.ID, out rules) &&
                rules.Count > 0)
            {
                bool recordingUndo = ServiceRegistry.Active.UndoRecordingEnabled();

                using (this.MapLogic.InitiateDrawBurst())
                {
                    Guid guidOperation = Guid.Empty;
                    try
                    {
                        if (LogPerformance.IsDebugEnabled)
                        {
                            guidOperation = Guid.NewGuid();
                            LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, guidOperation, "Before Delete Feature Rules");
                            if (PerformanceStrings.LogStackTrace)
                                LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                        }
                        foreach (IRuleEntity rule in rules)
                        {
                            List<FidCancelEventArgs> checkedFeatures = new List<FidCancelEventArgs>(eventArgs.Length);

                            for (int i = 0; i < eventArgs.Length; ++i)
                            {
                                FidCancelEventArgs eventArg = eventArgs[i];
                                if (!eventArg.Cancel)
                                {
                                    // Passing null for the feature is only valid because
                                    // CheckFeatureRuleBeforeFiring returns before dereferencing it
                                    // for delete events.
                                    if (CheckFeatureRuleBeforeFiring(TriggerEvent.BeforeDelete, recordingUndo && eventArg.Undoing, eventArg.FeatureClass, null, rule))
                                    {
                                        checkedFeatures.Add(eventArg);
                                    }
                                }
                            }
                            if (checkedFeatures.Count == 0) continue;

                            Guid guidOperationRule = Guid.Empty;
                            try
                            {
                                if (LogPerformance.IsDebugEnabled)
                                {
                                    guidOperationRule = Guid.NewGuid();
                                    LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, guidOperationRule, rule.RuleName + " - " + PerformanceStrings.FRBDelete);
                                    string ids = checkedFeatures.JoinToString(",", x => x.FID.ToString());
                                    LogPerformance.DebugFormat(PerformanceStrings.IDArray, ids);
                                    if (PerformanceStrings.LogStackTrace)
                                        LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                                }
                                // Rules see only FIDs and feature classes of surviving args, never
                                // feature attributes.
                                rule.InvokeBeforeDelete(checkedFeatures.ToArray());
                            }
                            catch (System.Exception ex)
                            {
                                if (!rule.TryHandleException(ex))
                                {
                                    ILog log = LogManager.GetLogger(typeof(RuleEngine));
                                    log.Error(string.Format("Exception in rule '{0}' (event '{2}' on '{1}').",
                                        rule.RuleName, this.Connection.FeatureClasses[rule.FeatureClassId].Name, TriggerEvent.BeforeDelete), ex);
                                    throw;
                                }
                            }
                            finally
                            {
                                LogPerformance.DebugFormat(PerformanceStrings.EndOperation, guidOperationRule);
                            }
                        }
                    }
                    finally
                    {
                        LogPerformance.DebugFormat(PerformanceStrings.EndOperation, guidOperation);
                    }
                }
            }
        }
        /// <summary>
        /// Runs after-delete rules with the same filtering as the other after path, passing null as
        /// the feature. Exception handling is the same as in the other Fire methods.
        /// </summary>
        private void FireAfterDelete(FidEventArgs[] eventArgs)
        {
            if (eventArgs == null)
                throw new ArgumentNullException("eventArgs");

            HashMap<long, List<IRuleEntity>> dic = ruleEntities[(int)TriggerEvent.AfterDelete];
            // Client assumes that all featureclasses of the given args are the same
            List<IRuleEntity> rules;
            if (eventArgs.Length > 0 && dic.TryGetValue(eventArgs[0].FeatureClass.ID, out rules))
            {
                if (rules.Count > 0)
                {
                    bool recordingUndo = ServiceRegistry.Active.UndoRecordingEnabled();

                    using (this.MapLogic.InitiateDrawBurst())
                    {
                        Guid guidOperation = Guid.Empty;
                        try
                        {
                            if (LogPerformance.IsDebugEnabled)
                            {
                                guidOperation = Guid.NewGuid();
                                LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, guidOperation, "After Delete Feature Rules");
                                if (PerformanceStrings.LogStackTrace)
                                    LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                            }
                            foreach (IRuleEntity rule in rules)
                            {
                                List<FidEventArgs> checkedFeatures = new List<FidEventArgs>(eventArgs.Length);

                                for (int i = 0; i < eventArgs.Length; ++i)
                                {
                                    FidEventArgs eventArg = eventArgs[i];
                                    // There is no Cancel check here; every arg is offered to every
                                    // rule subject only to the rule-level checks.
                                    if (CheckFeatureRuleBeforeFiring(TriggerEvent.AfterDelete, recordingUndo && eventArg.Undoing, eventArg.FeatureClass, null, rule))
                                    {
                                        checkedFeatures.Add(eventArg);
                                    }
                                }
                                if (checkedFeatures.Count == 0) continue;

                                Guid guidOperationRule = Guid.Empty;
                                try
                                {
                                    if (LogPerformance.IsDebugEnabled)
                                    {
                                        guidOperationRule = Guid.NewGuid();
                                        LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, guidOperationRule, rule.RuleName + " - " + PerformanceStrings.FRADelete);
                                        string ids = checkedFeatures.JoinToString(",", x => x.FID.ToString());
                                        LogPerformance.DebugFormat(PerformanceStrings.IDArray, ids);
                                        if (PerformanceStrings.LogStackTrace)
                                            LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                                    }
                                    // Invoked once per rule with the qualifying FIDs, in batch
                                    // order.
                                    rule.InvokeAfterDelete(checkedFeatures.ToArray());
                                }
                                catch (System.Exception ex)
                                {
                                    if (!rule.TryHandleException(ex))
                                    {
                                        ILog log = LogManager.GetLogger(typeof(RuleEngine));
                                        log.Error(string.Format("Exception in rule '{0}' (event '{2}' on '{1}').",
                                            rule.RuleName, this.Connection.FeatureClasses[rule.FeatureClassId].Name, TriggerEvent.AfterDelete), ex);
                                        throw;
                                    }
                                }
                                finally
                                {
                                    LogPerformance.DebugFormat(PerformanceStrings.EndOperation, guidOperationRule);
                                }
                            }
                        }
                        finally
                        {
                            LogPerformance.DebugFormat(PerformanceStrings.EndOperation, guidOperation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether one rule may see one feature. The checks run in order: the rule must be
        /// active and its plugin loaded, it must handle undo when this is an undo event, and an
        /// ExecuteColumn is only allowed on before-insert or before-update events, where it must
        /// name an existing, modified attribute. Configuration problems are reported through
        /// ShowErrorMessage, which throws if the warning goes unhandled.
        /// </summary>
        private bool CheckFeatureRuleBeforeFiring(TriggerEvent tEvent, bool isUndoEvent, FeatureClass fc, Feature feature, IRuleEntity rule)
        {
            if (!rule.Active)
                return false;

            // An unloaded plugin is logged and reported as a warning, and the rule is skipped for
            // this feature. Since this runs per feature, one batch can produce the warning several
            // times.
            if (!rule.PluginLoaded)
            {
                ILog log = LogManager.GetLogger(typeof(RuleEngine));
                log.WarnFormat("Feature rule '{0}' not found or not loaded (event '{2}' on '{1}').", rule.RuleName, fc.Name, tEvent.ToString());
                string message = Resources.FeatureRuleNotLoaded;
                ShowErrorMessage(message, rule, false);
                return false;
            }

            // During an undo with recording on, rules that do not declare HandlesUndo are skipped;
            // otherwise undo events pass through.
            if (isUndoEvent && !rule.HandlesUndo)
                return false;

            // An ExecuteColumn limits the rule to features whose named attribute was modified.
            // That is only meaningful where a feature object exists and is being changed.
            if (rule.ExecuteColumn != null)
            {
                // BeforeDelete is 4 and AfterDelete is 5, so >= BeforeDelete matches exactly the
                // two delete events. This check must come before feature.Attributes, because the
                // delete paths pass a null feature.
                bool deleteEvent = tEvent >= TriggerEvent.BeforeDelete;
                if (deleteEvent)
                {
                    ILog log = LogManager.GetLogger(typeof(RuleEngine));
                    log.WarnFormat("Can not access columns in delete event '{2}' (rule '{0}' on '{1}').", rule.RuleName, fc.Name, tEvent.ToString());
                    String message = Resources.BadDefinitionColInDelete;
                    ShowErrorMessage(message, rule, false);
                    return false;
                }
                // After events are the odd enum values, and AfterInsert is 1. For example,
                // AfterUpdate is 3 and 3 & 1 = 1, so it counts as an after event, while
                // BeforeUpdate is 2 and 2 & 1 = 0.
                bool afterEvent = (tEvent & TriggerEvent.AfterInsert) != 0;
                if (afterEvent)
                {
                    ILog log = LogManager.GetLogger(typeof(RuleEngine));
                    log.WarnFormat("Can not access columns in after-event '{2}' (rule '{0}' on '{1}').", rule.RuleName, fc.Name, tEvent.ToString());
                    String message = Resources.BadDefinitionColInAfterTrigger;
                    ShowErrorMessage(message, rule, false);
                    return false;
                }

                // By here tEvent is BeforeInsert or BeforeUpdate, and both pass a real feature.
                var attr = feature.Attributes[rule.ExecuteColumn];
                if (attr == null)
                {
                    // The literal "{0}" is passed as the first format argument, so the result
                    // still contains a {0} placeholder. ShowErrorMessage later fills it with the
                    // rule name.
                    var message = string.Format(Resources.FeatureRuleAccessingBadColumn, "{0}", rule.ExecuteColumn, feature.FeatureClass.Caption);
                    ILog log = LogManager.GetLogger(typeof(RuleEngine));
                    log.WarnFormat("Column '{3}' does not exist (rule '{0}' on '{1}').", rule.RuleName, fc.Name, tEvent.ToString(), rule.ExecuteColumn);
                    ShowErrorMessage(message, rule, false);
                    return false;
                }
                // An existing but unmodified column silently skips the rule, with no warning.
                if (!attr.Modified)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Fills {0} in the message with the rule name and appends the class and assembly line. It
        /// then raises the message as an error or a warning. If InvokeMessageOccurred returns
        /// false, it throws FailedToExecuteFeatureRuleException, which interrupts the current check
        /// and the Fire method that called it.
        /// </summary>
        private void ShowErrorMessage(string message, IRuleEntity rule, bool treatAsError)
        {
            // The message must hold {0} for the rule name, or at most that one placeholder; any
            // higher index would make string.Format throw.
            message = string.Format(message, rule.RuleName);
            message += string.Format(Resources.ClassAssembly,
                Environment.NewLine, rule.ClassName, rule.AssemblyName);

            AnomalyLogEventArgs e;
            if (treatAsError)
                e = new ErrorLogEventArgs(message);
            else
                e = new WarningLogEventArgs(message);
            // Only an anomaly left unhandled after the subscribers have run leads to the
            // exception; a handled warning just lets the caller skip the rule.
            if (!this.InvokeMessageOccurred(e))
                throw new FailedToExecuteFeatureRuleException(message);
        }
        #region Event handlers

        /// <summary>
        /// Each handler only forwards to its Fire method. Attach and detach add and remove these
        /// exact instance methods on the feature class, so unsubscribing matches the earlier
        /// subscription.
        /// </summary>
        private void fc_FRuleAfterDelete(object sender, FidEventArgs[] eventArgs)
        {
            FireAfterDelete(eventArgs);
        }
        /// <summary>
        /// Update and insert share one Fire method; the flag selects which event's rule map is
        /// read.
        /// </summary>
        private void fc_FRuleAfterUpdate(object sender, FeatureEventArgs[] eventArgs)
        {
            FireAfterInsertUpdate(false, eventArgs);
        }
        private void fc_FRuleAfterInsert(object sender, FeatureEventArgs[] eventArgs)
        {
            FireAfterInsertUpdate(true, eventArgs);
        }
        /// <summary>
        /// Forwards before-delete batches; cancellations made by rules are visible to the event
        /// raiser through the shared arg objects.
        /// </summary>
        private void fc_FRuleBeforeDelete(object sender, FidCancelEventArgs[] eventArgs)
        {
            FireBeforeDelete(eventArgs);
        }
        private void fc_FRuleBeforeUpdate(object sender, FeatureCancelEventArgs[] eventArgs)
        {
            FireBeforeInsertUpdate(false, eventArgs);
        }
        /// <summary>
        /// The true flag makes FireBeforeInsertUpdate read the BeforeInsert rule map.
        /// </summary>
        private void fc_FRuleBeforeInsert(object sender, FeatureCancelEventArgs[] eventArgs)
        {
            FireBeforeInsertUpdate(true, eventArgs);
        }
        #endregion Event handlers

        #endregion Methods
    }
}

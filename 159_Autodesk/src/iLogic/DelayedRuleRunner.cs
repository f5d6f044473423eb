using System;
using System.Collections.Generic;
using System.Threading;

using Inventor;

using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.LogWrapper;
using iLogic.RuleStorage;

namespace iLogic
{
    /// <summary>
    /// Manages rule running of centrally stored rules.
    /// </summary>
    internal class DelayedRuleRunner
    {
        /// <summary>
        /// Stores reference to central object for iLogic data on this thread.
        /// </summary>
        private readonly Autodesk.iLogic.Core.iLogicCentral iLogicCentral;
        
        /// <summary>
        /// Flag indicating that rule triggers are being collected for a later run
        /// instead of running the rules immediately.
        /// </summary>
        private bool inDelayedRuleMode;

        /// <summary>
        /// Stack of rules on this thread that are awaiting to be run.
        /// The rules don't run until the custom operation is done and the rules are triggered.
        /// </summary>
        private readonly DelayedRuleStack delayedRuleStack;

        /// <summary>
        /// Only constructor. Prepares delayed rule stack.
        /// </summary>
        /// <param name="iLogicCentral">parent object</param>
        internal DelayedRuleRunner(Autodesk.iLogic.Core.iLogicCentral iLogicCentral)
        {
            this.iLogicCentral = iLogicCentral;
            UpdateSynchronizationContext();
            this.delayedRuleStack = new DelayedRuleStack();
        }

        internal void UpdateSynchronizationContext() { }

        /// <summary>
        /// Turns of the autotrigger so nothing is triggered from mid-transaction actions.
        /// </summary>
        internal void EnterDelayedRuleRunningMode()
        {
            this.inDelayedRuleMode = true;
            RuleContextLogger.StartRegisteredRuleGroup(true);
        }

        /// <summary>
        /// Turns on rule autotriggering when the custom sequence is no longer active.
        /// </summary>
        internal void ExitDelayedRuleRunningMode(bool doRunRules)
        {
            // The stack, logger group and mode flag are reset even when running the rules throws.
            try
            {
                if (doRunRules)
                {
                    this.RunRules();
                }
            }
            finally
            {
                if (doRunRules)
                {
                    // Error disabling is cleared only after an actual run, not when the queued
                    // rules are discarded.
                    this.iLogicCentral.ClearErrorDisabling();
                }
                this.delayedRuleStack.Clear();
                RuleContextLogger.EndRegisteredRuleGroup();
                this.inDelayedRuleMode = false;
            }
        }

        /// <summary>
        /// Returns true if the runner is in the mode of delaying rule triggers for later.
        /// </summary>
        internal bool InDelayedRuleRunningMode
        {
            get { return inDelayedRuleMode; }
        }

        /// <summary>
        /// Returns true if the caller should not run the rule immediately, because
        /// the caller is in delayed rule running mode.
        /// </summary>
        /// <param name="rule">Rule being considered for triggering.</param>
        /// <param name="document">The owner of the rule</param>
        /// <returns></returns>
        internal bool AddRuleIfDelayedMode(ILmiRule rule, Document document)
        {
            if (!this.inDelayedRuleMode)
            {
                return false;
            }

            // A rule that is already running on this stack is reported as handled, so it is not
            // triggered again by its own changes.
            if (this.delayedRuleStack.RuleIsTriggering(rule, document))
            {
                return true;
            }

            // When the running rule asks for immediate runs, false is returned so the caller runs
            // the triggered rule right away.
            if (this.delayedRuleStack.TriggeringRuleWantsImmediateRun)
            {
                return false;
            }

            RuleContextLogger.RegisterRuleForLaterRun(rule);
            // A rule already pending anywhere on the stack is not queued twice.
            if (!this.delayedRuleStack.ContainsRule(rule, document))
            {
                this.delayedRuleStack.AddRule(rule, document);
            }

            return true;
        }

        /// <summary>
        /// Removes rules for a specified document from consideration of being run.
        /// </summary>
        /// <param name="document">The document that has been closed.</param>
        internal void DocumentClosed(Document document)
        {
            this.delayedRuleStack.RemoveDocument(document);
        }

        /// <summary>
        /// Run rules in the stack.  It will run rules recursively, until all rules no
        /// longer need to run.
        /// </summary>
        private void RunRules()
        {
            if (this.delayedRuleStack.Count == 0)
            {
                return;
            }

            // Rules run directly on the thread that owns iLogicCentral; from any other thread they
            // are handed off to TriggeredAction.
            if (Thread.CurrentThread.ManagedThreadId == this.iLogicCentral.ManagedThreadId)
            {
                this.RunRulesExecute();
            } 
            else
            {
                // run async
                var action = new iLogic.Utility.TriggeredAction();
                action.Run(this.iLogicCentral.InventorServerObject, this.RunRulesExecute);
            }
        }

        private void RunRulesExecute()
        {
            this.delayedRuleStack.RunRules(iLogicCentral);
        }
    }

    /// <summary>
    /// Stack containing various identifiers for rules that need to be run.
    /// </summary>
    internal class DelayedRuleStack
    {
        /// <summary>
        /// Stack of delayed rules
        /// </summary>
        private Stack<DelayedRuleCollection> ruleStack = new Stack<DelayedRuleCollection>();
        private Stack<DelayedRule> triggeringRules = new Stack<DelayedRule>();

        internal DelayedRuleStack()
        {
            this.InitializeStackLevel();
        }

        private int StackRunningLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Returns true if any rule failed at runtime
        /// </summary>
        internal bool RuleRuntimeError
        {
            get;
            set;
        }

        internal void RunRules(Autodesk.iLogic.Core.iLogicCentral iLogicCentral)
        {
            // The running level is the index of the top collection; Count - 1 is -1 when the stack
            // is empty.
            int stackLevel = this.Count - 1;
            if (stackLevel < 0)
            {
                return ;
            }

            this.StackRunningLevel = stackLevel;

            DelayedRuleCollection delayedRules = this.ruleStack.Peek();
            if (delayedRules != null)
            {
                delayedRules.RunRules(stackLevel, iLogicCentral);
            }
            // Pop follows the run, so rules triggered during the run go to a newer collection
            // pushed above this one, and they are run recursively before control returns here.
            this.ruleStack.Pop();
            this.StackRunningLevel--;

        }

        internal int Count
        {
            get
            {
                return this.ruleStack.Count;
            }
        }

        internal void Clear()
        {
            this.ruleStack.Clear();
            this.triggeringRules.Clear();
            this.InitializeStackLevel();
            this.RuleRuntimeError = false;
        }

        internal bool ContainsRule(ILmiRule rule, Document document)
        {
            foreach (DelayedRuleCollection rules in this.ruleStack)
            {
                if (rules.ContainsRule(rule, document))
                {
                    return true;
                }
            }

            return false;
        }

        internal void AddRule(ILmiRule rule, Document document)
        {
            DelayedRuleCollection delayedRules = null;
            // A new collection is pushed only when the top collection is the one currently
            // running, or when nothing is running at -1 with an empty stack. Otherwise rules are
            // added to the pending top.
            if (this.StackRunningLevel == this.Count - 1)
            {
                delayedRules = new DelayedRuleCollection(this);
                this.ruleStack.Push(delayedRules);
            }
            else 
            {
                // If rules are already running (this.StackRunningLevel >= 0) and an inadvertant rule trigger
                // is caused by one of those rules, we don't trigger the newly added rule until the next run 
                // cycle.  
                delayedRules = this.ruleStack.Peek();
            }

            delayedRules.AddRule(rule, document);
        }

        internal void RemoveDocument(Document document)
        {
            foreach (DelayedRuleCollection collection in this.ruleStack)
            {
                collection.RemoveDocument(document);
            }
        }

        private void InitializeStackLevel()
        {
            this.StackRunningLevel = -1;
        }

        internal void PushTriggeringRule(DelayedRule rule)
        {
            this.triggeringRules.Push(rule);
        }

        internal void PopTriggeringRule()
        {
            this.triggeringRules.Pop();
        }

        internal bool RuleIsTriggering(ILmiRule rule, Document document)
        {
            var ruleId = new RuleIdentifier(rule);
            foreach(var existRule in this.triggeringRules)
            {
                if(existRule.IsEqualTo(ruleId, document))
                {
                    return true;
                }
            }
            return false;
        }

        internal bool TriggeringRuleWantsImmediateRun
        {
            get 
            {
                if (this.triggeringRules.Count == 0)
                {
                    return false;
                }
                // Only the innermost running rule decides whether triggered rules run immediately.
                return this.triggeringRules.Peek().RunTriggeredRulesImmediately;
            }
        }

    }

    /// <summary>
    /// Collection of rule identifiers that need to be run.  Rules are separated by document.
    /// </summary>
    internal class DelayedRuleCollection
    {
        /// <summary>
        /// Parent stack
        /// </summary>
        private DelayedRuleStack delayedRuleStack;

        private bool rulesAreBeingRun;

        /// <summary>
        /// Collection of rules, separated by document
        /// </summary>
        private Dictionary<Document, DelayedRulesPerDocument> rules =
            new Dictionary<Document, DelayedRulesPerDocument>();

        private List<Document> documentsToBeRemoved = new List<Document>();

        internal DelayedRuleCollection(DelayedRuleStack delayedRuleStack)
        {
            this.delayedRuleStack = delayedRuleStack;
        }

        internal bool ContainsRule(ILmiRule rule, Document document)
        {
            DelayedRulesPerDocument docRules;
            if (!this.rules.TryGetValue(document, out docRules))
            {
                return false;
            }

            return docRules.ContainsRule(rule);
        }

        internal void AddRule(ILmiRule rule, Document document)
        {
            DelayedRulesPerDocument docRules;
            if (!this.rules.TryGetValue(document, out docRules))
            {
                docRules = new DelayedRulesPerDocument(this.delayedRuleStack);
                this.rules.Add(document, docRules);
            }

            docRules.AddRule(rule, document);
        }

        internal void RunRules(int stackLevel, Autodesk.iLogic.Core.iLogicCentral iLogicCentral)
        {
            this.rulesAreBeingRun = true;

            try
            {
                foreach (var docRules in this.rules)
                {
                    var result = docRules.Value.RunRules(stackLevel, docRules.Key, iLogicCentral);
                    // A negative result stops the remaining documents and flags the whole stack as
                    // failed.
                    if (result.Item2 < 0)
                    {
                        this.delayedRuleStack.RuleRuntimeError = true;
                        return;
                    }
                }
            }
            finally
            {
                this.rulesAreBeingRun = false;
                try
                {
                    // Documents closed during the run are removed here, because changing the
                    // dictionary while it is being enumerated would throw.
                    foreach (Document document in documentsToBeRemoved)
                    {
                        this.rules.Remove(document);
                    }
                }
                finally
                {
                    this.documentsToBeRemoved.Clear();
                }
            }
        }

        internal void RemoveDocument(Document document)
        {
            if (!this.rulesAreBeingRun)
            {
                // While rules run, a closed document is only marked, so the running loop can stop
                // at its next check.
                this.rules.Remove(document);
                return;
            }
            this.documentsToBeRemoved.Add(document);
            DelayedRulesPerDocument docRules;
            if (this.rules.TryGetValue(document, out docRules))
            {
                docRules.DocumentIsClosed = true;
            }
        }

    }

    internal class DelayedRulesPerDocument
    {
        /// <summary>
        /// Parent stack
        /// </summary>
        private DelayedRuleStack delayedRuleStack;

        private Dictionary<RuleIdentifier, DelayedRule> rules =
            new Dictionary<RuleIdentifier, DelayedRule>();

        internal DelayedRulesPerDocument(DelayedRuleStack delayedRuleStack)
        {
            this.delayedRuleStack = delayedRuleStack;
        }

        internal bool DocumentIsClosed { get; set; }

        internal bool ContainsRule(ILmiRule rule)
        {
            var identifier = new RuleIdentifier(rule);
            foreach (var value in this.rules)
            {
                // Rules that have already run in this round do not count, so they can be queued
                // again.
                if (value.Value.NeedsToRun && value.Value.Identifier.Equals(identifier))
                {
                    return true;
                }
            }
            return false;
        }

        internal void AddRule(ILmiRule rule, Document document)
        {
            var ruleId = new RuleIdentifier(rule);
            // A rule already in the dictionary, even one that has run, is not replaced, so it
            // keeps NeedsToRun false for this round.
            if (!this.rules.ContainsKey(ruleId))
            {
                iLogicCentral.Instance.CIP.RuleRun(rule);
                rules[ruleId] = new DelayedRule(rule, document);
            }
        }

        /// <summary>
        /// Runs all identified rules.  Any triggers caused by rule execution will be added to the
        /// current "add-more" collection for this document.  It will also run rules recursively, until all rules no
        /// longer need to run.
        /// </summary>
        /// <param name="stackLevel">Do not run rules below this stack level, when checking for rules to
        /// run after rule execution. </param>
        internal (int, int) RunRules(int stackLevel, Document document, Autodesk.iLogic.Core.iLogicCentral iLogicCentral)
        {
            int rulesRun = 0;
            int succeeded = 0;

            var docRules = new DocumentRuleList(document);
            //cannot directly use the enumerator of _both_ document rule list and rules dictionary at the same time
            //so copy all iLogic rule items to a list and enumerate that list (the dictionary should not change in 
            //between the runs).
            List<RuleInDocument> documentIlogicRules = new List<RuleInDocument>();
            foreach (RuleInDocument iLogicRule in docRules)
            {
                documentIlogicRules.Add(iLogicRule);
            }

            HashSet<string> deletedRulesInDoc = new HashSet<string>();
            bool allRulesDeleted = false;

            //Register the internal rule delete event, which are happening without a transaction
            EventHandler<InternalRuleDeletedEventArgs> internalRuleDeleted = (sender, e) =>
                {
                    // Only deletions in this document matter, matched by reference.
                    if (ReferenceEquals(e.Rule.Document, document))
                    {
                        deletedRulesInDoc.Add(e.Rule.Name);
                    }
                };
            EventHandler<AllRulesDeletedEventArgs> allRulesDeletedEventHandler = (sender, e) =>
            {
                if (ReferenceEquals(e.Document, document))
                {
                    allRulesDeleted = true;
                }
            };

            // The handlers must be removed in finally, or they would stay attached to the static
            // events and keep capturing this run's state.
            IlogicBrowserNodeOperations.InternalRuleDeleted += internalRuleDeleted;
            IlogicBrowserNodeOperations.AllRulesDeleted += allRulesDeletedEventHandler;

            try
            {
                //Run the rules in the same order as in the rule browser
                foreach (var rule in documentIlogicRules)
                {
                    if (!deletedRulesInDoc.Contains(rule.Name))
                    {
                        RuleIdentifier ruleId = new RuleIdentifier(rule);
                        DelayedRule delayedRule;
                        if (this.rules.TryGetValue(ruleId, out delayedRule))
                        {
                            if (delayedRule.NeedsToRun)
                            {
                                rulesRun++;
                                // Only the last run's result is kept; a negative value stops the
                                // loop below.
                                succeeded = delayedRule.Run(iLogicCentral, this.delayedRuleStack, stackLevel);
                            }
                        }

                        //Directly after a damaged rule is deleted all subsequent rules of the enumeration are also invalid -
                        //but they are also removed with the deletion of the selected rule.
                        if (this.DocumentIsClosed || allRulesDeleted || succeeded < 0)
                        {
                            return (rulesRun, succeeded);
                        }
                    }
                }
            }
            finally
            {
                IlogicBrowserNodeOperations.InternalRuleDeleted -= internalRuleDeleted;
                IlogicBrowserNodeOperations.AllRulesDeleted -= allRulesDeletedEventHandler;
            }

            //Run the remaining rules programatically added
            foreach (var keyVal in this.rules)
            {
                if (keyVal.Key.IsExternal && keyVal.Value.NeedsToRun)
                {
                    rulesRun++;
                    succeeded = keyVal.Value.Run(iLogicCentral, this.delayedRuleStack, stackLevel);
                    if (this.DocumentIsClosed || succeeded < 0)
                    {
                        return (rulesRun, succeeded);
                    }
                }
            }

            return (rulesRun, succeeded);
        } //RunRules
    }

    internal class DelayedRule
    {
        private ILmiRule rule;
        private Document document;
        private RuleIdentifier identifier;
       
        internal RuleIdentifier Identifier
        {
            get
            {
                if (this.identifier == null)
                {
                    this.identifier = new RuleIdentifier(this.rule);
                }
                return this.identifier;
            }
        }

        internal bool NeedsToRun
        {
            get;
            set;
        }

        internal DelayedRule(ILmiRule rule, Document document)
        {
            this.rule = rule;
            this.document = document;
            this.NeedsToRun = true;
        }

        internal int Run(Autodesk.iLogic.Core.iLogicCentral iLogicCentral, DelayedRuleStack delayedRuleStack, int stackLevel)
        {
            var runner =
                new RuleVisitorRunner(
                    iLogicCentral, 
                    null, 
                    this.document,
                    false,
                    false
                    );
            runner.RunImmediately = true;

            int retVal = 0;

            try
            {
                // This rule is pushed while it runs and while its triggered rules run, so any
                // trigger of itself is ignored.
                delayedRuleStack.PushTriggeringRule(this);
                try
                {
                    retVal = runner.VisitRule(this.rule, this.document);
                    if (retVal < 0) // exception in runtime needs to stop the queue...
                    {
                        return retVal;
                    }
                }
                finally
                {
                    //run each rule only once in this round
                    this.NeedsToRun = false; 
                }

                // A higher Count means this rule queued new rules, and those run before the next
                // rule at this level.
                if (delayedRuleStack.Count > stackLevel + 1)
                {
                    //there are new rules in this stack level, go recursive
                    delayedRuleStack.RunRules(iLogicCentral);
                    if (delayedRuleStack.RuleRuntimeError)
                    {
                        return -1;
                    }
                }
            }
            finally
            {
                delayedRuleStack.PopTriggeringRule();
            }
            return retVal;
        }

        internal bool IsEqualTo(RuleIdentifier ruleId, Document document)
        {
            // Documents are compared by reference.
            if (document != this.document)
            {
                return false;
            }
            return ruleId.Equals(this.Identifier);
        }

        internal bool RunTriggeredRulesImmediately
        {
            get { return this.rule.RuleOptions.FireOthersImmediately; }
        }

    }

    internal class RuleIdentifier
    {
        internal bool IsExternal { get; private set; }
        internal string Name { get; private set; }

        internal RuleIdentifier(ILmiRule rule)
        {
            // In-document and external rules with the same name are distinct; names are compared
            // case-sensitively.
            this.IsExternal = rule is LmiRuleInFile;
            this.Name = rule.Name;
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            RuleIdentifier otherRule = other as RuleIdentifier;

            return this.Equals(otherRule);
        }

        public bool Equals(RuleIdentifier otherRule)
        {
            if (otherRule == null)
                return false;
            return otherRule.IsExternal == this.IsExternal &&
                otherRule.Name == this.Name;
        }

        public override int GetHashCode()
        {
            // Consistent with Equals: both the name and the external flag take part.
            return (this.Name.GetHashCode() ^ this.IsExternal.GetHashCode());
        }

    }
}

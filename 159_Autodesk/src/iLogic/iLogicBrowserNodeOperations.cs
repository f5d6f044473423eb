/*
 * A static event hub for rule browser changes. The Raise methods fire their event with a null
 * sender, and only when there are subscribers. The rename and delete notifiers update the
 * document's EventsRulesStorage before raising, so handlers see storage already changed. The
 * suppress and browser-update notifiers only raise. The argument classes carry values set once in
 * their constructors.
 */
using System;
using System.Collections.Generic;
using iLogic.RuleStorage;

namespace iLogic
{
    public static class IlogicBrowserNodeOperations
    {
        internal static event System.EventHandler<BeforeDeleteRulesEventArgs> BeforeDeleteRules;
        internal static event System.EventHandler<RuleDeletedEventArgs> RuleDeleted;
        internal static event System.EventHandler<InternalRuleDeletedEventArgs> InternalRuleDeleted;
        internal static event System.EventHandler<AllRulesDeletedEventArgs> AllRulesDeleted;
        internal static event System.EventHandler<RuleRenamedEventArgs> BeforeRuleRename;
        internal static event System.EventHandler<RuleRenamedEventArgs> RuleRenamed;
        internal static event System.EventHandler<RuleSuppressedEventArgs> RuleSuppressed;
        internal static event System.EventHandler RuleBrowserUpdate;

        internal static void RaiseBeforeDeleteRules(Inventor.Document doc, List<RuleInDocument> rules)
        {
            // The null check skips the call when nothing is subscribed, which would otherwise
            // throw.
            if (IlogicBrowserNodeOperations.BeforeDeleteRules != null)
                IlogicBrowserNodeOperations.BeforeDeleteRules((object)null, new BeforeDeleteRulesEventArgs(doc, rules));
        }

        internal static void RaiseRuleDeleted(string ruleName)
        {
            if (IlogicBrowserNodeOperations.RuleDeleted != null)
                IlogicBrowserNodeOperations.RuleDeleted((object)null, new RuleDeletedEventArgs(ruleName));
        }

        internal static void RaiseInternalRuleDeleted(RuleInDocument rule, bool isInteractive)
        {
            if (IlogicBrowserNodeOperations.InternalRuleDeleted != null)
                IlogicBrowserNodeOperations.InternalRuleDeleted((object)null, new InternalRuleDeletedEventArgs(rule, isInteractive));
        }

        internal static void RaiseAllRulesDeleted(Inventor.Document doc)
        {
            if (IlogicBrowserNodeOperations.AllRulesDeleted != null)
                IlogicBrowserNodeOperations.AllRulesDeleted((object)null, new AllRulesDeletedEventArgs(doc));
        }

        internal static void RaiseBeforeRuleRename(Inventor.Document doc, string oldName, string newName)
        {
            if (IlogicBrowserNodeOperations.BeforeRuleRename != null)
                IlogicBrowserNodeOperations.BeforeRuleRename((object)null, new RuleRenamedEventArgs(doc, oldName, newName));
        }

        private static void RaiseRuleRenamed(Inventor.Document doc, string oldName, string newName)
        {
            if (IlogicBrowserNodeOperations.RuleRenamed != null)
                IlogicBrowserNodeOperations.RuleRenamed((object)null, new RuleRenamedEventArgs(doc, oldName, newName));
        }

        private static void RaiseRuleSuppressed(string ruleName, bool suppressed)
        {
            if (IlogicBrowserNodeOperations.RuleSuppressed != null)
                IlogicBrowserNodeOperations.RuleSuppressed((object)null, new RuleSuppressedEventArgs(ruleName, suppressed));
        }

        private static void RaiseRuleBrowserUpdate()
        {
            // Handlers receive null as their EventArgs and must not read from it.
            if (IlogicBrowserNodeOperations.RuleBrowserUpdate != null)
                IlogicBrowserNodeOperations.RuleBrowserUpdate((object)null, (EventArgs)null);
        }

        internal static void RuleRenameNotify(Inventor.Document doc, string oldName, string newName)
        {
            // Storage is renamed before RuleRenamed fires, so handlers already see the new name in
            // storage.
            new EventsRulesStorage(doc).RenameRule(oldName, newName);
            IlogicBrowserNodeOperations.RaiseRuleRenamed(doc, oldName, newName);
        }

        internal static void RuleDeleteNotify(Inventor.Document doc, string ruleName)
        {
            // The rule is removed from storage before RuleDeleted fires, so handlers cannot find
            // it there.
            new EventsRulesStorage(doc).DeleteRule(ruleName);
            IlogicBrowserNodeOperations.RaiseRuleDeleted(ruleName);
        }

        /// <summary>
        /// This only raises RuleSuppressed and changes no storage.
        /// </summary>
        internal static void RuleSuppressNotify(Inventor.Document doc, string ruleName, bool suppressed)
        {
            IlogicBrowserNodeOperations.RaiseRuleSuppressed(ruleName, suppressed);
        }

        internal static void RuleBrowserUpdateNotify()
        {
            IlogicBrowserNodeOperations.RaiseRuleBrowserUpdate();
        }
    }

    public class RuleDeletedEventArgs : EventArgs
    {
        public string RuleName { get; }

        internal RuleDeletedEventArgs(string ruleName)
        {
            this.RuleName = ruleName;
        }
    }

    internal class InternalRuleDeletedEventArgs : EventArgs
    {
        internal RuleInDocument Rule { get; }

        internal bool IsInteractive { get; }

        internal InternalRuleDeletedEventArgs(RuleInDocument rule, bool isInteractive)
        {
            this.Rule = rule;
            this.IsInteractive = isInteractive;
        }
    }

    internal class AllRulesDeletedEventArgs : EventArgs
    {
        internal Inventor.Document Document { get; }

        internal AllRulesDeletedEventArgs(Inventor.Document doc)
        {
            this.Document = doc;
        }
    }

    internal class BeforeDeleteRulesEventArgs : EventArgs
    {
        internal Inventor.Document Document { get; }

        /// <summary>
        /// Holds the caller's list itself, so a handler's changes to it are seen by the code that
        /// raised the event.
        /// </summary>
        internal List<RuleInDocument> Rules { get; }

        internal BeforeDeleteRulesEventArgs(Inventor.Document doc, List<RuleInDocument> rules)
        {
            this.Document = doc;
            this.Rules = rules;
        }
    }

    public class RuleRenamedEventArgs : EventArgs
    {
        /// <summary>
        /// The private setters are assigned only in the constructor, so the values stay fixed after
        /// the event is raised.
        /// </summary>
        public Inventor.Document Document { get; private set; }
        public string OldName { get; private set; }
        public string NewName { get; private set; }
        internal RuleRenamedEventArgs(Inventor.Document doc, string oldName, string newName)
        {
            Document = doc;
            OldName = oldName;
            NewName = newName;
        }
    }

    public class RuleSuppressedEventArgs : EventArgs
    {
        public string RuleName { get; private set; }
        public bool Suppressed { get; private set; }
        internal RuleSuppressedEventArgs(string ruleName, bool suppressed)
        {
            RuleName = ruleName;
            Suppressed = suppressed;
        }
    }
}

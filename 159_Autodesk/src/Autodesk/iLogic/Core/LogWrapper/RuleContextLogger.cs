using System.Collections.Generic;
using Autodesk.iLogic.Core.EventsFireRules;
using Autodesk.iLogic.Core.Resources;
using iLogic;
using Inventor;
using NLog;
using LoggerMessages = Autodesk.iLogic.Core.Resources.LoggerMessages;

namespace Autodesk.iLogic.Core.LogWrapper
{
    using RuleStorage = global::iLogic.RuleStorage;

    /// <summary>
    /// This class logs when a rule is explicitly run by the user, or automatically due to an
    /// Inventor event or by parameter change.
    /// </summary>
    internal static class RuleContextLogger
    {
        /// <summary>
        /// Records whether a separator line has been written since the last time a rule was
        /// run explicitly or automatically in response to a parameter change or Inventor event.
        /// If, for example, a rule calls another rule, the separator line will be written only
        /// once, at the beginning before the first rule runs.
        /// </summary>
        private static bool _loggedAMessageInRuleGroup;
        /// <summary>
        /// Counts the separator lines written so far. It is incremented only when a separator is
        /// actually logged, so the number passed into the separator format rises by one per
        /// top-level rule group.
        /// </summary>
        private static int _topLevelInvocationCount;

        /// <summary>
        /// If some rule A triggers the running of another rule B, rule B will be at a higher
        /// level than rule A. The level is intended to give a visual indication of the start and
        /// stop of a nested rule execution. A top-level rule triggered, for example, by parameter
        /// change, will have level zero. A rule running directly as a result of a parameter
        /// change triggers B, will have level 1.
        /// </summary>
        private static int _nestedRuleInvocationLevel;

        /// <summary>
        /// Each entry is the reason the innermost pending rule run is happening. The Enter methods
        /// push onto it and ExitCurrentContext pops, so callers must pair them.
        /// </summary>
        private static readonly Stack<ContextData> ContextStack = new Stack<ContextData>();
        /// <summary>
        /// Groups are nested in strict LIFO order. A new entry is pushed only when the requested
        /// mode differs from the top group's mode. Two non-delayed starts in a row share one entry
        /// and bump its stack level instead.
        /// </summary>
        private static readonly Stack<RulesRegisteredForLaterRun> RegisteredRuleGroups = new Stack<RulesRegisteredForLaterRun>();
        private static readonly RuleStatusBarText StatusBarText = new RuleStatusBarText();

        internal static Stack<ContextData> Context
        {
            get { return ContextStack; }
        }

        internal static ContextData CurrentContext
        {
            get
            {
                if (ContextStack.Count > 0)
                {
                    return ContextStack.Peek();
                }
                return null;
            }
        }

        internal static int NestedRuleInvocationLevel
        {
            get { return _nestedRuleInvocationLevel; }
        }

        internal static void EnterParameterChange(Document document, Parameter parameter)
        {
            EnterContext(new ContextData(parameter, document));
        }

        internal static void EnterEventRun(Document document, InventorEventCode eventCode, InventorDocumentTypes documentTypes)
        {
            EnterContext(new ContextData(eventCode, documentTypes, document));
        }

        internal static void EnterExplicitRun(Document document)
        {
            EnterContext(new ContextData(document));
        }

        private static void EnterContext(ContextData contextData)
        {
            ContextStack.Push(contextData);
        }

        /// <summary>
        /// Popping an empty stack is ignored rather than throwing. An unmatched exit is therefore
        /// harmless, but it can hide a missing Enter call.
        /// </summary>
        internal static void ExitCurrentContext()
        {
            if (ContextStack.Count > 0)
            {
                ContextStack.Pop();
            }
        }

        /// <summary>
        /// Indicates that when a rule is run (often indirectly), the entry to the rule should
        /// be recorded along with information about the context and the reason the rule
        /// is being run.
        /// </summary>
        /// <remarks>
        /// A group is either in delayed rule running mode, in which case the entry and exit logging
        /// of the rules will be delayed until later when the group ends, or in immediate running
        /// mode when the rule entry and exit are actively logged for rules called within the group.
        /// Starting a non-delayed group while a non-delayed group is already in progress only
        /// nests that group one level deeper.
        /// </remarks>
        internal static void StartRegisteredRuleGroup(bool inDelayedRuleRunningMode = false)
        {
            RulesRegisteredForLaterRun lastGroup = null;
            if (RegisteredRuleGroups.Count > 0)
            {
                // This is really only a "last" group if it is a group that has started but not
                // ended.
                lastGroup = RegisteredRuleGroups.Peek();
            }
            else
            {
                // This is the first group for this "event" (parameter change, etc.), so clear
                // the flag that tells us if the separator line has been written.
                _loggedAMessageInRuleGroup = false;
            }

            // A delayed group started while another delayed group is on top is neither pushed nor
            // counted. One EndRegisteredRuleGroup call then pops that outer delayed group.
            if (lastGroup == null || lastGroup.InDelayedRuleRunningMode != inDelayedRuleRunningMode)
            {
                var group = new RulesRegisteredForLaterRun(inDelayedRuleRunningMode);
                RegisteredRuleGroups.Push(group);
            }
            else
            {
                // We want to start the same type of group that is already in progress, so
                // instead of starting a new one we just nest one level more.
                if (!lastGroup.InDelayedRuleRunningMode)
                {
                    lastGroup.IncrementStackLevel();
                }
            }
        }

        internal static void EndRegisteredRuleGroup()
        {
            if (RegisteredRuleGroups.Count > 0)
            {
                RulesRegisteredForLaterRun currentGroup = RegisteredRuleGroups.Peek();
                // Note: in the normal (non-delayed) group, we get a bunch of nested groups so must
                // "end" the right number of times before we are really dealing to the last and
                // outside-most group.
                if (currentGroup.InDelayedRuleRunningMode || currentGroup.DecrementStackLevel() == 0)
                {
                    RegisteredRuleGroups.Pop();
                    // Member edit scopes are restored only when the outermost group has ended.
                    if (RegisteredRuleGroups.Count == 0)
                    {
                        // Not nested anymore.
                        iLogicCentral.Instance.ModelStatesRulesScope.RestoreMemberEditScopes();
                    }
                }
            }
        }

        internal static void RegisterRuleForLaterRun(ILmiRule rule)
        {
            // When entry and exit logging is off there is nothing to attribute, so nothing is
            // recorded.
            if (LoggerFactory.RuleEntryExitMessageLevel == LogLevel.Off)
                return;

            // A rule registered outside any group is dropped silently.
            if (RegisteredRuleGroups.Count > 0)
            {
                // Note: here we don't need to pass the context. The group reads the current
                // context itself.
                RegisteredRuleGroups.Peek().RegisterRuleForLaterRun(rule);
            }
        }

        private static List<ContextData> GetRegisteredContexts(ILmiRule rule)
        {
            if (RegisteredRuleGroups.Count > 0)
            {
                return RegisteredRuleGroups.Peek().GetContexts(rule);
            }
            return null;
        }

        /// <summary>
        /// Since rules can now be nested, a new recursive rule call can be started at any time,
        /// and we no longer have to check whether a rule is ending and another is starting.
        /// </summary>
        internal static void LogRuleEntry(ILmiRule rule, string ruleDocDisplayName)
        {
           StatusBarText.ShowRuleEntry(rule, ruleDocDisplayName);

            LogLevel messageLevel = LoggerFactory.RuleEntryExitMessageLevel;
            if (messageLevel == LogLevel.Off)
                return;

            Logger l = LoggerFactory.Logger;

            PossiblyLogSeparatorMessage();

            if (rule is RuleStorage.RuleInDocument)
            {
                l.Log(messageLevel, LoggerMessages.EnteringRule, rule.Name, ruleDocDisplayName);
            }
            else
            {
                l.Log(messageLevel, LoggerMessages.EnteringExternalRule, rule.Name, ruleDocDisplayName);
            }

            // Contexts registered for this rule in the current group.
            var allContexts = GetRegisteredContexts(rule);
            // This falls back to the innermost context only when the group has nothing stored for
            // this rule. A rule that has registered contexts is logged with all of them and never
            // with the current context.
            if (allContexts == null && ContextStack.Count > 0)
            {
                // Note: it is possible that Inventor events raised while calling Inventor interface
                // methods from iLogic can get this far with no context. For example, if we call
                // DrawingView.Clone in a drawing from iLogic, it can raise the Activate View event.
                // Without the check for an empty ContextStack, Peek could fail with a
                // System.InvalidOperationException ("Stack empty").
                ContextData currentContext = ContextStack.Peek();
                allContexts = new List<ContextData>() { currentContext };
            }

            if (allContexts != null)
            {
                foreach (var context in allContexts)
                {
                    if (context.ContextType == ContextType.ParameterChange)
                    {
                        Parameter param = context.ChangingParam;
                        l.Log(messageLevel, LoggerMessages.TriggerByParameter, param.Name, CadDocUtil.DisplayNameExt(context.Document), GetParameterDisplayValue(param));
                    }
                    else if (context.ContextType == ContextType.Event)
                    {
                        string eventName = InventorEventNames.GetName(context.EventInfo.EventCode);
                        InventorDocumentTypes eventScope = context.EventInfo.Scope;
                        string docName = (eventScope == InventorDocumentTypes.None) ? CadDocUtil.DisplayNameExt(context.Document)
                            : InventorEventNames.GetEventScopeName(eventScope);
                        l.Log(messageLevel, LoggerMessages.TriggerByEvent, eventName, docName);
                    }
                }
            }

            // The level rises only after the entry lines are written, so a rule's own trigger
            // lines are logged at its caller's level. It is not raised while logging is off.
            _nestedRuleInvocationLevel++;
        }

        /// <summary>
        /// The status bar is restored before the logging-level check, so it stays balanced with
        /// ShowRuleEntry even when logging is off.
        /// </summary>
        internal static void LogRuleExit(ILmiRule rule, string docDisplayName)
        {
            StatusBarText.ShowRuleExit();

            LogLevel messageLevel = LoggerFactory.RuleEntryExitMessageLevel;
            if (messageLevel == LogLevel.Off)
                return;

            // The level is clamped at zero. An exit logged while entry logging was off cannot push
            // it negative.
            if (_nestedRuleInvocationLevel > 0)
            {
                _nestedRuleInvocationLevel--;
            }

            Logger l = LoggerFactory.Logger;
            // A failure while writing the exit line is swallowed so that it cannot escape from the
            // rule's exit path. The level has already been decremented by this point.
            try
            {
                if (rule is RuleStorage.RuleInDocument)
                {
                    l.Log(messageLevel, LoggerMessages.ExitingRule, rule.Name, docDisplayName);
                }
                else
                {
                    // The leaving external rule message shows the short file name. This is because
                    // external and vba rules do not have a name field embedded in them.
                    l.Log(messageLevel, LoggerMessages.ExitingExternalRule, rule.Name, docDisplayName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This method writes a separator line if one has not been already written
        /// since the last time a rule was run explicitly or automatically in response
        /// to a parameter change or Inventor event. If, for example, a rule calls
        /// another rule, the separator line will be written only once, at the beginning
        /// before the first rule runs.
        /// </summary>
        internal static void PossiblyLogSeparatorMessage()
        {
            if (!_loggedAMessageInRuleGroup)
            {
                // A blank or empty separator setting disables separators. In that case the flag
                // stays false and the counter does not advance.
                if (!string.IsNullOrWhiteSpace(LoggerFactory.SeparatorLine))
                {
                    Logger l = LoggerFactory.Logger;

                    _topLevelInvocationCount++;

                    // The running count is passed as the format argument of the separator text, so
                    // successive groups can be numbered 1, 2, 3 and so on.
                    l.Log(LogLevel.Info, LoggerFactory.SeparatorLine, _topLevelInvocationCount);

                    _loggedAMessageInRuleGroup = true;
                }
            }
        }

        private static string GetParameterDisplayValue(Parameter parameter)
        {
            // Use of CadParamWithExpression encapsulates some specific cases
            // for display that need to be the same as show when editing
            // parameters in the Inventor GUI.
            var expWrapper = new CadParamWithExpression(parameter);
            return expWrapper.ExpressionForDisplay;
        }
    }

    /// <summary>
    /// Stores why a rule is being run: an explicit run, a parameter change (with the parameter), or
    /// an event (with its code and scope). Instances are compared by value so that duplicates can
    /// be filtered out of registration lists.
    /// </summary>
    internal class ContextData
    {
        internal ContextType ContextType { get; }

        internal Document Document { get; }
        internal EventCodeAndScope EventInfo { get; }
        internal Parameter ChangingParam { get; }

        internal ContextData(InventorEventCode eventCode, InventorDocumentTypes docType, Document document)
            : this(document)
        {
            EventInfo = new EventCodeAndScope(eventCode, docType);
            ContextType = ContextType.Event;
        }

        internal ContextData(Parameter changingParam, Document document)
            : this(document)
        {
            ChangingParam = changingParam;
            ContextType = ContextType.ParameterChange;
        }

        internal ContextData(Document document)
        {
            Document = document;
            ContextType = ContextType.ExplicitInvoke;
        }

        public override bool Equals(object other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (GetType() != other.GetType()) return false;
            var contextData = other as ContextData;
            return Equals(contextData);
        }

        public bool Equals(ContextData other)
        {
            if (other == null) return false;
            if (ContextType != other.ContextType) return false;
            // Document and parameter are compared by reference with the == operator, not by name.
            if (Document != other.Document) return false;
            if (ChangingParam != other.ChangingParam) return false;
            if (EventInfo == null && other.EventInfo == null)
            {
                // If ContextType is ParameterChange, we'll end up here.
                return true;
            }
            if (EventInfo == null || other.EventInfo == null) return false;
            if (EventInfo.EventCode == other.EventInfo.EventCode
                && EventInfo.Scope == other.EventInfo.Scope) return true;
            return false;
        }
    }

    internal class EventCodeAndScope
    {
        // The event code such as InventorEventCode.OnSave.
        internal InventorEventCode EventCode { get; }

        // The scope when the event is one that takes a scope. For opening a file,
        // scope would be the type of file, such as when InventorDocumentTypes.Assembly
        // is passed on an OnOpenDocument event, the rules will only run on an assembly file.
        internal InventorDocumentTypes Scope { get; }

        internal EventCodeAndScope(InventorEventCode eventCode, InventorDocumentTypes docType)
        {
            EventCode = eventCode;
            Scope = docType;
        }
    }

    internal class RulesRegisteredForLaterRun
    {
        private int _stackLevel;
        /// <summary>
        /// Document rules are keyed through a RuleInDocumentForEqualsTest wrapper, so equal rules
        /// map to the same list even when the rule objects differ.
        /// </summary>
        private readonly Dictionary<RuleStorage.RuleInDocumentForEqualsTest, List<ContextData>> _registeredDocRules
            = new Dictionary<RuleStorage.RuleInDocumentForEqualsTest, List<ContextData>>();
        private readonly Dictionary<LmiRuleInFile, List<ContextData>> _registeredExternalRules
            = new Dictionary<LmiRuleInFile, List<ContextData>>();

        internal bool InDelayedRuleRunningMode { get; }

        internal RulesRegisteredForLaterRun(bool inDelayedRuleRunningMode)
        {
            InDelayedRuleRunningMode = inDelayedRuleRunningMode;
            // A new group counts as one level, which matches the single Start call that created
            // it.
            _stackLevel = 1;
        }

        internal void IncrementStackLevel()
        {
            _stackLevel++;
        }

        internal int DecrementStackLevel()
        {
            if (_stackLevel > 0)
            {
                _stackLevel--;
            }
            return _stackLevel;
        }

        internal void RegisterRuleForLaterRun(ILmiRule rule)
        {
            if (LoggerFactory.RuleEntryExitMessageLevel == LogLevel.Off)
                return;

            var currentContext = RuleContextLogger.CurrentContext;
            if (currentContext != null)
            {
                var doc = rule as RuleStorage.RuleInDocument;
                if (doc != null)
                {
                    var key = new RuleStorage.RuleInDocumentForEqualsTest(doc);
                    if (!_registeredDocRules.TryGetValue(key, out var value))
                    {
                        value = new List<ContextData>();
                        _registeredDocRules[key] = value;
                    }
                    // The same context is stored at most once per rule. A rule registered several
                    // times for one parameter change therefore logs that trigger only once.
                    if (!value.Contains(currentContext))
                    {
                        value.Add(currentContext);
                    }
                    return;
                }
                else if (rule is LmiRuleInFile file)
                {
                    if (!_registeredExternalRules.TryGetValue(file, out var value))
                    {
                        value = new List<ContextData>();
                        _registeredExternalRules[file] = value;
                    }
                    if (!value.Contains(currentContext))
                    {
                        value.Add(currentContext);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the contexts registered in this group for the specified rule, and
        /// removes them from the group.
        /// </summary>
        /// <param name="rule"></param>
        /// <returns>
        /// A collection with contexts for the specified rule, or null if none were registered.
        /// </returns>
        internal List<ContextData> GetContexts(ILmiRule rule)
        {
            List<ContextData> contextData = null;
            if (rule is RuleStorage.RuleInDocument doc)
            {
                if (_registeredDocRules.Count == 0) return null;
                var key = new RuleStorage.RuleInDocumentForEqualsTest(doc);
                if (_registeredDocRules.TryGetValue(key, out contextData))
                {
                    // Contexts are removed as they are read, so a second entry of the same rule in
                    // the group falls back to the current context.
                    _registeredDocRules.Remove(key);
                }
            }
            else
            {
                if (_registeredExternalRules.Count == 0) return null;
                if (rule is LmiRuleInFile file)
                {
                    if (_registeredExternalRules.TryGetValue(file, out contextData))
                    {
                        _registeredExternalRules.Remove(file);
                    }
                }
            }
            return contextData;
        }
    }

    /// <summary>
    /// Wrapper class responsible for updating the Inventor status bar message at rule entry
    /// and exit.
    /// </summary>
    internal class RuleStatusBarText
    {
        /// <summary>
        /// Holds the messages this class has set, one per running rule, innermost on top. The
        /// baseline is the text that was showing before the outermost rule started.
        /// </summary>
        private readonly Stack<string> _statusMessages = new Stack<string>();
        private string _baselineMessage = string.Empty;

        private Inventor.Application _app;
        private bool _haveApp;
        private Inventor.Application Application
        {
            get
            {
                // The flag caches a null result as well, so the application is looked up only once
                // even when none is available.
                if (!_haveApp)
                {
                    _app = iLogicCentral.Instance.Application;
                    _haveApp = true;
                }
                return _app;
            }
        }

        internal void ShowRuleEntry(ILmiRule rule, string ruleDocDisplayName)
        {
            Inventor.Application app = Application;
            if (app == null)
                return;

            if (_statusMessages.Count == 0)
            {
                // The pre-existing text is captured only at the outermost entry, so it can be
                // restored when the last rule exits.
                _baselineMessage = app.StatusBarText;
            }

            string msg;
            if (rule is RuleStorage.RuleInDocument)
            {
                msg = string.Format(LoggerMessages.RunningRuleStatus, rule.Name, ruleDocDisplayName);
            }
            else
            {
                // For external, we only have the file path.
                msg = string.Format(LoggerMessages.RunningExternalRuleStatus, rule.Name);
            }
            app.StatusBarText = msg;
            _statusMessages.Push(msg);
        }

        internal void ShowRuleExit()
        {
            Inventor.Application app = Application;
            if (app == null)
                return;

            if (_statusMessages.Count > 0)
            {
                string currentMessage = app.StatusBarText;
                string removedMessage = _statusMessages.Pop();
                // The status bar is restored only when it still shows this rule's message. The
                // stack is popped either way, which keeps entry and exit balanced.
                if (currentMessage == removedMessage)
                {
                    string newMessage = _baselineMessage;
                    if (_statusMessages.Count > 0)
                    {
                        newMessage = _statusMessages.Peek();
                    }
                    app.StatusBarText = newMessage;
                }
                else
                {
                    // This happens when the Inventor status bar message has changed
                    // by some other means between when we set the rule running
                    // status message at rule entry and reset when at rule exit.
                    // In that case the status bar message is left as it is.
                }
            }
        }
    }
}

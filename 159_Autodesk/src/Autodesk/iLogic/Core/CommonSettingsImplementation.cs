/*
 * Holds the session's iLogic options as settable properties; the list and extension properties
 * start non-null, so callers can add to them at once. Setting ExternalRuleDirs raises nothing by
 * itself: a caller must call OnExternalRuleDirsChanged afterwards for subscribers to hear of it.
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Interfaces;
using iLogic;

namespace Autodesk.iLogic.Core
{
    /// <summary>
    /// The iLogic options of this session.
    /// </summary>
    internal class CommonSettingsImplementation : CommonSettings
    {
        public string AddinPath { get; set; }

        public IList<string> ExternalRuleDirs { get; set; } = new List<string>();

        public IList<string> ExternalRuleFilenames { get; set; } = new List<string>();

        public string ExternalRuleCurrentDir { get; set; }

        public string ExternalRuleDefaultExtension { get; set; } = ExternalRuleFinder.DefaultExtension;

        public event EventHandler ExternalRuleDirsChanged;

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        public void OnExternalRuleDirsChanged()
        {
            ExternalRuleDirsChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool RulesOnEventsEnabled { get; set; } = true;

        public RulesOnEventsFilter RulesOnEventsFilter { get; set; }

        public bool RuleInspectionEnabled { get; set; }

        public ExcelEngine ExcelEngine { get; set; }
    }
}

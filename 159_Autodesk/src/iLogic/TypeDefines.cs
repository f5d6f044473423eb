using System;
using System.Collections.Generic;

#region iLogic-specific enums replacing what are still Inventor types in the 1.5.0 version
namespace iLogic
{
    static class RuleConstants
    {
        internal const string CompileError = @"Compile Error";
    }

    /// <summary>
    /// Unknown is -1, so Part is 0, Assembly 1, Drawing 2 and DrawingDWG 3. These differ from the
    /// InventorDocumentTypes flag values (1, 2, 4) and must not be cast between the two.
    /// </summary>
    enum InventorDocType : int { Unknown = -1, Part, Assembly, Drawing, DrawingDWG };

    /// <summary>
    /// Every special status is negative. RuleRunNotRequired is not a failure, so code checking for
    /// errors must not treat all negative values alike.
    /// </summary>
    struct RuleEvalStatus
    {
        // iLogic always adds error to list on this - and it does so at time of rule setup and compile, not run time
        internal const int CompileException = -1;

        // The rule doesn't compile, but we won't throw an exception in
        // that case.  Rather, we'll just return this value.
        internal const int CompileError = -2;

        // Inventor has turned off all rule evaluation for security reasons.
        internal const int DisabledForSecurity = -3;

        // This is a special value we can return to indicate that we
        // shoudn't even consider it as a failure or an exception.
        internal const int RuleRunNotRequired = -4;

        // An IExternalRule was specified with LocalRule but not found.
        internal const int ExternalRuleNotFound = -5;

        internal int status;
        internal int errLineNum;
    };
    internal enum ParameterExpressionFormat
    {
        Unknown,
        Decimal,
        Fractional,
        Architectural,
        UsingUnsupportedFunction, // parameter expression uses functions we don't yet support such as cos()
        Text,
        Boolean,
    };

    /// <summary>
    /// DoubleParameter is 0, so an unassigned value of this type reads as a double parameter.
    /// </summary>
    public enum ParameterDataType
    {
        DoubleParameter,
        StringParameter,
        BooleanParameter
    };
}
#endregion

namespace Autodesk.iLogic.Core
{
    interface CommonSettings
    {
        string AddinPath { get; set; }

        #region ExternalRuleDirs property as knowledge of ExternalRules folder
        IList<string> ExternalRuleDirs { get; set; }
        IList<string> ExternalRuleFilenames { get; set; }
        string ExternalRuleCurrentDir { get; set; }
        string ExternalRuleDefaultExtension { get; set; }

        event EventHandler ExternalRuleDirsChanged;
        void OnExternalRuleDirsChanged();
        #endregion
        bool RulesOnEventsEnabled { get; set; }
        RulesOnEventsFilter RulesOnEventsFilter { get; set; }
        bool RuleInspectionEnabled { get; set; }

        Autodesk.iLogic.Interfaces.ExcelEngine ExcelEngine { get; set; }

    }
}

using Autodesk.iLogic.Core;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// A rule with the document it runs for and the arguments it gets: what the rule runner hands
    /// to the edit-and-run object, and what a running rule collects when it triggers other rules.
    /// </summary>
    internal class RuleRunningContext
    {
        private readonly iLogicCentral m_iLogicCentral;

        internal RuleRunningContext(ILmiRule rule, iLogicCentral iLogicCentral, Document doc)
        {
            Rule = rule;
            Document = doc;
            m_iLogicCentral = iLogicCentral;
        }

        internal ILmiRule Rule { get; }

        internal Document Document { get; }

        internal NameValueMap RuleArguments { get; set; }

        /// <summary>
        /// Runs the rule through the edit-and-run object, which then saves the rule's parameter
        /// list and code; its triggered rules run after it.
        /// </summary>
        internal RuleEvalStatus RuleRun(RuleEditAndRun ruleEdRun)
        {
            var ruleEvalCont = new RuleEvalContainer(Rule, Document, null) { RuleArguments = RuleArguments };
            try
            {
                return ruleEdRun.RuleInitialEval(Rule, ruleEvalCont, ruleEvalCont.Errors);
            }
            finally
            {
                ruleEvalCont.Detach();
            }
        }

        /// <summary>
        /// Compiles the rule without running it; its compile errors go to the error list. With
        /// saveState, the code and parameter list of a rule that compiles are saved as a run
        /// saves them.
        /// </summary>
        internal RuleEvalStatus RuleCompile(bool saveState, RuleEvalErrorList errors)
        {
            var ruleEvalCont = new RuleEvalContainer(Rule, Document, errors);
            try
            {
                RuleEvalStatus status = ruleEvalCont.CompileRule();
                if (saveState && status.status == 0)
                    RuleEditAndRun.RuleSaveStateAfterChange(ruleEvalCont);
                return status;
            }
            finally
            {
                ruleEvalCont.Detach();
            }
        }

        /// <summary>
        /// Builds the rule's code and parameter list when the stored ones are from an older
        /// version or missing, without running the rule.
        /// </summary>
        internal static RuleEvalStatus PreProcessIfNeeded(ILmiRule rule, Document doc, RuleEvalErrorList errors)
        {
            if (rule.VersionIsCurrent && rule.HasRuleExecText())
                return new RuleEvalStatus();

            var ruleEvalCont = new RuleEvalContainer(rule, doc, errors);
            try
            {
                RuleEvalStatus status = ruleEvalCont.PreprocessRule();
                if (status.status == 0)
                    RuleEditAndRun.RuleSaveStateAfterChange(ruleEvalCont);
                return status;
            }
            finally
            {
                ruleEvalCont.Detach();
            }
        }
    }
}

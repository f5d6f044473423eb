/*
 * Evaluates a rule against a document, then stores the compile results back into the rule: used
 * parameters, exec text, version and referenced assemblies. RuleInitialEval and RuleEval first
 * call SaveSilentOperation, then evaluate through a RuleAndTriggeredEval. The results are saved
 * only when evaluation returns status 0. The writes happen inside an Inventor transaction unless
 * an identified transaction is already open. m_doc is shared with RuleAndTriggeredEval, which
 * repoints it while running triggered rules.
 */
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.LogWrapper;
using Autodesk.iLogic.Core.Resources;
using Inventor;
using System.Collections.Generic;
using iLogic.RuleStorage;

namespace iLogic
{
    class RuleEditAndRun
    {
        /// <summary>
        /// Document that new containers are built against. RuleAndTriggeredEval switches it
        /// temporarily and restores it.
        /// </summary>
        Document m_doc;

        internal RuleEditAndRun(Document doc)
        {
            m_doc = doc;
        }

        internal Document Document { get => m_doc; set => m_doc = value; }

        /// <summary>
        /// A caller-supplied container is used as is; otherwise one is built from the rule and the
        /// error list.
        /// </summary>
        internal RuleEvalStatus RuleInitialEval(ILmiRule rule,
            RuleEvalContainer ruleEvalCont, RuleEvalErrorList ruleEvalErrors)
        {
            iLogicCentral.Instance.Addin.SaveSilentOperation();

            var retCNEvalStatus = new RuleEvalStatus();

            if (ruleEvalCont != null)
            {
                retCNEvalStatus = RuleEvalAndSaveStateAfterChange(ruleEvalCont);
            }
            else
            {
                retCNEvalStatus = RuleEvalAndSaveStateAfterChange(rule, ruleEvalErrors);
            }

            return retCNEvalStatus;
        }

        internal RuleEvalStatus RuleEval(ILmiRule rule)
        {
            iLogicCentral.Instance.Addin.SaveSilentOperation();

            // Straight VB rules return a default status here with no evaluation or save. Through
            // RuleInitialEval they still reach the save step, because RuleEvaluate skips only
            // EvalRule.
            if (rule.RuleOptions.IsStraightVb)
                return new RuleEvalStatus();

            var ret = RuleEvalAndSaveStateAfterChange(rule, null);
            return ret;
        }

        private RuleEvalStatus RuleEvalAndSaveStateAfterChange(ILmiRule rule, RuleEvalErrorList ruleEvalErrors)
        {
            // A container created here is detached in the finally block even if evaluation throws.
            // Containers passed into RuleInitialEval are not detached by this class.
            var ruleEvalCont = new RuleEvalContainer(rule, m_doc, ruleEvalErrors);
            try
            {
                return RuleEvalAndSaveStateAfterChange(ruleEvalCont);
            }
            finally
            {
                ruleEvalCont.Detach();
            }
        }

        private RuleEvalStatus RuleEvalAndSaveStateAfterChange(RuleEvalContainer ruleEvalCont)
        {
            var retCNEvalStatus = RuleEvaluate(ruleEvalCont);
            if (retCNEvalStatus.status != 0)
                return retCNEvalStatus;

            RuleSaveStateAfterChange(ruleEvalCont);
            return retCNEvalStatus;
        }

        internal RuleEvalStatus RuleEvaluate(RuleEvalContainer ruleEvalCont)
        {
            var rule = ruleEvalCont.Rule;

            // A new evaluator per call, so queued triggered rules never carry over between
            // evaluations.
            var rtd = new RuleAndTriggeredEval(ruleEvalCont, this);

            var retCNEvalStatus = new RuleEvalStatus();
            if (!rule.RuleOptions.IsStraightVb)
            {
                retCNEvalStatus = rtd.EvalRule();
                if (retCNEvalStatus.status != 0)
                {
                    return retCNEvalStatus;
                }
            }

            // Reached on success or for straight VB rules; a failing status returns before Clear.
            rtd.Clear();
            return retCNEvalStatus;
        }

        internal static void RuleSaveStateAfterChange(RuleEvalContainer ruleEvalCont)
        {
            var rule = ruleEvalCont.Rule;

            RuleInDocument ruleInDoc = rule as RuleInDocument;

            Transaction trans = null;
            var transacManager = iLogicCentral.Instance.InventorServerObject.TransactionManager;
            // A transaction is opened only for document rules and only when no identified
            // transaction is active. It is aborted and the exception rethrown on failure, and
            // ended on success.
            if ((ruleInDoc != null) && !TransactionUtil.InIdentifiedTransaction(transacManager))
            {
                Document doc = ruleInDoc.Document;

                trans = transacManager.StartTransaction((_Document)doc, TransactionNames.iLogicRuleParameters);
            }

            try
            {
                RuleNodeUpdateParamListsAfterCompile(rule, ruleEvalCont, iLogicCentral.Instance, null);
                RuleNodeUpdateCodeAfterCompile(rule, ruleEvalCont, null);
            }
            catch
            {
                if (trans != null)
                {
                    trans.Abort();
                }
                throw;
            }
            if (trans != null)
            {
                trans.End();
            }
        }

        internal static void RuleNodeUpdateCodeAfterCompile(ILmiRule rule,
            RuleEvalContainer ruleCont, Utility.ConditionalTransaction conditionalTransaction)
        {
            // Nothing is written unless the exec string is new. The conditional transaction is
            // started only when there is something to write.
            if (ruleCont.RuleStringForExecIsNew)
            {
                if (conditionalTransaction != null)
                {
                    conditionalTransaction.EnsureStarted();
                }
                rule.RuleExecText = ruleCont.RuleStringForExec;
                rule.SetCurrentVersion();
                rule.SetRefAssems(ruleCont.get_DllsToLoad(false));
            }
        }

        internal static void RuleNodeMarkCompileError(ILmiRule rule)
        {
            rule.HasCompileError = true;
        }

        internal static void RuleNodeUpdateParamListsAfterCompile(ILmiRule rule,
            RuleEvalContainer ruleCont, iLogicCentral iLogicCentral,
            Utility.ConditionalTransaction conditionalTransaction)
        {
            var rid = rule as RuleInDocument;
            if (rid == null)
                return;

            if (conditionalTransaction != null)
            {
                conditionalTransaction.EnsureStarted();
            }
            var paramsToSet = new List<CadParamWithName>();
            // The stored parameter list changes only when GetUsedParams returns a non-negative
            // result. The version stamp and the cache update happen either way, the cache possibly
            // receiving an empty list.
            if (ruleCont.GetUsedParams(paramsToSet) >= 0)
            {
                rule.SetParamList(paramsToSet);
            }
            rule.SetCurrentVersion();

            iLogicCentral.RuleParamsCache.SetRuleParams(rid, paramsToSet);
        }

        internal static void RuleClearRuntimeData(ILmiRule rule,
            iLogicCentral iLogicCentral, bool hasCompileError)
        {
            // A rule without exec text returns early, which also skips removing its cache entry.
            if (string.IsNullOrEmpty(rule.RuleExecText))
            {
                return;
            }

            Transaction trans = null;
            var ruleInDoc = rule as RuleInDocument;
            var transacManager = iLogicCentral.InventorServerObject.TransactionManager;

            if (ruleInDoc != null)
            {
                // The cache entry is removed before any transaction is opened, so an aborted
                // transaction does not restore it.
                iLogicCentral.RuleParamsCache.RemoveRule(ruleInDoc);
            }

            if ((ruleInDoc != null) && !TransactionUtil.InIdentifiedTransaction(transacManager))
            {
                Document doc = ruleInDoc.Document;

                trans = transacManager.StartTransaction((_Document)doc, TransactionNames.iLogicRuleParameters);
            }
            try
            {
                rule.ClearParamSets();
                if (hasCompileError)
                {
                    rule.HasCompileError = true;
                }
            }
            catch
            {
                if (trans != null)
                {
                    trans.Abort();
                }
                throw;
            }
            if (trans != null)
            {
                trans.End();
            }
        }

        /// <summary>
        /// Document rules are removed from the code table; file rules get an empty assembly name;
        /// other rule kinds are left unchanged.
        /// </summary>
        internal static void ClearCodeAssembly(ILmiRule rule, iLogicCentral central)
        {
            var rid = rule as RuleInDocument;
            if (rid != null)
            {
                central.CodeTable.RemoveNode(rid);
            }
            else
            {
                var rif = rule as LmiRuleInFile;
                if (rif != null)
                    rif.AssemblyName = string.Empty;
            }
        }
    }
}

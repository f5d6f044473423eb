using Inventor;
using iLogic;
using iLogic.RuleStorage;
using System;
using System.Linq;

namespace Autodesk.iLogic.Core.RuleStorage
{
    /// <summary>
    /// Marks rules that will be run later, because another rule has just set "fire others immediately"
    /// </summary>
    internal class RuleRegenerationMarker
    {
        private readonly Document _doc;

        internal RuleRegenerationMarker(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Every rule that matches the predicate loses its compiled code and cached parameter sets,
        /// so it is rebuilt on its next run.
        /// </summary>
        internal void MarkForRegeneration(Func<ILmiRule, bool> predicate)
        {
            // Remove any other rules in this document from the code
            // table so that they all get regenerated when the current rule is run.

            // Even if running everything in a browser order now, we may set fire-others-immediately
            // in another rule run.  This seems to be most likely in parameter rules, which don't have code,
            // and in suppressed rules, but either way we just want to check for other rules, anyway.

            DocumentRuleList coll = new DocumentRuleList(_doc);
            // A document with no rules is left untouched.
            if (!coll.HasRules) return;

            CodeAssemTable table = iLogicCentral.Instance.CodeTable;
            foreach (RuleInDocument ar in coll)
            {
                if (predicate(ar))
                {
                    // Remove code from loaded assembly, and clear cached data about code
                    table.RemoveNode(ar);
                    ar.ClearParamSets();
                }
            }
        }
    }
}

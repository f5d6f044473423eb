namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    using System;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Modules.WasteWater.Properties;
    using Autodesk.Map.IM.Update;

    /// <summary>
    /// DocumentStructureUpdateBase class for version 1.0.10.
    /// </summary>
    public class Version10010 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the document structure version.
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 10); }
        }

        /// <summary>
        /// Gets a text string with explanations of the update.
        /// </summary>
        public override string Commentary
        {
            get { return Resources.Version10010Description;  }
        }

        /// <summary>
        /// Gets a value indicating whether the update must be performed or not.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }

        /// <summary>
        /// Update the underlying (database) structures.
        /// </summary>
        public override void UpdateStructure()
        {
			FeatureClass line = this.TBConnection.FeatureClasses["WW_LINE"];

			// Prioritize AutoSoftSplitAtVertex_AIU, so that it occurs after CreateStartEndNode on insert.
			RuleBase createStartEndNode = null;
			RuleBase autoSoftSplitAIU = null;
			// Both rule bindings are found in one pass; when a rule is bound twice, the last match
			// wins.
			foreach (RuleBase rb in line.RuleBases)
			{
				if (rb.RuleDef.Name == "CreateStartEndNode")
				{
					createStartEndNode = rb;
				}
				if (rb.RuleDef.Name == "AutoSoftSplitAtVertex_AIU")
				{
					autoSoftSplitAIU = rb;
				}
			}
			// When either rule is not bound, priorities are left as they are.
			if (createStartEndNode != null && autoSoftSplitAIU != null)
			{
				// A higher number makes the rule run later; if it is already later, nothing is
				// written.
				if (autoSoftSplitAIU.Priority <= createStartEndNode.Priority)
				{
					// For example, with CreateStartEndNode at 5 and the split rule at 3, the split
					// rule becomes 6.
					autoSoftSplitAIU.Priority = createStartEndNode.Priority + 1;
					this.TBConnection.RuleBases.Update(autoSoftSplitAIU);
				}
			}
        }
    }
}

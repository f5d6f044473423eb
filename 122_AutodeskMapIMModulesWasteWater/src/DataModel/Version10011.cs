namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    using System;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Modules.WasteWater.Properties;
    using Autodesk.Map.IM.Update;

    /// <summary>
    /// DocumentStructureUpdateBase class for version 1.0.11.
    /// </summary>
    public class Version10011 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the document structure version.
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 11); }
        }

        /// <summary>
        /// Gets a text string with explanations of the update.
        /// </summary>
        public override string Commentary
        {
            get { return Resources.Version10011Description;  }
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
			FeatureClass manhole = this.TBConnection.FeatureClasses["WW_MANHOLE"];
			FeatureClass maintenance = this.TBConnection.FeatureClasses["WW_MAINTENANCE"];
            // Only the first binding found is removed, so a second binding of the same rule would
            // stay.
            RuleBase delete = null;
            foreach (RuleBase rb in maintenance.RuleBases)
            {
                if (rb.RuleDef.Name == "WW_CompNbrOfSectionsManhole_BI")
                {
                    delete = rb;
                    break;
                }
            }
            // When the maintenance class does not carry the rule, the update changes nothing, so
            // running it again does no harm.
            if (delete != null)
            {
                maintenance.RuleBases.Remove(delete);
            }
        }
    }
}

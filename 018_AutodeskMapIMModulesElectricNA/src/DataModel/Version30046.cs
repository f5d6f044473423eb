/*
 * Adds the after insert/update auto-split rule to the non-point feature classes that define the
 * Structural topology. It also adds a split-validation before-delete rule to EL_DUCT and
 * EL_CONDUCTOR where they exist, then calls DropMissingRuleDef with the same rules instance. A
 * missing or non-logical Structural topology ends the update before any rule is added, including
 * the duct and conductor rules.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.Doc.Topologies;
	using Autodesk.Map.IM.Data.FeatureRules;
	using Autodesk.Map.IM.FeatureRules;
	using Autodesk.Map.IM.Modules.ElectricNA.Properties;
	using Autodesk.Map.IM.Update;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 3.0.46
	/// </summary>
	public class Version30046 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(3, 0, 46); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version30046Description; }
		}

		/// <inheritdoc/>
		public override bool UpdateCondition
		{
			// this is not a build/define version. We always have to evaluate this update version.
			get { return true; }
		}

		/// <inheritdoc/>
		public override void UpdateStructure()
		{
			FeatureRules rules = new FeatureRules();

			LogicalTopology structuralTopology = this.TBConnection.Topologies["Structural"] as LogicalTopology;
			if (structuralTopology == null)
			{
				return;
			}

			foreach (FeatureClass fc in structuralTopology.DefiningFeatureClasses)
			{
				// Point classes are skipped; every other type receives the split rule.
				if (fc.Type != FeatureClassType.Point)
				{
					this.AddFeatureRule((AfterInsertUpdateFeatureRuleDelegate)rules.AutoSplitSegment_AIU, fc);
				}
			}

            // Each table is null-checked, so an absent class is skipped silently, without any
            // message.
            var ductTable = this.TBConnection.FeatureClasses["EL_DUCT"];
            if (ductTable != null)
			{
                this.AddFeatureRule((BeforeDeleteFeatureRuleDelegate)rules.ValidateSplit_BD, ductTable);
            }
            var conductorTable = this.TBConnection.FeatureClasses["EL_CONDUCTOR"];
            if (conductorTable != null)
			{
                this.AddFeatureRule((BeforeDeleteFeatureRuleDelegate)rules.ValidateSplit_BD, conductorTable);
            }

            // This runs last, after all additions, and receives the rules instance used for them.
            this.DropMissingRuleDef(rules);
		}
	}
}

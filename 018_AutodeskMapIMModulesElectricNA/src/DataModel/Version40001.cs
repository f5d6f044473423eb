/*
 * Adds the move-structure-point before and after insert/update rules to each point feature class
 * of the Structural topology. Nothing is added when that topology is absent or is not a
 * LogicalTopology.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.Doc.Topologies;
	using Autodesk.Map.IM.Data.FeatureRules;
	using Autodesk.Map.IM.Data.Provider;
	using Autodesk.Map.IM.FeatureRules;
	using Autodesk.Map.IM.Modules.Electric.Common;
	using Autodesk.Map.IM.Modules.ElectricNA.Properties;
	using Autodesk.Map.IM.Update;
	using System.Collections.Generic;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 4.0.1
	/// </summary>
	public class Version40001 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(4, 0, 1); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version30057Description_AddsFeatureRulesToTheStructuralNodeFeatureClass; }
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
			if(structuralTopology != null)
			{
				// This iterates the topology's FeatureClasses, not the DefiningFeatureClasses that
				// other update steps use.
				IList<FeatureClass> structuralFeatureClasses = structuralTopology.FeatureClasses;
				foreach(FeatureClass fc in structuralFeatureClasses)
				{
					// Only point classes get the pair of rules; classes of any other type are
					// skipped.
					if(fc.Type == FeatureClassType.Point)
					{
						this.AddFeatureRule((BeforeInsertUpdateFeatureRuleDelegate)rules.MoveStructurePoint_BU, fc);
						this.AddFeatureRule((AfterInsertUpdateFeatureRuleDelegate)rules.MoveStructurePoint_AU, fc);
					}
				}
			}
		}
	}
}

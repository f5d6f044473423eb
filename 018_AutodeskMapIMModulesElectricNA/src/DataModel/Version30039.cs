/*
 * Adds the internal-feature delete rules, one before-delete and one after-delete, to each feature
 * class that defines the Electric topology. A missing Electric topology, or one that is not a
 * LogicalTopology, ends the update with no change.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.Doc.Topologies;
	using Autodesk.Map.IM.Data.FeatureRules;
	using Autodesk.Map.IM.FeatureRules;
	using Autodesk.Map.IM.Modules.ElectricNA.Properties;
	using Autodesk.Map.IM.Update;
	using System;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 3.0.39
	/// </summary>
	public class Version30039 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(3, 0, 39); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version30039Description; }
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
			FeatureRules featureRules = new FeatureRules();

			// 'as' yields null both for a missing topology and for a non-logical one, and either
			// case ends the update.
			LogicalTopology electricTopology = this.TBConnection.Topologies["Electric"] as LogicalTopology;
			if (electricTopology == null)
			{
				return;
			}

			foreach (FeatureClass item in electricTopology.DefiningFeatureClasses)
			{
				// The explicit casts give each method group the before-delete or after-delete
				// delegate type expected by AddFeatureRule.
				this.AddFeatureRule((BeforeDeleteFeatureRuleDelegate)featureRules.DeleteInternalFeature_BD, item);
				this.AddFeatureRule((AfterDeleteFeatureRuleDelegate)featureRules.DeleteInternalFeature_AD, item);
			}
		}
	}
}

/*
 * Attaches the move-within-cross-section rules to EL_CS_DUCT and EL_CS_CONDUCTOR. Each class
 * receives a before and an after insert/update rule from one shared rules instance.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.FeatureRules;
	using Autodesk.Map.IM.FeatureRules;
	using Autodesk.Map.IM.Modules.ElectricNA.Properties;
	using Autodesk.Map.IM.Update;
	using System;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 3.0.42
	/// </summary>
	public class Version30042 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(3, 0, 42); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version30042Description; }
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

			FeatureClass csDucts = this.TBConnection.FeatureClasses["EL_CS_DUCT"];
			// The BU and AU methods are cast to the before and after insert/update delegate types,
			// which tell AddFeatureRule when each rule runs.
			this.AddFeatureRule((BeforeInsertUpdateFeatureRuleDelegate)featureRules.MoveDuctInCrossSection_BU, csDucts);
			this.AddFeatureRule((AfterInsertUpdateFeatureRuleDelegate)featureRules.MoveDuctInCrossSection_AU, csDucts);

			FeatureClass csConductor = this.TBConnection.FeatureClasses["EL_CS_CONDUCTOR"];
			// Conductors get the same pair of hooks, using the conductor-specific methods.
			this.AddFeatureRule((BeforeInsertUpdateFeatureRuleDelegate)featureRules.MoveConductorInCrossSection_BU, csConductor);
			this.AddFeatureRule((AfterInsertUpdateFeatureRuleDelegate)featureRules.MoveConductorInCrossSection_AU, csConductor);
		}
	}
}

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.FeatureRules;
	using Autodesk.Map.IM.FeatureRules;
	using Autodesk.Map.IM.Modules.ElectricNA.Properties;
	using Autodesk.Map.IM.Update;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 3.0.53
	/// </summary>
	public class Version30053 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(3, 0, 53); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version30053DescriptionAddsTheFeatureRulesToTheCircuitFeatureClass; }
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

			FeatureClass circuitFeatureClass = this.TBConnection.FeatureClasses["EL_CIRCUIT"];
			// Documents without EL_CIRCUIT are skipped silently, without a message.
			if (circuitFeatureClass != null)
			{
				this.AddFeatureRule((AfterDeleteFeatureRuleDelegate)rules.Circuit_AD, circuitFeatureClass);
				this.AddFeatureRule((BeforeDeleteFeatureRuleDelegate)rules.Circuit_BD, circuitFeatureClass);
			}
		}
	}
}

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.FeatureRules;
	using Autodesk.Map.IM.FeatureRules;
	using Autodesk.Map.IM.Modules.ElectricNA.Properties;
	using Autodesk.Map.IM.Update;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 3.0.44
	/// </summary>
	public class Version30044 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(3, 0, 44); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version30044Description; }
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

			// Adds before and after delete rules to EL_CS_DUCT; the lookup result is passed on
			// without a null check.
			FeatureClass csDuct = this.TBConnection.FeatureClasses.Get("EL_CS_DUCT");
			this.AddFeatureRule((BeforeDeleteFeatureRuleDelegate)rules.DeleteCSDuct_BD, csDuct);
			this.AddFeatureRule((AfterDeleteFeatureRuleDelegate)rules.DeleteCSDuct_AD, csDuct);
		}
	}
}

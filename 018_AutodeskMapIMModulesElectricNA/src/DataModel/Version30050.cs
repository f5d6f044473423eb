/*
 * Adds the pole/tower before-delete and after-delete rules to EL_TOWER and EL_POLE. A missing
 * class is reported through an info message built from the not-found resource format and does not
 * fail the update.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.FeatureRules;
	using Autodesk.Map.IM.FeatureRules;
	using Autodesk.Map.IM.Modules.Electric.Common;
	using Autodesk.Map.IM.Modules.ElectricNA.Properties;
	using Autodesk.Map.IM.Update;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 3.0.50
	/// </summary>
	public class Version30050 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(3, 0, 50); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version30050Description; }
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

			FeatureClass featureClass = this.TBConnection.FeatureClasses.Get("EL_TOWER");
			// A missing EL_TOWER is reported but does not stop the update, so EL_POLE is still
			// processed.
			if (featureClass == null)
			{
				this.SendUpdateInfoMessage(string.Format(Resources.exception_FeatureClass0NotFound, "EL_TOWER"));
			}
			else
			{
				this.AddFeatureRule((BeforeDeleteFeatureRuleDelegate)rules.DeletePoleTower_BD, featureClass);
				this.AddFeatureRule((AfterDeleteFeatureRuleDelegate)rules.DeletePoleTower_AD, featureClass);
			}

			// The same variable is reused for the pole class, which receives the same two rule
			// methods as the tower class.
			featureClass = this.TBConnection.FeatureClasses.Get("EL_POLE");
			if (featureClass == null)
			{
				this.SendUpdateInfoMessage(string.Format(Resources.exception_FeatureClass0NotFound, "EL_POLE"));
				// Returning here skips only the pole rules, because nothing else follows.
				return;
			}

			this.AddFeatureRule((BeforeDeleteFeatureRuleDelegate)rules.DeletePoleTower_BD, featureClass);
			this.AddFeatureRule((AfterDeleteFeatureRuleDelegate)rules.DeletePoleTower_AD, featureClass);
		}
	}
}

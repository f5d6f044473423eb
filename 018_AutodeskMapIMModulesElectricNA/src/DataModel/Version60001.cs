using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	/// <summary>
	/// Update from <see cref="VersionNumber"/> 5.2.0.5 to <see cref="VersionNumber"/> 6.0.1
	/// </summary>
	public class Version60001 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(6, 0, 1); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version60001Description; }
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
			
			// EL_SNAPPOINT gets only a before delete validation rule; the lookup result is used
			// without a null check.
			FeatureClass snappointFC = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
			this.AddFeatureRule((BeforeDeleteFeatureRuleDelegate)featureRules.DeleteSnappointValidate_BD, snappointFC);
		}
	}
}

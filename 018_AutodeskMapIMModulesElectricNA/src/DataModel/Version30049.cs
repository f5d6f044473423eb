namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.FeatureRules;
	using Autodesk.Map.IM.FeatureRules;
	using Autodesk.Map.IM.Modules.Electric.Common;
	using Autodesk.Map.IM.Modules.ElectricNA.Properties;
	using Autodesk.Map.IM.Update;
	using System.Collections.Generic;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 3.0.49
	/// </summary>
	public class Version30049 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(3, 0, 49); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version30049Description; }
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

			// Every device feature class gets the rule that rejects duplicate devices on insert
			// and update.
			IList<FeatureClass> deviceFeatureClasses = Autodesk.Map.IM.Modules.Electric.Common.API.Device.GetDeviceFeatureClasses(this.TBConnection);
			foreach (FeatureClass fc in deviceFeatureClasses)
			{
				this.AddFeatureRule((BeforeInsertUpdateFeatureRuleDelegate)rules.ForbidDuplicateDevice_BIU, fc);
			}
		}
	}
}

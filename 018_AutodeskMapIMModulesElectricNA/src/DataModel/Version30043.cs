namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Modules.ElectricNA.Properties;
	using Autodesk.Map.IM.Update;
	using System.Collections.Generic;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 3.0.43
	/// </summary>
	public class Version30043 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(3, 0, 43); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version30034Description; }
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
			FeatureClass fc = this.TBConnection.FeatureClasses["EL_DUCT_DUCT"];
			ICollection<RegenerateLabel> labels = this.TBConnection.RegenerateLabelList.GetLabels(fc);

			foreach (RegenerateLabel rl in labels)
			{
				// Rewrites the old column reference in label queries; statements already using
				// dd.fid_outer_duct contain no "dd.outer_duct" and are left unchanged.
				if (rl.SelectStatement.Contains("dd.outer_duct"))
				{
					rl.SelectStatement = rl.SelectStatement.Replace("dd.outer_duct", "dd.fid_outer_duct");
					// Writes only labels whose statement actually changed.
					rl.Update();
				}
			}
		}
	}
}

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Modules.ElectricNA.Properties;
	using Autodesk.Map.IM.Update;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 3.0.52
	/// </summary>
	public class Version30052 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(3, 0, 52); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version30052Description; }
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
			// Workflows are created, or replaced when they already exist, through the shared
			// helper.
			CreateOrReplaceWorkflows.CreateOrUpdate(this);
		}
	}
}

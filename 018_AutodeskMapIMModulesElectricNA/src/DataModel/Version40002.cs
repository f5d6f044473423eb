namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Modules.Common.DataModel;
	using Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL;
	using Autodesk.Map.IM.Modules.ElectricNA.Properties;
	using Autodesk.Map.IM.Update;
	using System;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 4.0.2
	/// </summary>
	public class Version40002 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(4, 0, 2); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version40002Description; }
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
			// The database-specific factory supplies the 4.0.2 step; without a factory the step
			// does nothing.
			ElectricNADataModelFactory optionalDataModelFactory = ModulesDataModelFactory.GetInstance<ElectricNADataModelFactory>(this.TBConnection, ElectricNADataModelFactory.ElecticNAModulName);
			if(optionalDataModelFactory != null)
			{
				optionalDataModelFactory.GetVersion40002().UpdateStructure(this);
			}
		}
	}
}

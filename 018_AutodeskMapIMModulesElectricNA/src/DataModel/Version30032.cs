/*
 * Creates or updates workflows through CreateOrReplaceWorkflows.CreateOrUpdate, passing this
 * update step itself rather than only TBConnection. The class reports version 3.0.32 and an update
 * condition that is always true.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	public class Version30032 : DocumentStructureUpdateVersionBase
	{
		public override VersionNumber Version
		{
			get
			{
				return new VersionNumber(3, 0, 32);
			}
		}

		public override string Commentary
		{
			get
			{
				return Resources.Version30032Description;
			}
		}

		public override bool UpdateCondition
		{
			get
			{
				return true;
			}
		}

		public override void UpdateStructure()
		{
            CreateOrReplaceWorkflows.CreateOrUpdate(this);
		}
	}
}

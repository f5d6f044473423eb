/*
 * Creates tracing templates on this step's connection by calling
 * TopologySearchTemplatesFactory.CreateAllTracingTemplatesWhenNotExist. The class itself only
 * reports version 3.0.31, its commentary, and an update condition that is always true.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Modules.ElectricNA.Tracing;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	public class Version30031 : DocumentStructureUpdateVersionBase
	{
		public override VersionNumber Version
		{
			get
			{
				return new VersionNumber(3, 0, 31);
			}
		}

		public override string Commentary
		{
			get
			{
				return Resources.Version30031Description;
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
			TopologySearchTemplatesFactory.CreateAllTracingTemplatesWhenNotExist(this.TBConnection);
		}
	}
}

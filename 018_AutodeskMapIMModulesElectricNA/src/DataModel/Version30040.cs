namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Collections.Generic;
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.Doc.Topologies;
	using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
	using Autodesk.Map.IM.Modules.ElectricNA.Properties;
	using Autodesk.Map.IM.Modules.ElectricNA.Tracing;
	using Autodesk.Map.IM.Update;
	using System;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 3.0.40
	/// </summary>
	public class Version30040 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(3, 0, 40); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Resources.Version20040Description; }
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
			Topology topology = this.TBConnection.Topologies["Electric"];
			if(topology == null)
			{
				return;
			}

			TopologySearchTemplatesFactory factory = TopologySearchTemplatesFactory.GetInstance(this.TBConnection);
			// Case-insensitive set of every known NA and common template name, so templates
			// missing from a document are simply not matched.
			HashSet<string> templateNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
			//To avoid a null exception if this update is executed in a document that doesn't contains all trace templates(i.e: NASearchTemplateType.ComputeLoad)
			foreach(NASearchTemplateType naTemplateType in Enum.GetValues(typeof(NASearchTemplateType)))
			{
				templateNames.Add(factory.GetTemplateName(naTemplateType));
			}
			foreach(CommonSearchTemplateType commonTemplateType in Enum.GetValues(typeof(CommonSearchTemplateType)))
			{
				templateNames.Add(factory.GetTemplateName(commonTemplateType));
			}

			// Only known templates are touched; inactive conditions in them are switched on and
			// saved, active ones are left alone.
			foreach(NetworkSearchTemplate item in topology.NetworkSearchTemplates)
			{
				if(templateNames.Contains(item.Name))
				{
					foreach(NetworkSearchTemplateCondition searchTemplateCondition in item.Conditions)
					{
						if(!searchTemplateCondition.SearchCondition.Active)
						{
							searchTemplateCondition.SearchCondition.Active = true;
							// Persists the changed Active flag; setting the property alone does
							// not write it back.
							searchTemplateCondition.SearchCondition.Update();
						}
					}
				}
			}
		}
	}
}

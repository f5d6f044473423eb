/*
 * Removes a set of tracing templates and their search conditions, then has the factory create all
 * tracing templates from configuration. Six common templates are removed from the Electric
 * topology, the upstream one from the Structural topology, and two NA templates. A found template
 * has its conditions collected and detached. When no template is found, nine stop-condition names
 * are derived from the template name to catch orphaned conditions. A collected condition is
 * removed only if no remaining template in that topology still references it, and the template is
 * removed after its conditions.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.Doc.Topologies;
	using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
	using Autodesk.Map.IM.Modules.ElectricNA.Tracing;
	using Autodesk.Map.IM.Update;
	using System;
	using System.Collections.Generic;
	using System.Globalization;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 3.0.38
	/// </summary>
	public class Version30038 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(3, 0, 38); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Properties.Resources.Version30038Description; }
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
			// The factory maps each template type to the template name stored in the topology.
			var factory = TopologySearchTemplatesFactory.GetInstance(this.TBConnection);

			RemoveTracingTemplate(factory.GetTemplateName(CommonSearchTemplateType.All));
			RemoveTracingTemplate(factory.GetTemplateName(CommonSearchTemplateType.Downstream));
			RemoveTracingTemplate(factory.GetTemplateName(CommonSearchTemplateType.Upstream));
			RemoveTracingTemplate(factory.GetTemplateName(CommonSearchTemplateType.DownWireTrace));
			RemoveTracingTemplate(factory.GetTemplateName(CommonSearchTemplateType.UpWireTrace));
			RemoveTracingTemplate(factory.GetTemplateName(CommonSearchTemplateType.PotentialFaulted));
			// If the indexer yields null, the cast keeps null and the Structural removal is
			// skipped.
			var structuralTopology = (LogicalTopology)this.TBConnection.Topologies["Structural"];
			if (structuralTopology != null)
			{
				RemoveTracingTemplate(
					factory.GetTemplateName(CommonSearchTemplateType.Upstream),
					structuralTopology);
			}

			// remove unseeded search templates.
			RemoveTracingTemplate(factory.GetTemplateName(NASearchTemplateType.ComputeLoad));
			RemoveTracingTemplate(factory.GetTemplateName(NASearchTemplateType.LoadTransfer));

			// create tracings based on the Config
			TopologySearchTemplatesFactory.CreateAllTracingTemplatesWhenNotExist(this.TBConnection);
		}

		/// <summary>
		/// This overload targets the Electric topology; if that topology is missing, nothing is
		/// removed and no message is sent.
		/// </summary>
		private void RemoveTracingTemplate(string searchTemplateName)
		{
			var topology = (LogicalTopology)this.TBConnection.Topologies["Electric"];
			if (topology == null)
			{
				return;
			}

			RemoveTracingTemplate(searchTemplateName, topology);
		}

		private void RemoveTracingTemplate(string searchTemplateName, LogicalTopology topology)
		{
			NetworkSearchTemplate template = null;
			foreach (NetworkSearchTemplate candidate in topology.NetworkSearchTemplates)
			{
				// The match is case-insensitive and uses the current culture; the first match
				// wins, and later templates with the same name are left in place.
				if (string.Equals(candidate.Name, searchTemplateName, StringComparison.CurrentCultureIgnoreCase))
				{
					template = candidate;
					break;
				}
			}

			HashSet<string> searchConditionNames = new HashSet<string>();
			List<NetworkSearchCondition> conditionsToRemove = new List<NetworkSearchCondition>();
			// Without a template, conditions are found by name instead. queryNo runs from 1 to 9,
			// and each value is formatted with the template name through the resource format and
			// lowercased, giving nine names.
			if (template == null)
			{
				// figure out condition names
				const int MaxStopCondition = 9; // max 9 stop conditions/ queries
				for (int queryNo = 1; queryNo < MaxStopCondition + 1; queryNo++)
				{
					searchConditionNames.Add(string.Format(
						CultureInfo.CurrentCulture,
						Properties.Resources.StopConditionNameFormat,
						queryNo,
						searchTemplateName).ToLowerInvariant());
				}
			}
			else
			{
				// Conditions are copied out before Clear so they can still be removed once they
				// are detached from the template.
				foreach (NetworkSearchTemplateCondition item in template.Conditions)
				{
					conditionsToRemove.Add(item.SearchCondition);
				}

				// Clearing first means IsStillInUse no longer counts this template when it checks
				// the template's own conditions.
				template.Conditions.Clear();
			}

			// handle bad template conditions
			foreach (NetworkSearchCondition condition in topology.NetworkSearchConditions)
			{
				// Both sides are lowercased with the invariant culture. When a template was found
				// the set is empty, so this loop adds nothing.
				if (searchConditionNames.Contains(condition.Name.ToLowerInvariant()))
				{
					conditionsToRemove.Add(condition);
				}
			}

			foreach (NetworkSearchCondition condition in conditionsToRemove)
			{
				// A condition still used by another template of the same topology is kept.
				if (!this.IsStillInUse(condition, topology))
				{
					condition.Remove();
				}
			}

			if (template != null)
			{
				// directly remove template, since we are not sure about: if we have mutilple templates with this condition.
				template.Remove();
			}

			// The message is sent even when neither a template nor a condition matched.
			this.SendUpdateInfoMessage(Properties.Resources.UpdateMessageNetworkSearchTemplateRemoved, searchTemplateName);
		}

		/// <summary>
		/// Scans every template's conditions and returns true at the first one whose
		/// SearchCondition equals the given condition.
		/// </summary>
		private bool IsStillInUse(NetworkSearchCondition condition, LogicalTopology topology)
		{
			foreach (NetworkSearchTemplate template in topology.NetworkSearchTemplates)
			{
				foreach (NetworkSearchTemplateCondition item in template.Conditions)
				{
					if (item.SearchCondition.Equals(condition))
					{
						// nope, condition still in use.
						return true;
					}
				}
			}

			return false;
		}
	}
}

/*
 * A category node in the job explorer tree with no data of its own. It gathers modified and locked
 * FcFidPair values by passing the caller's list down to each subnode. It has no tooltip text.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Controller
{
	internal class JobExplorerCategoryNodeInformation : CategoryNodeInformation, IJobExplorerNode
	{
		public JobExplorerCategoryNodeInformation(string text)
			: base(text, "Topics")
		{
		}

		/// <summary>
		/// Each subnode must implement IJobExplorerNode, because the cast throws
		/// InvalidCastException otherwise. Pairs are appended to the caller's list, which is never
		/// cleared here.
		/// </summary>
		public void GetModifiedFcFidPairs(IList<FcFidPair> list)
		{
			foreach (INodeInformation subnode in GetSubnodes())
			{
				((IJobExplorerNode)subnode).GetModifiedFcFidPairs(list);
			}
		}

		public void GetLockedFcFidPairs(IList<FcFidPair> list)
		{
			foreach (INodeInformation subnode in GetSubnodes())
			{
				((IJobExplorerNode)subnode).GetLockedFcFidPairs(list);
			}
		}

		/// <summary>
		/// Category nodes have no tooltip, so this returns null and the connection is not used.
		/// </summary>
		public string LoadTooltipText(TBConnection connection)
		{
			return null;
		}
	}
}

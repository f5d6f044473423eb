/*
 * Builds the job explorer's root node, which sorts its child categories into locked and modified
 * features. Children that are JobExplorerCategoryNodeInformation count as locked, and every other
 * child counts as modified.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using System.Collections.Generic;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Controller
{
    internal class RootNodeInformation : CategoryNodeInformation, IJobExplorerNode
    {

        public RootNodeInformation(string text)
			: base(text)
		{
        }

        public RootNodeInformation(string text, string imageName)
			: base(text, imageName)
		{
        }

        /// <summary>
        /// Unlike the overload below, this one returns a new list instead of appending to one the
        /// caller passes in.
        /// </summary>
        public IList<FcFidPair> GetLockedFcFidPairs()
        {
            List<FcFidPair> list = new List<FcFidPair>();
            foreach (INodeInformation child in GetSubnodes())
            {
				if (child is JobExplorerCategoryNodeInformation) { 
					child.GetFcFidPairs(list);
				}
            }
            return list;
        }

        public void GetModifiedFcFidPairs(IList<FcFidPair> list)
        {
            foreach (INodeInformation child in GetSubnodes())
            {
				// exclude LockedFcFids category
				if (child is JobExplorerCategoryNodeInformation) { 
					continue;
				}
				
				// Every child that is not a JobExplorerCategoryNodeInformation, whatever its type,
				// adds its pairs here.
				child.GetFcFidPairs(list);
            }
        }

        public void GetLockedFcFidPairs(IList<FcFidPair> list)
        {
			foreach (INodeInformation child in GetSubnodes()) {
				if (child is JobExplorerCategoryNodeInformation) { 
					child.GetFcFidPairs(list);
				}
			}
		}

        public string LoadTooltipText(TBConnection connection)
        {
            return null;
        }
    }
}

/*
 * A feature explorer category node that collects feature items from the subtree below it. It
 * appends them to the caller's list without clearing it.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.FeatureExplorer
{
    public class FeatureItemCategoryNodeInformation : CategoryNodeInformation, IFeatureItemNodeInformation
    {
        public FeatureItemCategoryNodeInformation([CanBeNull] string caption) : this(caption, null)
        {
        }

        public FeatureItemCategoryNodeInformation([CanBeNull] string caption, [CanBeNull] string imageName)
            : base(caption, imageName)
        {
        }

        public void GetFeatureItems(IList<IFeatureItem> list)
        {
            foreach (INodeInformation iNodeInformation in GetSubnodes())
            {
                // Every subnode must be a NodeInformation or the cast throws InvalidCastException.
                // Subnodes that are not feature item nodes are skipped, and the descent continues
                // only through feature item nodes.
                NodeInformation subNode = (NodeInformation) iNodeInformation;
                if (subNode is IFeatureItemNodeInformation) ((IFeatureItemNodeInformation) subNode).GetFeatureItems(list);
            }
        }
    }
}

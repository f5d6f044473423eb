/*
 * A feature explorer node for a feature class that gathers feature items from the feature item
 * nodes below it. The constructors only pass the feature class, caption, image name and type-image
 * flag through to the base.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.FeatureExplorer
{
    public class FeatureItemClassCategoryNodeInformation : FeatureClassCategoryNodeInformation, IFeatureItemNodeInformation
    {
        [DelegationMethod]
        public FeatureItemClassCategoryNodeInformation([NotNull] FeatureClass fc) : base(fc)
        {
        }

        [DelegationMethod]
        public FeatureItemClassCategoryNodeInformation([NotNull] FeatureClass fc, bool showFcTypeImage) : base(fc, showFcTypeImage)
        {
        }

        [DelegationMethod]
        public FeatureItemClassCategoryNodeInformation([NotNull] FeatureClass fc, [CanBeNull] string caption) : base(fc, caption)
        {
        }

        [DelegationMethod]
        public FeatureItemClassCategoryNodeInformation([NotNull] FeatureClass fc, [CanBeNull] string caption, bool showFcTypeImage) : base(fc, caption, showFcTypeImage )
        {
        }

        [DelegationMethod]
        public FeatureItemClassCategoryNodeInformation([NotNull] FeatureClass fc, [CanBeNull] string caption, [CanBeNull] string imageName) : base(fc, caption, imageName)
        {
        }

        public void GetFeatureItems(IList<IFeatureItem> list)
        {
            // The class node adds no item of its own; items come only from descendants, appended
            // in subnode order. A subnode that is not a feature item node ends the descent along
            // that branch, even if feature item nodes sit further below it.
            foreach (INodeInformation iNodeInformation in GetSubnodes())
            {
                NodeInformation subNode = (NodeInformation)iNodeInformation;
                if (subNode is IFeatureItemNodeInformation) ((IFeatureItemNodeInformation)subNode).GetFeatureItems(list);
            }
        }

    }
}

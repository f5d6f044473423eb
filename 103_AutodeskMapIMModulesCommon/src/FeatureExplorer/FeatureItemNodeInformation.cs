/*
 * A feature explorer node for a single feature item. It holds the item, reports the item and its
 * feature item descendants when items are collected, and picks which features to highlight or zoom
 * to based on the kind of item.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.FeatureExplorer
{
    public class FeatureItemNodeInformation : FeatureNodeInformation, IFeatureItemNodeInformation
    {
        private readonly IFeatureItem featureItem;

        public FeatureItemNodeInformation([NotNull] IFeatureItem featureItem) : this(featureItem, null)
        {
        }

        [BlameCallerForException(typeof(System.ArgumentNullException))]
        public FeatureItemNodeInformation([NotNull] IFeatureItem featureItem, [CanBeNull] string imageName) :
            base(featureItem?.Feature, imageName)
        {
            // When featureItem is null, the base constructor has already run with a null feature,
            // and this exception is raised only afterwards.
            if (featureItem == null)
            {
                throw new ArgumentNullException("featureItem");
            }
            this.featureItem = featureItem;
        }

        [NotNull]
        public IFeatureItem FeatureItem
        {
            get { return featureItem; }
        }

        public override void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list)
        {
            // Utility items contribute only their geometry feature, and soft-split lines one pair
            // for each utility line that has geometry. Any other item falls back to the base
            // behaviour. An item without geometry adds nothing.
            UtilityFeatureItem utilityFeatureItem = featureItem as UtilityFeatureItem;
            if (utilityFeatureItem != null)
            {
                if (utilityFeatureItem.GeomFeature != null)
                {
                    list.Add(new FcFidPair(utilityFeatureItem.GeomFeature));
                }
            }
            else
            {
                SoftSplitUtilityLineFeatureItem softSplitItem = featureItem as SoftSplitUtilityLineFeatureItem;
                if (softSplitItem != null)
                {
                    foreach (UtilityLine utilityLine in softSplitItem.SoftSplitUtilityLine.UtilityLines)
                    {
                        if (utilityLine.GeomFeature != null)
                        {
                            list.Add(new FcFidPair(utilityLine.GeomFeature));
                        }
                    }
                }
                else
                {
                    base.GetFcFidPairsForHighlightOrZoom(list);
                }
            }
        }

        /// <summary>
        /// Adds this node's own item and the items from descendant nodes.
        /// </summary>
        public void GetFeatureItems(IList<IFeatureItem> list)
        {
            // The node's own item goes first, then descendants depth first, which gives pre-order:
            // a node with children B and C, where B has child D, yields the node, B, D, C.
            list.Add(featureItem);
            foreach (INodeInformation iNodeInformation in GetSubnodes())
            {
                NodeInformation subNode = (NodeInformation) iNodeInformation;
                if (subNode is IFeatureItemNodeInformation) ((IFeatureItemNodeInformation) subNode).GetFeatureItems(list);
            }
        }
    }
}

using System;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.ReviewSelection
{
    /// <summary>
    /// Contains information about a navigation node in system category node level of a <see cref="FeatureExplorer"/>. Represents path to each feature class.
    /// </summary>
    public class CountMainNodeInformation : CategoryNodeInformation
    {
        /// <summary>
        /// This is the image key passed to the base node, so group nodes show the same icon as
        /// topic nodes.
        /// </summary>
        private const string DefaultImageName = "Topic";

        /// <summary>
        /// Initializes a new instance of the <see cref="CountMainNodeInformation"/> class.
        /// </summary>
        /// <param name="caption">The text for the node. The node can be obtained again later through the Topic using <see cref="FeatureExplorerController.GetNodesByData"/></param>
        [DelegationMethod()]
        public CountMainNodeInformation(string caption)
            : base(caption, DefaultImageName, false)
        {
        }

        /// <summary>
        /// Gets the text to be displayed in the node.
        /// </summary>
        /// <value>The text.</value>
        public override string Text
        {
            get
            {
                return string.Format("{0} ({1})", base.Text, CountSubFeatures);
            }
        }

        /// <summary>
        /// The sum recurses through nested group nodes down to topic nodes, so a group holding
        /// topics with 2 and 5 features shows 7.
        /// </summary>
        private int CountSubFeatures
        {
            get
            {
                int count = 0;
                // An empty group has no subnodes, so the loop is skipped and the group shows (0).
                foreach (CategoryNodeInformation sub in GetSubnodes())
                {
                    if (sub is CountMainNodeInformation)
                    {
                        count += ((CountMainNodeInformation)sub).CountSubFeatures;
                    }
                    else if (sub is CountTopicCategoryNodeInformation)
                    {
                        count += ((CountTopicCategoryNodeInformation)sub).CountSubFeatures;
                    }
                    else
                    {
                        // Only group and topic nodes may sit under a group node. Any other child
                        // stops the caption from being built instead of being silently left out of
                        // the count.
                        throw new InvalidOperationException("Invalid tree structure detected.");
                    }
                }
                return count;
            }
        }
    }
}

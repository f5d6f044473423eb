using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.ReviewSelection
{
    /// <summary>
    /// Contains information about a navigation node in topic category node level of a <see cref="FeatureExplorer"/>.
    /// </summary>
    public class CountTopicCategoryNodeInformation : TopicCategoryNodeInformation, IComparable<CountTopicCategoryNodeInformation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CountTopicCategoryNodeInformation"/> class.
        /// </summary>
        /// <param name="topic">The topic for the node. The node can be obtained again later through the Topic using <see cref="FeatureExplorerController.GetNodesByData"/></param>
        [DelegationMethod()]
        public CountTopicCategoryNodeInformation(Topic topic)
            : base(topic, topic.Caption)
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
        /// This is internal so that group nodes can add the topic total into their own counts.
        /// </summary>
        internal int CountSubFeatures
        {
            get
            {
                int count = 0;
                // each subnode is a feature class & util. Sum all the subfeature counts together
                foreach (INodeInformation sub in GetSubnodes())
                {
                    // Every subnode is taken as a feature class node whose children are features.
                    // For example, classes with 4 and 1 features give 5.
                    count += sub.GetSubnodes().Count;
                }
                return count;
            }
        }

        /// <inheritdoc/>
        public int CompareTo(CountTopicCategoryNodeInformation other)
        {
            // Null sorts before every topic node, following the usual IComparable rule.
            if (other == null) return 1;
            // An ordinal comparison orders captions by character code, ignoring culture. Uppercase
            // letters therefore sort before lowercase, and accented captions sort after plain
            // ones.
            return string.Compare(Topic.Caption, other.Topic.Caption, StringComparison.Ordinal);
        }
    }
}

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.ReviewSelection
{
    /// <summary>
    /// Provides navigation node information for a table with the number of features related to the table in the node text
    /// </summary>
    public class CountFeatureClassCategoryNodeInformation : FeatureClassCategoryNodeInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CountFeatureClassCategoryNodeInformation"/> class.
        /// </summary>
        /// <param name="fc">The feature class for the node. The node can be obtained again later through the FeatureClass using <see cref="FeatureExplorerController.GetNodesByData"/></param>
        [DelegationMethod()]
        public CountFeatureClassCategoryNodeInformation(FeatureClass fc) : base(fc, fc.Caption, true)
        {
        }

        /// <summary>
        /// Gets the text to be displayed in the node including the number of features.
        /// </summary>
        /// <value>The text.</value>
        public override string Text
        {
            // The count is read from the current subnodes on every call, so the caption follows
            // additions and removals without a separate counter. For example, a class caption with
            // three child features reads "Parcels (3)".
            get
            {
                // Only direct children are counted, so each subnode stands for one feature and
                // nested levels below it are not added.
                return string.Format("{0} ({1})", base.Text, GetSubnodes().Count);
            }
        }
    }
}

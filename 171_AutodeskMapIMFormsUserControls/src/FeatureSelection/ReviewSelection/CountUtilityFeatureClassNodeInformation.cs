using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.ReviewSelection
{
    /// <summary>
    /// Provides navigation node information for a table with the number of features related to the table in the node text
    /// </summary>
    public class CountUtilityFeatureClassNodeInformation : UtilityFeatureClassNodeInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CountUtilityFeatureClassNodeInformation"/> class.
        /// </summary>
        /// <param name="fc">The utility feature class for the node. The node can be obtained again later through the FeatureClass using <see cref="FeatureExplorerController.GetNodesByData"/></param>
        [DelegationMethod()]
        public CountUtilityFeatureClassNodeInformation(UtilityFeatureClass fc) : base(fc, fc.AttrFeatureClass.Caption, true)
        {
        }

        /// <summary>
        /// Gets the text to be displayed in the node including the number of features.
        /// </summary>
        /// <value>The text.</value>
        public override string Text
        {
            // This is the same counting as for plain feature classes. The caption comes from the
            // attribute feature class passed to the base constructor, with the count of direct
            // child features added after it.
            get
            {
                return string.Format("{0} ({1})", base.Text, GetSubnodes().Count);
            }
        }
    }
}

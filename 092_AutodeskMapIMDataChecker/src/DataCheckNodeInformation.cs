using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;

namespace Autodesk.Map.IM.DataChecker
{
    /// <summary>
    /// Represents a node for the data check.
    /// </summary>
    internal class DataCheckNodeInformation : CategoryNodeInformation
    {
        /// <summary>
        /// The data check.
        /// </summary>
        private DataCheck dataCheck;

        /// <summary>
        /// The caption is read in the base call, so a null check throws before any field is set.
        /// </summary>
        public DataCheckNodeInformation(DataCheck dataCheck)
            : base(dataCheck.Caption)
        {
            this.dataCheck = dataCheck;
        }

        /// <summary>
        /// The node is keyed by its data check, which identifies it in the tree.
        /// </summary>
        public override object Key
        {
            get
            {
                return dataCheck;
            }
        }

        /// <summary>
        /// Gets the data check.
        /// </summary>
        public DataCheck DataCheck
        {
            get
            {
                return dataCheck;
            }
        }

        /// <summary>
        /// Gets the text to display as tool tip.
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return dataCheck.Description;
            }
        }
    }
}

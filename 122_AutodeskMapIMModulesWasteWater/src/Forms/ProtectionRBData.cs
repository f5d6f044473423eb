/*
 * Supplies the radio-button choice between a casing and an anode, in that order, with labels from
 * the resources. The base class handles the key, title and settings it receives, and the two
 * choices are also exposed as separate properties.
 */
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

#pragma warning disable 1591

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    /// <summary>
    /// holds data for the RadioButtonControl
    /// </summary>
    public class ProtectionRBData : RadioButtonData
    {
        #region fields
        /// <summary>
        /// These fields are set only in the constructor, together with AvailableItems.
        /// </summary>
        private readonly DataItem casingItem;
        private readonly DataItem anodeItem;
        #endregion

        #region constructor
        /// <summary>
        /// constructor for ProtectionData
        /// </summary>
        /// <param name="workflowSupport">the WorkflowSupport</param>
        /// <param name="key">the key</param>
        /// <param name="title">the title</param>
        /// <param name="settingsThema">the settingsThema</param>
        /// <param name="settingsKey">the settingsKey</param>
        public ProtectionRBData(WorkflowSupport workflowSupport,
                                string key,
                                string title,
                                string settingsThema,
                                string settingsKey) : base(workflowSupport, key, title, settingsThema, settingsKey)
        {
            // Each field is assigned inside the array initializer. CasingItem and AnodeItem
            // therefore return the same instances held in AvailableItems, at positions 0 and 1.
            AvailableItems = new DataItem[]
                                           {
                                               casingItem = new DataItem(Resources.Casing),
                                               anodeItem = new DataItem(Resources.Anode),
                                            };
        }
        #endregion

        #region methods
        /// <summary>
        /// the AnodeItem
        /// </summary>
        public DataItem AnodeItem
        {
            get { return anodeItem; }
        }

        /// <summary>
        /// the CasingItem
        /// </summary>
        public DataItem CasingItem
        {
            get { return casingItem; }
        }
        #endregion
    }
}

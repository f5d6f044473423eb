using System;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Workflows;
using Workflows = Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Schematics.UI.Forms
{
    /// <summary>
    /// BoolSchemaSetting data
    /// </summary>
    [WorkflowUserControl(typeof(CheckBoxControlDesktop), typeof(CheckBoxControlWeb))]
    public class BoolSchemaSettingData : CheckBoxData
    {
        #region Fields

        /// <summary>
        /// Schema setting
        /// </summary>
        private BoolSchemaSetting schemaSetting;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        /// <param name="workflowSupport">WorkflowSupport instance</param>
        /// <param name="key">key</param>
        /// <param name="schemaSetting">BoolSchemaSetting instance</param>
        public BoolSchemaSettingData(WorkflowSupport workflowSupport, string key, BoolSchemaSetting schemaSetting)
            : base(workflowSupport, key, key, null, null)
        {
            // The setting is required; both overrides use it.
            if (schemaSetting == null)
            {
                throw new System.ArgumentNullException("schemaSetting");
            }
            this.schemaSetting = schemaSetting;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Overrides thr Retrive the settings
        /// </summary>
        public override void RetrieveSettings()
        {
            // The setting itself is the item's value, and the checkbox starts from its current
            // BoolValue.
            CheckBoxData.DataItem dataItem = new CheckBoxData.DataItem(this.schemaSetting.Caption, this.schemaSetting, this.schemaSetting.BoolValue);
            dataItem.Description = this.schemaSetting.Description;

            // Exactly one item is offered, which SaveSettings relies on when it reads index zero.
            this.AvailableItems = new CheckBoxData.DataItem[] { dataItem };
        }

        /// <summary>
        /// Overrides the Save the settings
        /// </summary>
        public override void SaveSettings()
        {
            // Reads back the single item built in RetrieveSettings.
            this.schemaSetting.BoolValue = this.AvailableItems[0].Checked;
            this.schemaSetting.Save();
        }

        #endregion
    }
}

/*
 * Adapts an enumeration schema setting to a combo box. The constructor rejects settings whose type
 * is not an enum. RetrieveSettings turns each enum item into a list entry tagged with its integer
 * value as text, then preselects the entry matching the setting's current value. SaveSettings
 * writes the selected entry's tag back into the setting and saves it. RetrieveSettings must run
 * before SaveSettings, because SelectedItem is only set there.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Workflows;
using Workflows = Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using System.Globalization;
namespace Autodesk.Map.IM.Schematics.UI.Forms
{
    /// <summary>
    /// EnumSchemaSettingData
    /// </summary>
    [WorkflowUserControl(typeof(ComboBoxControlDesktop), typeof(ComboBoxControlWeb))]
    public class EnumSchemaSettingData : ComboBoxData
    {
        #region Fields

        /// <summary>
        /// EnumSchemaSetting
        /// </summary>
        private EnumSchemaSetting schemaSetting;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        /// <param name="workflowSupport">WorkflowSupport</param>
        /// <param name="key">key</param>
        /// <param name="schemaSetting">schemaSetting</param>
        public EnumSchemaSettingData(WorkflowSupport workflowSupport, string key, EnumSchemaSetting schemaSetting)
            : base(workflowSupport, key, key, null, null)
        {
            if (schemaSetting == null)
            {
                throw new ArgumentNullException("schemaSetting");
            }

            // A null type and a non-enum type are rejected alike, so RetrieveSettings can treat
            // every item key as an enum value convertible to an integer.
            if (schemaSetting.SettingType == null || !schemaSetting.SettingType.IsEnum)
            {
                throw new ArgumentException("SchemaSetting is not representing an enumeration");
            }

            this.schemaSetting = schemaSetting;
            // Keeps the entries in the order EnumItems returns them instead of sorting them by
            // caption.
            this.Sorted = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Overrides the Retrieve the settings
        /// </summary>
        public override void RetrieveSettings()
        {
            this.Title = this.schemaSetting.Caption;
            this.Description = this.schemaSetting.Description;
          
            // Each pair holds an enum member and the caption shown for it in the combo box.
            IList<KeyValuePair<Enum, string>> enumItems = this.schemaSetting.EnumItems;

            object actualSelectedEnumValue = this.schemaSetting.EnumValue;
            DataItem actualSelectedDataItem = null;
            List<DataItem> dataItemList = new List<DataItem>(enumItems.Count);
            foreach (KeyValuePair<Enum, string> keyValuePair in enumItems)
            {
                // The tag is the member's underlying integer written in invariant form: a member
                // whose value is 3 gets tag "3" in any culture.
                string tag = ((IConvertible)keyValuePair.Key).ToInt32(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                DataItem dataItem = new DataItem(keyValuePair.Value, tag);
                dataItemList.Add(dataItem);

                // The match uses value equality against the setting's current enum value, so at
                // most the last matching entry is kept.
                if (keyValuePair.Key.Equals(actualSelectedEnumValue))
                {
                    actualSelectedDataItem = dataItem;
                }
            }
            this.AvailableItems = dataItemList.ToArray();

            if (actualSelectedDataItem != null)
            {
                this.SelectedItem = actualSelectedDataItem;
            }
            else
            {
                // Falls back to the first entry when the stored value matches none of the listed
                // items.
                this.SelectedItem = dataItemList[0];
            }
        }

        /// <summary>
        /// Overrides the Save the settings
        /// </summary>
        public override void SaveSettings()
        {
            // Stores the integer text from the tag, not the caption, so the saved value matches
            // the form built in RetrieveSettings.
            this.schemaSetting.Value = (string)this.SelectedItem.Tag;
            this.schemaSetting.Save();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the set type of the schema setting
        /// </summary>
        public Type SettingType
        {
            get { return this.schemaSetting.SettingType; }
        }
        #endregion
    }
}

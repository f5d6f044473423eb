using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Workflows;
using Workflows = Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Schematics.UI.Forms
{
    /// <summary>
    /// SchemaSetting data
    /// </summary>
#if WEB_CONTROLS
    [WorkflowUserControl(typeof(TextBoxControlDesktop), typeof(TextBoxControlWeb))]
#else
    // the web half is out with 084's TextBoxControlWeb (WorkflowData.UnitSupport, which no part holds)
    [WorkflowUserControl(typeof(TextBoxControlDesktop), null)]
#endif
    public class SchemaSettingData : TextBoxData
    {

        /// <summary>
        /// The schemaSetting
        /// </summary>
        private SchemaSetting schemaSetting;

        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        /// <param name="workflowSupport">WorkflowSupport value</param>
        /// <param name="key">Key of this schemaSettingData instance</param>
        /// <param name="schemaSetting">schemaSetting value</param>
        public SchemaSettingData(WorkflowSupport workflowSupport, string key, SchemaSetting schemaSetting) : base(workflowSupport, key, key, null, null)
        {
            // The setting is required; every override reads or writes it.
            if (schemaSetting == null)
            {
                throw new System.ArgumentNullException("schemaSetting");
            }
            this.schemaSetting = schemaSetting;
            // Turns on reading the settings, so RetrieveSettings fills the text box from the
            // setting.
            EnableGetSettings = true;
        }

        /// <summary>
        /// Overrides the Retrieve the settings
        /// </summary>
        public override void RetrieveSettings()
        {
            Title = this.schemaSetting.Caption;
            Content = this.schemaSetting.Value;
            Description = this.schemaSetting.Description;
            UnitType = this.schemaSetting.UnitType;
        }

        /// <summary>
        /// Overrides the Save the settings
        /// </summary>
        public override void SaveSettings()
        {
            // The raw text is stored as typed; DataComplete is where it is checked against the
            // setting's type.
            this.schemaSetting.Value = this.Content;

            // Save the schema setting
            this.schemaSetting.Save();
        }

        /// <summary>
        /// Gets a value indicating whether data are complete
        /// </summary>
        public override bool DataComplete
        {
            get 
            {
                // Empty text is never complete, whatever the setting type.
                if (string.IsNullOrEmpty(this.Content))
                {
                    return false;
                }

                System.Type schemaSettingType = this.schemaSetting.SettingType;

                // Int and double settings must parse under the current culture, so "1.5" fails for
                // an int and may fail for a double where the comma is the decimal mark. Any other
                // type accepts any non-empty text.
                if (schemaSettingType == typeof(int))
                {
                    return TryParseInt(this.Content);
                }
                else if (schemaSettingType == typeof(double))
                {
                    return TryParseDouble(this.Content);
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Overrides the ragument of try parse to double
        /// </summary>
        /// <param name="content">Content</param>
        /// <returns>True or False</returns>
        private bool TryParseDouble(string content)
        {
            double result;
            return double.TryParse(content, out result);
        }

        /// <summary>
        /// Argument of try parse to Int
        /// </summary>
        /// <param name="content">Content</param>
        /// <returns>True or False</returns>
        private bool TryParseInt(string content)
        {
            int result;
            return int.TryParse(content, out result);
        }

        /// <summary>
        /// Gets the set type of the schema setting
        /// </summary>
        public System.Type SettingType
        {
            get
            {
                return this.schemaSetting.SettingType;
            }
        }
    }
}

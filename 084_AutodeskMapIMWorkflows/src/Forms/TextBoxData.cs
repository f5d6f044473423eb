using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Contains the general data for the TextBoxControl.
    /// </summary>
    [WorkflowUserControl(typeof(TextBoxControlDesktop), typeof(TextBoxControlWeb))]
    public class TextBoxData : WorkflowData
    {
        /// <summary>
        /// The title is never null or empty. Content, description and unit type may be left unset.
        /// </summary>
        private String _title;
        private String _content;
        private String _description;
        private Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType _unitType;
        private bool _enableGetSettings;

        public TextBoxData(WorkflowSupport workflowSupport, String key, String title, String settingsThema, String settingsKey)
            :base(workflowSupport, key, settingsThema, settingsKey)
        {
            // An empty title is rejected as well as a null one.
            if (String.IsNullOrEmpty(title))
                throw new ArgumentNullException("title");

            _title = title;
        }

        /// <summary>
        /// Gets and sets the title of the text box.
        /// </summary>
        public String Title
        {
            get { return _title; }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentNullException("value");
                _title = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Gets and sets the content of the text box.
        /// </summary>
        public String Content
        {
            get { return _content; }
            set
            {
                _content = value;
                // DataChanged is raised on every set, even when the value is unchanged, and bound
                // controls refill their text box.
                OnDataChanged();
            }
        }

        /// <summary>
        /// Gets and sets the description of the text box for a tooltip.
        /// </summary>
        public String Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Gets and sets the unit type for a value. 
        /// The unit type defines in which unit a value should be shown and how the value is interpreted.
        /// </summary>
        public Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType UnitType
        {
            get { return _unitType; }
            set
            {
                _unitType = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Gets and sets the EnableGetSettings
        /// TRUE if settings should be retrived, FALSE otherwise
        /// 
        /// </summary>
        /// <remarks>
        /// Handle with care - after each rebuild the settings will be overwritten.
        /// </remarks>
        public bool EnableGetSettings
        {
            get { return _enableGetSettings; }
            // No DataChanged is raised here. The value is read only when a control is constructed,
            // so it has to be set before that.
            set { _enableGetSettings = value; }
        }

        /// <summary>
        /// Returns TRUE if content is not NULL and not empty.
        /// </summary>
        public override bool DataComplete
        {
            get
            {
                // Whitespace-only content counts as complete.
                if (String.IsNullOrEmpty(Content))
                    return false;
                return true;
            }
        }

        public override void SaveSettings()
        {
            // Without a settings theme, nothing is saved or read.
            if (SettingsThema == null)
            {
                return;
            }

            // Empty content is never written, so any previously saved value remains.
            if (!String.IsNullOrEmpty(Content))
            {
                Document.Settings.Write(SettingsThema, SettingsKey, SettingsDependency, Content);
            }
        }

        public override void RetrieveSettings()
        {
            if (SettingsThema == null)
                return;

            String content = Document.Settings.ReadString(SettingsThema, SettingsKey, SettingsDependency);
            // An empty stored value leaves the current content as it is and raises no DataChanged.
            if (!String.IsNullOrEmpty(content))
                Content = content;
        }
    }
}

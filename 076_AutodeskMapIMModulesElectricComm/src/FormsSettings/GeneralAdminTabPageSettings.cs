using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Modules.Electric.Common.FormsSettings
{
    /// <summary>
    /// Settings class for theme specific settings of electricity admin general tab page
    /// </summary>
    [SettingsThemaName(SETTINGS_THEMA)]
    public class GeneralAdminTabPageSettings : SaveRestoreSettings, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Name of the settings thema
        /// </summary>
        private const string SETTINGS_THEMA = "ElectricGeneral";

        /// <summary>
        /// Identines the setting file name for Keep_Vertex_On_LineSegments
        /// </summary>
        private const string KeepVertexOnLineName = "Keep_Vertex_On_LineSegments";

        public GeneralAdminTabPageSettings()
        {
            // This subscription makes PropertyChanged non-null, so every real change to
            // KeepVertexOnLine is saved at once.
            PropertyChanged += GeneralAdminTabPageSettings_PropertyChanged;
        }

        ~GeneralAdminTabPageSettings()
        {
            PropertyChanged -= GeneralAdminTabPageSettings_PropertyChanged;
        }

        #region PropertyChanged

        /// <summary>
        /// PropertyChanged Event
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// PropertyChanged Event Handler
        /// </summary>
        /// <param name="sender">Sender of the Event</param>
        /// <param name="e">Property Changed Arguments</param>
        private void GeneralAdminTabPageSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
               // Always saves at user level, whatever dependency was passed to GetInstance.
               Save(Autodesk.Map.IM.Settings.Dependency.CurrentUser);
            }
        }
        
        #endregion
        
        /// <summary>
        /// Keeps structure vertices on line segments when moving
        /// </summary>
        [SettingsName(KeepVertexOnLineName)]
        public bool KeepVertexOnLine
        {
            get { return keepVertexOnLine; }
            set
            {
                // Setting the same value does not trigger a save.
                if (keepVertexOnLine == value)
                {
                    return;
                }
                keepVertexOnLine = value;
                // Raises the change event; the subscribed handler saves the value.
                var propertyChanged = PropertyChanged;
                if (propertyChanged != null)
                {
                    propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("KeepVertexOnLine"));
                }
            }
        }
        private bool keepVertexOnLine;
        /// <summary>
        /// Gets this instance.
        /// </summary>
        /// <returns></returns>
        public static GeneralAdminTabPageSettings GetInstance(TBConnection connection, Settings.Dependency dependency)
        {
            // Resolves through the generic base GetInstance for the given connection and
            // dependency.
            return GeneralAdminTabPageSettings.GetInstance<GeneralAdminTabPageSettings>(connection, dependency);
        }
    }
}

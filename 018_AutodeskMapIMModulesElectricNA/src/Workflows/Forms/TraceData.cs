using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.ElectricNA.Workflows.Forms {
    /// <summary>
    /// Holds the trace options for the trace controls. Include-stop-features and trace direction
    /// are stored in user settings when a settings theme is given.
    /// </summary>
#if WEB_CONTROLS
    [WorkflowDataControl(typeof(TraceDesktop), typeof(TraceWeb))]
#else
    // the web half stays out: it builds on 084's web workflow controls of another version
    [WorkflowDataControl(typeof(TraceDesktop), null)]
#endif
    public class TraceData : WorkflowData {

        #region private member
        private bool includeStopFeatures;
        private ArrayList availablePhaseItems = new ArrayList();
        private Autodesk.Map.IM.Workflows.Forms.ComboBoxData.DataItem selectedPhase;
        private NetworkSearchTemplate.TraceDirection selectedTraceDirection = NetworkSearchTemplate.TraceDirection.Both;

        private bool comboBoxPhaseToTraceEnabled;
        private bool comboBoxFlowDirectionEnabled;
        private bool checkboxIncludeStopFeatureEnabled;
        #endregion

        #region constructor
        public TraceData(WorkflowSupport workflowSupport, String key, String settingsThema, String settingsKey)
            : base(workflowSupport, key, settingsThema, settingsKey) {
        }
        #endregion

        #region properties

        /// <summary>
        /// The getter returns a new array. The setter rejects null, replaces all items and raises a
        /// data change.
        /// </summary>
        public Autodesk.Map.IM.Workflows.Forms.ComboBoxData.DataItem[] AvailablePhaseItems
        {
            get
            {
                return availablePhaseItems.ToArray(typeof(Autodesk.Map.IM.Workflows.Forms.ComboBoxData.DataItem)) as Autodesk.Map.IM.Workflows.Forms.ComboBoxData.DataItem[];
            }

            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                availablePhaseItems.Clear();
                availablePhaseItems.AddRange(value);

                OnDataChanged();

            }
        }

        public bool IncludeStopFeatures {
            get {
                return includeStopFeatures;
            }

            set {
                includeStopFeatures = value;
                OnDataChanged();
            }
        }

        public NetworkSearchTemplate.TraceDirection TraceDirection {
            get {
                return selectedTraceDirection;
            }

            set {
                selectedTraceDirection = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Localized captions are sorted ordinally, so the order follows character codes, not the
        /// culture.
        /// </summary>
        public IList<KeyValuePair<Enum, String>> TraceDirections {
            get {
                List<KeyValuePair<Enum, String>> resultList = new List<KeyValuePair<Enum, String>>(EnumLocalize.GetList(typeof(NetworkSearchTemplate.TraceDirection)));
                if (resultList.Count > 0)
                    resultList.Sort((x, y) => String.Compare(x.Value, y.Value, StringComparison.Ordinal));
                return resultList;
            }
        }

        /// <summary>
        /// The value must already be one of AvailablePhaseItems, so set those items first. Null is
        /// rejected.
        /// </summary>
        public Autodesk.Map.IM.Workflows.Forms.ComboBoxData.DataItem SelectedPhase {
            get {
                return selectedPhase;
            }
            set {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (availablePhaseItems.Contains(value) == false)
                    throw new ArgumentException("exists", "value");

                selectedPhase = value;
                OnDataChanged();
            }
        }

        public bool ComboBoxPhaseToTraceEnabled {
            get {
                return comboBoxPhaseToTraceEnabled;
            }
            set {
                comboBoxPhaseToTraceEnabled = value;
                OnDataChanged();
            }
        }

        public bool ComboBoxFlowDirectionEnabled {
            get {
                return comboBoxFlowDirectionEnabled;
            }
            set {
                comboBoxFlowDirectionEnabled = value;
                OnDataChanged();
            }
        }

        public bool CheckboxIncludeStopFeatureEnabled {
            get {
                return checkboxIncludeStopFeatureEnabled;
            }
            set {
                checkboxIncludeStopFeatureEnabled = value;
                OnDataChanged();
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Without SettingsThema nothing is read. A stored include flag only takes effect when the
        /// checkbox is enabled, so set the enabled flags before calling. The direction is kept under
        /// its own key beside the include flag; a missing direction defaults to Both.
        /// </summary>
        public override void RetrieveSettings() {
            if (SettingsThema == null)
                return;

            var includeStopFeature = Document.Settings.ReadBoolean(SettingsThema, SettingsKey, SettingsDependency, false);
            IncludeStopFeatures = includeStopFeature && CheckboxIncludeStopFeatureEnabled;

            var flowDirection = (NetworkSearchTemplate.TraceDirection)Document.Settings.ReadInt32(SettingsThema, SettingsKey + ".TraceDirection", SettingsDependency, (Int32)NetworkSearchTemplate.TraceDirection.Both);
            TraceDirection = flowDirection;
        }

        public override void SaveSettings() {
            if (SettingsThema == null)
                return;

            // Options whose controls are disabled are not written, so their stored values stay as
            // they were.
            if (CheckboxIncludeStopFeatureEnabled)
                Document.Settings.Write(SettingsThema, SettingsKey, SettingsDependency, IncludeStopFeatures);
            if (ComboBoxFlowDirectionEnabled)
                Document.Settings.Write(SettingsThema, SettingsKey + ".TraceDirection", SettingsDependency, (Int32)TraceDirection);
        }
        #endregion
    }
}

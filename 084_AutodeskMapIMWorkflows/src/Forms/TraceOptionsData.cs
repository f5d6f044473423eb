/*
 * Holds the trace options that the desktop control edits: the logical topology, the chosen search
 * template, the trace direction, the include-stop-features flag and two enable flags. Each setter
 * stores a value and raises OnDataChanged only when it differs; the control listens to that event
 * to rebuild its lists. RetrieveSettings restores a saved "templateId;direction;includeStop"
 * string by writing the fields directly, so it raises no change event, and SaveSettings writes the
 * same three parts back. The control calls RetrieveSettings on load before filling its lists, so a
 * saved template can be restored only if Topology was already set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Tracing;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// This is the data class for the file UserInterface/TraceOptionsControl.
    /// </summary>
    [WorkflowUserControl(typeof(TraceOptionsControlDesktop), null)]
    public class TraceOptionsData : WorkflowData
    {
        #region Fields

        /// <summary>
        /// Source of the templates the control lists; while it is null, no template can be restored
        /// and the direction combo box is reported disabled.
        /// </summary>
        private Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology;
        private NetworkSearchTemplate selectedTraceTemplate;
        /// <summary>
        /// Forward (downstream) is the direction used until settings or a template set another.
        /// </summary>
        private NetworkSearchTemplate.TraceDirection selectedTraceDirection = NetworkSearchTemplate.TraceDirection.Forward;
        /// <summary>
        /// Both enable flags start true, so they only narrow what the template and topology already
        /// allow.
        /// </summary>
        private bool comboBoxFlowDirectionEnabled = true;
        private bool checkboxIncludeStopFeatureEnabled = true;
        private bool includeStopFeatures;
        
        #endregion

        #region Constructor
        /// <summary>
        /// The settings theme and key go to the base class and are used by RetrieveSettings and
        /// SaveSettings.
        /// </summary>
        public TraceOptionsData(WorkflowSupport workflowSupport, string key, string settingsThema, string settingsKey)
            :base(workflowSupport, key, settingsThema, settingsKey)
        {
            // Nothing to do.
        }

        #endregion

        #region Public Methods

        public override bool DataComplete
        {
            get
            {
               // The workflow counts as complete once a template is chosen; direction and the stop
               // flag always hold some value.
               return SelectedTraceTemplate != null;
            }
        }

        public Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology Topology
        {
            get
            {
                return topology;
            }
            set
            {
                if (topology != value)
                {
                    topology = value;
                    // This is the key to get the UI Updated
                    OnDataChanged();
                }
            }
        }

        public NetworkSearchTemplate SelectedTraceTemplate
        {
            get
            {
                return selectedTraceTemplate;
            }
            set
            {
                // Null is rejected, so once a template is chosen it can be replaced but never
                // cleared through this property.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (selectedTraceTemplate != value)
                {
                    selectedTraceTemplate = value;
                    // This is the key to get the UI Updated
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// Get or Set the trace direction
        /// </summary>
        public NetworkSearchTemplate.TraceDirection TraceDirection
        {
            get
            {
                return selectedTraceDirection;
            }
            set
            {
                if (selectedTraceDirection != value)
                {
                    selectedTraceDirection = value;
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// Gets the trace direction type list which the key 
        /// is trcae direction enum value and the value is formatted
        /// trace direciton name string.
        /// </summary>
        public IList<KeyValuePair<Enum, String>> TraceDirections
        {
            get
            {
                // A new list is built on each get, with the enum value as Key and its localized
                // name as Value, which the control binds as ValueMember and DisplayMember.
                List<KeyValuePair<Enum, String>> list = new List<KeyValuePair<Enum, String>>(EnumLocalize.GetList(typeof(NetworkSearchTemplate.TraceDirection)));
                if (list.Count > 0)
                {
                    // Ordinal comparison orders by character code, so names starting with
                    // uppercase letters come before lowercase ones, whatever the current culture.
                    list.Sort((x, y) => { return string.Compare(x.Value, y.Value, StringComparison.Ordinal); });
                }
                return list;
            }
        }

        public bool IncludeStopFeatures
        {
            get
            {
                return includeStopFeatures;
            }
            set
            {
                if (includeStopFeatures != value)
                {
                    includeStopFeatures = value;
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// Gets the property value to indicate the trace direction 
        /// combox state is enabled or not 
        /// </summary>
        public bool ComboBoxFlowDirectionEnabled
        {
            get
            {
                // Enabled needs a template, a topology and an algorithm that supports directions,
                // and only then does the stored flag decide.
                if (SelectedTraceTemplate == null)
                {
                    return false;
                }

                // The LogicalTopology might not yet be selected.
                if (Topology == null)
                {
                    return false;
                }
                LogicalTracingAlgorithms algorithms = new LogicalTracingAlgorithms(this.Topology);
                // The template's trace type is converted to the tracing enum by its underlying
                // numeric value to look up the matching algorithm.
                TracingAlgorithm algorithm = algorithms.GetAlgorithm((Autodesk.Map.IM.Tracing.TraceType)SelectedTraceTemplate.Type);

                if (!algorithm.SupportsDirections)
                {
                    return false;
                }
                return comboBoxFlowDirectionEnabled;
            }
            set
            {
                if (comboBoxFlowDirectionEnabled != value)
                {
                    comboBoxFlowDirectionEnabled = value;
                    // Changing the flag raises a change event even when the getter would still
                    // return false because of the template or topology.
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value to indicate the include 
        /// source checkbox is enabled or not
        /// </summary>
        public bool CheckboxIncludeStopFeatureEnabled
        {
            get
            {
                return checkboxIncludeStopFeatureEnabled;
            }
            set
            {
                if (checkboxIncludeStopFeatureEnabled != value)
                {
                    checkboxIncludeStopFeatureEnabled = value;
                    OnDataChanged();
                }
            }
        }

        public override void RetrieveSettings()
        {
            if (SettingsThema == null)
            {
                return;
            }

            // A missing setting reads as an empty string, which leaves every field at its current
            // value.
            string value = Document.Settings.ReadString(SettingsThema, SettingsKey, SettingsDependency, "");

            if (!string.IsNullOrEmpty(value))
            {
                string[] workflowSettings = value.Split(';');
                // Only a string with exactly three parts is parsed, for example "42;1;True" gives
                // template ID 42, direction value 1 and include stop features true.
                if (workflowSettings != null && workflowSettings.Length == 3)
                {
                    try
                    {
                        // Parts are read in order, so if a later part fails to parse, the values
                        // already read stay assigned.
                        if (Topology != null)
                        {
                            long id = Convert.ToInt64(workflowSettings[0]);
                            NetworkSearchTemplate foundTemplate = Topology.NetworkSearchTemplates[id];
                            // A template is accepted only when it belongs to the current topology;
                            // otherwise the previous selection is kept.
                            if (foundTemplate != null && foundTemplate.TopologyId == Topology.ID)
                            {
                                this.selectedTraceTemplate = foundTemplate;
                            }
                        }
                        foreach (NetworkSearchTemplate.TraceDirection trace in Enum.GetValues(typeof(NetworkSearchTemplate.TraceDirection)))
                        {
                            // If no enum member has the saved number, the loop finds no match and
                            // the current direction is left unchanged.
                            if (((int)trace).Equals((int)Convert.ToInt16(workflowSettings[1])))
                            {
                                this.selectedTraceDirection = trace;
                                break; 
                            }
                        }
                        // Only InvalidCastException and FormatException are caught; other
                        // failures, such as an overflowing value, are not caught here.
                        this.includeStopFeatures = Convert.ToBoolean(workflowSettings[2]).Equals(true);
                    }
                    catch (InvalidCastException)
                    {
                        // Nothing to do, it simply can't be read.
                    }
                    catch (FormatException)
                    {
                        // Nothing to do, it simply can't be read.
                    }
                }
            }
        }

        public override void SaveSettings()
        {
            if (SettingsThema == null)
            {
                return;
            }

            StringBuilder w = new StringBuilder();
            System.Globalization.CultureInfo formatProvider = System.Globalization.CultureInfo.InvariantCulture;
            // The template ID and the flag use the invariant culture, and the flag is written as
            // "True" or "False", which Convert.ToBoolean reads back.
            w.Append(this.SelectedTraceTemplate.ID.ToString(formatProvider)).Append(";");
            // The direction is stored as its integer value, matching the integer comparison in
            // RetrieveSettings.
            w.Append(((int)TraceDirection).ToString()).Append(";");
            w.Append(this.includeStopFeatures.ToString(formatProvider));

            // The three parts, in this order, are the format RetrieveSettings expects.
            Document.Settings.Write(SettingsThema, SettingsKey, SettingsDependency, w.ToString());
        }
        #endregion
    }
}

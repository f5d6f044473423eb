using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Workflow framework user control data for the use of assembling stop conditions.
    /// </summary>
#if WEB_CONTROLS
    [WorkflowUserControl(typeof(AssembleStopConditionControlDesktop), typeof(AssembleStopConditionControlWeb))]
#else
    // the web half waits for 171's tracing web halves, which build on Tracing.WebControls, Autodesk.MisaLor.UI and Data.QueryFilters (no part holds them)
    [WorkflowUserControl(typeof(AssembleStopConditionControlDesktop), null)]
#endif
    public class AssembleStopConditionData : WorkflowData
    {
        /// <summary>
        /// Bool to see if the title in the dialog should be displayed.
        /// </summary>
        private bool displayTitle = true;
        /// <summary>
        /// Object containing data concerning the padding of the control.
        /// </summary>
        private System.Windows.Forms.Padding padding = new System.Windows.Forms.Padding(8);
        /// <summary>
        /// Constructor AssembleStopConditionData.
        /// </summary>
        /// <param name="workflowSupport">Workflow.</param>
        /// <param name="key">String to identify class.</param>
        /// <param name="topology">Topology object containing logical topology.</param>
        /// <param name="settingsThema">Settings theme</param>
        /// <param name="settingsKey">Settings key</param>
        public AssembleStopConditionData(WorkflowSupport workflowSupport, string key, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology, string settingsThema, string settingsKey)
            : base(workflowSupport, key, settingsThema, settingsKey)
        {
            // The base constructor runs before this check, so a null topology reaches the base
            // first; only after that is it rejected here.
            if (topology == null) throw new ArgumentNullException("topology");
            // Topology is fixed for the life of this object; RetrieveSettings resolves stored IDs
            // only against its search conditions.
            this.topology = topology;
        }
        /// <summary>
        /// The title for the dialog
        /// </summary>
        private string title;
        /// <summary>
        /// Gets the title for the dialog to be build.
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                // Raising DataChanged lets bound controls refresh the title; DisplayTitle and
                // Padding below raise nothing.
                OnDataChanged();
            }
        }

        /// <summary>
        /// Gets or Sets if the title should be displayed for the dialog.
        /// </summary>
        public bool DisplayTitle
        {
            get { return displayTitle; }
            set { displayTitle = value; }
        }
        /// <summary>
        /// Gets or Sets the padding for the control.
        /// </summary>
        public System.Windows.Forms.Padding Padding
        {
            get { return padding; }
            set { padding = value; }
        }

        /// <summary>
        /// List containing the stopconditions.
        /// </summary>
        private ICollection<Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchCondition> stopConditions;
        /// <summary>
        /// Topology containing the stopconditions.
        /// </summary>
        private readonly Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology;
        /// <summary>
        /// Gets/sets the stopconditions in the List
        /// </summary>
        public ICollection<Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchCondition> StopConditions
        {
            get { return stopConditions; }
            set
            {
                stopConditions = value;
                // Assigning null is allowed here, but SaveSettings then writes nothing and leaves
                // the stored value as it was.
                OnDataChanged();
            }
        }
        /// <summary>
        /// Gets the topology containing the stopconditions.
        /// </summary>
        public Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology Topology
        {
            get { return topology; }
        }
        /// <summary>
        /// Gets the featureclasses to be shown.
        /// </summary>
        public virtual IList<Autodesk.Map.IM.Data.FeatureClass> FeatureClassesToShow
        {
            // Returns the topology's list as it stands, so callers see later changes to it.
            get { return Topology.BaseClasses; }
        }
        /// <summary>
        /// Method to save the settings for this workflow
        /// </summary>
        public override void SaveSettings()
        {
            // Without a theme there is nowhere to store; with no stop conditions the old stored
            // value is kept rather than cleared.
            if ((this.SettingsThema == null) || (this.StopConditions == null))
            {
                return;
            }

            // Invariant culture keeps the stored IDs identical to the keys built in
            // RetrieveSettings, whatever the user's locale.
            CultureInfo culture = CultureInfo.InvariantCulture;

            StringBuilder sb = new StringBuilder();
            foreach (Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchCondition topoNetWSC in this.StopConditions)
            {
                if (string.IsNullOrEmpty(topoNetWSC.Name)) continue;  // must not save empty categories, because they are not reliably read from the document's settings

                // Only IDs are stored, joined by ";", for example IDs 3, 7 and 12 give "3;7;12".
                sb.Append(topoNetWSC.ID.ToString(culture)).Append(";");
            }
            // An empty selection writes an empty string, which RetrieveSettings reads back as
            // nothing stored.
            if (sb.Length > 0) sb.Length--;     // remove last ";"

            this.Document.Settings.Write(this.SettingsThema, this.SettingsKey, this.SettingsDependency, sb.ToString());
        }

        /// <summary>
        /// Method for retrieving the workflow settings from the settings.
        /// </summary>
        public override void RetrieveSettings()
        {
            if (this.SettingsThema == null)
            {
                return;
            }

            CultureInfo culture = CultureInfo.InvariantCulture;

            // Keys are the ID strings in invariant culture, matching the format SaveSettings
            // writes. SortedList.Add throws if two conditions share an ID.
            System.Collections.SortedList topoNetWSCs = new System.Collections.SortedList();
            foreach (Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchCondition topoNetWSC in this.Topology.NetworkSearchConditions)
            {
                topoNetWSCs.Add(topoNetWSC.ID.ToString(culture), topoNetWSC);
            }
            // With no search conditions on the topology no stored ID could resolve, so the current
            // StopConditions are kept.
            if (topoNetWSCs.Count == 0)
            {
                return;
            }
            string settings = this.Document.Settings.ReadString(this.SettingsThema, this.SettingsKey, this.SettingsDependency);
            // parse the stored settings,
            // determining the corresponding topologies stopcondition
            List<Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchCondition> storedTopoNWSCs = new List<Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchCondition>();
            // Empty pieces come from an empty setting or a doubled ";" and are skipped; IDs no
            // longer in the topology give null and are dropped.
            foreach (string setting in settings.Split(';'))
            {
                if (string.IsNullOrEmpty(setting)) continue;

                Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchCondition topoNetWSC = topoNetWSCs[setting] as Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchCondition;
                if (topoNetWSC != null)
                {
                    storedTopoNWSCs.Add(topoNetWSC);
                }
            }
            // If nothing resolves, the current StopConditions stay as they were instead of
            // becoming an empty list.
            if (storedTopoNWSCs.Count > 0)
            {
                // Goes through the property so DataChanged is raised for the controls.
                StopConditions = storedTopoNWSCs;
            }
        }
    }
}

/*
 * Edits one network search template of a topology in a modal dialog. The constructor wraps the
 * template in a validating notify wrapper, records which of the topology's search conditions the
 * template already uses, and fills a checked list sorted by name. The Load handler then binds
 * name, comment and active flag to the wrapper and fills the trace type and direction combo boxes.
 * Check-box and combo handlers write action flags, type and direction straight into the wrapped
 * template, while condition check marks stay in a private list until UpdateConditionsOfTemplate
 * copies them into the template's condition collection. OK checks the wrapper's validation, then
 * that the name is present and unique among the topology's templates, before closing with
 * DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Util.Help;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.Administrator
{
    internal partial class SearchTemplateForm : DocumentForm
    {
        /// <summary>
        /// Validating wrapper around the edited template: it is the binding source for the text and
        /// check boxes and the error provider's data source, while the handlers change its
        /// WrappedObject directly.
        /// </summary>
        private readonly DynamicValidationBaseNotifyWrapper<NetworkSearchTemplate> templateWrapper;

        /// <summary>
        /// Topology whose search conditions are offered in the list and whose templates are checked
        /// for duplicate names.
        /// </summary>
        private readonly Topology _topology;
        /// <summary>
        /// One entry per topology condition, the bool saying whether it is checked; after
        /// PopulateConditions, entry i matches item i of clbConditions, which
        /// clbConditions_ItemCheck relies on.
        /// </summary>
        private readonly List<KeyValuePair<bool, NetworkSearchCondition>> _conditionsInList;

        public SearchTemplateForm(Document document, NetworkSearchTemplate template, Topology topology)
            : base(document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            if (topology == null)
            {
                throw new ArgumentNullException("topology");
            }

            // Document.Connection comes from the base form, which base(document) has set before
            // this body runs.
            templateWrapper = new DynamicValidationBaseNotifyWrapper<NetworkSearchTemplate>(template,
                                                                                            Document.Connection);

            _topology = topology;

            // This first pass, in topology order, only carries the initial check state;
            // PopulateConditions rebuilds the list in name order.
            _conditionsInList =
                new List<KeyValuePair<bool, NetworkSearchCondition>>();
            foreach (NetworkSearchCondition cond in topology.NetworkSearchConditions)
            {
                // contained when one of the template's conditions refers to this condition
                bool contained = template.Conditions.Any(c => c.SearchConditionID == cond.ID);
                _conditionsInList.Add(new KeyValuePair<bool, NetworkSearchCondition>(contained, cond));
            }

            InitializeComponent();

            // load ErrorIcon for current DPI
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);

            // populate the list with sorted condition names
            PopulateConditions();
        }

        /// <summary>
        /// Gets the ids of the checked items
        /// </summary>
        /// <returns></returns>
        public Autodesk.Map.IM.Collections.Generic.HashSet<long> GetCheckedIds()
        {
            var checkedItems = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            foreach (var kvp in _conditionsInList)
            {
                if (kvp.Key)
                {
                    checkedItems.Add(kvp.Value.ID);
                }
            }
            return checkedItems;
        }

        public void UpdateConditionsOfTemplate()
        {
            // The set serves as a to-do list: matches are removed from it below, and what is left
            // still has to be added.
            var checkedIds = GetCheckedIds();

            // Walking from the end means any removal only shifts entries that have already been
            // visited.
            for (int conditionIndex = templateWrapper.WrappedObject.Conditions.Count - 1; conditionIndex >= 0; conditionIndex--)
            {
                NetworkSearchTemplateCondition cond = templateWrapper.WrappedObject.Conditions[conditionIndex];
                // Remove both tests and consumes the id; e.g. checked {1,2,3} and template
                // conditions {2,5}: 5 is removed, 2 is kept, and {1,3} remain for the loop below.
                if (!checkedIds.Remove(cond.SearchConditionID))
                {
                    cond.Remove();
                }
            }

            // Each id left over is a checked condition the template lacks, so it gets a new
            // template condition.
            foreach (long index in checkedIds)
            {
                NetworkSearchTemplateCondition newCond = new NetworkSearchTemplateCondition();
                newCond.SearchConditionID = index;
                templateWrapper.WrappedObject.Conditions.Add(newCond);
            }
        }

        private void SearchTemplateForm_Load(object sender, EventArgs e)
        {
            // ErrorProvider
            errorProvider1.DataSource = templateWrapper;

            // Name
            var propName =
                ReflectionUtilities.GetPropertyName<NetworkSearchTemplate, string>(
                    networkSearchTemplate => networkSearchTemplate.Name);
            txbName.DataBindings.Add("Text", templateWrapper, propName, false, DataSourceUpdateMode.OnPropertyChanged);
            // GetValueOrDefault gives 0 when no maximum length is known, and a TextBox MaxLength
            // of 0 sets no fixed limit of its own.
            txbName.MaxLength = Autodesk.Map.IM.Data.Extensions.GetMaxLength(AttributeCache.GetAttribute(Document.Connection, typeof (NetworkSearchTemplate), propName)).GetValueOrDefault();

            // Comment
            var propComment =
                ReflectionUtilities.GetPropertyName<NetworkSearchTemplate, string>(
                    networkSearchTemplate => networkSearchTemplate.Comment);
            txbComment.DataBindings.Add("Text", templateWrapper, propComment, false, DataSourceUpdateMode.OnPropertyChanged);
            txbComment.MaxLength = Autodesk.Map.IM.Data.Extensions.GetMaxLength(AttributeCache.GetAttribute(Document.Connection, typeof (NetworkSearchTemplate), propComment)).GetValueOrDefault();

            // Active
            var propActive =
                ReflectionUtilities.GetPropertyName<NetworkSearchTemplate, bool>(
                    networkSearchTemplate => networkSearchTemplate.Active);
            // OnPropertyChanged pushes each change into the wrapper at once, so validation sees
            // every keystroke rather than only on leaving the control.
            ckbEnabled.DataBindings.Add("Checked", templateWrapper, propActive, false, DataSourceUpdateMode.OnPropertyChanged);

            //Action
            cbxHighlight.Checked = (templateWrapper.WrappedObject.Action & NetworkSearchTemplate.TraceAction.Highlight) ==
                                   NetworkSearchTemplate.TraceAction.Highlight;
            // Setting Checked raises the CheckedChanged handlers wired in InitializeComponent;
            // they write back the same flag just read, so Action is unchanged.
            cbxShowFeatureExplorer.Checked =
                   (templateWrapper.WrappedObject.Action & NetworkSearchTemplate.TraceAction.ShowInTree) ==
                   NetworkSearchTemplate.TraceAction.ShowInTree;

            // Type
            bool containsTraceType = false;
            // Only logical topologies supply algorithms; any other topology gets an empty array,
            // so the combo then holds just the placeholder entry added below.
            foreach (var al in _topology.Type == Autodesk.Map.IM.Data.TopologyType.Logical ? new LogicalTracingAlgorithms((Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)_topology).GetAlgorithms() : new Autodesk.Map.IM.Tracing.TracingAlgorithm[0])
            {
                var item = new ComboBoxContainer<NetworkSearchTemplate.TraceType>(al.TraceTypeName, (NetworkSearchTemplate.TraceType)al.TraceType);
                cobType.Items.Add(item);
                // Setting SelectedItem raises cobType_SelectedIndexChanged, which stores the type
                // and enables or disables the direction box.
                if (templateWrapper.WrappedObject.Type.Equals(al.TraceType))
                {
                    cobType.SelectedItem = item;
                    containsTraceType = true;
                }
            }

            // A stored type that matches no listed algorithm stays selectable under a placeholder
            // caption, so opening and saving keeps its value.
            if (!containsTraceType)
            {
                var unkownTraceType = new ComboBoxContainer<NetworkSearchTemplate.TraceType>(
                    Properties.Resources.UnknownTraceType,
                    templateWrapper.WrappedObject.Type);
                cobType.Items.Add(unkownTraceType);
                cobType.SelectedItem = unkownTraceType;
            }

            // Direction
            foreach (NetworkSearchTemplate.TraceDirection val in Enum.GetValues(typeof(NetworkSearchTemplate.TraceDirection)))
            {
                // Items are added in Enum.GetValues order, and cobDirection_SelectedIndexChanged
                // reads item i as enum value i+1.
                var item = new ComboBoxContainer<NetworkSearchTemplate.TraceDirection>(Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription(val), val);
                cobDirection.Items.Add(item);
                if (templateWrapper.WrappedObject.Direction.Equals(val))
                {
                    cobDirection.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// Only the Highlight bit is touched; e.g. with Action = Highlight | ShowInTree, unchecking
        /// leaves ShowInTree.
        /// </summary>
        private void cbxHighlight_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxHighlight.Checked)
            {
                templateWrapper.WrappedObject.Action |= NetworkSearchTemplate.TraceAction.Highlight;
            }
            else
            {
                templateWrapper.WrappedObject.Action &= ~NetworkSearchTemplate.TraceAction.Highlight;
            }
        }

        /// <summary>
        /// Same bit handling as the highlight box, for the ShowInTree flag.
        /// </summary>
        private void cbxShowFeatureExplorer_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxShowFeatureExplorer.Checked)
            {
                templateWrapper.WrappedObject.Action |= NetworkSearchTemplate.TraceAction.ShowInTree;
            }
            else
            {
                templateWrapper.WrappedObject.Action &=
                    ~NetworkSearchTemplate.TraceAction.ShowInTree;

            }
        }

        private void cobType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedItem = (ComboBoxContainer<NetworkSearchTemplate.TraceType>)(cobType.Items[cobType.SelectedIndex]);
            var selectedType = selectedItem.Obj;
            templateWrapper.WrappedObject.Type = selectedType;

            // Directions apply only on a logical topology, and there only when the type has no
            // registered algorithm or its algorithm reports SupportsDirections; e.g. a placeholder
            // type on a logical topology keeps the box enabled, while any type elsewhere disables
            // it.
            var directionsSupported = _topology.Type == Autodesk.Map.IM.Data.TopologyType.Logical && (!new LogicalTracingAlgorithms((Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)_topology).IsAlgorithmRegistered((Autodesk.Map.IM.Tracing.TraceType)selectedType) || (new LogicalTracingAlgorithms((Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)_topology).GetAlgorithm((Autodesk.Map.IM.Tracing.TraceType)selectedType).SupportsDirections));

            if (!directionsSupported)
            {
                if (templateWrapper.WrappedObject.Direction != NetworkSearchTemplate.TraceDirection.Both)
                {
                    // Index 2 is taken as Both, per the +1 mapping in
                    // cobDirection_SelectedIndexChanged.
                    cobDirection.SelectedIndex = 2;
                }
                // The disabled box keeps showing Both, the value the template then holds.
                cobDirection.Enabled = false;
            }
            else
            {
                cobDirection.Enabled = true;
            }
        }

        private void cobDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 maps to enum value 1, index 1 to 2, and index 2 to Both.
            NetworkSearchTemplate.TraceDirection selectedDir = (NetworkSearchTemplate.TraceDirection)(cobDirection.SelectedIndex + 1);
            if (selectedDir != NetworkSearchTemplate.TraceDirection.Both && templateWrapper.WrappedObject.Type == NetworkSearchTemplate.TraceType.CycleDetection)
            {
                // This cast relies on index 2 being Both, as in cobType_SelectedIndexChanged.
                // Setting the index raises this handler again, which then stores Both, so a
                // cycle detection always keeps Both.
                cobDirection.SelectedIndex = 2;
            }
            else
            {
                templateWrapper.WrappedObject.Direction = selectedDir;
            }
        }

        private void clbConditions_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // KeyValuePair is immutable, so the entry is replaced instead of being changed in
            // place.
            var pair = _conditionsInList[e.Index];
            // ItemCheck fires before the list box applies the change, so NewValue, not the
            // control's state, is the value to keep; Indeterminate counts as unchecked.
            pair = new KeyValuePair<bool, NetworkSearchCondition>(e.NewValue == CheckState.Checked, pair.Value);
            _conditionsInList[e.Index] = pair;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            var newCondition = new NetworkSearchCondition();
            var form = new SearchConditionForm(Document, newCondition, _topology);
            // The condition joins the topology only when that dialog returns OK; cancelling
            // discards it.
            if (form.ShowDialog() == DialogResult.OK)
            {
                _topology.NetworkSearchConditions.Add(newCondition);

                // Appended as checked; PopulateConditions then rebuilds the sorted list from the
                // topology and carries this mark over through GetCheckedIds.
                _conditionsInList.Add(new KeyValuePair<bool, NetworkSearchCondition>(true, newCondition));
                PopulateConditions();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The form stays disabled while checks run; the finally block enables it again on
                // every return path.
                Enabled = false;

                if (!templateWrapper.IsValid)
                {
                    // When the wrapper cannot flag its invalid properties itself, a task dialog
                    // shows its Error text instead; either way the return leaves DialogResult
                    // unset, so the form stays open.
                    if (!templateWrapper.NotifyInvalidProperties())
                    {
                        // actually variant should not trigger, but anyway.

                        TaskDialog.Show(this, Properties.Resources.ErrorSearchTemplateSettingsInvalid, ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error, templateWrapper.Error, false);
                    }
                    return;
                }

                // Clearing first means an old name error does not linger once the name has been
                // fixed.
                errorProvider1.Clear();
                // write the name back through the wrapper and check if it has content.
                templateWrapper.GetProperties()["Name"].SetValue(templateWrapper, templateWrapper.WrappedObject.Name);
                if (string.IsNullOrEmpty(templateWrapper.WrappedObject.Name))
                {
                    errorProvider1.SetError(txbName, Properties.Resources.SearchTemplateNameEmpty);
                    return;
                }

                // The form's own template is skipped by ID; string.Equals compares ordinally, so
                // "Main" and "main" count as different names.
                foreach (NetworkSearchTemplate template in _topology.NetworkSearchTemplates)
                {
                    // check if the name is already used by another existing template
                    if (!template.ID.Equals(templateWrapper.WrappedObject.ID) &&
                        template.Name.Equals(templateWrapper.WrappedObject.Name))
                    {
                        errorProvider1.SetError(txbName, Properties.Resources.OtherSearchTemplateWithSameName);
                        return;
                    }
                }
                // Setting DialogResult closes the modal form; as AcceptButton, the OK button also
                // gets Enter.
                DialogResult = DialogResult.OK;
            }
            finally
            {
                Enabled = true;
            }
        }

        #region helper class

        /// <summary>
        /// Helper class to populate strings, and objects in a combobox.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        internal class ComboBoxContainer<T>
        {
            internal readonly string Caption;
            internal readonly T Obj;

            internal ComboBoxContainer(string caption, T obj)
            {
                Caption = caption;
                Obj = obj;
            }

            /// <summary>
            /// With no DisplayMember set, the ComboBox shows ToString, so Caption is the visible
            /// text while Obj carries the value.
            /// </summary>
            public override string ToString()
            {
                return Caption;
            }
        }

        #endregion helper class

        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_SearchTemplateForm);
        }

        /// <summary>
        /// Pressing F1 raises HelpRequested and shows the same page as the Help button.
        /// </summary>
        private void SearchTemplateForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_SearchTemplateForm);
        }

        private void PopulateConditions()
        {
            // Check marks are captured before the list is cleared, since they exist only in
            // _conditionsInList.
            var checkedIds = GetCheckedIds();

            var conditionNames = new string[_topology.NetworkSearchConditions.Count];
            var conditions = new NetworkSearchCondition[conditionNames.Length];
            for (int counter = 0; counter < conditionNames.Length; counter++)
            {
                NetworkSearchCondition cond = _topology.NetworkSearchConditions[counter];
                conditionNames[counter] = cond.Name;
                conditions[counter] = cond;
            }
            // Array.Sort with a keys array reorders conditions in step with the names, so
            // conditions[i] stays the one named conditionNames[i].
            Array.Sort(conditionNames, conditions);

            clbConditions.Items.Clear();
            for (int counter = 0; counter < conditionNames.Length; counter++)
            {
                clbConditions.Items.Add(conditionNames[counter]);
            }

            _conditionsInList.Clear();
            for (int counter = 0; counter < conditions.Length; counter++)
            {
                NetworkSearchCondition cond = conditions[counter];
                bool contains = checkedIds.Contains(cond.ID);
                _conditionsInList.Add(new KeyValuePair<bool, NetworkSearchCondition>(contains, cond));

                // The entry is added before SetItemChecked, because that call raises
                // clbConditions_ItemCheck, which reads _conditionsInList[counter].
                clbConditions.SetItemChecked(counter, contains);
            }
        }
    }
}

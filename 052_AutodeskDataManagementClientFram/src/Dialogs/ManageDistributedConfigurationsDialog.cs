/*
 * Shows which configuration items are distributed, lets the user change that, and writes the
 * result back to the distributed configuration manager one group at a time. The constructor stores
 * the manager and connectors and builds the grid data. The Load event then places the grid and
 * leaves reset mode. Apply compares the grid state with the manager's current collections, logs
 * added and removed names, and replaces each changed group's collection. Reset mode swaps the
 * bottom buttons and enables a menu that resets the selected items' values through the connectors.
 * A cloned snapshot of the last applied grid data and an unsaved-changes flag are shared by apply,
 * discard and reset-mode entry.
 */
using Autodesk.DataManagement.Client.Framework.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services;
using DevExpress.XtraBars;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    using Library = Autodesk.DataManagement.Client.Framework.Forms.Library;

    /// <summary>
    /// This is a dialog for allowing users to define distributed configurations values. 
    /// </summary>
    public partial class ManageDistributedConfigurationsDialog : Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.ThemedXtraForm
    {
        /// <summary>
        /// Created in GenerateUIComponents during construction, but only added to m_panelMain when
        /// the form loads, so grid-dependent calls must not run before Load.
        /// </summary>
        private DistributedConfigurationsGridControl m_distrbutedConfigGridControl;
        private List<IDistributedConfigurationConnector> m_connectors;
        private IDistributedConfigurationManager m_distributedConfigurationManager;
        private bool m_readOnlyMode;
        /// <summary>
        /// Set by the grid's OnDistributedChanged event; cleared by Apply or by discarding in the
        /// reset-mode prompt.
        /// </summary>
        private bool m_hasUnsavedChanges;
        /// <summary>
        /// Cloned entries captured at construction and after each Apply; the "No" answer in the
        /// reset-mode prompt restores the grid from fresh clones of this list.
        /// </summary>
        private List<DistributedConfigurationDataToDisplayBase> m_latestCommitedGridDataset;

        /// <summary>
        /// Event raised when selected items were reset to default or distributed values.
        /// </summary>
        public event EventHandler OnResetDistributedValues;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="distributedCnfgMgr">Distributed configurations manager implementation.</param>
        /// <param name="connectors">Distributed configurations connectors.</param>
        /// <param name="readOnlyMode">Whether the dialog only displays the configurations without allowing changes.</param>
        public ManageDistributedConfigurationsDialog(IDistributedConfigurationManager distributedCnfgMgr, List<IDistributedConfigurationConnector> connectors, bool readOnlyMode)
        {
            m_connectors = connectors;
            m_distributedConfigurationManager = distributedCnfgMgr;
            m_readOnlyMode = readOnlyMode;

            // The bar items themselves are created here, so the appearance settings below must
            // follow this call.
            InitializeComponent();
            // Builds the grid data and grid control from the connectors and manager, before the
            // form is shown.
            GenerateUIComponents();

            m_barButtonItemResetDefault.ItemInMenuAppearance.Normal.BackColor = ThemeState.DialogTreeBackgroundColor;
            m_barButtonItemResetDistrib.ItemInMenuAppearance.Normal.BackColor = ThemeState.DialogTreeBackgroundColor;

            //sets background in reset button list in case of different theme colors
            m_barButtonItemResetDefault.ItemInMenuAppearance.Disabled.BackColor = ThemeState.DialogTreeBackgroundColor;
            m_barButtonItemResetDistrib.ItemInMenuAppearance.Disabled.BackColor = ThemeState.DialogTreeBackgroundColor;

            this.BarManager = m_barManager;
            new CommonDialogBehaviorAdapter(this, m_simpleButtonHelp, "ManageDistributedConfigurationsDialog", null);
            AddThemeChangedHandler = true;

            // Grid placement and the initial button state are deferred to Load.
            this.Load += new EventHandler(ManageDistributedConfigurationsDialog_Load);
        }

        #region UI

        /// <summary>
        /// Loads main UI components.
        /// </summary>
        private void LoadUI()
        {
            m_panelMain.Controls.Add(m_distrbutedConfigGridControl);
            m_distrbutedConfigGridControl.Dock = DockStyle.Fill;
            // Any distributed toggle marks the dialog dirty and enables Apply unless read-only,
            // even if the toggle returns to the committed state.
            m_distrbutedConfigGridControl.OnDistributedChanged += (s, e) =>
            {
                m_hasUnsavedChanges = true;
                m_simpleButtonApply.Enabled = !m_readOnlyMode;
            };
            m_distrbutedConfigGridControl.OnSelectionChanged += OnUISelectionChanged;
            // Lets the grid ask, per group and item ID, whether the connector reports that item as
            // modified.
            m_distrbutedConfigGridControl.IsDistributedConfigModified = IsDistributedConfigModified;
            // The initial Apply state comes from the connectors' own modification check, not from
            // m_hasUnsavedChanges, which is still false here.
            m_simpleButtonApply.Enabled = CanEnableApplyButton();

            WinFormsTheme.Instance.ApplyTheme(this);
            WinFormsTheme.Instance.ApplyThemeToLookAndFeel(m_barAndDockingController);
        }

        /// <summary>
        /// For each connector, reads the manager's collection for its GroupId and marks every
        /// display entry distributed when its ID is present. A group entry is judged only by its
        /// first configuration item, and First throws if that group has no items. Entries that are
        /// neither group nor item data stay out of the dataset, but their group display name still
        /// goes into the group list. The HashSet keeps each group name once, so two connectors
        /// sharing a name give one group.
        /// </summary>
        private void GenerateUIComponents()
        {
            var dataset = new List<DistributedConfigurationDataToDisplayBase>();
            var groups = new HashSet<string>();

            foreach (var connector in m_connectors)
            {
                string groupId = connector.GroupId;
                var distributedConfigCollection = m_distributedConfigurationManager.GetDistributedConfigurationCollection(groupId);
                var displayData = connector.GetDistributedConfigurationDisplayData();

                foreach (var itemDisplayData in displayData)
                {
                    groups.Add(itemDisplayData.GroupDisplayName);
                    var groupDisplayData = itemDisplayData as DistributedConfigurationGroupDisplayData;
                    if (groupDisplayData != null)
                    {
                        var firstItem = groupDisplayData.ConfigurationItems.First();
                        groupDisplayData.IsDistributed = distributedConfigCollection.ContainsKey(firstItem.DistributedConfigurationItemId);
                        dataset.Add(groupDisplayData);
                    }
                    else
                    {
                        var itemData = itemDisplayData as DistributedConfigurationItemDisplayData;
                        if(itemData != null)
                        {
                            itemData.IsDistributed = distributedConfigCollection.ContainsKey(itemData.DistributedConfigurationItemId);
                            dataset.Add(itemData);
                        }
                    }
                }
            }

            // The committed snapshot holds clones, so grid edits to the live dataset do not change
            // it.
            m_latestCommitedGridDataset = dataset.Select(x => x.Clone()).ToList();
            m_distrbutedConfigGridControl = new DistributedConfigurationsGridControl(dataset, groups.ToList(), m_readOnlyMode);
        }       

        /// <summary>
        /// Buckets entries by GroupID and keeps the input order within each bucket; for example
        /// entries with GroupID A, B, A give {A: [first, third], B: [second]}.
        /// </summary>
        private Dictionary<string, List<DistributedConfigurationDataToDisplayBase>> GroupDisplayItems(List<DistributedConfigurationDataToDisplayBase> notGroupedList)
        {
            var groupedItemsDictionary = new Dictionary<string, List<DistributedConfigurationDataToDisplayBase>>();

            foreach (var item in notGroupedList)
            {
                if (!groupedItemsDictionary.ContainsKey(item.GroupID))
                {
                    groupedItemsDictionary[item.GroupID] = new List<DistributedConfigurationDataToDisplayBase>();
                }
                groupedItemsDictionary[item.GroupID].Add(item);
            }

            return groupedItemsDictionary;
        }

        /// <summary>
        /// Read-only mode always disables Apply; otherwise it is enabled once any connector reports
        /// any modified item, whether or not the grid was edited.
        /// </summary>
        private bool CanEnableApplyButton()
        {
            if(m_readOnlyMode)
            {
                return false;
            }

            foreach (var connector in m_connectors)
            {
                if (IsConnectorAnyDistributedConfigModified(connector))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsConnectorAnyDistributedConfigModified(IDistributedConfigurationConnector connector)
        {
            // Asks the connector about every item of its group and stops at the first modified
            // one.
            return connector.GetDistributedConfigurationGroup().Any(x => connector.IsDistributedConfigurationModified(m_distributedConfigurationManager, x.Id));
        }

        /// <summary>
        /// Uses the first connector whose GroupId matches and returns false when none matches.
        /// </summary>
        private bool IsDistributedConfigModified(String groupId, string distributedConfigId)
        {
            foreach (var connector in m_connectors)
            {
                if (connector.GroupId == groupId)
                {
                    return connector.IsDistributedConfigurationModified(m_distributedConfigurationManager, distributedConfigId);
                }
            }
            return false;
        }

        #endregion

        #region Events

        private void ManageDistributedConfigurationsDialog_Load(object sender, EventArgs e)
        {
            LoadUI();
            // Runs after LoadUI because SetResetMode drives the grid control that LoadUI has just
            // placed.
            SetResetMode(false);
        }

        private void m_simpleButtonResetModeClick(object sender, EventArgs e)
        {
            // With unsaved edits the user chooses: Yes applies and enters reset mode, No discards
            // to the committed snapshot and enters reset mode, and any other answer leaves the
            // dialog as it is.
            if (m_hasUnsavedChanges)
            {
                var result = Library.ShowMessage(Resource.DCUnsavedChangesMessage, Resource.DCUnsavedChangesTitle, Autodesk.DataManagement.Client.Framework.Forms.Currency.ButtonConfiguration.YesNoCancel);
                if (result == DialogResult.Yes)
                {
                    m_simpleButtonApply_Click(this, null);
                    SetResetMode(true);
                }
                else if (result == DialogResult.No)
                {
                    //reset dataset
                    m_distrbutedConfigGridControl.SetDataset(m_latestCommitedGridDataset.Select(x => x.Clone()).ToList());
                    m_hasUnsavedChanges = false;
                    m_simpleButtonApply.Enabled = CanEnableApplyButton();
                    SetResetMode(true);
                }
            }
            else
            {
                SetResetMode(true);
            }
        }

        private void m_simpleButtonExitReset_Click(object sender, EventArgs e)
        {
            SetResetMode(false);
        }

        /// <summary>
        /// Swaps paired controls: the reset drop-down replaces the reset-mode button, and Exit
        /// Reset replaces OK and Apply.
        /// </summary>
        private void SetResetMode(bool resetMode)
        {
            m_dropDownButtonReset.Visible = resetMode;
            m_simpleButtonResetMode.Visible = !resetMode;

            m_distrbutedConfigGridControl.SetResetMode(resetMode);

            m_simpleButtonOk.Visible = !resetMode;
            m_simpleButtonExitReset.Visible = resetMode;
            m_simpleButtonApply.Visible = !resetMode;

            // On entry the reset menu is refreshed from the current selection, since no selection
            // event fires for the mode change.
            if (resetMode)
            {
                OnUISelectionChanged(this, null);
            }
        }

        private void m_simpleButtonApply_Click(object sender, EventArgs e)
        {
            // Keys of the waypoint data recorded for names that became distributed and names that
            // stopped being distributed.
            const string MADPName = "DistributedSetting.SettingAdded";
            const string RADPName = "DistributedSetting.SettingRemoved";

            // The whole grid dataset, not only the selection, is grouped by GroupID and matched
            // against each connector's group Id.
            var groupedItemsDictionary = GroupDisplayItems(m_distrbutedConfigGridControl.GetDataset());
            //manager part

            foreach(var provider in m_connectors)
            {
                // Holds the connector's configuration group, not a connector; its Id keys the grid
                // buckets and the manager, and its indexer supplies current item values.
                var connector = provider.GetDistributedConfigurationGroup();
                // Starts empty per group, so any item left non-distributed is absent from the
                // collection written below.
                var valuesDictionary = new Dictionary<string, string>();

                if (groupedItemsDictionary.ContainsKey(connector.Id))
                {
                    // The manager's collection before this write, used to detect which entries
                    // were added or removed.
                    var initialDistributedConfigurationCollection = m_distributedConfigurationManager.GetDistributedConfigurationCollection(connector.Id);
                    List<string> MADPValues = new List<string>();
                    List<string> RADPValues = new List<string>();
                    
                    foreach (var group in groupedItemsDictionary[connector.Id])
                    {
                        if(group as DistributedConfigurationGroupDisplayData != null)
                        {
                            if(group.IsDistributed)
                            {
                                // A distributed group counts as newly added only when none of its
                                // items were in the previous collection.
                                if(!((DistributedConfigurationGroupDisplayData)group).ConfigurationItems.Any(x => initialDistributedConfigurationCollection.ContainsKey(x.DistributedConfigurationItemId)))
                                {
                                    MADPValues.Add(((DistributedConfigurationGroupDisplayData)group).DisplayName);
                                }

                                foreach (var subItem in ((DistributedConfigurationGroupDisplayData)group).ConfigurationItems)
                                {
                                    // Uses Add, so an item ID repeated within the group's items
                                    // would throw here.
                                    valuesDictionary.Add(subItem.DistributedConfigurationItemId, connector[subItem.DistributedConfigurationItemId].Value);
                                }
                            }
                            else
                            {
                                // A non-distributed group counts as removed when any of its items
                                // was in the previous collection.
                                if (((DistributedConfigurationGroupDisplayData)group).ConfigurationItems.Any(x => initialDistributedConfigurationCollection.ContainsKey(x.DistributedConfigurationItemId)))
                                {
                                    RADPValues.Add(((DistributedConfigurationGroupDisplayData)group).DisplayName);
                                }
                            }                            
                        }
                        else
                        {
                            var distributedConfigurationItem = group as DistributedConfigurationItemDisplayData;
                            if (distributedConfigurationItem != null)
                            {
                                //Log - item settings, which turned from non distr to a distr
                                if (group.IsDistributed)
                                {
                                    // Indexer assignment, so a repeated item ID overwrites rather
                                    // than throws.
                                    valuesDictionary[distributedConfigurationItem.DistributedConfigurationItemId] = connector[distributedConfigurationItem.DistributedConfigurationItemId].Value;

                                    //if it didnt exist before
                                    if (!initialDistributedConfigurationCollection.ContainsKey(distributedConfigurationItem.DistributedConfigurationItemId))
                                    {
                                        MADPValues.Add(distributedConfigurationItem.DisplayName);
                                    }
                                }
                                else
                                {
                                    //check if previously was distributed and now is removed
                                    if (initialDistributedConfigurationCollection.ContainsKey(distributedConfigurationItem.DistributedConfigurationItemId))
                                    {
                                        RADPValues.Add(distributedConfigurationItem.DisplayName);
                                    }
                                }
                            }
                        }
                    }

                    Dictionary<string, string> Temp = new Dictionary<string, string>();
                    // Blank display names are dropped from the log, and a key is written only when
                    // names remain; for example added names "A" and "B" give "A,B".
                    var validMADPValues = MADPValues.Where(x => !String.IsNullOrWhiteSpace(x));
                    var validRADPValues = RADPValues.Where(x => !String.IsNullOrWhiteSpace(x));

                    if (validMADPValues.Any())
                    {
                        Temp[MADPName] = String.Join(",", validMADPValues);
                    }
                    if (validRADPValues.Any())
                    {
                        Temp[RADPName] = String.Join(",", validRADPValues);
                    }

                    if(Temp.Any())
                        Library.ApplicationConfiguration.CustomLogger?.RecordWaypoint(connector.Id, Temp, "");

                    // The group's collection is replaced only when something was added or removed
                    // or the connector reports a modified item; otherwise the manager is left as
                    // it was.
                    if (MADPValues.Any() || RADPValues.Any() || IsConnectorAnyDistributedConfigModified(provider))
                    {
                        m_distributedConfigurationManager.SetDistributedConfigurationCollectionByGroupId(connector.Id, valuesDictionary);
                    }
                }
            }

            // Runs even when no group was written, so Apply stays disabled until the next grid
            // edit.
            m_hasUnsavedChanges = false;
            m_simpleButtonApply.Enabled = false;

            // The new snapshot is taken after the writes, so a later discard returns to this
            // applied state.
            m_latestCommitedGridDataset = m_distrbutedConfigGridControl.GetDataset().Select(x => x.Clone()).ToList();
            m_distrbutedConfigGridControl.RefreshUI();
        }

        private void m_simpleButtonOk_Click(object sender, EventArgs e)
        {
            // In read-only mode Apply is never enabled, so OK closes without writing.
            if (m_simpleButtonApply.Enabled)
            {
                m_simpleButtonApply_Click(this, null);
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Resets the selected entries' values to defaults through the connector whose GroupId
        /// matches each bucket; a group entry contributes all its item IDs. The waypoint is keyed
        /// by the configuration group's Id and recorded once per connector that had selected
        /// entries.
        /// </summary>
        private void m_barButtonItemResetDefault_ItemClick(object sender, ItemClickEventArgs e)
        {
            var groupedItemsDictionary = GroupDisplayItems(m_distrbutedConfigGridControl.GetSelectedItems());

            foreach (var connector in m_connectors)
            {
                var keysToResetDefault = new List<string>();

                if (groupedItemsDictionary.ContainsKey(connector.GroupId))
                {
                    foreach (var workingItem in groupedItemsDictionary[connector.GroupId])
                    {
                        if (workingItem as DistributedConfigurationGroupDisplayData != null)
                        {
                            foreach (var subItem in ((DistributedConfigurationGroupDisplayData)workingItem).ConfigurationItems)
                            {
                                keysToResetDefault.Add(subItem.DistributedConfigurationItemId);
                            }
                        }
                        else
                        {
                            var distributedConfigurationItem = workingItem as DistributedConfigurationItemDisplayData;
                            if (distributedConfigurationItem != null)
                            {
                                keysToResetDefault.Add(distributedConfigurationItem.DistributedConfigurationItemId);
                            }
                        }
                    }

                    if (keysToResetDefault.Any())
                    {
                        connector.ResetDistributedConfigurationGroupToDefaultValues(keysToResetDefault);
                        Library.ApplicationConfiguration.CustomLogger?.RecordWaypoint(connector.GetDistributedConfigurationGroup().Id, new Dictionary<string, string> { { "DistributedSetting.ResetToDefaultSettings", "1" } }, "");
                    }
                }
            }

            // Subscribers receive null event args. The dialog then leaves reset mode, and Apply is
            // re-evaluated from the connectors because the reset may change what they report as
            // modified.
            OnResetDistributedValues?.Invoke(this, null);
            SetResetMode(false);
            m_simpleButtonApply.Enabled = CanEnableApplyButton();
        }

        /// <summary>
        /// Same flow as the default reset, but the manager is passed so the connector can restore
        /// the selected items from their distributed values.
        /// </summary>
        private void m_barButtonItemResetDistrib_ItemClick(object sender, ItemClickEventArgs e)
        {
            var groupedItemsDictionary = GroupDisplayItems(m_distrbutedConfigGridControl.GetSelectedItems());

            foreach (var connector in m_connectors)
            {
                var keysToResetDistributed = new List<string>();

                if (groupedItemsDictionary.ContainsKey(connector.GroupId))
                {
                    foreach (var workingItem in groupedItemsDictionary[connector.GroupId])
                    {
                        if(workingItem as DistributedConfigurationGroupDisplayData != null)
                        {
                            foreach (var subItem in ((DistributedConfigurationGroupDisplayData)workingItem).ConfigurationItems)
                            {
                                keysToResetDistributed.Add(subItem.DistributedConfigurationItemId);
                            }
                        }
                        else
                        {
                            var distributedConfigurationItem = workingItem as DistributedConfigurationItemDisplayData;
                            if (distributedConfigurationItem != null)
                            {
                                keysToResetDistributed.Add(distributedConfigurationItem.DistributedConfigurationItemId);
                            }
                        }
                    }

                    if (keysToResetDistributed.Any())
                    {
                        connector.ResetDistributedConfigurationGroupToDistributedValues(m_distributedConfigurationManager, keysToResetDistributed);
                        Library.ApplicationConfiguration.CustomLogger?.RecordWaypoint(connector.GetDistributedConfigurationGroup().Id, new Dictionary<string, string> { { "DistributedSetting.ResetToDistributedSettings", "1" } }, "");
                    }
                }
            }

            OnResetDistributedValues?.Invoke(this, null);
            SetResetMode(false);
            m_simpleButtonApply.Enabled = CanEnableApplyButton();
        }        

        private void OnUISelectionChanged(object sender, EventArgs e)
        {
            // The reset drop-down needs at least one selected entry.
            m_dropDownButtonReset.Enabled = m_distrbutedConfigGridControl.GetSelectedItems().Any();
            // Restoring distributed values is offered only when at least one selected entry is
            // distributed.
            m_barButtonItemResetDistrib.Enabled = m_distrbutedConfigGridControl.GetSelectedItems().Any(x => x.IsDistributed); ;
        }

        private void m_simpleButtonHelp_Click(object sender, EventArgs e)
        {
            // Without a registered help provider the Help button does nothing.
            if (Library.ApplicationConfiguration.CustomHelpProvider == null)
                return;
            Library.ApplicationConfiguration.CustomHelpProvider.ShowHelp(Currency.HelpIds.ManageDistributedConfigurationsDialog, null);
        }

        #endregion

        #region Overrides

        protected override void OnApplyTheme(object sender, EventArgs e)
        {
            base.OnApplyTheme(sender, e);
            // Only the Normal back colours are reapplied on a theme change; the Disabled colours
            // keep the value set in the constructor.
            m_barButtonItemResetDefault.ItemInMenuAppearance.Normal.BackColor = ThemeState.DialogTreeBackgroundColor;
            m_barButtonItemResetDistrib.ItemInMenuAppearance.Normal.BackColor = ThemeState.DialogTreeBackgroundColor;
        }
             
        #endregion
    }
}

/*
 * Browses the Vault for entities. A BrowseVaultNavigationModel loads the content of a folder and
 * the ListView mirrors it. Each change of selection goes back into the model and is checked
 * against the settings' actionable classes. OnLoad navigates to the initial location. Each
 * ContentLoaded event refills the list and recomputes the name text and whether OK is enabled. OK,
 * Enter or a double click run performAction, which drills into a single non-actionable container,
 * ignores a mixed selection, or fills Results and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    /// <summary>
    /// Selects entities from the Vault (Library.SelectEntity): browses the folders through a
    /// BrowseVaultNavigationModel, shows the content of the current folder, and closes with OK on
    /// a selection of entities its settings make actionable.
    /// </summary>
    internal partial class SelectEntityFromVaultDialog : Form
    {
        readonly Connection m_conn;
        readonly SelectEntitySettings m_settings;
        readonly BrowseVaultNavigationModel m_model;
        readonly ListView m_contentList;
        readonly TextBox m_nameText;
        readonly Button m_okButton;

        public SelectEntityFromVaultDialog(Connection conn, SelectEntitySettings settings)
        {
            m_conn = conn;
            // Null settings fall back to a default SelectEntitySettings, so later reads of
            // m_settings need no null checks.
            m_settings = settings ?? new SelectEntitySettings();
            m_model = new BrowseVaultNavigationModel(conn, true, true);

            Text = m_settings.DialogCaption ?? string.Empty;
            m_contentList = new ListView
            {
                Name = "contentList", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true,
                HideSelection = false, MultiSelect = m_settings.MultipleSelect
            };
            m_contentList.Columns.Add(Resource.SelectEntityFromVaultDialogFolderViewCaption, 300);
            m_nameText = new TextBox { Name = "nameText", Dock = DockStyle.Fill };
            // Starts disabled; updateSelection enables it once the selection is actionable or is a
            // single container that can be opened.
            m_okButton = new Button { Name = "okButton", Text = "OK", Enabled = false };
            var cancelButton = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(m_okButton);
            // Right-to-left flow puts Cancel at the right edge, OK to its left, and the name box
            // left of both.
            buttons.Controls.Add(m_nameText);
            // The Fill list is added before the bottom panel, so the panel docks first and the
            // list fills only what is left.
            Controls.Add(m_contentList);
            Controls.Add(buttons);
            AcceptButton = m_okButton;
            CancelButton = cancelButton;

            m_model.ContentLoaded += model_ContentLoaded;
            m_contentList.SelectedIndexChanged += contentList_SelectedIndexChanged;
            // A double click, the OK button and Enter (through AcceptButton) all go through
            // performAction.
            m_contentList.DoubleClick += (s, e) => performAction();
            m_okButton.Click += (s, e) => performAction();
        }

        /// <summary>
        /// The results of an OK close; null before that.
        /// </summary>
        public SelectEntityResults Results { get; private set; }

        internal BrowseVaultNavigationModel NavigationModel { get { return m_model; } }

        internal IEnumerable<IEntity> getSelectedEntities()
        {
            // Reads the model's selection, which updateSelection keeps in step with the list; null
            // becomes empty.
            return m_model.SelectedContent ?? Enumerable.Empty<IEntity>();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Without a connection or an initial location nothing is loaded, and the list stays
            // empty.
            if (m_conn != null && m_settings.InitialBrowseLocation != null)
            {
                m_model.Navigate(m_settings.InitialBrowseLocation, NavigationContext.NewContext);
            }
        }

        void model_ContentLoaded(object sender, EventArgs e)
        {
            // the model loads a folder's content on its own thread
            if (InvokeRequired)
            {
                // Queues the same handler on the UI thread without waiting, then returns so the
                // list is only touched there.
                BeginInvoke(new MethodInvoker(() => model_ContentLoaded(sender, e)));
                return;
            }
            // Suspends repainting while the list is cleared and refilled.
            m_contentList.BeginUpdate();
            m_contentList.Items.Clear();
            foreach (IEntity entity in m_model.Content ?? Enumerable.Empty<IEntity>())
            {
                // The entity rides in Tag so that updateSelection can recover it from the selected
                // rows.
                m_contentList.Items.Add(new ListViewItem(entity.EntityName) { Tag = entity });
            }
            m_contentList.EndUpdate();
            // After Clear nothing is selected, so the model gets an empty selection and OK is
            // disabled; the name text is cleared only when ClearTextBoxOnNonActionableEntity is
            // set.
            updateSelection();
        }

        void contentList_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateSelection();
        }

        void updateSelection()
        {
            var selected = m_contentList.SelectedItems.Cast<ListViewItem>().Select(i => (IEntity)i.Tag).ToList();
            m_model.SetSelectedContent(this, selected);
            // Two selected entities where one has a class outside the actionable list give false;
            // an empty selection is also false.
            bool actionable = selected.Count > 0 && selected.All(isActionable);
            if (actionable)
            {
                // Entities named A and B give "A, B".
                m_nameText.Text = string.Join(", ", selected.Select(s => s.EntityName));
            }
            else if (m_settings.ClearTextBoxOnNonActionableEntity)
            {
                m_nameText.Text = string.Empty;
            }
            // a container the action button opens keeps the button enabled
            m_okButton.Enabled = actionable || (m_settings.ActionButtonNavigatesContainers && selected.Count == 1 && canOpen(selected[0]));
        }

        /// <summary>
        /// An entity of one of the actionable classes (any class when none is named); what is
        /// shown was read from the Vault, so it exists, as MustExist asks.
        /// </summary>
        bool isActionable(IEntity entity)
        {
            // An empty class list makes every entity actionable; otherwise an entity with no class
            // is never actionable.
            return m_settings.ActionableEntityClassIds.Count == 0
                   || (entity.EntityClass != null && m_settings.ActionableEntityClassIds.Contains(entity.EntityClass.Id));
        }

        bool canOpen(IEntity entity)
        {
            // Without a connection nothing can be opened, whatever the model says.
            return m_conn != null && m_model.CanNavigate(entity);
        }

        void performAction()
        {
            var selected = getSelectedEntities().ToList();
            if (selected.Count == 0)
            {
                return;
            }
            // A single non-actionable entity never closes the dialog: it is opened if possible,
            // and otherwise the click does nothing.
            if (selected.Count == 1 && !isActionable(selected[0]))
            {
                // the action opens a container that can't be chosen itself
                if (canOpen(selected[0]))
                {
                    // The new content arrives later through ContentLoaded, which refills the list
                    // and resets the selection.
                    m_model.Navigate(selected[0], NavigationContext.DrillDown);
                }
                return;
            }
            // A multi-selection containing any non-actionable entity is ignored and the dialog
            // stays open.
            if (!selected.All(isActionable))
            {
                return;
            }
            // SelectionText takes the text box as it stands, including any edits the user typed
            // after selecting.
            Results = new SelectEntityResults
            {
                SelectedEntities = selected,
                SelectionText = m_nameText.Text,
                ParentEntity = m_model.Parent,
            };
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

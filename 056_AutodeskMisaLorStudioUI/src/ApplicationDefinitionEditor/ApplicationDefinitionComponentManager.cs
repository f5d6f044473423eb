/*
 * Shows the widgets and containers of one application definition in a list, with a property editor
 * in a collapsible second panel of the split container. Selecting exactly one component hands it
 * to the editor builder, and each selection change recomputes which commands are enabled. The form
 * subscribes to the widget set's collections so that additions, removals and renames refresh the
 * toolbar state, and an added component becomes the selection. New components are chosen in a
 * modal browser dialog and created through static helpers on ApplicationDefinitionEditor, using
 * the same command handler the form exposes through GetCommandHandler.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.Gis.ObjectModels;
using System.Windows.Forms;
using OSGeo.FDO.Geometry;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Commands.Schema;
using OSGeo.FDO.Commands.DataStore;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public partial class ApplicationDefinitionComponentManager : Form, Command.ICommandHandlerSource
    {
        private ImageLoader imageLoader = ApplicationDefinitionComponentImageLoader.GetInstance();

        private ApplicationDefinition applicationDefinition;
        /// <summary>
        /// Shared with the component browser and the add helpers, so actions started from this form
        /// go through one handler.
        /// </summary>
        private UI.Command.CommandHandler commandHandler;
        private ApplicationDefinitionEditor parentEditor;

        /// <summary>
        /// InitializeComponent runs first so that the values set after it override the designer
        /// defaults: the editor's empty message, its application definition and hiding widgets in
        /// the container editor. The subscriptions are added last, after the list is bound to the
        /// definition's widget set.
        /// </summary>
        public ApplicationDefinitionComponentManager(ApplicationDefinition applicationDefinition, UI.Command.CommandHandler commandHandler, ApplicationDefinitionEditor parentEditor)
        {
            this.commandHandler = commandHandler;
            this.parentEditor = parentEditor;
            InitializeComponent();
            applicationDefinitionComponentEditorBuilder1.EmptyComponentMessage = LocalizedStrings.GetString("ApplicationDefinition.SelectItemToShowProperties");
            this.applicationDefinition = applicationDefinition;
            applicationDefinitionComponentEditorBuilder1.ApplicationDefinition = applicationDefinition;
            this.applicationDefinitionComponentEditorBuilder1.ShowWidgetsInContainerEditor = false;
            this.listControl.ApplicationDefinition = this.applicationDefinition;
            this.listControl.WidgetSet = this.applicationDefinition.WidgetSet;
            UpdateControls(false);
            RegisterControls();
        }

        public ApplicationDefinitionEditor ParentEditor
        {
            get
            {
                return parentEditor;
            }
        }

        public UI.Command.CommandHandler GetCommandHandler()
        {
            return this.commandHandler;
        }

        private void RegisterControls()
        {
            // Both the widget and the container collection feed the same two handlers, so a change
            // in either list refreshes the form the same way.
            if (null != applicationDefinition)
            {
                applicationDefinition.WidgetSet.Widgets.CollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(CollectionChanged);
                applicationDefinition.WidgetSet.Containers.CollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(CollectionChanged);
                applicationDefinition.WidgetSet.Widgets.ItemPropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(ItemPropertyChanged);
                applicationDefinition.WidgetSet.Containers.ItemPropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(ItemPropertyChanged);
            }
        }

        private void ItemPropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Only a change of the name property on a component refreshes the controls; every
            // other property change is ignored.
            if (null != e.Property && e.Property.Equals(ApplicationDefinitionComponent.PROP_NAME) && sender is ApplicationDefinitionComponent)
            {
                UpdateControls(false);
            }
        }

        private void CollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
            // Any change refreshes the controls; only for an add is the affected object, if it is
            // a component, passed as the single element of SelectedControls.
            UpdateControls(false);
            // If an item was added, select it in the list
            if (e.ChangeType == CollectionChangeType.Add)
            {
                ApplicationDefinitionComponent comp = e.AffectedObject as ApplicationDefinitionComponent;
                if (null != comp)
                {
                    SelectedControls = new ApplicationDefinitionComponent[] {comp};
                }
            }
        }

        private void UpdateCommandAvailability()
        {
            // Delete is allowed only for a non-empty selection that contains no map widget; for
            // example, selecting two widgets of which one is an ApplicationDefinitionMapWidget
            // disables both the toolbar button and the context menu item.
            bool allowRemoveDelete = false;
            ApplicationDefinitionComponent [] comps = SelectedControls;
            if (comps != null && comps.Length > 0)
            {
                allowRemoveDelete = true;
                foreach (ApplicationDefinitionComponent comp in comps)
                {
                    if (comp is ApplicationDefinitionMapWidget)
                    {
                        allowRemoveDelete = false;
                        break;
                    }
                }
            }
            toolStripButtonDelete.Enabled = deleteToolStripMenuItem.Enabled = allowRemoveDelete;

            bool showingDetails = !splitContainer1.Panel2Collapsed;
            // The menu item is assigned first; if its check state changes, its CheckedChanged
            // handler writes the same collapsed state back and calls this method again, which then
            // finds nothing to change, so the recursion stops after one extra pass.
            toolStripButtonToggleProperties.Checked = propertiesToolStripMenuItem.Checked = showingDetails;
            // Re-syncs the filter combo with the list's current filter on every availability
            // update.
            UpdateFilterSelection();
        }

        private void UpdateControls(bool refresh)
        {
            UpdateCommandAvailability();
            UpdateViewSelection();
        }

        public ApplicationDefinitionComponent [] SelectedControls
        {
            get
            {
                // Stays null rather than an empty array when nothing is selected, so callers check
                // for null as well as for length.
                ApplicationDefinitionComponent[] sel = null;
                object[] comps = this.listControl.GetSelectedObjects();
                if (comps != null && comps.Length > 0)
                {
                    sel = new ApplicationDefinitionComponent [comps.Length];
                    int j = 0;
                    // Objects that are not components are skipped without compacting the array, so
                    // if any are present the last slots stay null while Length still counts them.
                    foreach (object selectedComp in comps)
                    {
                        ApplicationDefinitionComponent selectedCompItem = selectedComp as ApplicationDefinitionComponent;
                        if (selectedCompItem != null)
                        {
                            sel[j] = selectedCompItem;
                            j++;
                        }
                    }
                }
                return sel;
            }
            set
            {
                // Only the first component is passed with true as the second argument and each
                // later one with false; a null or empty array leaves the list untouched.
                bool selectFirst = true;
                if (null != value)
                {
                    foreach (ApplicationDefinitionComponent comp in value)
                    {
                        this.listControl.SelectObject(comp, selectFirst);
                        selectFirst = false;
                    }
                }
            }
        }

        private void UpdateViewSelection()
        {
            // Both toggle buttons are recomputed from the list's view, so at most one is checked
            // even though CheckOnClick lets a click flip a button's own state.
            toolStripButtonDetails.Checked = (listControl.View == View.Details);
            toolStripButtonIcons.Checked = (listControl.View == View.LargeIcon);
        }

        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            ApplicationDefinitionComponent [] saveSelection = this.SelectedControls;
            UpdateControls(true);
            this.SelectedControls = saveSelection;
        }

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            listControl.RemoveSelectedComponents();
        }

        private void listViewControls_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateCommandAvailability();
            ApplicationDefinitionComponent [] comps = this.SelectedControls;
            // Only a single selection is shown in the editor; no selection or several selected
            // components set the editor's Control to null.
            if (comps != null && comps.Length == 1)
            {
                applicationDefinitionComponentEditorBuilder1.Control = comps[0];
            }
            else
            {
                applicationDefinitionComponentEditorBuilder1.Control = null;
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void toolStripButtonToggleProperties_Click(object sender, EventArgs e)
        {
            // Flips the properties panel, then re-syncs the toggle button and the context menu
            // item with the new state.
            splitContainer1.Panel2Collapsed = !splitContainer1.Panel2Collapsed;
            UpdateCommandAvailability();
        }

        // Create a new component
        private void toolStripButtonAdd_Click(object sender, EventArgs e)
        {
            ApplicationDefinitionComponentBrowser component = new ApplicationDefinitionComponentBrowser(applicationDefinition, commandHandler, true, true, false, false, true, ApplicationDefinitionComponentListControl.TypeFilter.All);

            if (component.ShowDialog(this) == DialogResult.OK)
            {
                // The chosen object is either widget info or container info; each gets a unique
                // name from the definition based on its type before the matching helper creates
                // it, and any other selection or a cancelled dialog adds nothing.
                object selection = component.SelectedControl;
                if (null != selection)
                {
                    ApplicationDefinitionWidgetInfoType  widgetSel = selection as ApplicationDefinitionWidgetInfoType;
                    if (null != widgetSel)
                    {
                        ApplicationDefinitionEditor.AddNewWidget(applicationDefinition, widgetSel, applicationDefinition.GetUniqueName(widgetSel.Type), commandHandler);
                    }
                    else
                    {
                        ApplicationDefinitionContainerInfoType containerSel = selection as ApplicationDefinitionContainerInfoType;
                        if (null != containerSel)
                        {
                            ApplicationDefinitionEditor.AddNewContainer(applicationDefinition, containerSel, applicationDefinition.GetUniqueName(containerSel.Type), commandHandler);
                        }
                    }
                }
            }
        }

        // Make the properties easier to find on the context menu.
        private void propertiesToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // The menu item's check state is the source here: checked shows the panel, unchecked
            // collapses it.
            splitContainer1.Panel2Collapsed = !propertiesToolStripMenuItem.Checked;
            UpdateCommandAvailability();
        }

        private void toolStripButtonIcons_Click(object sender, EventArgs e)
        {
            listControl.View = View.LargeIcon;
            UpdateViewSelection();
        }

        private void toolStripButtonDetails_Click(object sender, EventArgs e)
        {
            listControl.View = View.Details;
            UpdateViewSelection();
        }

        private void listControl_ItemActivated(object sender, EventArgs e)
        {
            // Activating a list item toggles the properties panel the same way the toolbar button
            // does.
            splitContainer1.Panel2Collapsed = !splitContainer1.Panel2Collapsed;
            UpdateCommandAvailability();
        }

        private void toolStripComboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo's item order must match these indexes: 0 All, 1 Containable, 2
            // NotContainable; any other index, including -1 when nothing is selected, falls back
            // to All.
            switch (toolStripComboBoxFilter.SelectedIndex)
            {
                case 0:
                default:
                    listControl.TypeFilterSetting = ApplicationDefinitionComponentListControl.TypeFilter.All;
                    break;
                case 1:
                    listControl.TypeFilterSetting = ApplicationDefinitionComponentListControl.TypeFilter.Containable;
                    break;
                case 2:
                    listControl.TypeFilterSetting = ApplicationDefinitionComponentListControl.TypeFilter.NotContainable;
                    break;
            }
        }

        private void UpdateFilterSelection()
        {
            // Inverse of the combo handler: an unknown filter value maps to index 0, the same as
            // All.
            switch (listControl.TypeFilterSetting)
            {
                case ApplicationDefinitionComponentListControl.TypeFilter.All:
                default:
                    toolStripComboBoxFilter.SelectedIndex = 0;
                    break;
                case ApplicationDefinitionComponentListControl.TypeFilter.Containable:
                    toolStripComboBoxFilter.SelectedIndex = 1;
                    break;
                case ApplicationDefinitionComponentListControl.TypeFilter.NotContainable:
                    toolStripComboBoxFilter.SelectedIndex = 2;
                    break;
            }
        }
    }
}

/*
 * Pairs a list of the application definition's widgets with an
 * ApplicationDefinitionComponentEditorBuilder that edits the single selected widget.
 * SetModelObject binds the definition to both the list and the editor. Selecting exactly one list
 * item pushes it into the editor's Control and raises SelectionChanged. Add, duplicate and delete
 * are reached through the toolbar or the list's context menu: adding goes through a component
 * browser dialog and an AddItemCommand on the nearest command handler, while duplicate and delete
 * are delegated to the list. When ShowWidgets hides the list pane, SelectWidget looks the widget
 * up by id and passes it straight to the editor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.MisaLor.Studio.UI.Command;
using static Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionCommands;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// Provides a widget collection editor.
    /// </summary>
    public class ApplicationDefinitionWidgetCollectionEditor : UserControl
    {
        /// <summary>
        /// Backing delegate for SelectionChanged; it is raised only from the list's selection
        /// handler, and only for a single selection.
        /// </summary>
        EventHandler dh;

        public event EventHandler SelectionChanged
        {
            add { dh += value; }
            remove { dh -= value; }
        }

        /// <summary>
        /// Stored by SetModelObject and read by the add handler and SelectWidget, so both need
        /// SetModelObject to have been called first.
        /// </summary>
        ApplicationDefinition applicationDefinition;

        private System.ComponentModel.IContainer components;
        private ApplicationDefinitionComponentListControl listControl;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panelCommands;
        private System.Windows.Forms.ToolStrip toolStripWidgetCollection;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddWidget;
        private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ImageList imageListToolbar;
        private System.Windows.Forms.Panel panelListInfo;
        private System.Windows.Forms.Label labelListInfo;
        private System.Windows.Forms.Panel panelPropertiesInfo;
        private System.Windows.Forms.Label labelWidgetPropertiesInfo;
        private System.Windows.Forms.Panel panelProperties;
        private System.Windows.Forms.Panel panelComponentEditor;
        private System.Windows.Forms.Panel panelWidgetCollection;
        private ApplicationDefinitionComponentEditorBuilder applicationDefinitionComponentEditor;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem duplicateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonIcons;
        private System.Windows.Forms.ToolStripButton toolStripButtonDetails;

        /// <summary>
        /// Constructor
        /// </summary>
        public ApplicationDefinitionWidgetCollectionEditor()
        {
            InitializeComponent();
            // This message appears in the editor while no usable component is selected.
            applicationDefinitionComponentEditor.EmptyComponentMessage = LocalizedStrings.GetString("ApplicationDefinition.SelectItemToShowProperties");
            RegisterControls();
            // Syncs the icon and details buttons with the list's initial LargeIcon view.
            UpdateViewSelection();
        }

        /// <summary>
        /// Gets the list of selected items.
        /// </summary>
        public object[] SelectedItems
        {
            get
            {
                return listControl.GetSelectedObjects();
            }
        }

        /// <summary>
        /// Indicates whether the widget pane is displayed
        /// </summary>
        public bool ShowWidgets
        {
            get
            {
                return panelCommands.Visible;
            }
            set
            {
                // The splitter is hidden together with the list pane so that no empty splitter
                // remains.
                panelCommands.Visible = splitter1.Visible = value;
            }
        }

        /// <summary>
        /// Sets the model object.
        /// </summary>
        /// <remarks>
        /// This object has no edit capabilities.
        /// This function is called to configure the widget list.
        /// </remarks>
        public virtual void SetModelObject(ApplicationDefinition applicationDefinition, object ApplicationDefinitionObject)
        {
            this.applicationDefinition = applicationDefinition;
            this.applicationDefinitionComponentEditor.ApplicationDefinition = applicationDefinition;

            // The list is rebound only when the definition has a WidgetSet; otherwise the list
            // keeps its previous binding while the editor already holds the new definition.
            if (applicationDefinition != null && applicationDefinition.WidgetSet != null)
            {
                listControl.ApplicationDefinition = applicationDefinition;
                listControl.WidgetSet = applicationDefinition.WidgetSet;
            }
        }

        /// <summary>
        /// Gets and sets the container filter.
        /// </summary>
        public string ContainerFilter
        {
            get
            {
                return listControl.ContainerFilter;
            }
            set
            {
                // Assigns only on a change, leaving the list alone when the same filter is set
                // again.
                if (listControl.ContainerFilter != value)
                {
                    listControl.ContainerFilter = value;
                }
            }
        }

        /// <summary>
        /// Register component events.
        /// </summary>
        private void RegisterControls()
        {
            this.listControl.SelectionChanged += new System.EventHandler(this.applicationDefinitionWidgetListControl1_SelectionChanged);
        }

        /// <summary>
        /// Selects the widget with the specified name.
        /// </summary>
        /// <param name="widgetName"></param>
        public void SelectWidget(string widgetName)
        {
            // With the list pane shown, selection goes through the list; when it is hidden, the
            // component is looked up by id and handed to the editor directly.
            if (listControl != null && this.ShowWidgets)
            {
                listControl.SelectItem(widgetName);
            }
            else
            {
                // This branch dereferences applicationDefinition, so it depends on SetModelObject
                // having supplied one.
                this.applicationDefinitionComponentEditor.Control = applicationDefinition.GetControlFromId(widgetName);
                return;
            }
        }

        /// <summary>
        /// Handles selection changed events by invoking the applicable widget editor.
        /// </summary>
        private void applicationDefinitionWidgetListControl1_SelectionChanged(object sender, EventArgs e)
        {
            object[] items = listControl.GetSelectedObjects();
            // An empty or multiple selection leaves the editor on its previous component and
            // raises no event; a single item that is not a widget becomes null, so the editor
            // shows its message panel.
            if (items != null && items.Length == 1)
            {
                ApplicationDefinitionWidget selectedControl = items[0] as ApplicationDefinitionWidget;
                applicationDefinitionComponentEditor.Control = selectedControl;

                if (dh != null)
                {
                    dh(sender, e);
                }
            }
        }

        /// <summary>
        /// Adds a new widget instance to the application definition.
        /// </summary>
        private void toolStripButtonAddWidget_Click(object sender, EventArgs e)
        {
            // The browser is limited to containable component types and receives the nearest
            // command handler.
            ApplicationDefinitionComponentBrowser browser = new ApplicationDefinitionComponentBrowser(applicationDefinition, CommandHandler.FindCommandHandler(this),
                               true, false, false, false, false, ApplicationDefinitionComponentListControl.TypeFilter.Containable);

            if (browser.ShowDialog(this) == DialogResult.OK) 
            {
                ApplicationDefinitionWidgetInfoType info = browser.SelectedControl as ApplicationDefinitionWidgetInfoType;

                if (info != null)
                {
                    ApplicationDefinitionWidget widgetInstance = ApplicationDefinitionWidget.CreateWidget(info);

                    if (widgetInstance != null)
                    {
                        // The instance is named through GetUniqueName on its widget type before it
                        // is added.
                        widgetInstance.Name = applicationDefinition.GetUniqueName(widgetInstance.Type);

                        CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

                        // Without a command handler, the created widget is dropped and nothing is
                        // added to the definition.
                        if (commandHandler != null)
                        {
                            commandHandler.AddCommand(new AddItemCommand(applicationDefinition.WidgetSet.Widgets, widgetInstance, LocalizedStrings.GetString("ApplicationDefinition.AddNewWidget")));

                            // The widget is selected by name after the command adds it, which also
                            // opens it in the editor.
                            this.SelectWidget(widgetInstance.Name);
                        }
                    }
                }
            }
        }

        private void UpdateViewSelection()
        {
            // Both buttons use CheckOnClick, so after each click their checked states are reset
            // from the list's actual view, keeping exactly one of them checked.
            this.toolStripButtonIcons.Checked = (this.listControl.View == View.LargeIcon);
            this.toolStripButtonDetails.Checked = (this.listControl.View == View.Details);
        }

        /// <summary>
        /// Duplicates the selected widget instance.
        /// </summary>
        private void toolStripButtonDuplicate_Click(object sender, EventArgs e)
        {
            // Duplicating is done entirely by the list, acting on whatever it has selected.
            listControl.DuplicateSelectedItems();
        }

        /// <summary>
        /// Removes the selected widget instance.
        /// </summary>
        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            // Removal is delegated to the list, which acts on its current selection.
            listControl.RemoveSelectedComponents();
        }

        private void toolStripButtonDetails_Click(object sender, EventArgs e)
        {
            // The view is switched first; UpdateViewSelection then reads it back to set both
            // buttons.
            listControl.View = View.Details;

            UpdateViewSelection();
        }

        private void toolStripButtonIcons_Click(object sender, EventArgs e)
        {
            // Same pattern as the details button, with the large-icon view.
            listControl.View = View.LargeIcon;

            UpdateViewSelection();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionWidgetCollectionEditor));
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelCommands = new System.Windows.Forms.Panel();
            this.panelWidgetCollection = new System.Windows.Forms.Panel();
            this.listControl = new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionComponentListControl();
            this.toolStripWidgetCollection = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAddWidget = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDetails = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonIcons = new System.Windows.Forms.ToolStripButton();
            this.panelListInfo = new System.Windows.Forms.Panel();
            this.labelListInfo = new System.Windows.Forms.Label();
            this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
            this.panelPropertiesInfo = new System.Windows.Forms.Panel();
            this.labelWidgetPropertiesInfo = new System.Windows.Forms.Label();
            this.panelProperties = new System.Windows.Forms.Panel();
            this.panelComponentEditor = new System.Windows.Forms.Panel();
            this.applicationDefinitionComponentEditor = new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionComponentEditorBuilder();
            this.contextMenuStrip.SuspendLayout();
            this.panelCommands.SuspendLayout();
            this.panelWidgetCollection.SuspendLayout();
            this.toolStripWidgetCollection.SuspendLayout();
            this.panelListInfo.SuspendLayout();
            this.panelPropertiesInfo.SuspendLayout();
            this.panelProperties.SuspendLayout();
            this.panelComponentEditor.SuspendLayout();
            this.SuspendLayout();
            //
            // contextMenuStrip
            //
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.duplicateToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            //
            // addToolStripMenuItem
            //
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            this.addToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonAddWidget_Click);
            //
            // duplicateToolStripMenuItem
            //
            this.duplicateToolStripMenuItem.Name = "duplicateToolStripMenuItem";
            resources.ApplyResources(this.duplicateToolStripMenuItem, "duplicateToolStripMenuItem");
            this.duplicateToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonDuplicate_Click);
            //
            // deleteToolStripMenuItem
            //
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            //
            // splitter1
            //
            this.splitter1.BackColor = System.Drawing.SystemColors.Control;
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            //
            // panelCommands
            //
            this.panelCommands.Controls.Add(this.panelWidgetCollection);
            this.panelCommands.Controls.Add(this.panelListInfo);
            resources.ApplyResources(this.panelCommands, "panelCommands");
            this.panelCommands.Name = "panelCommands";
            //
            // panelWidgetCollection
            //
            resources.ApplyResources(this.panelWidgetCollection, "panelWidgetCollection");
            this.panelWidgetCollection.Controls.Add(this.listControl);
            this.panelWidgetCollection.Controls.Add(this.toolStripWidgetCollection);
            this.panelWidgetCollection.Name = "panelWidgetCollection";
            //
            // listControl
            //
            this.listControl.ApplicationDefinition = null;
            this.listControl.ContainerFilter = null;
            this.listControl.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this.listControl, "listControl");
            this.listControl.MultiSelect = true;
            this.listControl.Name = "listControl";
            this.listControl.ShowContainerInfo = false;
            this.listControl.ShowContainers = false;
            this.listControl.ShowWidgetInfo = false;
            this.listControl.ShowWidgets = true;
            this.listControl.TypeFilterSetting = Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionComponentListControl.TypeFilter.All;
            this.listControl.View = System.Windows.Forms.View.LargeIcon;
            this.listControl.WidgetSet = null;
            //
            // toolStripWidgetCollection
            //
            this.toolStripWidgetCollection.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripWidgetCollection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddWidget,
            this.toolStripButtonDuplicate,
            this.toolStripButtonDelete,
            this.toolStripButtonDetails,
            this.toolStripButtonIcons});
            resources.ApplyResources(this.toolStripWidgetCollection, "toolStripWidgetCollection");
            this.toolStripWidgetCollection.Name = "toolStripWidgetCollection";
            this.toolStripWidgetCollection.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            //
            // toolStripButtonAddWidget
            //
            resources.ApplyResources(this.toolStripButtonAddWidget, "toolStripButtonAddWidget");
            this.toolStripButtonAddWidget.Name = "toolStripButtonAddWidget";
            this.toolStripButtonAddWidget.Click += new System.EventHandler(this.toolStripButtonAddWidget_Click);
            //
            // toolStripButtonDuplicate
            //
            resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Click += new System.EventHandler(this.toolStripButtonDuplicate_Click);
            //
            // toolStripButtonDelete
            //
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            //
            // toolStripButtonDetails
            //
            this.toolStripButtonDetails.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonDetails.CheckOnClick = true;
            resources.ApplyResources(this.toolStripButtonDetails, "toolStripButtonDetails");
            this.toolStripButtonDetails.Name = "toolStripButtonDetails";
            this.toolStripButtonDetails.Click += new System.EventHandler(this.toolStripButtonDetails_Click);
            //
            // toolStripButtonIcons
            //
            this.toolStripButtonIcons.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonIcons.CheckOnClick = true;
            resources.ApplyResources(this.toolStripButtonIcons, "toolStripButtonIcons");
            this.toolStripButtonIcons.Name = "toolStripButtonIcons";
            this.toolStripButtonIcons.Click += new System.EventHandler(this.toolStripButtonIcons_Click);
            //
            // panelListInfo
            //
            this.panelListInfo.BackColor = System.Drawing.SystemColors.Info;
            this.panelListInfo.Controls.Add(this.labelListInfo);
            resources.ApplyResources(this.panelListInfo, "panelListInfo");
            this.panelListInfo.Name = "panelListInfo";
            //
            // labelListInfo
            //
            resources.ApplyResources(this.labelListInfo, "labelListInfo");
            this.labelListInfo.BackColor = System.Drawing.Color.Transparent;
            this.labelListInfo.Name = "labelListInfo";
            //
            // imageListToolbar
            //
            this.imageListToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbar.ImageStream")));
            this.imageListToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListToolbar.Images.SetKeyName(0, "add.png");
            this.imageListToolbar.Images.SetKeyName(1, "duplicate.png");
            this.imageListToolbar.Images.SetKeyName(2, "remove.png");
            //
            // panelPropertiesInfo
            //
            this.panelPropertiesInfo.BackColor = System.Drawing.SystemColors.Info;
            this.panelPropertiesInfo.Controls.Add(this.labelWidgetPropertiesInfo);
            resources.ApplyResources(this.panelPropertiesInfo, "panelPropertiesInfo");
            this.panelPropertiesInfo.Name = "panelPropertiesInfo";
            //
            // labelWidgetPropertiesInfo
            //
            resources.ApplyResources(this.labelWidgetPropertiesInfo, "labelWidgetPropertiesInfo");
            this.labelWidgetPropertiesInfo.BackColor = System.Drawing.Color.Transparent;
            this.labelWidgetPropertiesInfo.Name = "labelWidgetPropertiesInfo";
            //
            // panelProperties
            //
            this.panelProperties.Controls.Add(this.panelComponentEditor);
            this.panelProperties.Controls.Add(this.panelPropertiesInfo);
            resources.ApplyResources(this.panelProperties, "panelProperties");
            this.panelProperties.Name = "panelProperties";
            //
            // panelComponentEditor
            //
            this.panelComponentEditor.Controls.Add(this.applicationDefinitionComponentEditor);
            resources.ApplyResources(this.panelComponentEditor, "panelComponentEditor");
            this.panelComponentEditor.Name = "panelComponentEditor";
            //
            // applicationDefinitionComponentEditor
            //
            this.applicationDefinitionComponentEditor.AllowNameEdit = true;
            this.applicationDefinitionComponentEditor.ApplicationDefinition = null;
            this.applicationDefinitionComponentEditor.Control = null;
            resources.ApplyResources(this.applicationDefinitionComponentEditor, "applicationDefinitionComponentEditor");
            this.applicationDefinitionComponentEditor.EmptyComponentMessage = "";
            this.applicationDefinitionComponentEditor.Name = "applicationDefinitionComponentEditor";
            this.applicationDefinitionComponentEditor.PanelId = null;
            this.applicationDefinitionComponentEditor.ShowWidgetsInContainerEditor = true;
            this.applicationDefinitionComponentEditor.ShowXmlEditButton = true;
            //
            // ApplicationDefinitionWidgetCollectionEditor
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelProperties);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelCommands);
            this.Name = "ApplicationDefinitionWidgetCollectionEditor";
            this.contextMenuStrip.ResumeLayout(false);
            this.panelCommands.ResumeLayout(false);
            this.panelWidgetCollection.ResumeLayout(false);
            this.panelWidgetCollection.PerformLayout();
            this.toolStripWidgetCollection.ResumeLayout(false);
            this.toolStripWidgetCollection.PerformLayout();
            this.panelListInfo.ResumeLayout(false);
            this.panelPropertiesInfo.ResumeLayout(false);
            this.panelProperties.ResumeLayout(false);
            this.panelComponentEditor.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

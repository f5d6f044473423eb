/*
 * Lets the user pick one application definition component from a list: existing widgets and
 * containers, or, when the info flags are set, widget and container types to create. The
 * constructor copies its flags into the list control and picks the title, then Initialize binds
 * the list to the definition and its widget set. UpdateCommandAvailability recomputes toolbar
 * state whenever the selection or the filter visibility changes. A fixed index mapping keeps the
 * filter combo and the list's TypeFilterSetting in step. The New button opens a nested browser in
 * type mode and adds the chosen type to the definition through the shared command handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public class ApplicationDefinitionComponentBrowser : Form, ICommandHandlerSource
    {
        #region private components
        /// <summary>
        /// Holds designer components for disposal; InitializeComponent here never assigns it, so
        /// Dispose skips it while it stays null.
        /// </summary>
        private global::System.ComponentModel.IContainer components;
        #endregion

        #region private controls
        private Button buttonOk;
        private Button buttonCancel;
        private Label labelSelectComponent;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonRefresh;
        private ToolStripButton toolStripButtonDelete;
        private ApplicationDefinitionComponentListControl listControl;
        /// <summary>
        /// The definition being browsed; it must be non-null, because Initialize reads its
        /// WidgetSet and the New handler asks it for unique names.
        /// </summary>
        private ApplicationDefinition applicationDefinition;
        private ToolStripButton toolStripButtonDetails;
        private ToolStripButton toolStripButtonIcons;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel toolStripLabelFilter;
        private ToolStripComboBox toolStripComboBoxFilter;
        private ToolStripButton toolStripButtonNew;
        /// <summary>
        /// May be null, in which case New and Delete stay hidden; it is passed on to nested
        /// browsers and used when adding new components.
        /// </summary>
        private CommandHandler commandHandler;
        /// <summary>
        /// Whether the filter label and combo are shown; UpdateCommandAvailability applies it.
        /// </summary>
        private bool showFilter;
        #endregion

        #region protected methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the dialog from the form's resources. OK and Cancel carry DialogResult values and
        /// are the accept and cancel buttons, so either one closes a modal ShowDialog with that
        /// result. The filter combo gets three resource strings, and their order must match the
        /// index mapping in the two filter methods. The list's ItemActivated and SelectionChanged
        /// events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionComponentBrowser));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelSelectComponent = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDetails = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonIcons = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabelFilter = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxFilter = new System.Windows.Forms.ToolStripComboBox();
            this.listControl = new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionComponentListControl();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelSelectComponent
            // 
            resources.ApplyResources(this.labelSelectComponent, "labelSelectComponent");
            this.labelSelectComponent.Name = "labelSelectComponent";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRefresh,
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonDetails,
            this.toolStripButtonIcons,
            this.toolStripSeparator1,
            this.toolStripLabelFilter,
            this.toolStripComboBoxFilter});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButtonRefresh
            // 
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // toolStripButtonNew
            // 
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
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
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripLabelFilter
            // 
            this.toolStripLabelFilter.Name = "toolStripLabelFilter";
            resources.ApplyResources(this.toolStripLabelFilter, "toolStripLabelFilter");
            // 
            // toolStripComboBoxFilter
            // 
            this.toolStripComboBoxFilter.Items.AddRange(new object[] {
            resources.GetString("toolStripComboBoxFilter.Items"),
            resources.GetString("toolStripComboBoxFilter.Items1"),
            resources.GetString("toolStripComboBoxFilter.Items2")});
            this.toolStripComboBoxFilter.Name = "toolStripComboBoxFilter";
            resources.ApplyResources(this.toolStripComboBoxFilter, "toolStripComboBoxFilter");
            this.toolStripComboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxFilter_SelectedIndexChanged);
            // 
            // listControl
            // 
            resources.ApplyResources(this.listControl, "listControl");
            this.listControl.ApplicationDefinition = null;
            this.listControl.ContainerFilter = null;
            this.listControl.MultiSelect = false;
            this.listControl.Name = "listControl";
            this.listControl.ShowContainerInfo = false;
            this.listControl.ShowContainers = false;
            this.listControl.ShowWidgetInfo = false;
            this.listControl.ShowWidgets = false;
            this.listControl.TypeFilterSetting = Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionComponentListControl.TypeFilter.All;
            this.listControl.View = System.Windows.Forms.View.Details;
            this.listControl.WidgetSet = null;
            this.listControl.ItemActivated += new System.EventHandler(this.listControl_ItemActivated);
            this.listControl.SelectionChanged += new System.EventHandler(this.listViewControls_SelectedIndexChanged);
            // 
            // ApplicationDefinitionComponentBrowser
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.listControl);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.labelSelectComponent);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Name = "ApplicationDefinitionComponentBrowser";
            this.ShowIcon = false;
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region public members
        /// <summary>
        /// Returns the handler passed to the constructor, which may be null.
        /// </summary>
        public CommandHandler GetCommandHandler()
        {
            return this.commandHandler;
        }

        /// <summary>
        /// InitializeComponent must run first so the controls exist, and Initialize runs last so it
        /// can sync the toolbar from the flags set in between. Example: showWidgetInfo true gives
        /// the create-new title, while all info flags false give the add-existing title.
        /// </summary>
        public ApplicationDefinitionComponentBrowser(ApplicationDefinition applicationDefinition, CommandHandler commandHandler, bool showWidgetInfo, bool showContainerInfo, bool showWidgets, bool showContainers, bool showTypeFilter, ApplicationDefinitionComponentListControl.TypeFilter typeFilter)
        {
            InitializeComponent();
            this.commandHandler = commandHandler;
            this.applicationDefinition = applicationDefinition;
            this.listControl.ApplicationDefinition = applicationDefinition;
            this.listControl.MultiSelect = false;
            this.listControl.ShowWidgets = showWidgets;
            this.listControl.ShowContainers = showContainers;
            this.listControl.ShowWidgetInfo = showWidgetInfo;
            this.listControl.ShowContainerInfo = showContainerInfo;
            this.showFilter = showTypeFilter;
            this.listControl.TypeFilterSetting = typeFilter;

            if (showContainerInfo || showWidgetInfo)
            {
                this.Text = LocalizedStrings.GetString("ApplicationDefinition.CreateNewComponentTitle");
            }
            else
            {
                this.Text = LocalizedStrings.GetString("ApplicationDefinition.AddExistingComponentTitle");
            }
            Initialize();
        }

        /// <summary>
        /// Recomputes toolbar state. Delete is enabled only when exactly one object is selected and
        /// it is a widget or container but not a map widget; with several selected or none,
        /// SelectedControl is null and Delete is disabled.
        /// </summary>
        private void UpdateCommandAvailability()
        {
            // New and Delete share visibility: both need a handler and a list that shows widgets
            // or containers, so a browser in type mode hides them.
            this.toolStripButtonDelete.Visible = this.toolStripButtonNew.Visible = (this.commandHandler != null && (this.listControl.ShowWidgets || this.listControl.ShowContainers));
            object selectedControl = this.SelectedControl;
            this.toolStripButtonDelete.Enabled = (selectedControl != null && (selectedControl is ApplicationDefinitionWidget || selectedControl is ApplicationDefinitionContainer) && !(selectedControl is ApplicationDefinitionMapWidget));

            this.toolStripLabelFilter.Visible = this.toolStripComboBoxFilter.Visible = this.showFilter;
            // Setting the combo index can raise SelectedIndexChanged, whose handler writes the
            // filter back through the inverse mapping. An unmapped filter value selects index 0,
            // which the handler, if the index changed, maps to All.
            this.UpdateFilterSelection();
        }

        /// <summary>
        /// Binds the list to the stored definition and its widget set, then refreshes the view
        /// buttons and command state; the Refresh handler calls it again to rebind.
        /// </summary>
        private void Initialize()
        {
            this.listControl.ApplicationDefinition = this.applicationDefinition;
            this.listControl.WidgetSet = this.applicationDefinition.WidgetSet;

            UpdateViewSelection();
            UpdateCommandAvailability();
        }



        /// <summary>
        /// Passes straight through to the list control; the setter skips the assignment when the
        /// string is equal to the current one.
        /// </summary>
        public string ContainerFilter
        {
            set
            {
                if (this.listControl.ContainerFilter != value)
                {
                    this.listControl.ContainerFilter = value;
                }
            }
            get { return this.listControl.ContainerFilter; }
        }

        /// <summary>
        /// Changing the value re-runs UpdateCommandAvailability, so the filter controls show or
        /// hide at once; assigning the same value does nothing.
        /// </summary>
        public bool ShowFilter
        {
            get { return this.showFilter; }
            set
            {
                if (this.showFilter != value)
                {
                    this.showFilter = value;
                    UpdateCommandAvailability();
                }
            }
        }

        /// <summary>
        /// The getter yields an object only when exactly one is selected and null otherwise, so a
        /// multi-selection counts as none.
        /// </summary>
        public object SelectedControl
        {
            set
            {
                // Compares by reference with the current single selection and calls SelectObject
                // only when they differ; assigning null while nothing is selected does nothing.
                if (this.SelectedControl != value)
                {
                    this.listControl.SelectObject(value);
                }
            }

            get
            {
                object result = null;
                object[] objects = this.listControl.GetSelectedObjects();
                if (objects != null && objects.Length == 1)
                {
                    result = objects[0];
                }
                return result;
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Checks whichever view button matches the list's View; for any other view, both buttons
        /// stay unchecked.
        /// </summary>
        private void UpdateViewSelection()
        {
            this.toolStripButtonDetails.Checked = (this.listControl.View == View.Details);
            this.toolStripButtonIcons.Checked = (this.listControl.View == View.LargeIcon);
        }
        /// <summary>
        /// Requests the widget and container info lists again from the editor's resource manager,
        /// then rebinds and refreshes the list. The prior selection is captured first so it can be
        /// reselected after the rebuild.
        /// </summary>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            ApplicationDefinitionEditor.GetResourceManager().GetWidgetInfoList(true);
            ApplicationDefinitionEditor.GetResourceManager().GetContainerInfoList(true);

            object selection = this.SelectedControl;
            Initialize();
            this.listControl.RefreshContents();
            this.SelectedControl = selection;

        }

        /// <summary>
        /// Acts on the list's current selection, which the enable rule limits to a single widget or
        /// container that is not a map widget.
        /// </summary>
        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            this.listControl.RemoveSelectedComponents();
        }

        private void listViewControls_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateCommandAvailability();
        }

        private void toolStripButtonIcons_Click(object sender, EventArgs e)
        {
            this.listControl.View = View.LargeIcon;
            UpdateViewSelection();
        }

        private void toolStripButtonDetails_Click(object sender, EventArgs e)
        {
            this.listControl.View = View.Details;
            UpdateViewSelection();
        }

        /// <summary>
        /// Activating an item closes the dialog with OK, so the caller reads SelectedControl just
        /// as if OK had been pressed.
        /// </summary>
        private void listControl_ItemActivated(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Maps combo index to filter: 1 gives Containable and 2 gives NotContainable; 0 or any
        /// other index, including -1 when nothing is selected, gives All.
        /// </summary>
        private void toolStripComboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (this.toolStripComboBoxFilter.SelectedIndex)
            {
                case 0:
                default:
                    this.listControl.TypeFilterSetting = ApplicationDefinitionComponentListControl.TypeFilter.All;
                    break;
                case 1:
                    this.listControl.TypeFilterSetting = ApplicationDefinitionComponentListControl.TypeFilter.Containable;
                    break;
                case 2:
                    this.listControl.TypeFilterSetting = ApplicationDefinitionComponentListControl.TypeFilter.NotContainable;
                    break;
            }
        }

        /// <summary>
        /// Inverse of the combo mapping; both switches and the order of the three combo items must
        /// stay in step.
        /// </summary>
        private void UpdateFilterSelection()
        {
            switch (this.listControl.TypeFilterSetting)
            {
                case ApplicationDefinitionComponentListControl.TypeFilter.All:
                default:
                    this.toolStripComboBoxFilter.SelectedIndex = 0;
                    break;
                case ApplicationDefinitionComponentListControl.TypeFilter.Containable:
                    this.toolStripComboBoxFilter.SelectedIndex = 1;
                    break;
                case ApplicationDefinitionComponentListControl.TypeFilter.NotContainable:
                    this.toolStripComboBoxFilter.SelectedIndex = 2;
                    break;
            }
        }

        /// <summary>
        /// Opens a nested browser in type mode: info flags true and widget and container lists
        /// false, so its New and Delete are hidden and it cannot nest further. The filter
        /// visibility and the current type filter carry over.
        /// </summary>
        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            ApplicationDefinitionComponentBrowser newComponentDialog = new ApplicationDefinitionComponentBrowser(this.applicationDefinition, this.commandHandler,true,true,false,false, this.showFilter, this.listControl.TypeFilterSetting);

            if (newComponentDialog.ShowDialog(this) == DialogResult.OK)
            {
                object newObject = newComponentDialog.SelectedControl;
                // A widget type is tried first, then a container type; if the selection is
                // neither, or empty, newName stays null and nothing is added.
                Site.Comm.ApplicationDefinitionWidgetInfoType widgetInfo = newObject as Site.Comm.ApplicationDefinitionWidgetInfoType;
                string newName = null;
                if (widgetInfo != null)
                {
                    // The name comes from the definition's GetUniqueName for the chosen type, and
                    // the add goes through the editor with this browser's command handler.
                    newName = this.applicationDefinition.GetUniqueName(widgetInfo.Type);
                    ApplicationDefinitionEditor.AddNewWidget(this.applicationDefinition, widgetInfo, newName, this.commandHandler);
                }
                else
                {
                    Site.Comm.ApplicationDefinitionContainerInfoType containerInfo = newObject as Site.Comm.ApplicationDefinitionContainerInfoType;
                    if (containerInfo != null)
                    {
                        newName = this.applicationDefinition.GetUniqueName(containerInfo.Type);
                        ApplicationDefinitionEditor.AddNewContainer(this.applicationDefinition, containerInfo, newName, this.commandHandler);
                    }
                }
                // The list is refreshed and the new item selected by name only after an add.
                if (newName != null)
                {
                    this.listControl.RefreshContents();
                    this.listControl.SelectItem(newName);
                }
            }
        }
        #endregion
    }
}

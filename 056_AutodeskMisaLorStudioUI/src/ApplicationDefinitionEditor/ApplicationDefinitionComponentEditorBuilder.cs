/*
 * Builds the property-editing UI for one component of an application definition by stacking editor
 * controls inside panelMain, or shows a message panel when the component is neither a widget nor a
 * container. Setting Control or ShowWidgetsInContainerEditor calls BuildUi. BuildUi disposes the
 * previous editors, picks a type-specific editor through GetEditor, adds common-property and
 * custom-content editors as the component's kind requires, and falls back to a default editor when
 * nothing else was added. While the control is hidden, the rebuild is deferred through
 * updatePending and run later from the VisibleChanged handler. ApplicationDefinition,
 * AllowNameEdit, ShowXmlEditButton and PanelId are only read during the next rebuild, so they
 * should be set before Control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public class ApplicationDefinitionComponentEditorBuilder : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelMain;
        private ApplicationDefinitionXmlEditor applicationDefinitionXmlEditor;
        private System.Windows.Forms.GroupBox groupBoxDivider;
        private System.Windows.Forms.Panel panelMessage;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Panel panelSpacer;
        private System.Windows.Forms.LinkLabel linkLabelAttachExisting;
        private bool             showXmlEditButton;
        private bool             allowNameEdit;
        private ApplicationDefinition applicationDefinition;
        private ApplicationDefinitionComponent control;
        private string panelId;
        /// <summary>
        /// Set when BuildUi is skipped because this control is hidden; the VisibleChanged handler
        /// runs the pending rebuild once the control becomes visible.
        /// </summary>
        private bool updatePending;
        /// <summary>
        /// Passed as ShowWidgets to the container editor that GetEditor creates for toolbar,
        /// context menu and splitter bar types.
        /// </summary>
        private bool showWidgetsInContainerEditor = true;

        public ApplicationDefinitionComponentEditorBuilder()
        {
            InitializeComponent();
        }

        public bool ShowWidgetsInContainerEditor
        {
            get
            {
                return showWidgetsInContainerEditor;
            }
            set
            {
                // Rebuilds only on a real change, because the value only reaches a container
                // editor when GetEditor constructs a new one.
                if (showWidgetsInContainerEditor != value)
                {
                    showWidgetsInContainerEditor = value;
                    BuildUi();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Empty component message.
        /// </summary>
        public string EmptyComponentMessage
        {
            get
            {
                return this.labelMessage.Text;
            }
            set
            {
                // This text is shown in panelMessage whenever the current component is null or is
                // neither a widget nor a container.
                this.labelMessage.Text = value;
            }
        }

        /// <summary>
        /// This property controls wether the component editor displays or not, the
        /// xml editor button.
        /// </summary>
        public bool ShowXmlEditButton
        {
            get { return showXmlEditButton; }
            set
            {
                if (showXmlEditButton != value)
                {
                    // Only the flag is stored; the XML editor and divider are shown or hidden at
                    // the next BuildUi.
                    showXmlEditButton = value;
                }
            }
        }

        public bool AllowNameEdit
        {
            get { return allowNameEdit; }
            // Read only by BuildUi, where it decides whether the name and common-properties editor
            // is added at the top of the stack.
            set { allowNameEdit = value; }
        }

        public ApplicationDefinition ApplicationDefinition
        {
            get { return applicationDefinition; }
            set
            {
                // Not pushed into editors that already exist; each editor receives the definition
                // when BuildUi creates it.
                applicationDefinition = value;
            }
        }

        /// <summary>
        /// Gets or sets the associated component
        /// </summary>
        public ApplicationDefinitionComponent Control
        {
            get
            {
                return control;
            }
            set
            {
                // The null test forces a rebuild even when the component is already null, so
                // assigning null again refreshes the message panel and the attach link, for
                // example after PanelId changed.
                if (control != value || value == null)
                {
                    control = value;
                    BuildUi();
                }
            }
        }

        public string PanelId
        {
            get { return panelId; }
            set
            {
                if (panelId != value)
                {
                    // No rebuild here; the value decides attach-link visibility in the next
                    // BuildUi and is passed on when the link is clicked.
                    panelId = value;
                }
            }
        }

        /// <summary>
        /// Constructs the UI including components and
        /// associated widgets.
        /// </summary>
        private void BuildUi()
        {
            // If the control is not visible, delay processing
            // until we become visible to optimize performance
            if (!Visible)
            {
                // Nothing is built while hidden; the flag makes the VisibleChanged handler call
                // BuildUi again later.
                updatePending = true;
                return;
            }

            // There is some work to do right now
            updatePending = false;

            // Widgets
            ApplicationDefinitionWidget widget = control as ApplicationDefinitionWidget;

            // Containers
            ApplicationDefinitionContainer container = control as ApplicationDefinitionContainer;

            // Not a widget and not a container
            // Hide the editor and the xml editor, show the message
            if (widget == null && container == null)
            {
                // A null component also lands here, because both casts yield null.
                this.panelMain.Visible = false;
                this.applicationDefinitionXmlEditor.Visible = false;
                this.panelMessage.Visible = true;

                // Display a link label that allows users to attach a widget or container
                if (panelId != null && panelId.Length > 0)
                {
                    // The attach link is offered only for a non-empty panel id, since the click
                    // handler passes that id on as the target panel.
                    this.linkLabelAttachExisting.Visible = true;
                }
                else
                {
                    this.linkLabelAttachExisting.Visible = false;
                }

                return;
            }

            if (control != null)
            {
                // Null for any type GetEditor does not recognise; that null also allows a custom
                // content editor to be added below.
                ApplicationDefinitionComponentEditor componentEditor = GetEditor(control.Type);

                panelMessage.Visible = false;
                // panelMain stays hidden until the new editors are added and their docking is
                // settled.
                panelMain.Visible = false;

                // Disposes every previous editor before the new stack is built.
                ClearControls();

                // Name and common properties
                if (allowNameEdit)
                {
                    ApplicationDefinitionComponentProperties componentsEditor = new ApplicationDefinitionComponentProperties();

                    componentsEditor.Dock = DockStyle.Top;

                    this.panelMain.Controls.Add(componentsEditor);
                    // BringToFront after each Add makes Top-docked controls stack in creation
                    // order, so the name editor sits above the editors added after it.
                    componentsEditor.BringToFront();

                    componentsEditor.ApplicationDefinition = applicationDefinition;
                    componentsEditor.Control = control;
                }

                // Ui Widgets
                if (widget != null)
                {
                    // Widget common Ui properties go first
                    if (widget is ApplicationDefinitionUiWidget)
                    {
                        // Common UI-widget properties are placed below the name editor and above
                        // any type-specific editor.
                        ApplicationDefinitionUiWidgetProperties widgetEditorx = new ApplicationDefinitionUiWidgetProperties();

                        widgetEditorx.Dock = DockStyle.Top;

                        this.panelMain.Controls.Add(widgetEditorx);
                        widgetEditorx.BringToFront();

                        widgetEditorx.ApplicationDefinition = applicationDefinition;
                        widgetEditorx.Widget = widget as ApplicationDefinitionUiWidget;
                    }

                    // If there is no agent supplied editor, add one for custom content
                    // We just need to know that this widget has custom content parameters
                    // so we can display a ui.

                    ApplicationDefinitionWidgetInfoType wInfo = ApplicationDefinitionEditor.GetResourceManager().GetWidgetInfo(widget.Type);

                    // A custom content editor is added only when no type-specific editor exists
                    // and the widget info declares at least one parameter; a Map widget never gets
                    // one because GetEditor returns a map editor.
                    if (componentEditor == null && wInfo != null && wInfo.Parameter != null && wInfo.Parameter.Length > 0)
                    {
                        ApplicationDefinitionCustomContentEditor customEditor = new ApplicationDefinitionCustomContentEditor(wInfo);

                        customEditor.Dock = DockStyle.Top;

                        this.panelMain.Controls.Add(customEditor);
                        customEditor.BringToFront();

                        customEditor.ApplicationDefinition = applicationDefinition;
                        customEditor.Widget = widget;
                    }
                }

                // Editor specific properties
                if (componentEditor != null)
                {
                    // Its Dock was already chosen in GetEditor through PreferredDockStyle.
                    this.panelMain.Controls.Add(componentEditor);
                    componentEditor.SetModelObject(applicationDefinition, control);
                    componentEditor.BringToFront();
                }

                // Make sure we always have a displayable component
                if (panelMain.Controls.Count == 0)
                {
                    // Reached when nothing else was added, for example a container whose type
                    // GetEditor does not match while AllowNameEdit is false.
                    ApplicationDefinitionDefaultComponentEditor defaultEditor = new ApplicationDefinitionDefaultComponentEditor();

                    defaultEditor.Dock = DockStyle.Top;

                    this.panelMain.Controls.Add(defaultEditor);
                    defaultEditor.SetModelObject(applicationDefinition, control);
                    defaultEditor.BringToFront();
                }

                // General xml editor
                if (showXmlEditButton)
                {
                    // The XML editor is rebound to the new component on every rebuild in which it
                    // is shown.
                    applicationDefinitionXmlEditor.SetModelObject(applicationDefinition, control);

                    applicationDefinitionXmlEditor.Visible = true;
                    this.groupBoxDivider.Visible = true;
                }
                else
                {
                    this.groupBoxDivider.Visible = false;
                    applicationDefinitionXmlEditor.Visible = false;
                }

                // Runs after all editors are in place so that Fill editors can be checked against
                // the current panel height.
                SetPanelDockstyles();

                panelMain.Visible = true;
            }
        }

        private void ClearControls()
        {
            // The controls are copied out first, then the collection is cleared and only
            // afterwards each control is disposed, so the collection is never changed while it is
            // being enumerated.
            Control[] oldControls = new Control[this.panelMain.Controls.Count];
            this.panelMain.Controls.CopyTo(oldControls, 0);
            this.panelMain.Controls.Clear();
            foreach (Control oldControl in oldControls)
            {
                oldControl.Dispose();
            }
        }

        /// <summary>
        /// Maps a component type string to a new type-specific editor; a null or unlisted type
        /// gives null. Toolbar, ContextMenu and Splitterbar share the container editor, which gets
        /// the current ShowWidgetsInContainerEditor value.
        /// </summary>
        private ApplicationDefinitionComponentEditor GetEditor(string controlType)
        {
            ApplicationDefinitionComponentEditor componentEditor = null;

            if (controlType != null)
            {
                switch (controlType)
                {
                    case "Map":
                        componentEditor = new ApplicationDefinitionMapEditor();
                        break;
                    case "InvokeURL":
                        componentEditor = new ApplicationDefinitionInvokeUrlEditor();
                        break;
                    case "Search":
                        componentEditor = new ApplicationDefinitionSearchEditor();
                        break;
                    case "InvokeScript":
                        componentEditor = new ApplicationDefinitionInvokeScriptEditor();
                        break;
                    case "Toolbar":
                    case "ContextMenu":
                    case "Splitterbar":
                        {
                            componentEditor = new ApplicationDefinitionUiItemContainerEditor();
                            ((ApplicationDefinitionUiItemContainerEditor)componentEditor).ShowWidgets =
                                showWidgetsInContainerEditor;
                        }
                        break;
                }
            }

            if (componentEditor != null)
            {
                componentEditor.Dock = this.PreferredDockStyle(componentEditor);
            }

            return componentEditor;
        }

        /// <summary>
        /// Returns Fill for the container, invoke-script and search editors and Top for anything
        /// else, including null; the exact type is compared, so subclasses of those editors get
        /// Top.
        /// </summary>
        private DockStyle PreferredDockStyle(Control control)
        {
            DockStyle dockStyle = DockStyle.Top;

            if (control != null)
            {
                Type widgetEditorType = control.GetType();

                if (widgetEditorType == typeof(ApplicationDefinitionUiItemContainerEditor) ||
                    widgetEditorType == typeof(ApplicationDefinitionInvokeScriptEditor) ||
                    widgetEditorType == typeof(ApplicationDefinitionSearchEditor))
                {
                    dockStyle = DockStyle.Fill;
                }
            }

            return dockStyle;
        }

        private void panelMain_Resize(object sender, EventArgs e)
        {
            // Dock styles are recomputed on each resize because the Fill-or-Top choice depends on
            // the panel height.
            SetPanelDockstyles();
        }

        private void SetPanelDockstyles()
        {
            if (panelMain != null && panelMain.Controls != null)
            {
                // If not enough space is available to display the
                // fill child control reset it's DockStyle to Top
                foreach (Control child in panelMain.Controls)
                {
                    DockStyle dockStyle = PreferredDockStyle(child);

                    if (dockStyle == DockStyle.Fill)
                    {
                        // The child's bottom edge in unscrolled panel coordinates at its minimum
                        // height; for example, Top 120, AutoScrollPosition.Y -30 and minimum
                        // height 200 give 350, which exceeds a 300-pixel panel, so the child drops
                        // to Top at height 200.
                        int PreferredBottom = child.Top - panelMain.AutoScrollPosition.Y + child.MinimumSize.Height;

                        if (PreferredBottom > panelMain.Height)
                        {
                            child.Height = child.MinimumSize.Height;
                            dockStyle = DockStyle.Top;
                        }
                    }

                    if (child.Dock != dockStyle)
                    {
                        child.Dock = dockStyle;
                    }
                }
            }
        }

        private void linkLabelAttachExisting_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Looks up the owning application definition editor; when none is found, the click
            // does nothing.
            ApplicationDefinitionEditor appDefEditor = ApplicationDefinitionEditor.GetEditor(this);

            if (appDefEditor != null)
            {
                appDefEditor.AttachExistingComponentToPanel(panelId);
            }
        }

        private void ApplicationDefinitionComponentEditorBuilder_VisibleChanged(object sender, EventArgs e)
        {
            // Completes a rebuild that was deferred while the control was hidden.
            if (Visible && updatePending)
            {
                BuildUi();
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionComponentEditorBuilder));
            this.panelMain = new System.Windows.Forms.Panel();
            this.applicationDefinitionXmlEditor = new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionXmlEditor();
            this.groupBoxDivider = new System.Windows.Forms.GroupBox();
            this.panelMessage = new System.Windows.Forms.Panel();
            this.linkLabelAttachExisting = new System.Windows.Forms.LinkLabel();
            this.labelMessage = new System.Windows.Forms.Label();
            this.panelSpacer = new System.Windows.Forms.Panel();
            this.panelMessage.SuspendLayout();
            this.SuspendLayout();
            //
            // panelMain
            //
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            this.panelMain.Resize += new System.EventHandler(this.panelMain_Resize);
            //
            // applicationDefinitionXmlEditor
            //
            resources.ApplyResources(this.applicationDefinitionXmlEditor, "applicationDefinitionXmlEditor");
            this.applicationDefinitionXmlEditor.Name = "applicationDefinitionXmlEditor";
            //
            // groupBoxDivider
            //
            resources.ApplyResources(this.groupBoxDivider, "groupBoxDivider");
            this.groupBoxDivider.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBoxDivider.Name = "groupBoxDivider";
            this.groupBoxDivider.TabStop = false;
            //
            // panelMessage
            //
            this.panelMessage.Controls.Add(this.linkLabelAttachExisting);
            this.panelMessage.Controls.Add(this.labelMessage);
            resources.ApplyResources(this.panelMessage, "panelMessage");
            this.panelMessage.Name = "panelMessage";
            //
            // linkLabelAttachExisting
            //
            resources.ApplyResources(this.linkLabelAttachExisting, "linkLabelAttachExisting");
            this.linkLabelAttachExisting.Name = "linkLabelAttachExisting";
            this.linkLabelAttachExisting.TabStop = true;
            this.linkLabelAttachExisting.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAttachExisting_LinkClicked);
            //
            // labelMessage
            //
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            //
            // panelSpacer
            //
            resources.ApplyResources(this.panelSpacer, "panelSpacer");
            this.panelSpacer.Name = "panelSpacer";
            //
            // ApplicationDefinitionComponentEditorBuilder
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelMessage);
            this.Controls.Add(this.panelSpacer);
            this.Controls.Add(this.groupBoxDivider);
            this.Controls.Add(this.applicationDefinitionXmlEditor);
            this.Name = "ApplicationDefinitionComponentEditorBuilder";
            this.VisibleChanged += new System.EventHandler(this.ApplicationDefinitionComponentEditorBuilder_VisibleChanged);
            this.panelMessage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

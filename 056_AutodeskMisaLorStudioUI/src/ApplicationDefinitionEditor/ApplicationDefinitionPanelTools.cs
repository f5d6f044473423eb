/*
 * Shows a tool strip for one panel slot, where the slot is identified by a component id within an
 * application definition. The buttons are enabled or disabled by whether that id resolves to a
 * component. To keep them current, the control subscribes to change events on the definition and
 * on the resolved component, and re-subscribes whenever the id or a component name changes. The
 * button handlers hand work to the enclosing editor or to the command handler, so edits can be
 * undone. Assign ApplicationDefinition before ControlId, because only a change of ControlId hooks
 * events and refreshes the buttons.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public partial class ApplicationDefinitionPanelTools : UserControl
    {
        public ApplicationDefinitionPanelTools()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Mirrors the dock style onto the inner tool strip, so the strip sits on the same edge as
        /// this control.
        /// </summary>
        public override DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
            set
            {
                base.Dock = value;
                this.toolStrip.Dock = value;
            }
        }
        /// <summary>
        /// Setting this field neither hooks events nor refreshes the buttons; that happens only
        /// when ControlId changes.
        /// </summary>
        private ApplicationDefinition applicationDefinition;

        public ApplicationDefinition ApplicationDefinition
        {
            get { return applicationDefinition; }
            set { applicationDefinition = value; }
        }
        private string controlId;

        public string ControlId
        {
            get { return controlId; }
            set
            {
                // Assigning the same id does nothing, which avoids subscribing the same handlers a
                // second time.
                if (controlId != value)
                {
                    // Unhooking has to happen while the old id is still stored, since
                    // DeregisterControls finds the component by controlId.
                    DeregisterControls();
                    controlId = value;
                    UpdateControlAvailability();
                    RegisterControls();
                }
            }
        }

        /// <summary>
        /// Subscribes to definition-wide changes and to the component that the current id resolves
        /// to; it is paired with DeregisterControls under the same controlId.
        /// </summary>
        private void RegisterControls()
        {
            if (applicationDefinition != null)
            {
                applicationDefinition.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(applicationDefinition_PropertyChanged);
                ApplicationDefinitionComponent currentControl = applicationDefinition.GetControlFromId(controlId);
                if (currentControl != null)
                {
                    currentControl.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(currentControl_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Catches renames anywhere in the definition. When a component's name changes to or away
        /// from the bound id, that id now resolves to a different component or to none, so the
        /// handlers and buttons are rebuilt. The casts assume name values are strings.
        /// </summary>
        private void applicationDefinition_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (sender is ApplicationDefinitionComponent)
            {
                if (e.Property == ApplicationDefinitionComponent.PROP_NAME &&
                    ((string)e.OldValue == controlId || (string)e.NewValue == controlId))
                {
                    DeregisterControls();
                    UpdateControlAvailability();
                    RegisterControls();
                }
            }
        }

        private void DeregisterControls()
        {
            if (applicationDefinition != null)
            {
                applicationDefinition.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(applicationDefinition_PropertyChanged);
                ApplicationDefinitionComponent currentControl = applicationDefinition.GetControlFromId(controlId);
                if (currentControl != null)
                {
                    currentControl.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(currentControl_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Handles a rename of the bound component itself by refreshing the buttons only, without
        /// re-subscribing.
        /// </summary>
        private void currentControl_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (e.Property == ApplicationDefinitionComponent.PROP_NAME)
            {
                UpdateControlAvailability();
            }
        }

        /// <summary>
        /// Edit XML and Unassign need a resolved component. Attach stays enabled, and only its
        /// tooltip switches between the assign and reassign texts.
        /// </summary>
        private void UpdateControlAvailability()
        {
            bool controlFound = applicationDefinition != null && applicationDefinition.GetControlFromId(controlId) != null;
            this.toolStripButtonEditXml.Enabled = controlFound;
            this.toolStripButtonUnassign.Enabled = controlFound;
            if (controlFound)
                this.toolStripButtonAttach.ToolTipText = LocalizedStrings.GetString("ApplicationDefinition.ReassignComponentTooltip");
            else
                this.toolStripButtonAttach.ToolTipText = LocalizedStrings.GetString("ApplicationDefinition.AssignComponentTooltip");
        }

        /// <summary>
        /// Hands the attach to the editor that GetEditor finds for this control; nothing happens if
        /// no editor is found.
        /// </summary>
        private void existingComponentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ApplicationDefinitionEditor editor = ApplicationDefinitionEditor.GetEditor(this);
            if (editor != null)
            {
                editor.AttachExistingComponentToPanel(this.controlId);
            }
        }

        private void toolStripButtonUnassign_Click(object sender, EventArgs e)
        {
            ApplicationDefinitionEditor editor = ApplicationDefinitionEditor.GetEditor(this);
            if (editor != null)
            {
                editor.DetachComponentFromPanel(this.controlId, LocalizedStrings.GetString("ApplicationDefinition.UnassignComponent"), false);
            }
        }

        /// <summary>
        /// The XML dialog may hand back a different component object. Only in that case is the
        /// result recorded as an undoable command: a map widget replaces the widget set's map
        /// widget property, while widgets and containers replace their entry in the matching
        /// collection. Any other type, or having no command handler, drops the edit.
        /// </summary>
        private void toolStripButtonEditXml_Click(object sender, EventArgs e)
        {
            if (applicationDefinition != null)
            {
                ApplicationDefinitionComponent currentControl = applicationDefinition.GetControlFromId(controlId);
                if (currentControl != null)
                {
                    ApplicationDefinitionComponentXmlEditor xmlEditor = new ApplicationDefinitionComponentXmlEditor();
                    xmlEditor.Control = currentControl;
                    // Cancelling the dialog leaves the definition unchanged.
                    if (xmlEditor.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        ApplicationDefinitionComponent newControl = xmlEditor.Control;
                        // This is a reference comparison, so a dialog that returns the same
                        // instance records nothing.
                        if (newControl != currentControl)
                        {
                            if (newControl is ApplicationDefinitionMapWidget)
                            {
                                CommandHandler handler = CommandHandler.FindCommandHandler(this);
                                if (handler != null)
                                {
                                    handler.AddCommand(new SetPropertyCommand(applicationDefinition.WidgetSet,
                                        ApplicationDefinitionWidgetSet.PROP_MAPWIDGET, newControl, LocalizedStrings.GetString("ApplicationDefinition.ManualXmlEdit")));
                                }
                            }
                            else
                            {
                                // Stays null for component types that are neither widgets nor
                                // containers, which skips the replacement.
                                ApplicationDefinitionObjectCollection collection = null;
                                if (newControl is ApplicationDefinitionWidget)
                                {
                                    collection = applicationDefinition.WidgetSet.Widgets;
                                }
                                else if (newControl is ApplicationDefinitionContainer)
                                {
                                    collection = applicationDefinition.WidgetSet.Containers;
                                }
                                if (collection != null)
                                {
                                    CommandHandler handler = CommandHandler.FindCommandHandler(this);
                                    if (handler != null)
                                    {
                                        handler.AddCommand(new ApplicationDefinitionCommands.ReplaceItemCommand(collection, currentControl, newControl, LocalizedStrings.GetString("ApplicationDefinition.ManualXmlEdit")));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void toolStripButtonManage_Click(object sender, EventArgs e)
        {
            // Passes the definition, the command handler and the editor as looked up from this
            // control; any of them can be null.
            ApplicationDefinitionComponentManager manager = new ApplicationDefinitionComponentManager(applicationDefinition,
                 CommandHandler.FindCommandHandler(this), ApplicationDefinitionEditor.GetEditor(this));

            // Shows the manager modally, owned by the form that contains this control.
            manager.ShowDialog(this.FindForm());
        }
    }
}

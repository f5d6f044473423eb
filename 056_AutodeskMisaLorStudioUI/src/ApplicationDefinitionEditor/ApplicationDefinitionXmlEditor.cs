/*
 * A panel with one button lets the user edit the current application definition component as raw
 * XML in a dialog. SetModelObject must run first: it stores the definition and the component, and
 * enables the button only when a component is present. When the dialog closes with OK and returns
 * a different object, a ReplaceItemCommand is built for the widget or container collection of the
 * definition and handed to the command handler found for this control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI.Command;

using System.Windows.Forms;
namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public class ApplicationDefinitionXmlEditor : ApplicationDefinitionComponentEditor
    {
        public ApplicationDefinitionXmlEditor()
        {
            InitializeComponent();
        }

        public override void SetModelObject(ApplicationDefinition applicationDefinition, ApplicationDefinitionComponent control)
        {
            this.applicationDefinition = applicationDefinition;
            this.control = control;

            // With no component there is nothing to edit, so the button is switched off rather
            // than letting a click do nothing.
            this.buttonEditXml.Enabled = (this.control != null);
        }

        private void buttonEditXml_Click(object sender, System.EventArgs e)
        {
            if (this.control != null)
            {
                ApplicationDefinitionComponentXmlEditor editor = new ApplicationDefinitionComponentXmlEditor();
                editor.Control = this.control;

                if (editor.ShowDialog(this) == DialogResult.OK)
                {
                    ApplicationDefinitionComponent newControl = editor.Control;
                    // This is a reference comparison: if the dialog returns the same object, no
                    // replacement is issued.
                    if (newControl != this.control)
                    {
                        // Only widgets and containers map to a collection. Any other component
                        // type leaves this null, and the edited result is dropped.
                        ApplicationDefinitionObjectCollection collection = null;
                        if (newControl is ApplicationDefinitionWidget)
                        {
                            collection = this.applicationDefinition.WidgetSet.Widgets;
                        }
                        else if (newControl is ApplicationDefinitionContainer)
                        {
                            collection = applicationDefinition.WidgetSet.Containers;
                        }

                        if (collection != null)
                        {
                            // If no handler is found, the edit is discarded and the definition
                            // stays unchanged.
                            CommandHandler handler = CommandHandler.FindCommandHandler(this);
                            if (handler != null)
                            {
                                handler.AddCommand(new ApplicationDefinitionCommands.ReplaceItemCommand(collection, this.control, newControl, LocalizedStrings.GetString("ApplicationDefinition.ManualXmlEdit")));
                            }
                        }
                    }
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionXmlEditor));
            this.buttonEditXml = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonEditXml
            // 
            resources.ApplyResources(this.buttonEditXml, "buttonEditXml");
            this.buttonEditXml.Name = "buttonEditXml";
            this.buttonEditXml.UseVisualStyleBackColor = true;
            this.buttonEditXml.Click += new System.EventHandler(this.buttonEditXml_Click);
            // 
            // ApplicationDefinitionXmlEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonEditXml);
            this.Name = "ApplicationDefinitionXmlEditor";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Both fields are written only by SetModelObject and read by the click handler.
        /// </summary>
        private Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinition applicationDefinition;
        private ApplicationDefinitionComponent control;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonEditXml;
    }
}

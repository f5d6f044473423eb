/*
 * Shows and edits the script of a widget whose custom content is invoke-script content, plus the
 * widget's "Target" parameter through an embedded target editor. SetModelObject is the entry
 * point: it unbinds the previous content, takes the new widget's content, fills the textbox and
 * rebinds. While bound, typing in the textbox is turned into a SetPropertyCommand on "Script" by
 * the enclosing CommandHandler. Changes to the content's properties flow back into the textbox.
 */
using System.Text;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using WinForms = System.Windows.Forms;
using System.Drawing;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public class ApplicationDefinitionInvokeScriptEditor : ApplicationDefinitionComponentEditor
    {
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private WinForms.Label label;
        private WinForms.TextBox textBox;
        /// <summary>
        /// Edits the widget's "Target" parameter; it is re-initialized with each new widget in
        /// SetModelObject.
        /// </summary>
        private ApplicationDefinitionTargetParamEditor targetParamEditor;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionInvokeScriptEditor));
            this.label = new WinForms.Label();
            this.textBox = new WinForms.TextBox();
            this.targetParamEditor = new ApplicationDefinitionTargetParamEditor();
            this.SuspendLayout();
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            // 
            // textBox
            // 
            resources.ApplyResources(this.textBox, "textBox");
            this.textBox.Name = "textBox";
            // 
            // targetParamEditor
            // 
            resources.ApplyResources(this.targetParamEditor, "targetParamEditor");
            this.targetParamEditor.Name = "targetParamEditor";
            // 
            // ApplicationDefinitionInvokeScriptEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.targetParamEditor);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.label);
            this.MinimumSize = new System.Drawing.Size(0, 150);
            this.Name = "ApplicationDefinitionInvokeScriptEditor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ApplicationDefinition applicationDefinition;
        /// <summary>
        /// Null when the widget's custom content is of another type; the event subscription and
        /// textbox binding exist only while this is non-null.
        /// </summary>
        private ApplicationDefinitionInvokeScriptCustomContent customContent;

        public ApplicationDefinitionInvokeScriptEditor()
        {
            InitializeComponent();
        }

        public override void SetModelObject(ApplicationDefinition applicationDefinition, ApplicationDefinitionComponent modelObject)
        {
            this.applicationDefinition = applicationDefinition;
            // Any model object that is not a widget leaves the current binding and textbox
            // untouched; only applicationDefinition is replaced.
            ApplicationDefinitionWidget widget = modelObject as ApplicationDefinitionWidget;
            if (widget != null)
            {
                // Runs before customContent is overwritten so the unsubscribe reaches the previous
                // content object rather than the new one.
                DeregisterControls();
                this.customContent = widget.CustomContent as ApplicationDefinitionInvokeScriptCustomContent;
                targetParamEditor.Initialize(widget, "Target", LocalizedStrings.GetString("ApplicationDefinition.TargetLabel"), LocalizedStrings.GetString("ApplicationDefinition.TargetDescription"));
                UpdateControls();
                if (this.customContent != null)
                {
                    RegisterControls();
                }
            }
        }

        private void UpdateControls()
        {
            if (customContent != null)
            {
                textBox.Text = customContent.Script;
            }
        }

        private void RegisterControls()
        {
            customContent.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(customContent_PropertyChanged);
            // The handler is looked up from this control's position, so it may be null; then
            // textbox edits are not turned into commands, though the content's events still
            // refresh the textbox.
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (handler != null)
            {
                handler.RegisterTextBoxControl(textBox, new SetPropertyCommand(customContent, "Script", LocalizedStrings.GetString("ApplicationDefinition.InvokeScriptChange")));
            }
        }

        private void DeregisterControls()
        {
            if (customContent != null)
            {
                // A fresh delegate removes the earlier subscription because delegates compare
                // equal by target and method.
                customContent.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(customContent_PropertyChanged);
            }
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (handler != null)
            {
                handler.DeregisterControl(textBox);
            }
        }

        private void customContent_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Other property names are ignored.
            if (e.Property == "Script" || e.Property == "Target")
            {
                UpdateControls();
            }
        }
    }
}

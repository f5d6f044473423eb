/*
 * Modal dialog that asks for a new workflow name. Create is enabled only when the trimmed text is
 * non-empty and matches no existing workflow name or caption in the document's connection.
 * WorkflowName returns the text as typed, without trimming.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// Summary description for CreateWorkflow.
    /// </summary>
    internal class CreateWorkflowForm : Form
    {
        private Autodesk.Map.IM.Forms.Document document;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.TextBox TextBoxWorkflowName;
        private System.Windows.Forms.Button ButtonCreate;
        private System.Windows.Forms.Button ButtonCancel;
        private System.Windows.Forms.Button ButtonHelp;
        private System.Windows.Forms.ErrorProvider ErrorProvider;

        /// <summary>
        /// This parameterless constructor only builds the controls and leaves document null.
        /// </summary>
        private CreateWorkflowForm()
        {
            InitializeComponent();
        }

        internal CreateWorkflowForm(Autodesk.Map.IM.Forms.Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            InitializeComponent();
            // Must come after InitializeComponent, because it works on the ErrorProvider created
            // there.
            ReLayoutUnderHiPPI();

            this.document = document;
            document.LocateForm(this, false);

            // The error is set from the start because the text box is empty when the form opens.
            this.ErrorProvider.SetError(this.TextBoxWorkflowName, Properties.Resources.ErrorProviderTextWorkflowName);
        }

        private void ReLayoutUnderHiPPI()
        {
            if (!Autodesk.Map.IM.Forms.ControlHiPPIHelper.IsHiPPI)
                return;

            // The ErrorProvider is passed by ref so the helper can replace the instance with one
            // that has a DPI-aware icon.
            Autodesk.Map.IM.Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.ErrorProvider);
        }

        private void TextBoxName_TextChanged(object sender, EventArgs e)
        {
            // Trimming means, for example, that "  Roads " is checked as "Roads", and input made
            // only of spaces counts as empty.
            var trimmedValue = this.TextBoxWorkflowName.Text.Trim();
            if (string.IsNullOrEmpty(trimmedValue) ||
                this.document.Connection.Workflows.Contains(trimmedValue) ||
                this.document.Connection.Workflows.ContainsCaption(trimmedValue))
            {
                this.ErrorProvider.SetError(this.TextBoxWorkflowName, Properties.Resources.ErrorProviderTextWorkflowName);
                this.ButtonCreate.Enabled = false;
            }
            else
            {
                this.ErrorProvider.SetError(this.TextBoxWorkflowName, string.Empty);
                this.ButtonCreate.Enabled = true;
            }
        }

        internal string WorkflowName
        {
            get
            {
                return this.TextBoxWorkflowName.Text;
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            this.document.ApplicationObject.ShowHelp(Properties.Resources.help_CreateWorkflowForm);
        }

        /// <summary>
        /// Pressing F1 opens the same help topic as the Help button.
        /// </summary>
        private void CreateWorkflowForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            this.document.ApplicationObject.ShowHelp(Properties.Resources.help_CreateWorkflowForm);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing the components container also disposes the ErrorProvider, which was
            // created with it.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateWorkflowForm));
            this.Label1 = new System.Windows.Forms.Label();
            this.TextBoxWorkflowName = new System.Windows.Forms.TextBox();
            this.ButtonCreate = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ButtonHelp = new System.Windows.Forms.Button();
            this.ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.AutoEllipsis = true;
            this.Label1.Name = "Label1";
            // 
            // TextBoxWorkflowName
            // 
            resources.ApplyResources(this.TextBoxWorkflowName, "TextBoxWorkflowName");
            this.TextBoxWorkflowName.Name = "TextBoxWorkflowName";
            this.TextBoxWorkflowName.TextChanged += new System.EventHandler(this.TextBoxName_TextChanged);
            // 
            // ButtonCreate
            // 
            resources.ApplyResources(this.ButtonCreate, "ButtonCreate");
            this.ButtonCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonCreate.Name = "ButtonCreate";
            this.ButtonCreate.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.UseVisualStyleBackColor = true;
            this.ButtonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // CreateWorkflowForm
            // 
            this.AcceptButton = this.ButtonCreate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIX, Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.ButtonHelp);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonCreate);
            this.Controls.Add(this.TextBoxWorkflowName);
            this.Controls.Add(this.Label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CreateWorkflowForm";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CreateWorkflowForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    /// <summary>
    /// Web editor for the template name; the data reads the name back from it when running under
    /// MisaLor.
    /// </summary>
    internal class TemplateNameCtrlWeb : WorkflowUserControlWeb
    {
        public TemplateNameCtrlWeb(TemplateNameData workflowData) : base(workflowData)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Add any initialization after the InitializeComponent() call
            textboxTemplateName.Text = workflowData.TemplateName;
            if (!string.IsNullOrEmpty(workflowData.TemplateName))
            {
                // A prefilled name is marked server-managed.
                textboxTemplateName.ManagedByServer = true;
            }
            textboxTemplateName.Enabled = !workflowData.Readonly;
            // Lets TemplateNameData read the typed text in ValidateData, since the web text box
            // does not push changes itself.
            workflowData.WebControl = this;
        }

        public string TemplateName
        {
            get { return textboxTemplateName.Text; }
        }

        #region Web Forms Designer generated code

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateNameCtrlWeb));
            this.labelTitle = new global::Autodesk.Map.IM.Forms.Label();
            this.textboxTemplateName = new global::Autodesk.Map.IM.Forms.TextBox();
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            // 
            // textboxTemplateName
            // 
            this.textboxTemplateName.AllowDoubleClickEvent = null;
            this.textboxTemplateName.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(this.textboxTemplateName, "textboxTemplateName");
            this.ContainerName = "textboxTemplateName";
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.textboxTemplateName);
            // 
            // TemplateNameCtrlWeb
            // 
            resources.ApplyResources(this, "$this");
        }
        #endregion

        #endregion

        private global::Autodesk.Map.IM.Forms.Label labelTitle;
        private global::Autodesk.Map.IM.Forms.TextBox textboxTemplateName;
    }
}

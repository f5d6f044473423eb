/*
 * Desktop editor for TemplateNameData. Typing writes the text into the data object, whose
 * DataChanged event makes this control re-read ErrorMessage and recolor the text box and error
 * icon. The constructor copies the current name in before subscribing, so the initial fill does
 * not echo back into the data. The Register call in the constructor is paired with Unregister on
 * disposal.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    internal class TemplateNameCtrlDesktop : WorkflowUserControlDesktop
    {
        private readonly TemplateNameData contextData;

        public TemplateNameCtrlDesktop(TemplateNameData workflowData) : base(workflowData)
        {
            InitializeComponent();

            ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.errorProvider);

            contextData = workflowData;

            textboxTemplateName.Text = contextData.TemplateName;
            textboxTemplateName.Enabled = !contextData.Readonly;

            contextData.DataChanged += new WorkflowData.DataChangedDelegate(contextData_DataChanged);
            // This handler is subscribed only after Text was assigned above, so loading the stored
            // name does not write it back through the TemplateName setter.
            textboxTemplateName.TextChanged += new System.EventHandler(textboxTemplateName_TextChanged);

            RefreshUIElements();

            Register();
        }

        private void textboxTemplateName_TextChanged(object sender, System.EventArgs e)
        {
            // The cast guards against a sender that is not the themed text box; in that case the
            // data is left unchanged.
            AcMapThemedTextBox tbox = sender as AcMapThemedTextBox;
            if (tbox != null)
            {
                // This goes through the setter, which raises DataChanged and so refreshes this
                // control's error state on every keystroke.
                contextData.TemplateName = tbox.Text;
            }
        }

        private void contextData_DataChanged(WorkflowData data, System.EventArgs e)
        {
            RefreshUIElements();
        }

        private void RefreshUIElements()
        {
            // An empty ErrorMessage clears the error icon; a read-only data object always yields
            // an empty message, so it never shows as invalid.
            errorProvider.SetError(textboxTemplateName, contextData.ErrorMessage);
            if (string.IsNullOrEmpty(contextData.ErrorMessage))
            {
                textboxTemplateName.ValidText = true;
                // The valid border depends on focus, so a refresh that happens while the user is
                // typing keeps the focus color.
                textboxTemplateName.BorderColor = textboxTemplateName.Focused
                    ? AcMapThemeUtilMgd.AcMapCurrentTheme.TextBoxFocusBorderColor
                    : AcMapThemeUtilMgd.AcMapCurrentTheme.TextBoxNormalBorderColor;
                textboxTemplateName.ForeColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor;
            }
            else
            {
                textboxTemplateName.ValidText = false;
                textboxTemplateName.BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.TextBoxErrorBorderColor;
                textboxTemplateName.ForeColor = AcMapThemeUtilMgd.AcMapCurrentTheme.TextBoxErrorForeColor;
            }
        }

        protected override void RefreshForTheme()
        {
            base.RefreshForTheme();
            // Set the acmap themed textboxes to current theme.
            textboxTemplateName.SetThemeColor();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unregister();
                components?.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateNameCtrlDesktop));
            this.labelTitle = new System.Windows.Forms.Label();
            this.textboxTemplateName = new AcMapThemedTextBox(true, null);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // textboxTemplateName
            // 
            resources.ApplyResources(this.textboxTemplateName, "textboxTemplateName");
            this.textboxTemplateName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textboxTemplateName.Name = "textboxTemplateName";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // TemplateNameCtrlDesktop
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textboxTemplateName);
            this.Controls.Add(this.labelTitle);
            this.Name = "TemplateNameCtrlDesktop";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelTitle;
        private AcMapThemedTextBox textboxTemplateName;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}

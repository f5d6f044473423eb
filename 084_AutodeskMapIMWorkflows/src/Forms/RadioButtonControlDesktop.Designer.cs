using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public partial class RadioButtonControlDesktop : WorkflowUserControlDesktop
    {
        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Workflows.Forms.RadioButtonControlDesktop));
            this._gbTitle = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox();
            this.SuspendLayout();
            // 
            // _gbTitle
            // 
            resources.ApplyResources(this._gbTitle, "_gbTitle");
            this._gbTitle.Name = "_gbTitle";
            this._gbTitle.TabStop = false;
            // 
            // RadioButtonControlDesktop
            // 
            this.Controls.Add(this._gbTitle);
            this.Name = "RadioButtonControlDesktop";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.RadioButtonControl_Load);
            this.ResumeLayout(false);
        }
        #endregion
        
        private System.Windows.Forms.GroupBox _gbTitle;
    }
}

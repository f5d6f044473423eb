using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;

namespace Autodesk.Map.IM.Workflows.Forms {
    partial class FeatureExplorerControlDesktop {
        private FeatureExplorerUserControl featureExplorer;

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FeatureExplorerControlDesktop));
            this.featureExplorer = new FeatureExplorerUserControl(AcMapThemeUtilMgd.AcMapThemeSingleton<AcMapThemeUtilMgd.AcMapThemeReactor>.Instance.IsReactorActive());
            this.SuspendLayout();
            // 
            // featureExplorer
            // 
            resources.ApplyResources(this.featureExplorer, "featureExplorer");
            this.featureExplorer.Controller = null;
            this.featureExplorer.Name = "featureExplorer";
            this.featureExplorer.ShowZoomOnClickButton = true;
            // 
            // FeatureExplorerControlDesktop
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.featureExplorer);
            this.Name = "FeatureExplorerControl";
            this.Load += new System.EventHandler(this.FeatureListFlyIn_Load);
            this.ResumeLayout(false);
        }
    }
}

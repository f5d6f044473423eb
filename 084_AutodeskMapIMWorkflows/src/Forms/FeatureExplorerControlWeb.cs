/*
 * Hosts a feature explorer on a web wizard page. Unlike the desktop variant, the constructor does
 * all the work: it attaches the controller, builds the tree at once, and with AutoHighlight set
 * runs the highlight action on the first top-level node, if there is one.
 */
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using System.ComponentModel;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Workflows.Forms {
    /// <summary>
    /// Wizard user control for a feature explorer on the web.
    /// </summary>
    public partial class FeatureExplorerControlWeb : WorkflowUserControlWeb {
        private FeatureExplorerCommonData dataField;

        public FeatureExplorerControlWeb(FeatureExplorerCommonData data)
            : base(data) {
            InitializeComponent();
            dataField = data;
            // A controller that is not a web controller becomes null through this cast.
            featureExplorer.Controller = data.Controller as AbstractWebFeatureExplorerController;
			data.Controller.InitTree();

			if (data.AutoHighlight) {
				Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action action = data.Controller.GetAction("TB_ACT_HIGHLIGHT");
				if (action != null) {
					// Walking the nodes with an enumerator means an empty tree just skips the
					// highlight.
					var enumerator = featureExplorer.Controller.TreeView.Nodes.GetEnumerator();
					if (enumerator.MoveNext()) {
						var node = enumerator.Current;
						action.OnExecute(new SelectionEventArgs(node, data.Controller));
					}
				}
			}
        }

        #region Component Designer generated code

        private IContainer components;
        private WebFeatureExplorerUserControl featureExplorer;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FeatureExplorerControlWeb));
            this.featureExplorer = new WebFeatureExplorerUserControl();
            // 
            // featureExplorer
            // 
            this.featureExplorer.ContainerName = "panelZoomOnClick";
            this.featureExplorer.Controller = null;
            this.featureExplorer.Enabled = false;
            resources.ApplyResources(this.featureExplorer, "featureExplorer");
            this.featureExplorer.ShowZoomOnClickButton = true;
            this.featureExplorer.TabStop = false;
            // 
            // FeatureExplorerControlWeb
            // 
            this.ContainerName = "featureExplorer";
            this.Controls.Add(this.featureExplorer);
            resources.ApplyResources(this, "$this");
        }

        #endregion

    }
}

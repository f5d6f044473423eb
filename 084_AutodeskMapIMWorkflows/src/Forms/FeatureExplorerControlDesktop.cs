/*
 * Hosts a feature explorer on a desktop wizard page, using the controller supplied by a
 * FeatureExplorerCommonData. The constructor attaches the controller. The tree is built only when
 * the control loads, outside design mode, and with AutoHighlight set the highlight action then
 * runs on the first root node.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;

namespace Autodesk.Map.IM.Workflows.Forms {
    /// <summary>
    /// Wizard user control for a feature explorer on the desktop.
    /// </summary>
    public partial class FeatureExplorerControlDesktop : WorkflowUserControlDesktop {
		private FeatureExplorerCommonData _data;

        public FeatureExplorerControlDesktop(FeatureExplorerCommonData data)
            : base(data) {
			InitializeComponent();
            _data = data;
            // The cast gives null when the data's controller is not a desktop controller, which
            // leaves the explorer without one.
            featureExplorer.Controller = _data.Controller as AbstractDesktopFeatureExplorerController;
        }

        private void FeatureListFlyIn_Load(object sender, EventArgs e) {
            if (DesignMode == true) {
                return;
            }

            _data.Controller.InitTree();
            if (_data.AutoHighlight) {
                Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action action = _data.Controller.GetAction("TB_ACT_HIGHLIGHT");
                if (action != null)
                    action.OnExecute(new SelectionEventArgs(featureExplorer.Controller.TreeView.Nodes[0], _data.Controller));
            }
        }
    }
}

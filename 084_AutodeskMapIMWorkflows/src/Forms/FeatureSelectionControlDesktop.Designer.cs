using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Map.IM.Forms.UserControls.FeatureSelection;

namespace Autodesk.Map.IM.Workflows.Forms {
	partial class FeatureSelectionControlDesktop {
		private IContainer components;
		private FeatureSelectionEnhanced featureSelectionEnhanced;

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
			this.featureSelectionEnhanced = new FeatureSelectionEnhanced(AcMapThemeUtilMgd.AcMapThemeSingleton<AcMapThemeUtilMgd.AcMapThemeReactor>.Instance.IsReactorActive());
			this.SuspendLayout();
			// 
			// featureSelectionEnhanced
			// 
			this.featureSelectionEnhanced.AutoSize = true;
			this.featureSelectionEnhanced.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.featureSelectionEnhanced.Dock = DockStyle.Top;
			this.featureSelectionEnhanced.FilterHeight = 148;
			this.featureSelectionEnhanced.Location = new Point(0, 0);
			this.featureSelectionEnhanced.MinimumSize = new Size(100, 0);
			this.featureSelectionEnhanced.Name = "featureSelectionEnhanced";
			this.featureSelectionEnhanced.ReviewHeight = 315;
			this.featureSelectionEnhanced.Size = new Size(100, 500);
			this.featureSelectionEnhanced.TabIndex = 0;
			// 
			// FeatureSelectionControlDesktop
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.featureSelectionEnhanced);
			this.MinimumSize = new Size(100, 80);
			this.Name = "CoordinateFeatureSelectControlDesktop";
			this.Size = new Size(100, 500);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

/*
 * Desktop wizard page for choosing features. It sets up an enhanced selection control from a
 * FeatureSelectionData, hands that control back to the data object, and relays the control's
 * events into it. It also keeps its own width matched to its parent's client width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection;

namespace Autodesk.Map.IM.Workflows.Forms {
    /// <summary>
    /// Wizard user control for feature selection on the desktop.
    /// </summary>
	public partial class FeatureSelectionControlDesktop : WorkflowUserControlDesktop {
		private readonly FeatureSelectionData data;

		/// <summary>
		/// Because it is marked obsolete as an error, only the designer can use it, and the data
		/// field stays null.
		/// </summary>
		[Obsolete("This constructor is only for the designer.", true)]
		protected FeatureSelectionControlDesktop() {
			InitializeComponent();
		}

		public FeatureSelectionControlDesktop(FeatureSelectionData data)
			: base(data) {
			InitializeComponent();
			this.data = data;
			featureSelectionEnhanced.Initialize(Document,
												data.AvailableFeatureClasses,
												data.AvailableFilterFeatureClasses,
												data.SettingsThemaKey);
			// The setter reads the control's selection dictionaries into the data object, so this
			// assignment comes after Initialize.
			this.data.FeatureSelectionEnhanced = featureSelectionEnhanced;

			featureSelectionEnhanced.SelectedFeatureChanged += (computedTargetFeature, e) => {
				// When the event arrives off the UI thread, BeginInvoke queues the data update
				// onto the thread that owns this control.
				if (InvokeRequired) {
					BeginInvoke(new MethodInvoker(() => this.data.SelectedFeaturesChanged()));
				}
				else {
					this.data.SelectedFeaturesChanged();
				}
			};
			featureSelectionEnhanced.NewSelectedFeatures +=
				(sender, e) => this.data.NewSelectedFeaturesAdded(sender, e);
			featureSelectionEnhanced.NewFilteredFeatures +=
				(sender, e) => this.data.NewFilteredFeaturesAdded(sender, e);
			this.data.OnSaveSettings += (sender, e) => featureSelectionEnhanced.SaveSettings();
		}

		private void Parent_ClientSizeChanged(object sender, System.EventArgs e) {
			// A handler still attached to a former parent detaches itself and leaves the size
			// alone.
			if (Parent != sender) {
				((Control)sender).ClientSizeChanged -= this.Parent_ClientSizeChanged;
				return;
			}
			ClientSize = new Size(Parent.ClientSize.Width, ClientSize.Height);
		}

		public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize) {
			Size size = base.GetPreferredSize(proposedSize);
			if (Parent != null && Parent.Width != size.Width) {
				size.Width = Parent.ClientSize.Width;
				// Any earlier subscription is removed first, so the handler is attached once per parent.
				Parent.ClientSizeChanged -= this.Parent_ClientSizeChanged;
				Parent.ClientSizeChanged += this.Parent_ClientSizeChanged;
			}
			return size;
		}
	}
}

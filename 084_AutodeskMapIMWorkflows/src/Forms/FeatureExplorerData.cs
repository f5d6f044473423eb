using System.Collections.Generic;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;

namespace Autodesk.Map.IM.Workflows.Forms {
	/// <summary>
	/// Data class for a feature explorer control.
	/// </summary>
	/// <remarks>
	/// Internal members/methods are ensured to be accessible by the user control. 
	/// To give outside classes an access to these members and methods, their accessbility can easily 
	/// be raised by modifying the keyword 'internal' to 'public'.
	/// </remarks>
	public class FeatureExplorerData : FeatureExplorerCommonData {
		public FeatureExplorerData(
			WorkflowSupport workflowSupport, string key, string rootNodeName, ICollection<Feature> features)
			: base(workflowSupport, key, null, null) {
			// An empty root node name is rejected with ArgumentNullException as well as a null
			// one.
			if (string.IsNullOrEmpty(rootNodeName)) {
				throw new System.ArgumentNullException("rootNodeName");
			}

			if (features == null) {
				throw new System.ArgumentNullException("features");
			}

			// All features go into one unnamed category in input order; duplicates are not removed
			// here.
			var featureExplorerCategory = new Category(string.Empty);

			foreach (Feature feature in features) {
				featureExplorerCategory.FeatureList.Add(new FeatureContainer(feature));
			}

			// The controller reads these data lazily, so the tree reflects them only when the
			// first Controller access builds it.
			_data = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerData(false);
			_data.CategoryList.Add(featureExplorerCategory);
			_data.RootNodeText = rootNodeName;
		}

		public FeatureExplorerData(WorkflowSupport workflowSupport, string key, Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerData data)
			: base(workflowSupport, key, null, null) {
			// The given data are used as they are, without a null check.
			_data = data;
		}

		#region Public properties
		/// <summary>
		/// Gets the feature explorer data.
		/// </summary>
		public Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerData Data {
			get {
				return _data;
			}
		}

		/// <summary>
		/// Created once on first access and chosen by the running product: a web controller under
		/// the web framework, otherwise a desktop one.
		/// </summary>
		public override AbstractFeatureExplorerController Controller {
			get {
				if (_controller == null) {
					if (ProductInfo.CurrentlyRunning != Product.Web) {
						_controller = new DefaultFeatureExplorerController(Document, Data);
					}
					else {
						_controller = new DefaultWebFeatureExplorerController(Document, Data);
					}
				}

				return _controller;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Saves the current settings of the control to the document
		/// </summary>
		public override void SaveSettings() {
		}

		/// <summary>
		/// Retrieves the saved settings of the control from the document and saves them to the control
		/// </summary>
		public override void RetrieveSettings() {
		}
		#endregion

		#region Private members
		private readonly Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerData _data;
		private AbstractFeatureExplorerController _controller;
		#endregion
	}
}

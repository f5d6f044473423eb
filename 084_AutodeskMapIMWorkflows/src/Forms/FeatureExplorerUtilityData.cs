using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App.FeatureExplorer;

namespace Autodesk.Map.IM.Workflows.Forms {

	/// <summary>
	/// Data class for a utility feature explorer control.
	/// </summary>
	/// <remarks>
	/// Internal members/methods are ensured to be accessible by the user control. 
	/// To give outside classes an access to these members and methods, their accessbility can easily 
	/// be raised by modifying the keyword 'internal' to 'public'.
	/// </remarks>
	public class FeatureExplorerUtilityData : FeatureExplorerCommonData {

		public FeatureExplorerUtilityData(WorkflowSupport workflowSupport, string key, string rootNodeName, System.Collections.ICollection utilityFeatures, string descriptionAttrName)
			: base(workflowSupport, key, null, null) {

			if (string.IsNullOrEmpty(rootNodeName)) {
				throw new System.ArgumentNullException("rootNodeName");
			}

			if (utilityFeatures == null) {
				throw new System.ArgumentNullException("utilityFeatures");
			}

			UtilityFeatureExplorerCategory utilityFeatureExplorerCategory = new UtilityFeatureExplorerCategory(string.Empty);
			// Features are kept unique by geometry FID; for duplicates only the first occurrence
			// counts.
			HashSet<long> fidSet = new HashSet<long>();
			HashMap<long, UtilityFeatureExplorerContainer> attrFidToUtilExpConMap = new HashMap<long, UtilityFeatureExplorerContainer>();

			foreach (UtilityFeature utilityFeature in utilityFeatures) {
				if (!fidSet.Put(utilityFeature.GeomFeature.FID)) {
					continue;
				}

				// Features without an attribute feature get a container of their own.
				if (utilityFeature.AttrFeature == null) {
					utilityFeatureExplorerCategory.UtilityFeatureList.Add(new UtilityFeatureExplorerContainer(utilityFeature));
					continue;
				}

				UtilityFeatureExplorerContainer container;

				// Features that share an attribute feature FID are grouped into the container
				// created for the first of them.
				if (attrFidToUtilExpConMap.TryGetValue(utilityFeature.AttrFeature.FID, out container)) {
					container.UtilityFeatures.Add(utilityFeature);
					continue;
				}

				// Without a description attribute name the container uses its default text.
				if (string.IsNullOrEmpty(descriptionAttrName)) {
					container = new UtilityFeatureExplorerContainer(utilityFeature);
				}
				else {
					container = new UtilityFeatureExplorerContainer(utilityFeature, null, descriptionAttrName);
				}

				attrFidToUtilExpConMap.Put(utilityFeature.AttrFeature.FID, container);
				utilityFeatureExplorerCategory.UtilityFeatureList.Add(container);
			}

			// The list order follows the first appearance of each container in the input.
			_data = new UtilityFeatureExplorerData(false);
			_data.CategoryList.Add(utilityFeatureExplorerCategory);
			_data.RootNodeText = rootNodeName;
		}

		public FeatureExplorerUtilityData(WorkflowSupport workflowSupport, string key, UtilityFeatureExplorerData data)
			: base(workflowSupport, key, null, null) {
			_data = data;
		}

		#region Public properties
		/// <summary>
		/// Gets the feature explorer data.
		/// </summary>
		public UtilityFeatureExplorerData Data {
			get {
				return _data;
			}
		}

		/// <summary>
		/// Created once on first access; the product decides between the web and the desktop
		/// utility controller.
		/// </summary>
		public override AbstractFeatureExplorerController Controller {
			get {
				if (_controller == null) {
					if (ProductInfo.CurrentlyRunning != Product.Web) {
						_controller = new UtilityFeatureExplorerController(Document, Data);
					}
					else {
						_controller = new UtilityWebFeatureExplorerController(Document, Data);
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
		private UtilityFeatureExplorerData _data;
		private AbstractFeatureExplorerController _controller;
		#endregion
	}
}

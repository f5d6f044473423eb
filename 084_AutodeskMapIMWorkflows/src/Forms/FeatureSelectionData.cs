/*
 * Holds the state of a feature selection wizard page. The desktop control supplies the selection
 * component through FeatureSelectionEnhanced, whose setter takes the component's three selection
 * dictionaries. The control then forwards selection changes and new selected or filtered features
 * into this object. SaveSettings raises OnSaveSettings so that the component saves its own
 * settings. DataComplete turns true once the feature or utility selection is non-empty.
 */
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Workflows.Forms {

	/// <summary>
	/// Data class for feature selection.
	/// </summary>
	/// <remarks>
	/// Internal members/methods are ensured to be accessible by the user control. 
	/// To give outside classes an access to these members and methods, their accessbility can easily 
	/// be raised by modifying the keyword 'internal' to 'public'.
	/// </remarks>
	[WorkflowUserControl(typeof(FeatureSelectionControlDesktop), null)]
	public class FeatureSelectionData : WorkflowData {
		private IFeatureSelectionEnhanced featureSelectionEnhanced;

		/// <summary>
		/// Both shorter constructors chain to the full one and pass null for the lists they omit.
		/// </summary>
		[DelegationMethod]
		public FeatureSelectionData(WorkflowSupport workflowSupport, string key, string settingsThema)
			: this(workflowSupport, null, key, settingsThema) {
		}

		public FeatureSelectionData(WorkflowSupport workflowSupport, IList<FeatureClass> availableFeatureClasses, string key, string settingsThema)
			: this(workflowSupport, availableFeatureClasses, null, key, settingsThema) {
		}

		public FeatureSelectionData(
			WorkflowSupport workflowSupport,
			IList<FeatureClass> availableFeatureClasses,
			IList<FeatureClass> availableFilterFeatureClasses,
			string key, string settingsThema)
			: base(workflowSupport, key, settingsThema, "UnUsedKey") {
			this.AvailableFeatureClasses = availableFeatureClasses;
			this.AvailableFilterFeatureClasses = availableFilterFeatureClasses;
		}

		internal IList<FeatureClass> AvailableFeatureClasses { get; private set; }

		internal IList<FeatureClass> AvailableFilterFeatureClasses { get; private set; }

		internal string SettingsThemaKey {
			get {
				return SettingsThema;
			}
		}

		/// <summary>
		/// These three dictionaries stay null until FeatureSelectionEnhanced is assigned, and
		/// DataComplete treats null as empty.
		/// </summary>
		public ITbDictionary<FeatureClass, ICollection<Feature>> SelectedFeatures { get; internal set; }

		public ITbDictionary<UtilityFeatureClass, ICollection<UtilityFeature>> SelectedUtilityFeatures { get; internal set; }

		public ITbDictionary<FeatureClass, ICollection<Feature>> SelectedInvalidUtilityFeatures { get; internal set; }

		public IFeatureSelectionEnhanced FeatureSelectionEnhanced {
			get {
				return featureSelectionEnhanced;
			}
			// The value must not be null, because the dictionaries are read from it right after it
			// is stored.
			set {
				featureSelectionEnhanced = value;
				SelectedFeatures = FeatureSelectionEnhanced.SelectedFeatures;
				SelectedUtilityFeatures = FeatureSelectionEnhanced.SelectedUtilityFeatures;
				SelectedInvalidUtilityFeatures = FeatureSelectionEnhanced.SelectedInvalidUtilityFeatures;
			}
		}

		/// <summary>
		/// SaveSettings raises this event, and the desktop control subscribes so that its selection
		/// component saves its settings.
		/// </summary>
		internal event System.EventHandler<System.EventArgs> OnSaveSettings;
		public event System.EventHandler<OnSelectedFeatureEventArgs> NewSelectedFeatures;
		public event System.EventHandler<OnSelectedFeatureEventArgs> NewFilteredFeatures;

		internal void SelectedFeaturesChanged() {
			OnDataChanged();
		}

		/// <summary>
		/// Re-raises the component's event to this object's subscribers and keeps the original
		/// sender. With no subscribers it does nothing.
		/// </summary>
		internal void NewSelectedFeaturesAdded(object sender, OnSelectedFeatureEventArgs args) {
			if (NewSelectedFeatures != null) {
				NewSelectedFeatures(sender, args);
			}
		}

		internal void NewFilteredFeaturesAdded(object sender, OnSelectedFeatureEventArgs args) {
			if (NewFilteredFeatures != null) {
				NewFilteredFeatures(sender, args);
			}
		}
        

		/// <summary>
		/// For example, one feature class with selected features gives true. Invalid utility
		/// features on their own never count.
		/// </summary>
		public override bool DataComplete {
			get {
				if (((SelectedFeatures != null) && (SelectedFeatures.Count > 0)) || ((SelectedUtilityFeatures != null) && (SelectedUtilityFeatures.Count > 0))) {
					return true;
				}
				
				return false;
			}
		}

		public override void RetrieveSettings() {
		}

		public override void SaveSettings() {
			// With no settings thema the event is not raised, so the component is not asked to
			// save.
			if (SettingsThema == null) {
				return;
			}
			if (OnSaveSettings != null) {
				OnSaveSettings(this, System.EventArgs.Empty);
			}
		}
	}
}

using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer {
	/// <summary>
	/// A representation of a category that supplies information on how features
	/// should be displayed in the FE tree. Supports:
	/// 1) groupings of feature classes and their
	/// 2) extended text attributes of the feature captions.
	/// </summary>
	public class Category {

		#region fields
		private ICollection<FeatureContainer> _featureList;
		private string _caption;
		private string _toolTipText;
		#endregion
		#region constructors

		/// <summary>
		/// Creates a new category.
		/// </summary>
		/// <param name="caption">Caption text displayed for this category.</param>
		public Category(string caption) : this(new List<FeatureContainer>(), caption) {
		}

		/// <summary>
		/// Creates a new category.
		/// </summary>
		/// <param name="featureList">List of Features and information.</param>
		/// <exception cref="ArgumentNullException">featureList is null.</exception>
		public Category(ICollection<FeatureContainer> featureList) : this(featureList, null) {
		}

		/// <summary>
		/// Creates a new category.
		/// </summary>
		/// <param name="featureList">List of Features and information.</param>
		/// <param name="caption">Caption text displayed for this category.</param>
		/// <exception cref="ArgumentNullException">featureList is null.</exception>
		public Category(ICollection<FeatureContainer> featureList, string caption) {
			// The list is stored by reference, so changes the caller makes later appear in the
			// category.
			if (featureList == null) {
				throw new ArgumentNullException("featureList");
			}
			_featureList = featureList;
			_caption = caption;
		}
		#endregion
		#region properties

		/// <summary>
		/// Gets the list of FeatureContainers.
		/// </summary>
		public ICollection<FeatureContainer> FeatureList {
			get {
				return _featureList;
			}
		}

		/// <summary>
		/// Gets or sets the caption text for this category.
		/// </summary>
		public string Caption {
			get {
				return _caption;
			}
			set {
				_caption = value;
			}
		}

		/// <summary>
		/// Gets and sets the ToolTipText in case the category is shown as a tooltip in the Feature Explorer tree
		/// </summary>
		public string ToolTipText {
			get { return _toolTipText; }
			set { _toolTipText = value; }
		}

		#endregion
		#region methods

		/// <summary>
		/// Gets the FeatureContainer that corresponds to the feature.
		/// </summary>
		/// <param name="feature">Feature for which the FeatureContainer is requested.</param>
		/// <returns>FeatureContainer that corresponds to the feature.</returns>
		public FeatureContainer GetFeatureContainer(Feature feature) {
			if (feature == null) {
				throw new ArgumentNullException("feature");
			}
			foreach (FeatureContainer featureContainer in this._featureList) {
				// Matches by FID alone, not by feature class. Returns the first match, or null
				// when no container matches.
				if (featureContainer.FID == feature.FID) {
					return featureContainer;
				}
			}
			return null;
		}
		#endregion
	}
}

using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureChooser;
using Autodesk.Map.IM.Workflows.Properties;

namespace Autodesk.Map.IM.Workflows.Forms
{
	/// <summary>
	/// Data class for <see cref="T:Autodesk.Map.IM.Workflows.Forms.ChooseFeatureControlDesktop" />
	/// and <see cref="T:Autodesk.Map.IM.Workflows.Forms.ChooseFeatureControlWeb" />.
	/// </summary>
	[WorkflowUserControl(typeof(ChooseFeatureControlDesktop), typeof(ChooseFeatureControlWeb))]
	public sealed class ChooseFeatureData : WorkflowData, IFeatureChooserData
	{
		private bool _multipleFeatures = false;
		private bool _featureRequired = false;
		private string _title;
		private string _labelText;
		private string _mapPrompt;
		private bool _targetFeatureClassTypeSet = false;
		private FeatureClassType _targetFeatureClassType;
		private IList<FeatureClass> _targetFeatureClasses;

		private EventHandler<EventArgs> IFeatureChooserDataDataChanged;

		/// <summary>
		/// Constructor of the data object
		/// </summary>
		/// <param name="workflowSupport">Workflow Support the control works with</param>
		/// <param name="key">Support key to make control referenceable</param>
		/// <param name="multipleFeatures">True if multiple features are allowed to be selected</param>
		/// <param name="featureRequired">True if at least one feature must be selected</param>
		/// <param name="featureClassType">Type a selected feature must have</param>
		public ChooseFeatureData(WorkflowSupport workflowSupport, string key, bool multipleFeatures, bool featureRequired, FeatureClassType featureClassType)
			: this(workflowSupport, key, multipleFeatures, featureRequired)
		{
			// Attribute classes are rejected here, so a type filter set through this constructor
			// is never Attribute.
			if (featureClassType == FeatureClassType.Attribute)
				throw new ArgumentException(Resources.ExceptionTextAttributeFCTypeNotAllowed, "featureClassType");

			// The flag tells a chosen type apart from the enum's default value, which the field
			// holds when this constructor is not used.
			_targetFeatureClassTypeSet = true;
			_targetFeatureClassType = featureClassType;
		}

		/// <summary>
		/// Constructor of the data object
		/// </summary>
		/// <param name="workflowSupport">Workflow Support the control works with</param>
		/// <param name="key">Support key to make control referenceable</param>
		/// <param name="multipleFeatures">True if multiple features are allowed to be selected</param>
		/// <param name="featureRequired">True if at least one feature must be selected</param>
		/// <param name="featureClasses">List of feature classes a selected feature must belong to. Type argument may be null.</param>
		public ChooseFeatureData(WorkflowSupport workflowSupport, string key, bool multipleFeatures, bool featureRequired, params FeatureClass[] featureClasses)
			: this(workflowSupport, key, multipleFeatures, featureRequired)
		{
			if (featureClasses == null)
				throw new ArgumentNullException("featureClasses");

			// An empty list would make CleanUpChosenFeatures drop every feature, so at least one
			// class is required.
			if (featureClasses.Length == 0)
				throw new ArgumentException(Resources.ExceptionTextOneFeatureClassIsNeeded, "featureClasses");

			// The classes are copied into a new list, so later changes to the caller's array do
			// not alter the filter.
			_targetFeatureClasses = new List<FeatureClass>();
			foreach (FeatureClass fc in featureClasses)
				_targetFeatureClasses.Add(fc);
		}

		/// <summary>
		/// Instance member for the ChosenFeatures property to encapsulate the FeatureList.
		/// </summary>
		private FeatureList _chosenFeatures = new FeatureList();

		/// <summary>
		/// Constructor of the data object
		/// </summary>
		/// <param name="workflowSupport">Workflow Support the control works with</param>
		/// <param name="key">Support key to make control referenceable</param>
		/// <param name="multipleFeatures">True if multiple features are allowed to be selected</param>
		/// <param name="featureRequired">True if at least one feature must be selected</param>
		public ChooseFeatureData(WorkflowSupport workflowSupport, string key, bool multipleFeatures, bool featureRequired)
			: base(workflowSupport, key, null, null)
		{
			_multipleFeatures = multipleFeatures;
			_featureRequired = featureRequired;

			// The title and map prompt follow the single or multiple mode; the label starts
			// singular because nothing is chosen yet.
			if (_multipleFeatures)
			{
				_title = Resources.ChooseFeatureMultiple;
				_mapPrompt = Resources.ChooseFeatureInMapMultiple;
			}
			else
			{
				_title = Resources.ChooseFeatureSingle;
				_mapPrompt = Resources.ChooseFeatureInMapSingle;
			}

			_labelText = Resources.ChosenFeatureSingularLabelText;
		}

		/// <summary>
		/// True if multiple features are to be displayed and allowed to be selected.
		/// </summary>
		public bool MultipleFeatures
		{
			get
			{
				return _multipleFeatures;
			}
		}

		/// <summary>
		/// True if at least one feature must be selected.
		/// </summary>
		public bool FeatureRequired
		{
			get
			{
				return _featureRequired;
			}
		}

		/// <summary>
		/// Specifies whether targetFeatureClassType property was set and describes ChosenFeatures.
		/// </summary>
		public bool TargetFeatureClassTypeSet
		{
			get
			{
				return _targetFeatureClassTypeSet;
			}
		}

		/// <summary>
		/// Determines a type of that selected features must have.
		/// </summary>
		public FeatureClassType TargetFeatureClassType
		{
			get
			{
				return _targetFeatureClassType;
			}
		}

		/// <summary>
		/// Determines a list of feature classes the selected features must belong to.
		/// </summary>
		public IList<FeatureClass> TargetFeatureClasses
		{
			get
			{
				return _targetFeatureClasses;
			}
		}

		/// <summary>
		/// The selected features will be placed here and can be accessed later.
		/// Cleaned up features will be placed here when CleanUpChosenFeatures(FeatureList) is called.
		/// </summary>
		public FeatureList ChosenFeatures
		{
			get
			{
				return _chosenFeatures;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				_chosenFeatures = value;
				// The label switches to plural only from two features up; zero and one both keep
				// the singular text.
				if (_chosenFeatures.Count > 1)
				{
					_labelText = Resources.ChosenFeaturePluralLabelText;
				}
				else
				{
					_labelText = Resources.ChosenFeatureSingularLabelText;
				}
				// This raises both the base event and the IFeatureChooserData event, so both kinds
				// of listener hear of the new list.
				OnDataChanged();
			}
		}

		/// <summary>
		/// Text shown as a title.
		/// </summary>
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				if (String.IsNullOrEmpty(value))
					throw new ArgumentNullException("value");

				_title = value;
				OnDataChanged();
			}
		}

		/// <summary>
		/// Text describing the chosen feature(s).
		/// </summary>
		public string LabelText
		{
			get
			{
				return _labelText;
			}
			set
			{
				if (String.IsNullOrEmpty(value))
					throw new ArgumentNullException("value");

				_labelText = value;
				OnDataChanged();
			}
		}

		/// <summary>
		/// Prompt shown in the map window.
		/// </summary>
		public string MapPrompt
		{
			get
			{
				return _mapPrompt;
			}
			set
			{
				if (String.IsNullOrEmpty(value))
					throw new ArgumentNullException("value");

				// Unlike Title and LabelText, a new prompt raises no change event.
				_mapPrompt = value;
			}
		}

		/// <summary>
		/// This data object does not save any settings.
		/// </summary>
		public override void SaveSettings()
		{
		}

		/// <summary>
		/// This data object does not retrieve any settings.
		/// </summary>
		public override void RetrieveSettings()
		{
		}

		/// <summary>
		/// A method to notify listeners that data changed
		/// </summary>
		protected override void OnDataChanged()
		{
			// The base listeners are notified before the IFeatureChooserData listeners.
			base.OnDataChanged();

			if (IFeatureChooserDataDataChanged != null)
				IFeatureChooserDataDataChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Returns true if all information needed to execute the workflow are present.
		/// </summary>
		public override bool DataComplete
		{
			get
			{
				// With no feature required, an empty list still counts as complete.
				if (_featureRequired && _chosenFeatures.Count == 0)
					return false;
                
                return true;
            }
		}

		#region IFeatureChooserData explicit implementation

		FeatureList IFeatureChooserData.ChosenFeatures
		{
			get
			{
				return ChosenFeatures;
			}
			set
			{
				ChosenFeatures = value;
			}
		}

		event EventHandler<EventArgs> IFeatureChooserData.DataChanged
		{
			add
			{
				IFeatureChooserDataDataChanged += value;
			}
			remove
			{
				IFeatureChooserDataDataChanged -= value;
			}
		}

		Autodesk.Map.IM.Forms.Document IFeatureChooserData.Document
		{
			get
			{
				return Document;
			}
		}

		bool IFeatureChooserData.FeatureRequired
		{
			get
			{
				return FeatureRequired;
			}
		}

		string IFeatureChooserData.LabelText
		{
			get
			{
				return LabelText;
			}
		}

		string IFeatureChooserData.MapPrompt
		{
			get
			{
				return MapPrompt;
			}
		}

		bool IFeatureChooserData.MultipleFeaturesAllowed
		{
			get
			{
				return MultipleFeatures;
			}
		}

		void IFeatureChooserData.OnDataChanged()
		{
			OnDataChanged();
		}

		bool IFeatureChooserData.RequirementsFulfilled
		{
			get
			{
				return DataComplete;
			}
		}

		/// <summary>
		/// Returns null when no type filter was set, so callers cannot mistake the enum's default
		/// value for a filter.
		/// </summary>
		FeatureClassType? IFeatureChooserData.TargetFeatureClassType
		{
			get
			{
				if (TargetFeatureClassTypeSet)
					return TargetFeatureClassType;
				else
					return null;
			}
		}

		IList<FeatureClass> IFeatureChooserData.TargetFeatureClasses
		{
			get
			{
				return TargetFeatureClasses;
			}
		}

		#endregion

		/// <summary>
		/// Removes features that do not belong to allowed feature classes from a list,
		/// checks if multiple features list only contains one feature if multiple is not allowed.
		/// </summary>
		/// <param name="features">List of selected features.</param>
		/// <returns>List of features that belongs to allowed feature classes.</returns>
		public FeatureList CleanUpChosenFeatures(FeatureList features)
		{
			FeatureList allowedFeatures = new FeatureList();
			// With neither a type nor a class list set, no feature is allowed and the result is
			// always empty.
			if (!_targetFeatureClassTypeSet && TargetFeatureClasses == null)
				return allowedFeatures;

			// A type filter takes precedence; the class list is only checked when no type was set.
			if (_targetFeatureClassTypeSet)
			{
				foreach (Feature feature in features)
				{
					if (feature.FeatureClass.Type == TargetFeatureClassType)
						allowedFeatures.Add(feature);
				}
			}
			else
			{
				foreach (Feature feature in features)
				{
					if (TargetFeatureClasses.Contains(feature.FeatureClass))
						allowedFeatures.Add(feature);
				}
			}

			// Returning here keeps the allowedFeatures[0] access below from running on an empty
			// list.
			if (allowedFeatures.Count == 0)
				return allowedFeatures;

			// In single mode only the first allowed feature is kept, e.g. three matches give a
			// list holding the first one.
			if (!_multipleFeatures)
				return new FeatureList(allowedFeatures[0]);

			return allowedFeatures;
		}
	}
}

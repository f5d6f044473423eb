/*
 * Holds the state behind a feature chooser: the owning document, whether one or several features
 * may be picked, whether a pick is mandatory, and a filter given either as a feature class type or
 * as an explicit list of feature classes. Callers pass candidate features through
 * CleanUpChosenFeatures and assign the result to ChosenFeatures. That setter raises DataChanged,
 * so a view can refresh its label and re-check RequirementsFulfilled. The label text and map
 * prompt start as single- or multiple-choice resource texts, picked in the three-argument
 * constructor.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureChooser
{
    /// <summary>
    /// Implements the logic of the FeatureChooser user control.
    /// </summary>
    public class FeatureChooserData : IFeatureChooserData
    {
        #region Constructor

        /// <summary>
        /// Filters by feature class type. The three-argument constructor runs first, so the
        /// document is checked for null before the type, and the Attribute type is then rejected.
        /// </summary>
        public FeatureChooserData(Document document, bool multipleFeaturesAllowed, bool featureRequired, FeatureClassType featureClassType)
            : this(document, multipleFeaturesAllowed, featureRequired)
        {
            if (featureClassType == FeatureClassType.Attribute)
                throw new ArgumentException(Resources.ExceptionTextAttributeFCTypeNotAllowed, "featureClassType");
            _targetFeatureClassType = featureClassType;
        }

        /// <summary>
        /// Copies the array into a new list, so later changes to the caller's array do not alter
        /// the filter. A null or empty array is rejected, since an empty list would let no feature
        /// through.
        /// </summary>
        public FeatureChooserData(Document document, bool multipleFeaturesAllowed, bool featureRequired, params FeatureClass[] featureClasses)
            : this(document, multipleFeaturesAllowed, featureRequired)
        {
            if (featureClasses == null) throw new ArgumentNullException("featureClasses");
            if (featureClasses.Length == 0) throw new ArgumentException(Resources.ExceptionTextOneFeatureClassIsNeeded, "featureClasses");
            List<FeatureClass> list = new List<FeatureClass>();
            foreach (FeatureClass fc in featureClasses) list.Add(fc);
            _targetFeatureClasses = list;
        }

        /// <summary>
        /// Used alone, this constructor leaves both filters null, and CleanUpChosenFeatures then
        /// returns an empty list for any input.
        /// </summary>
        public FeatureChooserData(Document document, bool multipleFeaturesAllowed, bool featureRequired)
        {
            if (document == null) throw new ArgumentNullException("document");
            _document = document;
            _multipleFeaturesAllowed = multipleFeaturesAllowed;
            _featureRequired = featureRequired;

            if (_multipleFeaturesAllowed)
            {
                _labelText = Resources.ChooseMultipleFeaturesFormat;
                _mapPrompt = Resources.ChooseMultipleFeaturesMapPrompt;
            }
            else
            {
                _labelText = Resources.ChooseSingleFeatureFormat;
                _mapPrompt = Resources.ChooseSingleFeatureMapPrompt;
            }
        }

        #endregion

        #region Fields

        private readonly Document _document;
        private readonly bool _multipleFeaturesAllowed;
        private readonly bool _featureRequired;
        private string _labelText;
        private string _mapPrompt;
        /// <summary>
        /// At most one of this and _targetFeatureClasses is set, depending on the constructor used;
        /// both stay null with the three-argument constructor.
        /// </summary>
        private FeatureClassType? _targetFeatureClassType;
        private List<FeatureClass> _targetFeatureClasses;
        /// <summary>
        /// Starts as an empty list and the setter refuses null, so ChosenFeatures is never null and
        /// Count can be read directly.
        /// </summary>
        private FeatureList _chosenFeatures  = new FeatureList();

        #endregion

        #region Fulfilled IFeatureChooserData.Document

        public Document Document
        {
            get { return _document; }
        }
        #endregion

        #region Fulfilled IFeatureChooserData.LabelText

        public string LabelText
        {
            get { return _labelText; }
            set
            {
                // Null is stored as an empty string, so readers can call string methods on the
                // label without a null check.
                _labelText = value ?? string.Empty;
            }
        }
        #endregion

        #region Fulfilled IFeatureChooserData.MapPrompt

        public string MapPrompt
        {
            get { return _mapPrompt; }
            set
            {
                // Null is stored as an empty string, as with LabelText.
                _mapPrompt = value ?? string.Empty;
            }
        }
        #endregion

        #region Fulfilled IFeatureChooserData.MultipleFeaturesAllowed

        public bool MultipleFeaturesAllowed
        {
            get { return _multipleFeaturesAllowed; }
        }
        #endregion

        #region IFeatureChooserData.FeatureRequired


        public bool FeatureRequired
        {
            get { return _featureRequired; }
        }

        #endregion

        #region Fulfilled IFeatureChooserData.TargetFeatureClassType

        public FeatureClassType? TargetFeatureClassType
        {
            get { return _targetFeatureClassType; }
        }
        #endregion

        #region Fulfilled IFeatureChooserData.TargetFeatureClasses

        public IList<FeatureClass> TargetFeatureClasses
        {
            get { return _targetFeatureClasses; }
        }
        #endregion

        #region Fulfilled IFeatureChooserData.ChosenFeatures

        public FeatureList ChosenFeatures
        {
            get { return _chosenFeatures; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                // Only a different instance raises DataChanged. Adding to or removing from the
                // current list in place does not notify listeners.
                if (!ReferenceEquals(value, _chosenFeatures))
                {
                    _chosenFeatures = value;
                    OnDataChanged();
                }
            }
        }
        #endregion

        #region Fulfilled IFeatureChooserData.RequirementsFulfilled

        public bool RequirementsFulfilled
        {
            // Example: a required chooser with 0 chosen features gives false; a chooser that is
            // not required gives true whatever the count.
            get { return !_featureRequired || _chosenFeatures.Count > 0; }
        }
        #endregion

        #region Fulfilled IFeatureChooserData.DataChanged

        public event EventHandler<EventArgs> DataChanged;

        /// <summary>
        /// Raises DataChanged with empty arguments. It is public, so code that edits ChosenFeatures
        /// in place can call it to notify listeners.
        /// </summary>
        public void OnDataChanged()
        {
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Fulfilled IFeatureChooserData.CleanUpChosenFeatures

        public FeatureList CleanUpChosenFeatures(FeatureList features)
        {
            FeatureList returnList = new FeatureList();
            // With no filter nothing passes, and features is not enumerated.
            if (TargetFeatureClassType == null && TargetFeatureClasses == null) return returnList;
            if (TargetFeatureClassType != null)
            {
                foreach (Feature feature in features)
                {
                    // Lifted nullable comparison: a feature passes when its class type equals the
                    // target type.
                    if (feature.FeatureClass.Type == TargetFeatureClassType) returnList.Add(feature);
                }
            }
            else
            {
                foreach (Feature feature in features)
                {
                    // Membership uses List.Contains, that is, the default equality of
                    // FeatureClass.
                    if (TargetFeatureClasses.Contains(feature.FeatureClass)) returnList.Add(feature);
                }
            }
            if (returnList.Count == 0) return returnList;
            // Example: inputs A(X), B(Y), C(X) with target classes [X] give [A, C]. With single
            // selection only A, the first match in input order, is kept, wrapped in a new list.
            if (MultipleFeaturesAllowed == false) return new FeatureList(returnList[0]);
            return returnList;
        }
        #endregion
    }
}

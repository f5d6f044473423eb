using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureChooser
{
    /// <summary>
    /// The data behind a feature chooser control: which features may be chosen, which are chosen,
    /// and the texts shown. FeatureChooserData and the workflows' ChooseFeatureData implement it.
    /// </summary>
    public interface IFeatureChooserData
    {
        Document Document { get; }

        string LabelText { get; }

        string MapPrompt { get; }

        bool MultipleFeaturesAllowed { get; }

        bool FeatureRequired { get; }

        /// <summary>
        /// Null when the choice is not filtered by feature class type.
        /// </summary>
        FeatureClassType? TargetFeatureClassType { get; }

        /// <summary>
        /// Null when the choice is not filtered by a list of feature classes.
        /// </summary>
        IList<FeatureClass> TargetFeatureClasses { get; }

        FeatureList ChosenFeatures { get; set; }

        bool RequirementsFulfilled { get; }

        event EventHandler<EventArgs> DataChanged;

        void OnDataChanged();

        /// <summary>
        /// Keeps the features that may be chosen (and only the first where one feature is allowed).
        /// </summary>
        FeatureList CleanUpChosenFeatures(FeatureList features);
    }
}

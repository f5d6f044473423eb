using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection
{
    /// <summary>
    /// The current selection of a feature selection control (FeatureSelectionEnhanced), as the
    /// workflows' FeatureSelectionData reads it.
    /// </summary>
    public interface IFeatureSelectionEnhanced
    {
        ITbDictionary<FeatureClass, ICollection<Feature>> SelectedFeatures { get; }

        ITbDictionary<UtilityFeatureClass, ICollection<UtilityFeature>> SelectedUtilityFeatures { get; }

        ITbDictionary<FeatureClass, ICollection<Feature>> SelectedInvalidUtilityFeatures { get; }
    }
}

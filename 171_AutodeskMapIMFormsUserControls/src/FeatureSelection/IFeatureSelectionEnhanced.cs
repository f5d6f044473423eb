using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection
{
    /// <summary>
    /// The current selection of a feature selection control (FeatureSelectionEnhanced), as the
    /// workflows' FeatureSelectionData reads it, and the selection controls, filter and geometry
    /// loading that 083's build-schematic workflow sets on it.
    /// </summary>
    public interface IFeatureSelectionEnhanced
    {
        ITbDictionary<FeatureClass, ICollection<Feature>> SelectedFeatures { get; }

        ITbDictionary<UtilityFeatureClass, ICollection<UtilityFeature>> SelectedUtilityFeatures { get; }

        ITbDictionary<FeatureClass, ICollection<Feature>> SelectedInvalidUtilityFeatures { get; }

        bool FilterVisible { get; set; }

        bool LoadFeatureGeometrie { get; set; }

        int RemoveSelectionControl(string id, bool reloadSelectionControls);

        void AddSelectionControl(int index, IFeatureSelectionControl userControl, bool reloadSelectionControls);

        int AddSelectedFeatures(IList<Feature> featureList, out string statusText, Autodesk.Map.IM.Forms.Desktop.StatusForm<object> form);
    }
}

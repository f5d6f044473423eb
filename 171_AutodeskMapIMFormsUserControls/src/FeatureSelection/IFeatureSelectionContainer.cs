using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection
{
    /// <summary>
    /// Hosts the feature selection controls that a feature selection controller lays out.
    /// </summary>
    public interface IFeatureSelectionContainer
    {
        void AddControl(IFeatureSelectionControl userControl);

        void RemoveControl(IFeatureSelectionControl userControl);

        void RemoveAll();

        void EnableControl(IFeatureSelectionControl userControl);

        void DisableControl(IFeatureSelectionControl userControl);
    }
}

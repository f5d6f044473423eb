using Autodesk.Map.IM.Forms.UserControls.Tracing;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls
{
    /// <summary>
    /// A control that the tracing container hosts to let the user pick features; the container
    /// supplies the controller before Execute is called.
    /// </summary>
    public interface IFeatureSelectionControl
    {
        string ID { get; set; }

        /// <summary>
        /// The container can read this to decide whether to present the control at all.
        /// </summary>
        bool IsSelectionControlPresentable { get; }

        /// <summary>
        /// Setter property used by tracing container for providing access to feature selection controller instance.
        /// </summary>
        AbstractFeatureSelectionController FeatureSelectionController { get; set; }

        /// <summary>
        /// Runs the selection through the FeatureSelectionController, so that property must be set
        /// first.
        /// </summary>
        void Execute();

    }
}

/*
 * Validates features picked as the start, stop or end of a trace. Each check can replace the
 * feature through its ref parameter and outputs an error message and extra selected features; only
 * the start check receives the filtered feature classes.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    public interface ITracingFeatureSelectionValidator
    {
        bool ValidateStartFeature(ref Feature selectedFeature, ICollection<FeatureClass> filteredFeatureClasses, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures);

        bool ValidateStopFeature(ref Feature selectedFeature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures);

        bool ValidateEndFeature(ref Feature selectedFeature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures);
    }
}

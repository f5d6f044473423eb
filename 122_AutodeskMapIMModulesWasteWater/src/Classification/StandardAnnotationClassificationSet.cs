
namespace Autodesk.Map.IM.Modules.WasteWater.Classification;

/// <summary>A classification set based on the given standard annotation characterization 2.</summary>
/// <seealso cref="Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration.ClassificationSet" />
public class StandardAnnotationClassificationSet : Configuration.ClassificationSet
{
    /// <summary>Gets the observation characterization 2.</summary>
    /// <param name="observation">The observation.</param>
    /// <returns>
    ///   the observation characterization 2
    /// </returns>
    protected override string GetCharacterization2(API.Observation observation)
    {
        // The standard annotation takes precedence, and an empty value counts as missing.
        if (!string.IsNullOrEmpty(observation.StandardAnnotationDwa))
            return observation.StandardAnnotationDwa;

        // fallback to charac2
        return observation.Characterization2;
    }
}

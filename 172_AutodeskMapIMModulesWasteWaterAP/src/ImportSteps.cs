using System;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// This enum is used to indicated the steps that are already executed on the main document feature.
/// </summary>
public enum ImportSteps
{
    /// <summary>
    /// No steps are executed.
    /// This state indicates no data in the main document exists.
    /// </summary>
    None = 0,

    /// <summary>
    /// This step indicates, that the feature of the network have ben imported, so the
    /// collection may contain duplicates.
    /// </summary>
    FilesImported = 10,

    /// <summary>
    /// This step indicates, that the features of the imported file have ben matched with the main document features.
    /// </summary>
    MatchedFeatures = 20,

    /// <summary>
    /// Use MatchedFeatures instead.
    /// </summary>
    [Obsolete("Do not use this value anymore. Use MatchedFeatures instead.", true)]
    MatchedToMainDocument = MatchedFeatures,

    /// <summary>
    /// This step indicates, that the attributes of the  imported file have ben matched to the main docuemnt features and it things.
    /// </summary>
    MatchedAttributes = 25,

    /// <summary>
    /// Steps are ordered by value, so progress checks can compare with greater-than; gaps leave
    /// room for new steps.
    /// </summary>
    DataValidated = 30,

    ObservationGeometriesCreated = 35,

    /// <summary>
    /// This step indicates, that the media files have ben copied to the new location.
    /// </summary>
    CopiedMediaFiles = 50,

    /// <summary>
    /// This step indicates, that the imported files ben imported in the main document itself.
    /// </summary>
    ImportedInMainDocument = 60,

    /// <summary>
    /// Alias of the final step; moving it changes what every completeness check treats as finished.
    /// </summary>
    Last = ImportedInMainDocument

}

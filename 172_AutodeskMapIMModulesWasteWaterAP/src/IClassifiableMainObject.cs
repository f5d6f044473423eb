namespace Autodesk.Map.IM.Modules.WasteWater.API;

public interface IClassifiableMainObject
{
    /// <summary>
    /// FID of the related inspections of the writing main feature.
    /// </summary>
    long? RelatedInspectionFID { get; set; }

    /// <summary>
    /// FID of the related main features of the writing main feature.
    /// </summary>
    long? RelatedMainFeatureFID { get; set; }

    /// <summary>
    /// Null stands for not yet classified.
    /// </summary>
    long? ClassificationPreliminaryNumber { get; set; }
    long? ClassificationFinalNumber { get; set; }
    long? ClassificationFinalClass { get; set; }
    bool? ClassificationValuesWriteProtected { get; set; }

}

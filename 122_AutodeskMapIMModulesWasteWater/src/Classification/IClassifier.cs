using System.Collections.Generic;
using Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration;
using Autodesk.Map.IM.Modules.WasteWater.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    /// <summary>
    /// Classifies inspection data for the coding systems listed in SupportedCodingSystemIDs.
    /// </summary>
    public interface IClassifier
    {
        #region properties

        [NotNull] string Name { get; }
        [NotNull] IEnumerable<long> SupportedCodingSystemIDs { get; }

        /// <remarks>
        /// This property indicates whether this classifier supports the exchange data format EN13508-2
        /// (otherwise the module's own XSD will be used).
        /// </remarks>
        bool SupportsEn13508_2Encoding { get; }

        #endregion

        ObservationType GetObservationType([NotNull] Observation observation);

        #region validation

        /// <summary>
        /// Each Classify method collects problems in errorMessages instead of returning a result.
        /// </summary>
        void ClassifyInspection([NotNull] Inspection inspection, [NotNull] List<string> errorMessages);
        /// <summary>
        /// The inspection may be null, so the manhole or section is classified without inspection
        /// data.
        /// </summary>
        void ClassifyManhole([NotNull] Manhole manhole, [CanBeNull] ManholeInspection inspection, [NotNull] List<string> errorMessages);
        void ClassifySection([NotNull] Section section, [CanBeNull] SectionInspection inspection, [NotNull] List<string> errorMessages);
        void ClassifyObservation([NotNull] Observation observation, [NotNull] List<string> errorMessages);

        #endregion

        /// <summary>
        /// Gets the relative catalog orientation for a <see cref="SectionObservation"/>.
        /// </summary>
        /// <param name="observation"></param>
        /// <returns></returns>
        double? GetRelativeObservationOrientation([NotNull] SectionObservation observation);
    }
}

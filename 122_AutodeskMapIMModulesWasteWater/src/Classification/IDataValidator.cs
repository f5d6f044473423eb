using System.Collections.Generic;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using Autodesk.Map.IM.Modules.WasteWater.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    /// <summary>
    /// Validates manholes, sections and observations for the listed coding systems, returning false
    /// when invalid and appending reasons to errorMessages.
    /// </summary>
    public interface IDataValidator
    {
        #region properties

        [NotNull] string Name { get; }
        [NotNull] IEnumerable<long> SupportedCodingSystemIDs { get; }

        /// <summary>
        /// Contains a lookup dictionary of Feature IDs to <see cref="IFeatureToMatch"/> instances
        /// for the data validator.
        /// </summary>
        /// <value>
        /// a dictionary of Feature ID to <see cref="IFeatureToMatch"/> instances
        /// for the data validator
        /// </value>
        [CanBeNull]
        IDictionary<long, IFeatureToMatch> FidToFeatureToMatch { get; set; }

        #endregion

        #region validation

        bool ValidateManhole([NotNull] Manhole manhole, [NotNull] List<string> errorMessages);
        bool ValidateSection([NotNull] Section section, [NotNull] List<string> errorMessages);
        bool ValidateObservation([NotNull] Observation observation, [NotNull] List<string> errorMessages);

        #endregion
    }
}

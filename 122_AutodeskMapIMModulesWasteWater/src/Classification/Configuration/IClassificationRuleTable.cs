/*
 * Declares a classification rule table: a code pattern, an observation type, a control-code flag
 * and rule rows. Its checks test applicability, then validate or classify an observation,
 * reporting success as a bool and adding messages to the caller's list.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Util;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    public interface IClassificationRuleTable
    {
        [NotNull] string ObservationCodePattern { get; }
        ObservationType ObservationType { get; }
        bool IsControlCode { get; }
        [NotNull] List<ClassificationRuleRow> Rows { get; }

        bool IsApplicableForObservation([NotNull] string observationCode);
        bool ValidateObservation([NotNull] Observation observation, [NotNull] IDataValidator dataValidator, [NotNull] List<string> errorMessages);
        bool ClassifyObservation([NotNull] Observation observation, [NotNull] IClassifier classifier, [NotNull] List<string> errorMessages);
    }
}

/*
 * Abstract base for section classification tables; subclasses still supply the leak tightness,
 * stability and operational sets.
 */
using Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    /// <summary>
    /// Classification table for sections.
    /// </summary>
    public abstract class ClassificationSectionTable : ClassificationTable
    {
        /// <inheritdoc />
        public override bool IsValidObservation(Observation observation)
        {
            // Manhole observations fail this test, so IsValid builds no classification sets and
            // returns false.
            return observation is SectionObservation;
        }
    }
}

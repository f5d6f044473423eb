/*
 * Abstract base for manhole classification tables; subclasses still supply the leak tightness,
 * stability and operational sets.
 */
using Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    /// <summary>
    /// Classification table for manholes.
    /// </summary>
    public abstract class ClassificationManholeTable : ClassificationTable
    {
        /// <inheritdoc />
        public override bool IsValidObservation(Observation observation)
        {
            // Other observation types fail this test, so IsValid logs a warning and reports no
            // matching rule.
            return observation is ManholeObservation;
        }
    }
}

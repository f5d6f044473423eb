/*
 * Classifies each UnitOfMeasurement into a UnitSystem through a table filled once in the static
 * constructor. GetUnitSystem looks up one unit and falls back to Unknown for units not in the
 * table; CheckDifferentSystem compares the systems of two units. Units mapped to Unknown count as
 * one system among the others.
 */
using System.Collections.Generic;

namespace Autodesk.Takeoff.Utilities.UOM
{
    /// <summary>
    /// Exposes only static methods; the table is shared by all callers.
    /// </summary>
    public sealed class UnitSystemUtility
    {
        #region Static fields

        /// <summary>
        /// Each key may appear once; Dictionary.Add throws on a duplicate, which would make the
        /// static constructor fail and the type unusable.
        /// </summary>
        private static Dictionary<UnitOfMeasurement, UnitSystem> msUOMs;

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once, before the first use of either public method.
        /// </summary>
        static UnitSystemUtility()
        {
            msUOMs = new Dictionary<UnitOfMeasurement, UnitSystem>();

            // The following UOM are Neutral
            msUOMs.Add(UnitOfMeasurement.AsPublished, UnitSystem.Unknown);
            msUOMs.Add(UnitOfMeasurement.Undefined, UnitSystem.Unknown);

            // The following UOM are Imperial
            msUOMs.Add(UnitOfMeasurement.Inches, UnitSystem.Imperial);
            msUOMs.Add(UnitOfMeasurement.Feet, UnitSystem.Imperial);
            msUOMs.Add(UnitOfMeasurement.FeetAndInches, UnitSystem.Imperial);
            msUOMs.Add(UnitOfMeasurement.Yards, UnitSystem.Imperial);

            // The following UOM are Metric UOM
            msUOMs.Add(UnitOfMeasurement.Miles, UnitSystem.Imperial);
            msUOMs.Add(UnitOfMeasurement.Millimeters, UnitSystem.Metric);
            msUOMs.Add(UnitOfMeasurement.Centimeters, UnitSystem.Metric);
            msUOMs.Add(UnitOfMeasurement.Meters, UnitSystem.Metric);
            msUOMs.Add(UnitOfMeasurement.Kilometers, UnitSystem.Metric);
            msUOMs.Add(UnitOfMeasurement.Points, UnitSystem.Unknown);
            msUOMs.Add(UnitOfMeasurement.Twips, UnitSystem.Unknown);
            msUOMs.Add(UnitOfMeasurement.Decimeters, UnitSystem.Metric);

            // The following UOM are Complex UOM and Parsed Assembly roles
            msUOMs.Add(UnitOfMeasurement.Each, UnitSystem.Unknown);
            msUOMs.Add(UnitOfMeasurement.Minute, UnitSystem.Unknown);
            msUOMs.Add(UnitOfMeasurement.Hour, UnitSystem.Unknown);
            msUOMs.Add(UnitOfMeasurement.Day, UnitSystem.Unknown);
            msUOMs.Add(UnitOfMeasurement.Week, UnitSystem.Unknown);
            msUOMs.Add(UnitOfMeasurement.Month, UnitSystem.Unknown);
            msUOMs.Add(UnitOfMeasurement.Tonne, UnitSystem.Imperial);
            msUOMs.Add(UnitOfMeasurement.Kilogram, UnitSystem.Metric);
            msUOMs.Add(UnitOfMeasurement.Pound, UnitSystem.Imperial);
            msUOMs.Add(UnitOfMeasurement.MetricTonne, UnitSystem.Metric);
        }

        #endregion

        #region Public method

        public static bool CheckDifferentSystem(UnitOfMeasurement firstUOM, UnitOfMeasurement secondUom)
        {
            UnitSystem firstUOMSystem = UnitSystem.Unknown;
            // A unit missing from the table returns false, even when the other unit is known.
            if (!msUOMs.TryGetValue(firstUOM, out firstUOMSystem))
            {
                return false;
            }

            UnitSystem secondUOMSystem = UnitSystem.Unknown;
            if (!msUOMs.TryGetValue(secondUom, out secondUOMSystem))
            {
                return false;
            }

            // Inches against Millimeters gives Imperial against Metric, so true; Each against
            // Meters gives Unknown against Metric, also true; Each against Hour are both Unknown,
            // so false.
            return (firstUOMSystem != secondUOMSystem);
        }

        public static UnitSystem GetUnitSystem(UnitOfMeasurement unit)
        {
            UnitSystem unitSystem;

            if (msUOMs.TryGetValue(unit, out unitSystem))
            {
                return unitSystem;
            }

            // Units missing from the table get the same answer as those mapped to Unknown, so
            // callers cannot tell the two apart.
            return UnitSystem.Unknown;
        }
        #endregion
    }
}

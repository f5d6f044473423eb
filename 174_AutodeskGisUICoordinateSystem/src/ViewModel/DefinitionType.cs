/*
 * Bit flags classifying definitions, so a filter can combine several kinds in one value.
 */
using System;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// filter definition base information
    /// </summary>
    [Flags]
    public enum DefinitionType 
    {
        None = 0,
        [Tools.LocalizableEnumDescription("Projected", typeof(Properties.Resources))]
        Projective = 1,
        [Tools.LocalizableEnumDescription("Geographic", typeof(Properties.Resources))]
        Geographic = 2,
        [Tools.LocalizableEnumDescription("Arbitrary", typeof(Properties.Resources))]
        Arbitrary = 4,
        /// <summary>
        /// Equals 7 (1|2|4), so a flag test against it covers all three coordinate system kinds.
        /// </summary>
        CoordinateSystem = Projective | Geographic | Arbitrary,
        [Tools.LocalizableEnumDescription("Datum", typeof(Properties.Resources))]
        Datum = 0x8,
        [Tools.LocalizableEnumDescription("Ellipsoid", typeof(Properties.Resources))]
        Ellipsoid = 0x10,
        [Tools.LocalizableEnumDescription("Path", typeof(Properties.Resources))]
        Path = 0x20,
        [Tools.LocalizableEnumDescription("Transformation", typeof(Properties.Resources))]
        Transformation = 0x40,
        /// <summary>
        /// Equals 0x7F, combining every kind except Category.
        /// </summary>
        All = CoordinateSystem | Datum | Ellipsoid | Path | Transformation,
        /// <summary>
        /// At 0x80 this lies outside All, so an All filter does not include it.
        /// </summary>
        Category = 0x80
    }
}

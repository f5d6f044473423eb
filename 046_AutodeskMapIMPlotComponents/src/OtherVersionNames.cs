using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// The plot components name some units, unit types, dialog zones and geometry sizes as another
    /// version of the unit support (154), the graphic (063) and this part did; each name stands here
    /// for this version's value, as in the plot data's (161) list of such names.
    /// </summary>
    internal static class OtherVersionNames
    {
        extension(MeasuringUnit)
        {
            // Geodetic angles run clockwise.
            internal static MeasuringUnit Radian => MeasuringUnit.RadianClockwise;
        }

        extension(MeasuringUnitType)
        {
            internal static MeasuringUnitType Linear => MeasuringUnitType.Length;
            internal static MeasuringUnitType Distance => MeasuringUnitType.Length;
        }

        extension(DialogZones)
        {
            internal static DialogZones NONE => DialogZones.Unknown;
        }

        extension(BoundingCube cube)
        {
            /// <summary>The extent along the x axis.</summary>
            internal double Width => cube.MaxX - cube.MinX;

            /// <summary>The extent along the y axis.</summary>
            internal double Height => cube.MaxY - cube.MinY;
        }
    }
}

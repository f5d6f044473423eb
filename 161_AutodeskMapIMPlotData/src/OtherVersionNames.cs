using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// The plot layer names some units, unit types and setting levels as another version of the
    /// unit support (154) and the settings (015) did; each name stands here for this version's value.
    /// </summary>
    internal static class OtherVersionNames
    {
        extension(MeasuringUnit)
        {
            internal static MeasuringUnit None => MeasuringUnit.Unknown;
            internal static MeasuringUnit MUNone => MeasuringUnit.Unknown;
            internal static MeasuringUnit Undefined => MeasuringUnit.Unknown;
            internal static MeasuringUnit MUMillimeter => MeasuringUnit.Millimeter;
            internal static MeasuringUnit NumberOfMillimeter => MeasuringUnit.Millimeter;
            // Geodetic angles run clockwise; the mathematical ones ("Math") counterclockwise.
            internal static MeasuringUnit Radian => MeasuringUnit.RadianClockwise;
            internal static MeasuringUnit RadianMath => MeasuringUnit.RadianCounterClockwise;
            internal static MeasuringUnit Gradian => MeasuringUnit.GonClockwise;
            internal static MeasuringUnit DecimalDegree => MeasuringUnit.DegreeClockwise;
            // The angle a rotation transformation takes.
            internal static MeasuringUnit NumberPer360Deg => MeasuringUnit.RadianCounterClockwise;
        }

        extension(MeasuringUnitType)
        {
            internal static MeasuringUnitType Linear => MeasuringUnitType.Length;
            internal static MeasuringUnitType LengthUnit => MeasuringUnitType.Length;
            internal static MeasuringUnitType WorldLength => MeasuringUnitType.Length;
            internal static MeasuringUnitType PaperDistance => MeasuringUnitType.Length;
            internal static MeasuringUnitType GeographicDistance => MeasuringUnitType.Length;
            internal static MeasuringUnitType Angular => MeasuringUnitType.Angle;
            internal static MeasuringUnitType Azimuth => MeasuringUnitType.Angle;
            internal static MeasuringUnitType Orientation => MeasuringUnitType.Angle;
            internal static MeasuringUnitType Direction => MeasuringUnitType.Angle;
        }

        extension(Autodesk.Map.IM.PlaneGeometry.Interaction)
        {
            internal static Autodesk.Map.IM.PlaneGeometry.Interaction Intersection => Autodesk.Map.IM.PlaneGeometry.Interaction.Intersect;
        }

        extension(Autodesk.Map.IM.Data.DataType)
        {
            internal static Autodesk.Map.IM.Data.DataType Bool => Autodesk.Map.IM.Data.DataType.Boolean;
            internal static Autodesk.Map.IM.Data.DataType LongInt => Autodesk.Map.IM.Data.DataType.Long;
        }

        extension(Dependency)
        {
            internal static Dependency User => Dependency.CurrentUser;
            internal static Dependency Computer => Dependency.CurrentMachine;
            // Settings of the application, a document, a project or the security setup are kept
            // once for all users.
            internal static Dependency Application => Dependency.AllUsers;
            internal static Dependency Document => Dependency.AllUsers;
            internal static Dependency Project => Dependency.AllUsers;
            internal static Dependency Security => Dependency.AllUsers;
        }
    }

    /// <summary>The parameter types the plot layer passes its query values by, as another version of the data layer (068) named them.</summary>
    internal static class OtherVersionParameterTypes
    {
        extension(Autodesk.Map.IM.Data.Provider.DbDataType)
        {
            internal static Autodesk.Map.IM.Data.Provider.DbDataType Integer => Autodesk.Map.IM.Data.Provider.DbDataType.Int32;
            internal static Autodesk.Map.IM.Data.Provider.DbDataType Long => Autodesk.Map.IM.Data.Provider.DbDataType.Int64;
            internal static Autodesk.Map.IM.Data.Provider.DbDataType LongInt => Autodesk.Map.IM.Data.Provider.DbDataType.Int64;
            internal static Autodesk.Map.IM.Data.Provider.DbDataType Number => Autodesk.Map.IM.Data.Provider.DbDataType.Double;
            internal static Autodesk.Map.IM.Data.Provider.DbDataType VarChar => Autodesk.Map.IM.Data.Provider.DbDataType.String;
        }
    }
}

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
            internal static MeasuringUnitType Undefined => MeasuringUnitType.Unknown;
            internal static MeasuringUnitType Linear => MeasuringUnitType.Length;
            internal static MeasuringUnitType Distance => MeasuringUnitType.Length;
        }

        extension(DialogZones)
        {
            internal static DialogZones NONE => DialogZones.Unknown;
        }

        extension(DialogZones layout)
        {
            internal bool IsLayout() => DialogZonesHelper.IsLayout(layout);
        }

        extension(MeasuringUnit)
        {
            internal static MeasuringUnit mm => MeasuringUnit.Millimeter;
            internal static MeasuringUnit Millimeters => MeasuringUnit.Millimeter;
            internal static MeasuringUnit Unspecified => MeasuringUnit.Unknown;
        }

        extension(Autodesk.Map.IM.Plot.Data.CaptureDefinitions)
        {
            // The capture window alone (scale, insertion point, rotation), and the display model alone.
            internal static Autodesk.Map.IM.Plot.Data.CaptureDefinitions CaptureOnly =>
                Autodesk.Map.IM.Plot.Data.CaptureDefinitions.Scale | Autodesk.Map.IM.Plot.Data.CaptureDefinitions.WorldInsertionPoint | Autodesk.Map.IM.Plot.Data.CaptureDefinitions.Rotation;
            internal static Autodesk.Map.IM.Plot.Data.CaptureDefinitions DisplayModelOnly => Autodesk.Map.IM.Plot.Data.CaptureDefinitions.DisplayModel;
            internal static Autodesk.Map.IM.Plot.Data.CaptureDefinitions DisplayModelCaptureDefinition => Autodesk.Map.IM.Plot.Data.CaptureDefinitions.DisplayModel;
            internal static Autodesk.Map.IM.Plot.Data.CaptureDefinitions WorldScale => Autodesk.Map.IM.Plot.Data.CaptureDefinitions.Scale;
            internal static Autodesk.Map.IM.Plot.Data.CaptureDefinitions WorldOrientation => Autodesk.Map.IM.Plot.Data.CaptureDefinitions.Rotation;
            // A map made from a reference drawing has its capture window fixed; its visual settings are its display model.
            internal static Autodesk.Map.IM.Plot.Data.CaptureDefinitions CreatedFromRefDwgFile => Autodesk.Map.IM.Plot.Data.CaptureDefinitions.CaptureOnly;
            internal static Autodesk.Map.IM.Plot.Data.CaptureDefinitions VisualSettings => Autodesk.Map.IM.Plot.Data.CaptureDefinitions.DisplayModel;
            // The four captures (scale, insertion point, rotation, display model).
            internal static Autodesk.Map.IM.Plot.Data.CaptureDefinitions MultipleCaptures1Thru4 => Autodesk.Map.IM.Plot.Data.CaptureDefinitions.All;
        }

        extension(Autodesk.Map.IM.ImportExport.ConflictHandling)
        {
            // The import form's answers: no answer yet fails the item, import replaces the existing one,
            // do-not-import skips it.
            internal static Autodesk.Map.IM.ImportExport.ConflictHandling NotSelected => Autodesk.Map.IM.ImportExport.ConflictHandling.Fail;
            internal static Autodesk.Map.IM.ImportExport.ConflictHandling Import => Autodesk.Map.IM.ImportExport.ConflictHandling.Overwrite;
            internal static Autodesk.Map.IM.ImportExport.ConflictHandling DoNotImport => Autodesk.Map.IM.ImportExport.ConflictHandling.Skip;
        }

        extension(RecordActions)
        {
            internal static RecordActions MOVED => RecordActions.RecordMoved;
            internal static RecordActions UPDATING => RecordActions.RecordUpdating;
        }

        extension(Autodesk.Map.IM.Map.PromptResults.MapPromptStatus)
        {
            internal static Autodesk.Map.IM.Map.PromptResults.MapPromptStatus GeneralCancel => Autodesk.Map.IM.Map.PromptResults.MapPromptStatus.Cancel;
        }

        extension(Autodesk.Map.IM.Data.Provider.PrivilegeType)
        {
            // Reading is this version's Select privilege.
            internal static Autodesk.Map.IM.Data.Provider.PrivilegeType Read => Autodesk.Map.IM.Data.Provider.PrivilegeType.Select;
        }

        extension(MeasuringUnit)
        {
            internal static MeasuringUnit UnknownUnit => MeasuringUnit.Unknown;
            // GeomUtils.Rotate, which takes these radians, turns counterclockwise.
            internal static MeasuringUnit Angle_RAD => MeasuringUnit.RadianCounterClockwise;
        }

        extension(Autodesk.Map.IM.Plot.Data.MissingDataModelPart)
        {
            internal static Autodesk.Map.IM.Plot.Data.MissingDataModelPart AttributeMissing => Autodesk.Map.IM.Plot.Data.MissingDataModelPart.Attribute;
        }

        extension(Autodesk.Map.IM.Forms.DialogMode)
        {
            // A changed record is this version's Edit mode (the plot dialog plug-in sets Edit for the same change), a
            // record being created its AddNew mode.
            internal static Autodesk.Map.IM.Forms.DialogMode Update => Autodesk.Map.IM.Forms.DialogMode.Edit;
            internal static Autodesk.Map.IM.Forms.DialogMode Create => Autodesk.Map.IM.Forms.DialogMode.AddNew;
        }

        extension(PltSettingsControl.ModificationOptions)
        {
            // The plotter (with its paper, as PrinterPaper includes it) and the paper alone.
            internal static PltSettingsControl.ModificationOptions Device => PltSettingsControl.ModificationOptions.PrinterPaper;
            internal static PltSettingsControl.ModificationOptions PaperSize => PltSettingsControl.ModificationOptions.Paper;
        }

        extension(double value)
        {
            internal double FromUnitToUnit(MeasuringUnit oldUnit, MeasuringUnit newUnit) => Conversion.FromUnitToUnit(value, oldUnit, newUnit);
        }

        extension(Autodesk.Map.IM.Display.GraphicsGeneration.IMapDocument document)
        {
            /// <summary>The host drawing that shows the map document.</summary>
            internal Autodesk.AutoCAD.ApplicationServices.Document AutoCadDocument => document.HostDocument as Autodesk.AutoCAD.ApplicationServices.Document;
        }

        extension(BoundingCube cube)
        {
            /// <summary>The extent along the x axis.</summary>
            internal double Width => cube.MaxX - cube.MinX;

            /// <summary>The extent along the y axis.</summary>
            internal double Height => cube.MaxY - cube.MinY;
        }
    }

    /// <summary>
    /// Another version's name for no unit; it stands apart from <see cref="OtherVersionNames"/>, whose dialog zones
    /// already have a NONE.
    /// </summary>
    internal static class OtherVersionUnitNames
    {
        extension(MeasuringUnit)
        {
            internal static MeasuringUnit NONE => MeasuringUnit.Unknown;
        }
    }
}

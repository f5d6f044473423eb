// Stands in for the CAD host's application type library (namespace Autodesk.AutoCAD.Interop):
// the enumerations that the interfaces of part 109 pass. No member is named by the code, so
// none is listed.
namespace Autodesk.AutoCAD.Interop
{
    public enum AcSelect { }
    public enum AcUnits { }
    public enum AcToolbarDockStatus { }
    public enum AcCoordinateSystem { }
    public enum AcAngleUnits { }
    public enum AcPrinterSpoolAlert { }
    public enum AcPlotPolicy { }
    public enum AcOleQuality { }
}

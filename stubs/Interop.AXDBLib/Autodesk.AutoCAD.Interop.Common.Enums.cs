// Stands in for the CAD host's object type library (AXDBLib, namespace
// Autodesk.AutoCAD.Interop.Common): the enumerations that the interfaces of part 071 pass.
// No member is named by the code, so none is listed.
namespace Autodesk.AutoCAD.Interop.Common
{
    public enum ACAD_COLOR { }
    public enum ACAD_LWEIGHT { }
    public enum AcBooleanType { }
    public enum AcColor { }
    public enum AcDimArrowheadType { }
    public enum AcDimVerticalJustification { }
    public enum AcExtendOption { }
    public enum AcLeaderType { }
    public enum AcPatternType { }
    public enum AcSectionGeneration { }
    public enum AcUnderlayLayerOverrideType { }
    public enum AcWindowState { }
}

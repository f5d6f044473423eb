// Stand-in for the drawing viewer's markup kinds (Autodesk.Takeoff.Interop's StampType, CalloutType and
// ShapeType): the stamp, callout and shape a tool-bar picker chooses; the handler maps each to a command.
namespace Autodesk.Takeoff.Interop
{
    public enum StampType
    {
        Low,
        Medium_Low,
        Medium,
        Medium_High,
        High,
        Estimator,
        Draft
    }

    public enum CalloutType
    {
        CalloutType1,
        CalloutType2,
        CalloutType3,
        CalloutType4,
        CalloutType5,
        CalloutType6,
        CalloutType7,
        CalloutType8,
        CalloutType9
    }

    public enum ShapeType
    {
        Line,
        Polyline,
        Freehand,
        Rectangle,
        Ellipse
    }
}

// Stands in for the parametric CAD host's COM API (namespace Inventor): work planes, axes and
// points by index or name, and how a work plane is defined (by offset from a plane, or by angle
// about a line). Plain interfaces and an enumeration: the host program implements them.
namespace Inventor
{
    public partial interface WorkPlanes
    {
        /// <summary>
        /// By index (from 1) or by name; throws when there is none.
        /// </summary>
        WorkPlane this[object Index] { get; }
    }

    public partial interface WorkAxes
    {
        WorkAxis this[object Index] { get; }
    }

    public partial interface WorkPoints
    {
        WorkPoint this[object Index] { get; }
    }

    public partial interface WorkPoint
    {
        string Name { get; set; }
    }

    public enum WorkPlaneDefinitionEnum
    {
        kPlaneAndOffsetWorkPlane,
        kLinePlaneAndAngleWorkPlane,
    }

    public partial interface WorkPlane
    {
        object Definition { get; }
        WorkPlaneDefinitionEnum DefinitionType { get; }
    }

    public partial interface PlaneAndOffsetWorkPlaneDef
    {
        Parameter Offset { get; }
    }

    public partial interface LinePlaneAndAngleWorkPlaneDef
    {
        Parameter Angle { get; }
    }
}

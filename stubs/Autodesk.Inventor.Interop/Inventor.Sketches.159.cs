// Stands in for the parametric CAD host's COM API (namespace Inventor): the planar sketches of a
// part or assembly, and the plane, origin and axis a sketch is placed on. Plain interfaces: the
// host program implements them.
namespace Inventor
{
    public partial interface PlanarSketches : System.Collections.IEnumerable
    {
    }

    public partial interface PartComponentDefinition
    {
        PlanarSketches Sketches { get; }
    }

    public partial interface AssemblyComponentDefinition
    {
        PlanarSketches Sketches { get; }
    }

    public partial interface PlanarSketch
    {
        object PlanarEntity { get; set; }
        object OriginPoint { get; set; }
        bool AxisIsX { get; set; }
        bool NaturalAxisDirection { get; set; }
        object AxisEntity { get; set; }
    }
}

// Stands in for the parametric CAD host's COM API (namespace Inventor): faces, edges and
// vertices as an assembly's occurrence shows them (proxies: the occurrence and the part's own
// entity), the entity that a derived or adopted one comes from, the faces of an edge, and the
// model entity a drawing curve shows. Plain interfaces: the host program implements them.
using System.Collections;

namespace Inventor
{
    public partial interface Edge
    {
        Faces Faces { get; }
        Edge GetSourceEdge(bool Recursive);
    }

    public partial interface Face
    {
        Face GetSourceFace(bool Recursive);
    }

    public partial interface Vertex
    {
        Vertex GetSourceVertex(bool Recursive);
    }

    public partial interface Faces : IEnumerable
    {
    }

    public partial interface EdgeProxy : Edge
    {
        ComponentOccurrence ContainingOccurrence { get; }
        Edge NativeObject { get; }
    }

    public partial interface FaceProxy : Face
    {
        ComponentOccurrence ContainingOccurrence { get; }
        Face NativeObject { get; }
    }

    public partial interface VertexProxy : Vertex
    {
    }

    public partial interface DrawingCurve
    {
        object ModelGeometry { get; }
    }
}

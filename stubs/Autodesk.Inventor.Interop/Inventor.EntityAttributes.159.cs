// Stands in for the parametric CAD host's COM API (namespace Inventor): the attribute sets that
// a part's faces, edges and vertices hold (where iLogic keeps the names given to them). Plain
// interfaces: the host program implements them.
namespace Inventor
{
    public partial interface Face
    {
        AttributeSets AttributeSets { get; }
    }

    public partial interface Edge
    {
        AttributeSets AttributeSets { get; }
    }

    public partial interface Vertex
    {
        AttributeSets AttributeSets { get; }
    }
}

// Stands in for the parametric CAD host's COM API (namespace Inventor): the content center's
// library tree (nodes with their families and child nodes). Plain interfaces: the host program
// implements them.
using System.Collections;

namespace Inventor
{
    public partial interface ContentCenter
    {
        ContentTreeViewNode TreeViewTopNode { get; }
    }

    public partial interface ContentTreeViewNode
    {
        string FullTreeViewPath { get; }
        ContentTreeViewNodes ChildNodes { get; }
        ContentFamilies Families { get; }
    }

    public partial interface ContentTreeViewNodes : IEnumerable
    {
        ContentTreeViewNode this[object Index] { get; }
    }

    public partial interface ContentFamilies : IEnumerable
    {
    }

    public partial interface ContentFamily
    {
        string InternalName { get; }
    }
}

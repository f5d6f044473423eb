// Stands in for the parametric CAD host's COM API (namespace Inventor): the iMate results of an
// assembly. Plain interfaces implemented by the host program.
using System.Collections;

namespace Inventor
{
    public partial interface iMateResults : IEnumerable
    {
    }

    public partial interface AssemblyComponentDefinition
    {
        iMateResults iMateResults { get; }
    }
}

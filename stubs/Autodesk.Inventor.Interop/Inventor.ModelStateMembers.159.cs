// Stands in for the parametric CAD host's COM API (namespace Inventor): a part's model-state
// member and factory documents (which model state each shows, a state by name), binding a
// reference key without failing, and an assembly's joints by name. Plain interfaces: the host
// program implements them.
using System.Collections;

namespace Inventor
{
    public partial interface PartComponentDefinition
    {
        bool IsModelStateMember { get; }
        object FactoryDocument { get; }
    }

    public partial interface PartDocument
    {
        string ModelStateName { get; }
    }

    public partial interface ModelStates
    {
        ModelState this[object Index] { get; }
    }

    public partial interface ModelState
    {
        void Activate();
    }

    public partial interface ReferenceKeyManager
    {
        bool CanBindKeyToObject(ref byte[] ReferenceKey, int KeyContext, out object Result, out object MatchType);
    }

    public partial interface AssemblyComponentDefinition
    {
        AssemblyJoints Joints { get; }
    }

    public partial interface AssemblyJoints : IEnumerable
    {
    }

    public partial interface AssemblyJoint
    {
        string Name { get; }
    }
}

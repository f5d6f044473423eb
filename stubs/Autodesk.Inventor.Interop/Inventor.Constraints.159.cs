// Stands in for the parametric CAD host's COM API (namespace Inventor): iMate definitions, and
// the suppression of assembly constraints and joints. Plain interfaces implemented by the host
// program; only the members that iLogic calls.
using System.Collections;

namespace Inventor
{
    public partial interface iMateDefinition
    {
        string Name { get; }
        bool Suppressed { get; set; }
    }

    public partial interface iMateDefinitions : IEnumerable
    {
    }

    public partial interface AssemblyConstraint
    {
        bool Suppressed { get; set; }
    }

    public partial interface AssemblyJoint
    {
        bool Suppressed { get; set; }
    }

    public partial interface AssemblyJoints
    {
        AssemblyJoint this[object Index] { get; }
    }

    public partial interface AssemblyConstraintsEnumerator : IEnumerable
    {
        AssemblyConstraint this[object Index] { get; }
    }

    public partial interface AssemblyJointsEnumerator : IEnumerable
    {
        AssemblyJoint this[object Index] { get; }
    }

    public partial interface iMateDefinitionsEnumerator : IEnumerable
    {
    }

    public partial interface ComponentOccurrence
    {
        AssemblyConstraintsEnumerator Constraints { get; }
        AssemblyJointsEnumerator Joints { get; }
        iMateDefinitionsEnumerator iMateDefinitions { get; }
    }
}

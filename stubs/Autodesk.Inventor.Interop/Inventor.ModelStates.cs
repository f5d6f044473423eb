// Stands in for the parametric CAD host's COM API (namespace Inventor): the model states of a
// part or assembly and the scope an edit applies to. Plain interfaces implemented by the host.
namespace Inventor
{
    public enum MemberEditScopeEnum
    {
        kEditActiveMember = 75777,
        kEditAllMembers = 75778,
    }

    public partial interface ModelStates
    {
        MemberEditScopeEnum MemberEditScope { get; set; }
    }

    public partial interface PartComponentDefinition
    {
        ModelStates ModelStates { get; }
    }

    public partial interface AssemblyComponentDefinition
    {
        ModelStates ModelStates { get; }
    }
}

// Stands in for the parametric CAD host's COM API (namespace Inventor): the events of assemblies
// (a component suppressed or replaced) that the rule runtime listens to. Plain interfaces and
// delegates: the host program implements and raises them.
namespace Inventor
{
    public partial interface _AssemblyDocument : _Document
    {
    }

    public partial interface AssemblyDocument : _AssemblyDocument
    {
    }

    public delegate void AssemblyEventsSink_OnOccurrenceChangeEventHandler(_AssemblyDocument DocumentObject,
        ComponentOccurrence Occurrence, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public partial interface AssemblyEvents
    {
        event AssemblyEventsSink_OnOccurrenceChangeEventHandler OnOccurrenceChange;
    }

    public partial interface InventorServerObject
    {
        AssemblyEvents AssemblyEvents { get; }
    }
}

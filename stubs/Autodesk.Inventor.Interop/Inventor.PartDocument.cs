// Stands in for the parametric CAD host's COM API (namespace Inventor): part, assembly and
// drawing documents, component definitions, occurrences and features. Plain interfaces
// implemented by the host program.
using System.Collections;

namespace Inventor
{
    public partial interface PartDocument : Document
    {
        PartComponentDefinition ComponentDefinition { get; }
    }

    public partial interface AssemblyDocument : Document
    {
        AssemblyComponentDefinition ComponentDefinition { get; }
    }

    public partial interface DrawingDocument : Document
    {
        Parameters Parameters { get; }
    }

    public partial interface ComponentDefinition
    {
        object Document { get; }
        Parameters Parameters { get; }
    }

    public partial interface PartComponentDefinition : ComponentDefinition
    {
        PartFeatures Features { get; }
    }

    public partial interface AssemblyComponentDefinition : ComponentDefinition
    {
        ComponentOccurrences Occurrences { get; }
        Features Features { get; }
        bool IsiAssemblyFactory { get; }
        bool IsiAssemblyMember { get; }
    }

    public partial interface ComponentOccurrences : IEnumerable
    {
        int Count { get; }
    }

    public partial interface ComponentOccurrencesEnumerator : IEnumerable
    {
        int Count { get; }
    }

    public partial interface ComponentOccurrence
    {
        bool Suppressed { get; }
        MassProperties MassProperties { get; }
        ComponentDefinition Definition { get; }
        ComponentOccurrencesEnumerator SubOccurrences { get; }
        ComponentOccurrencesEnumerator OccurrencePath { get; }
    }

    public partial interface PartFeatures : IEnumerable
    {
        int Count { get; }
        HoleFeatures HoleFeatures { get; }
        ThreadFeatures ThreadFeatures { get; }
    }

    public partial interface Features : IEnumerable
    {
        int Count { get; }
    }

    public partial interface PartFeature
    {
        ParametersEnumerator Parameters { get; }
    }

    public partial interface ParametersEnumerator : IEnumerable
    {
        int Count { get; }
    }

    public partial interface HoleFeatures : IEnumerable
    {
        int Count { get; }
    }

    public partial interface HoleFeature : PartFeature
    {
    }

    public partial interface ThreadFeatures : IEnumerable
    {
        int Count { get; }
    }

    public partial interface ThreadFeature : PartFeature
    {
    }
}

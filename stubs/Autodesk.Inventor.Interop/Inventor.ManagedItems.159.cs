// Stands in for the parametric CAD host's COM API (namespace Inventor): the assembly items that
// rules manage and tag with attribute sets (occurrences, occurrence patterns, constraints,
// iMate results), and the document's attribute manager that finds and purges such sets. Plain
// interfaces implemented by the host program.
using System.Collections;

namespace Inventor
{
    public partial interface _Document
    {
        AttributeManager AttributeManager { get; }
    }

    public partial interface AttributeManager
    {
        AttributeSetsEnumerator FindAttributeSets(string AttributeSetName = "*", string AttributeName = "*", object Value = null);
        void PurgeAttributeSets(string AttributeSetName, bool SearchAllDocuments, out object Context);
    }

    public partial interface AttributeSetsEnumerator : IEnumerable
    {
        int Count { get; }
    }

    public partial interface OccurrencePattern
    {
        string Name { get; set; }
        AttributeSets AttributeSets { get; }
        void Delete();
    }

    public partial interface OccurrencePatterns : IEnumerable
    {
        int Count { get; }
    }

    public partial interface iMateResult
    {
        string Name { get; set; }
        AttributeSets AttributeSets { get; }
        void Delete();
    }

    public partial interface ComponentOccurrence
    {
        AttributeSets AttributeSets { get; }
        ComponentDefinition Parent { get; }
        DocumentDescriptor ReferencedDocumentDescriptor { get; }
        void Delete();
        void Delete2(bool SaveDirtyDocument);
    }

    public partial interface DocumentDescriptor
    {
        bool ReferenceMissing { get; }
    }

    public partial interface AssemblyConstraint
    {
        AttributeSets AttributeSets { get; }
        void Delete();
    }

    public partial interface AssemblyComponentDefinition
    {
        OccurrencePatterns OccurrencePatterns { get; }
    }
}

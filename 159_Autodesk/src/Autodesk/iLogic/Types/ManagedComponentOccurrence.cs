using Inventor;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// A component occurrence that ThisAssembly's Components hands to a rule.
    /// </summary>
    public class ManagedComponentOccurrence
    {
        public ManagedComponentOccurrence(ComponentOccurrence occurrence)
        {
            Occurrence = occurrence;
        }

        public ComponentOccurrence Occurrence { get; }
    }

    /// <summary>
    /// A component pattern that ThisAssembly's Patterns hands to a rule.
    /// </summary>
    public class ManagedPattern
    {
        public ManagedPattern(OccurrencePattern pattern)
        {
            Pattern = pattern;
        }

        public OccurrencePattern Pattern { get; }
    }
}

/*
 * Turns what a rule passes as a pattern's parents into one ComponentOrPattern. Each conversion
 * fills just one of Name, Occurrence, Pattern or Items, so callers tell the case by which one is
 * set. Arrays become Items, one element per entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// The parent components of a pattern as a rule gives them: one component or pattern by
    /// name, a managed component or pattern, or a list of these.
    /// </summary>
    public class ComponentOrPattern
    {
        public string Name { get; private set; }

        public ManagedComponentOccurrence Occurrence { get; private set; }

        public ManagedPattern Pattern { get; private set; }

        public IEnumerable<ComponentOrPattern> Items { get; private set; }

        public static implicit operator ComponentOrPattern(string name)
        {
            return new ComponentOrPattern { Name = name };
        }

        public static implicit operator ComponentOrPattern(ManagedComponentOccurrence occurrence)
        {
            return new ComponentOrPattern { Occurrence = occurrence };
        }

        public static implicit operator ComponentOrPattern(ManagedPattern pattern)
        {
            return new ComponentOrPattern { Pattern = pattern };
        }

        public static implicit operator ComponentOrPattern(string[] names)
        {
            // ToList converts every entry now, so a later walk of Items does not rerun the
            // conversions.
            return new ComponentOrPattern { Items = names.Select(n => (ComponentOrPattern)n).ToList() };
        }

        public static implicit operator ComponentOrPattern(object[] items)
        {
            return new ComponentOrPattern { Items = items.Select(FromObject).ToList() };
        }

        /// <summary>
        /// An element that is already a ComponentOrPattern is kept as it is. Any other element must
        /// be a managed component, a managed pattern or a string, since the cast to string throws
        /// for any other type.
        /// </summary>
        private static ComponentOrPattern FromObject(object item)
        {
            switch (item)
            {
                case ComponentOrPattern c: return c;
                case ManagedComponentOccurrence o: return o;
                case ManagedPattern p: return p;
                default: return (string)item;
            }
        }
    }
}

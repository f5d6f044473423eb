// Stands in for the parametric CAD host's COM API (namespace Inventor): the indexed properties
// NameIsUsed and Item, which the host's type library also offers as get_NameIsUsed(name) and
// get_Item(index) calls; and whether a component occurrence was imported associatively.
namespace Inventor
{
    public static class IndexedPropertyCalls
    {
        public static bool get_NameIsUsed(this AttributeSets sets, string name) => sets.NameIsUsed[name];

        public static bool get_NameIsUsed(this AttributeSet set, string name) => set.NameIsUsed[name];

        public static AttributeSet get_Item(this AttributeSets sets, object index) => sets[index];

        public static Attribute get_Item(this AttributeSet set, object index) => set[index];
    }

    public partial interface ComponentOccurrence
    {
        bool IsAssociativelyImported { get; }
    }
}

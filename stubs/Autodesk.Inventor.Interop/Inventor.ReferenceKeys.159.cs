// Stands in for the parametric CAD host's COM API (namespace Inventor): the reference key
// contexts that an assembly keeps for the entities of its parts (made, saved to bytes and loaded
// back), and what a key bound back to an object found. Plain interfaces and an enumeration: the
// host program implements them.
namespace Inventor
{
    public partial interface ReferenceKeyManager
    {
        int CreateKeyContext();

        void SaveContextToArray(int KeyContext, ref byte[] ContextArray);

        int LoadContextFromArray(ref byte[] ContextArray);
    }

    /// <summary>
    /// What BindKeyToObject found for a key: one object, or a collection of them.
    /// </summary>
    public enum SolutionNatureEnum
    {
        kSingleObjectNature,
        kObjectCollectionNature,
    }
}

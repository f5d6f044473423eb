/*
 * Whether an item was added to or removed from a collection.
 */
using Autodesk.MisaLor.Studio.Load.Serializer;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy
{
    public enum CollectionChange
    {
        Added,
        Removed
    }
}

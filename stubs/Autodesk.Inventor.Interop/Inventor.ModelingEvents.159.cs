// Stands in for the parametric CAD host's COM API (namespace Inventor): the modeling events
// (parameter changes and renames, deletions, feature changes) that the rule runtime listens to,
// a parameter's deletion, the undone transactions of the transaction manager, the documents
// that reference a document, and a name/value map's item as a get_Item call. Plain interfaces
// and delegates: the host program implements and raises them.
namespace Inventor
{
    public delegate void ModelingEventsSink_OnParameterChangeEventHandler(_Document DocumentObject,
        Parameter Parameter, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public delegate void ModelingEventsSink_OnDeleteEventHandler(_Document DocumentObject,
        object Entity, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public delegate void ModelingEventsSink_OnFeatureChangeEventHandler(_Document DocumentObject,
        PartFeature Feature, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public partial interface ModelingEvents
    {
        event ModelingEventsSink_OnParameterChangeEventHandler OnParameterChange;
        event ModelingEventsSink_OnDeleteEventHandler OnDelete;
        event ModelingEventsSink_OnFeatureChangeEventHandler OnFeatureChange;
    }

    public partial interface InventorServerObject
    {
        ModelingEvents ModelingEvents { get; }
    }

    public partial interface Parameter
    {
        void Delete();
    }

    public partial interface TransactionManager
    {
        Transactions UndoneTransactions { get; }
    }
}

namespace Inventor
{
    public partial interface _Document
    {
        /// <summary>
        /// The loaded documents that reference this one (the assemblies that hold it).
        /// </summary>
        DocumentsEnumerator ReferencingDocuments { get; }
    }
}

namespace Inventor
{
    /// <summary>
    /// The default property Item of a name/value map, which the host's type library also offers
    /// as a get_Item(index) call.
    /// </summary>
    public static class NameValueMapItemCalls
    {
        public static object get_Item(this NameValueMap map, object index) => map[index];
    }
}

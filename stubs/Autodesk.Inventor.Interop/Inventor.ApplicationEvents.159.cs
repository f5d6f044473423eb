// Stands in for the parametric CAD host's COM API (namespace Inventor): the application's
// document events (new, open, save, migrate) and the change of the active project, before and
// after which the rule runtime runs rules; and whether a document is still open. Plain interfaces
// and delegates: the host program implements and raises them.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnNewDocumentEventHandler(_Document DocumentObject,
        EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public delegate void ApplicationEventsSink_OnOpenDocumentEventHandler(_Document DocumentObject,
        string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public delegate void ApplicationEventsSink_OnSaveDocumentEventHandler(_Document DocumentObject,
        EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public delegate void ApplicationEventsSink_OnMigrateDocumentEventHandler(Document DocumentObject,
        EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public delegate void ApplicationEventsSink_OnActiveProjectChangedEventHandler(DesignProject ProjectObject,
        EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public partial interface ApplicationEvents
    {
        event ApplicationEventsSink_OnNewDocumentEventHandler OnNewDocument;
        event ApplicationEventsSink_OnOpenDocumentEventHandler OnOpenDocument;
        event ApplicationEventsSink_OnSaveDocumentEventHandler OnSaveDocument;
        event ApplicationEventsSink_OnMigrateDocumentEventHandler OnMigrateDocument;
        event ApplicationEventsSink_OnActiveProjectChangedEventHandler OnActiveProjectChanged;
    }

    public partial interface _Document
    {
        bool Open { get; }
    }
}

namespace Inventor
{
    public partial interface NameValueMap
    {
        /// <summary>
        /// The indexed property Value[name], which the host's type library also offers as the
        /// calls get_Value(name) and set_Value(name, value).
        /// </summary>
        NameValueMapValues Value { get; }
    }

    public partial interface NameValueMapValues
    {
        object this[string Name] { get; set; }
    }
}

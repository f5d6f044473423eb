// Stands in for the parametric CAD host's COM API (namespace Inventor): the sheets of a drawing,
// the views on a sheet and the update events of a view. Plain interfaces and delegates: the host
// program implements and raises them.
using System.Collections;

namespace Inventor
{
    public partial interface DrawingDocument
    {
        Sheets Sheets { get; }
        Sheet ActiveSheet { get; }
    }

    public partial interface Sheets : IEnumerable
    {
    }

    public partial interface Sheet
    {
        DrawingViews DrawingViews { get; }
    }

    public partial interface DrawingViews : IEnumerable
    {
    }

    public partial interface DrawingView
    {
        Sheet Parent { get; }
        DrawingViewEvents DrawingViewEvents { get; }
    }

    public delegate void DrawingViewEventsSink_OnViewUpdateEventHandler(EventTimingEnum BeforeOrAfter,
        NameValueMap Context, CommandTypesEnum ReasonsForChange, out HandlingCodeEnum HandlingCode);

    public partial interface DrawingViewEvents
    {
        event DrawingViewEventsSink_OnViewUpdateEventHandler OnViewUpdate;
    }
}

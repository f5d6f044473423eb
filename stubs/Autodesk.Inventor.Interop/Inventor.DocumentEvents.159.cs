// Stands in for the parametric CAD host's COM API (namespace Inventor): the change events of one
// document and the kinds of command that make a change. Plain interfaces, delegates and flags:
// the host program implements and raises them.
using System;

namespace Inventor
{
    /// <summary>
    /// The kinds of command that a change was made by; a change may have several.
    /// </summary>
    [Flags]
    public enum CommandTypesEnum
    {
        kShapeEditCmdType = 1,
        kFilePropertyEditCmdType = 8,
    }

    public delegate void DocumentEventsSink_OnChangeEventHandler(CommandTypesEnum ReasonsForChange,
        EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public partial interface DocumentEvents
    {
        event DocumentEventsSink_OnChangeEventHandler OnChange;
    }

    public partial interface Document
    {
        DocumentEvents DocumentEvents { get; }
    }
}

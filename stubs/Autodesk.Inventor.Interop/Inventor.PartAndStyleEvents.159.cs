// Stands in for the parametric CAD host's COM API (namespace Inventor): the events of a part's
// bodies and of styles, the names of a name/value map by index, and the work features and iMate
// definitions of component definitions. Plain interfaces and delegates implemented and raised by
// the host program.
using System.Collections;

namespace Inventor
{
    public delegate void PartEventsSink_OnSurfaceBodyChangedEventHandler(NameValueMap Context,
        EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode);

    public partial interface PartEvents
    {
        event PartEventsSink_OnSurfaceBodyChangedEventHandler OnSurfaceBodyChanged;
    }

    public partial interface PartDocument
    {
        PartEvents PartEvents { get; }
    }

    public delegate void StyleEventsSink_OnActivateStyleEventHandler(_Document DocumentObject, object Style,
        EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public partial interface StyleEvents
    {
        event StyleEventsSink_OnActivateStyleEventHandler OnActivateStyle;
    }

    public partial interface InventorServerObject
    {
        StyleEvents StyleEvents { get; }
    }

    public partial interface Material
    {
        string Name { get; }
    }

    /// <summary>
    /// The indexed property Name[index] of a name/value map (indexes start at 1).
    /// </summary>
    public partial interface NameValueMapNames
    {
        string this[int Index] { get; }
    }

    public partial interface NameValueMap
    {
        NameValueMapNames Name { get; }
    }

    public partial interface WorkPlanes : IEnumerable
    {
        int Count { get; }
    }

    public partial interface WorkAxes : IEnumerable
    {
        int Count { get; }
    }

    public partial interface WorkPoints : IEnumerable
    {
        int Count { get; }
    }

    public partial interface iMateDefinitions : IEnumerable
    {
        int Count { get; }
    }

    public partial interface PartComponentDefinition
    {
        WorkPlanes WorkPlanes { get; }
        WorkAxes WorkAxes { get; }
        WorkPoints WorkPoints { get; }
        iMateDefinitions iMateDefinitions { get; }
    }

    public partial interface AssemblyComponentDefinition
    {
        WorkPlanes WorkPlanes { get; }
        WorkAxes WorkAxes { get; }
        WorkPoints WorkPoints { get; }
        iMateDefinitions iMateDefinitions { get; }
    }

    public partial interface FlatPattern
    {
        Parameters Parameters { get; }
        WorkPlanes WorkPlanes { get; }
        WorkAxes WorkAxes { get; }
        WorkPoints WorkPoints { get; }
    }
}

namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.Types;
/// <summary>
/// Enumerates the Calendar Types
/// </summary>
public enum ECalendarTypes
{
    /// <summary>
    /// Undefined is -1 so that Duration can be zero.
    /// </summary>
    Undefined = -1,
    Duration = 0,
    DateTime = 1,
    Date = 2,
    Time = 3
}

/*
 * Kinds of markup: takeoff, sheet comparison and zone.
 */
namespace Autodesk.Takeoff.Common.Data
{    
    public enum MarkupType
    {            
        Takeoff,
        SheetCompare,
        Zone
    }
}

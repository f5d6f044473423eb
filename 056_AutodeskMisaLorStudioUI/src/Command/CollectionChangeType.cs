/*
 * Names the kinds of change a collection can undergo, from single adds to clearing.
 */
using Autodesk.MisaLor.Studio.UI.Command;
namespace Autodesk.MisaLor.Studio.UI.Command
{
    public enum CollectionChangeType
    {
        Add,
        AddRange,
        Insert,
        Remove,
        Replace,
        Move,
        Clear
    };
}

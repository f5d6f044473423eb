using Autodesk.Map.IM.Data.Explorer.Events;

namespace Autodesk.Map.IM.Data.Explorer
{
    /// <summary>
    /// Handles an event about a tree group.
    /// </summary>
    public delegate void GroupEventHandler(object sender, GroupEventArgs e);
}

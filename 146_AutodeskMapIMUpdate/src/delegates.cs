using System;

namespace Autodesk.Map.IM.Update
{
    /// <summary>
    /// Delegate for update info message.
    /// </summary>
    public delegate void UpdateMessageEventHandler(object sender, UpdateInfoMessageEventArgs m);
}

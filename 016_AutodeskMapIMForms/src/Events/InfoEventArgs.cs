using System;

namespace Autodesk.Map.IM.Forms.Events
{
    /// <summary>
    /// Info event arguments.
    /// </summary>
    public class InfoEventArgs : EventArgs
    {
        /// <summary>
        /// DialogName and Filter are strings, both null until set.
        /// </summary>
        public string DialogName;
        public string Filter;
    }
}

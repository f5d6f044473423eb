using System;

namespace Autodesk.Map.IM.Config
{
    /// <summary>
    /// Obsolete placeholder for the former WPF style initialization used in the clients.
    /// </summary>
    [Obsolete("Class moved to Autodesk.Map.IM.Forms.Desktop.StyleInfo", true)]
    public static class StyleInfo
    {
        /// <summary>
        /// Does nothing; the WPF style initialization has moved.
        /// </summary>
        public static void InitWpfStyle()
        {
        }
    }
}

using System;

namespace Autodesk.iLogic.CommonUI.UI
{
    /// <summary>What the program's forms share: the window that owns them (the host's main window).</summary>
    public static class CommonFormProperties
    {
        public static IntPtr CommonWindowOwner { get; set; }
    }
}

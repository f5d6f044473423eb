using System;

namespace Autodesk.Map.IM.Forms.UserControls.MenuAttributes
{
    /// <summary>
    /// Flags enum in which each named group has its own bit, four bits apart, so groups can be
    /// combined with bitwise OR.
    /// </summary>
    [Flags]
    public enum MenuItemGroup
    {
        None = 0,
        View = 1 << 0,
        Create = 1 << 4,
        Modify = 1 << 8,
        CopyCutPaste = 1 << 12,
        Delete = 1 << 28,
        /// <summary>
        /// 0x11111111 sets bits 0, 4, 8 and so on up to 28, which includes every named group.
        /// </summary>
        All = 0x11111111
    }
}

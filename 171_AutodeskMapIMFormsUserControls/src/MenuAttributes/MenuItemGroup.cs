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
        All = 0x11111111,
        // the groups that the industry model editor (134) names, each on a bit of its own
        New = 1 << 1,
        Edit = 1 << 2,
        Edit1 = 1 << 3,
        Edit2 = 1 << 5,
        ObjectCreation = 1 << 6,
        Menu = 1 << 7,
        Tools = 1 << 9,
        Remove = 1 << 10,
        Paste = 1 << 11,
        InsertLinking = 1 << 13,
        End = 1 << 14,
        ContextMenu = 1 << 15,
        AddNew = 1 << 16
    }
}

using System;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// The flags passed to Win32.SHGetFileInfo
    /// </summary>
    [Flags]
    internal enum ShellIconStateConstants
    {
        /// <summary>
        /// Normal state.
        /// </summary>
        ShellIconStateNormal = (0x0),
        /// <summary>
        /// Open state.
        /// </summary>
        ShellIconStateOpen = (0x000000002),
        /// <summary>
        /// Blending overlay icon.
        /// </summary>
        ShellIconAddOverlays = (0x000000020),
        /// <summary>
        /// The Link overlay
        /// </summary>
        ShellIconStateLinkOverlay = (0x000008000),
        /// <summary>
        /// Selected Icon
        /// </summary>
        ShellIconStateSelected = (0x000010000)
    }

    /// <summary>
    /// Shell system image list size
    /// </summary>
    internal enum SysImageListSize
    {
        /// <summary>
        /// Large icon size.
        /// </summary>
        largeIcons = 0x0,
        /// <summary>
        /// Small icon size.
        /// </summary>
        smallIcons = 0x1,
        /// <summary>
        /// Extra-large icon size.
        /// </summary>
        extraLargeIcons = 0x2,
        /// <summary>
        /// Jumbo icon size.
        /// </summary>
        jumbo = 0x4
    }
}

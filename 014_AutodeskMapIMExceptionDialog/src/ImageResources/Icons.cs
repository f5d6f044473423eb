using System;
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    /// <summary>
    /// Names of the program's desktop window icons.
    /// </summary>
    public enum IconNames
    {
        EditPropertiesColor
    }

    /// <summary>
    /// The program's desktop window icons, drawn from the system icons.
    /// </summary>
    public static class Icons
    {
        /// <summary>
        /// Gets a new icon of the given name for a window's title bar.
        /// </summary>
        public static Icon GetWindowIcon(IconNames name)
        {
            switch (name)
            {
                case IconNames.EditPropertiesColor:
                    return (Icon)SystemIcons.Application.Clone();
                default:
                    throw new ArgumentOutOfRangeException(nameof(name));
            }
        }
    }
}

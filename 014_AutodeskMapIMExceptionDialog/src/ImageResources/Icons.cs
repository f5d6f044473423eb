using System;
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    /// <summary>
    /// Names of the program's desktop window icons.
    /// </summary>
    public enum IconNames
    {
        EditPropertiesColor,
        GeneralCommandDropDownIcon,
        SqlSheet,
        ShapeAxis,
        Report_DesignWindow,
        Core_New,
        Core_OpenFolder,
        Core_Save,
        Core_PrintPreview,
        Core_Print,
        Report_Text,
        Report_Database,
        Layout_Line,
        Report_Picture,
        Chart_WizardBar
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
                case IconNames.GeneralCommandDropDownIcon:
                case IconNames.SqlSheet:
                case IconNames.ShapeAxis:
                case IconNames.Report_DesignWindow:
                case IconNames.Core_New:
                case IconNames.Core_OpenFolder:
                case IconNames.Core_Save:
                case IconNames.Core_PrintPreview:
                case IconNames.Core_Print:
                case IconNames.Report_Text:
                case IconNames.Report_Database:
                case IconNames.Layout_Line:
                case IconNames.Report_Picture:
                case IconNames.Chart_WizardBar:
                    return (Icon)SystemIcons.Application.Clone();
                default:
                    throw new ArgumentOutOfRangeException(nameof(name));
            }
        }

        /// <summary>
        /// Gets a new icon for a window's title bar by its resource name. A name of the IconNames
        /// gets that icon; any other name (the programs' own icon names) gets the program icon.
        /// </summary>
        public static Icon GetWindowIcon(string name)
        {
            IconNames iconName;
            if (!string.IsNullOrEmpty(name) && Enum.TryParse(name, true, out iconName) && Enum.IsDefined(typeof(IconNames), iconName))
            {
                return GetWindowIcon(iconName);
            }
            return (Icon)SystemIcons.Application.Clone();
        }
    }
}

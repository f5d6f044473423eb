using System;
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    /// <summary>
    /// Names of the program's desktop images.
    /// </summary>
    public enum ImageNames
    {
        Error,
        WindowGoto_down,
        WindowGoto_up,
        WindowMove_up,
        WindowMove_down,
        UnCheckAll,
        CheckAll,
        SQL5,
        /// <summary>The drop-down triangle of a combo box's button.</summary>
        iconeComboTri,
        /// <summary>The industry model editor's (134) File menu: New, Open, Save.</summary>
        Menu_New, Menu_Open, Menu_Save,
        /// <summary>The explorer administration's (115) picture dialog.</summary>
        Picture,
        /// <summary>The spatial settings control's (171) warning picture.</summary>
        SmallInformation,
        /// <summary>The database maintenance page's (164) status of a check: running, successful, information, warning, error.</summary>
        MiscellaneousProcessing, MiscellaneousSuccessful, MiscellaneousInfo, MiscellaneousWarning, MiscellaneousError
    }

    /// <summary>
    /// The program's desktop images, drawn from the system icons.
    /// </summary>
    public static partial class Images
    {
        private const int BaseSize = 32;

        /// <summary>
        /// Gets the image of the given name; scaled to the screen's DPI when dpiAware is set,
        /// else at its size for 96 DPI.
        /// </summary>
        public static Bitmap GetDPIAwareImage(ImageNames name, bool dpiAware)
        {
            Icon icon;
            switch (name)
            {
                case ImageNames.Error:
                case ImageNames.MiscellaneousError:
                    icon = SystemIcons.Error;
                    break;
                case ImageNames.SmallInformation:
                case ImageNames.MiscellaneousInfo:
                    icon = SystemIcons.Information;
                    break;
                case ImageNames.MiscellaneousWarning:
                    icon = SystemIcons.Warning;
                    break;
                case ImageNames.WindowGoto_down:
                case ImageNames.WindowGoto_up:
                case ImageNames.WindowMove_up:
                case ImageNames.WindowMove_down:
                case ImageNames.UnCheckAll:
                case ImageNames.CheckAll:
                case ImageNames.SQL5:
                case ImageNames.iconeComboTri:
                case ImageNames.Menu_New:
                case ImageNames.Menu_Open:
                case ImageNames.Menu_Save:
                case ImageNames.Picture:
                case ImageNames.MiscellaneousProcessing:
                case ImageNames.MiscellaneousSuccessful:
                    icon = SystemIcons.Application;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(name));
            }

            int size = BaseSize;
            if (dpiAware)
            {
                using (Graphics screen = Graphics.FromHwnd(IntPtr.Zero))
                {
                    size = (int)Math.Round(BaseSize * screen.DpiX / 96f);
                }
            }

            using (Bitmap bitmap = icon.ToBitmap())
            {
                return new Bitmap(bitmap, size, size);
            }
        }
    }
}

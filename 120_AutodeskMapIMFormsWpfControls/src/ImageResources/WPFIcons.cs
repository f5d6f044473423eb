using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    /// <summary>
    /// The program's icons as WPF images, drawn from the system icons like <see cref="Icons"/>.
    /// </summary>
    public static class WPFIcons
    {
        private static ImageSource error32;
        private static ImageSource warning32;
        private static ImageSource information32;

        /// <summary>
        /// The 32 pixel error sign.
        /// </summary>
        public static ImageSource Error32
        {
            get { return error32 ?? (error32 = FromIcon(SystemIcons.Error)); }
        }

        /// <summary>
        /// The 32 pixel warning sign.
        /// </summary>
        public static ImageSource Warning32
        {
            get { return warning32 ?? (warning32 = FromIcon(SystemIcons.Warning)); }
        }

        /// <summary>
        /// The 32 pixel information sign.
        /// </summary>
        public static ImageSource Information32
        {
            get { return information32 ?? (information32 = FromIcon(SystemIcons.Information)); }
        }

        /// <summary>
        /// A window's title bar icon of the given name, as <see cref="Icons.GetWindowIcon(IconNames)"/> draws it.
        /// </summary>
        public static ImageSource GetWindowIcon(IconNames name)
        {
            using (Icon icon = Icons.GetWindowIcon(name))
            {
                return FromIcon(icon);
            }
        }

        private static ImageSource FromIcon(Icon icon)
        {
            BitmapSource image = Imaging.CreateBitmapSourceFromHIcon(
                icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(32, 32));
            image.Freeze();
            return image;
        }
    }
}

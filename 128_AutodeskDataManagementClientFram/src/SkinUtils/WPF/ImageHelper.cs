/*
 * Converts a System.Drawing.Image into a WPF BitmapSource through a native GDI bitmap handle, and
 * returns null when the conversion throws a Win32Exception.
 */
using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;

namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.WPF
{
    using System;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Media.Imaging;
    
    public static class ImageHelper
    {
        public static BitmapSource GetImageSource(System.Drawing.Image image) 
        {
            BitmapSource result = null;
            var bmp = image as System.Drawing.Bitmap ?? new System.Drawing.Bitmap(image);
            // GetHbitmap creates a GDI bitmap that the caller owns, so the finally block frees it
            // with DeleteObject whether or not CreateBitmapSourceFromHBitmap succeeds.
            IntPtr hBitmap = bmp.GetHbitmap();
            try 
            {
                result = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap,
                    IntPtr.Zero,
                    Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
            } catch (Win32Exception) 
            {
                result = null;
            } finally 
            {
                NativeMethods.DeleteObject(hBitmap);
            }
            return result;
        }
    }
}

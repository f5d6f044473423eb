using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Turns a device-independent bitmap (its BITMAPINFOHEADER and its pixel bits) into a managed
  /// Bitmap, as DocumentClashTests does with the images of clash results; no file holds it.
  /// </summary>
  public static class LcWin32ImageUtil
  {
    /// <summary>
    /// A copy of the 24- or 32-bit bitmap, or null where the header or bits are missing or of
    /// another depth.
    /// </summary>
    public static Bitmap GetUnmanagedBitmap(IntPtr header, IntPtr bits)
    {
      if (IntPtr.Zero == header || IntPtr.Zero == bits)
      {
        return null;
      }
      int width = Marshal.ReadInt32(header, 4);
      int height = Marshal.ReadInt32(header, 8);
      int bitCount = Marshal.ReadInt16(header, 14);
      if (width <= 0 || height == 0 || (bitCount != 24 && bitCount != 32))
      {
        return null;
      }
      // A positive height means the rows are stored bottom-up; rows are padded to four bytes.
      bool bottomUp = height > 0;
      height = Math.Abs(height);
      int stride = ((width * bitCount + 31) / 32) * 4;
      var bitmap = new Bitmap(width, height, bitCount == 32 ? PixelFormat.Format32bppRgb : PixelFormat.Format24bppRgb);
      BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
      try
      {
        var row = new byte[stride];
        for (int y = 0; y < height; y++)
        {
          Marshal.Copy(IntPtr.Add(bits, (bottomUp ? height - 1 - y : y) * stride), row, 0, stride);
          Marshal.Copy(row, 0, IntPtr.Add(data.Scan0, y * data.Stride), Math.Min(stride, Math.Abs(data.Stride)));
        }
      }
      finally
      {
        bitmap.UnlockBits(data);
      }
      return bitmap;
    }
  }
}

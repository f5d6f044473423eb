/*
 * Wraps a Bitmap with its file name so it can pass through XmlSerializer. The Bitmap itself is
 * ignored, and the image travels as the BitmapByteArray property instead. That property turns the
 * image into bytes on save and back into a Bitmap on load.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace Autodesk.iLogic.UiBuilder
{
  // Container for Bitmap with filename information.
  public class BitmapSerializable
  {
    public string FileName { get; set; }
    
    [XmlIgnore]
    public Bitmap Bitmap { get; set; }

    public BitmapSerializable() { }

    internal BitmapSerializable(BitmapWithFileName bmpf)
    {
      FileName = bmpf.FileName;
      Bitmap = bmpf.Bitmap;
    }

    public byte[] BitmapByteArray
    {
      get
      {
        if (Bitmap == null) return new byte[0];
        var tc = TypeDescriptor.GetConverter(typeof(Bitmap));
        return (byte[])tc.ConvertTo(Bitmap, typeof(byte[]));
      }
      set
      {
        // An empty array restores as no image, which matches the empty array the getter returns
        // when Bitmap is null.
        if (value.Length < 1)
        {
          Bitmap = null;
          return;
        };

        var msB = new MemoryStream(value);
        Bitmap = new Bitmap(msB);
      }
    }

    internal BitmapWithFileName ToBitmapWithFileName()
    {
      return new BitmapWithFileName(Bitmap, FileName);
    }


  }

}

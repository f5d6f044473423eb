/*
 * Converts between the property-grid wrapper BitmapWithFileName and BitmapSerializable by passing
 * the file name and bitmap across, without reading the file again.
 */
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder;

internal static class BitmapSerializableUtilities
  {
    internal static BitmapSerializable CreateFromBitmapWithFileName(BitmapWithFileName bmpf)
    {
        return new BitmapSerializable() { FileName = bmpf.FileName, Bitmap = bmpf.Bitmap };
    }

    internal static BitmapWithFileName ToBitmapWithFileName(this BitmapSerializable b)
    {
      return new BitmapWithFileName(b.Bitmap, b.FileName);

    }
}

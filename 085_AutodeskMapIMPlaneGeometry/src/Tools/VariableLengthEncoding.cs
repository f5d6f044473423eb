using System.Collections.Generic;

namespace Autodesk.Map.IM.PlaneGeometry.Tools
{
  /// <summary>
  /// Big-endian unsigned encoding: the count of leading 1 bits in the first byte equals the number
  /// of bytes that follow. One byte holds 7 bits, two 14, three 21, four 28; larger values use 0xF0
  /// followed by four full bytes. Example: 300 = 0x12C gives 0x81 0x2C.
  /// </summary>
  public static class VariableLengthEncoding
  {
    /// <summary>
    /// Negative values take the five-byte form and read back with the same bits.
    /// </summary>
    public static void AppendToList(IList<byte> list, int value)
    {
      // for unsigned integers
      //
      // See http://en.wikipedia.org/wiki/Variable-length_quantity.
      // Note: Although discribed in Wikipedia as being the way it is done in AMF3,
      //       this is not true in AMF3, since even in the two byte case a 14-bit
      //       number is encoded in 15 bits: FFF0 FFFF.
      //
      uint val = (uint) value;
      if ((val & ~0x7Fu) == 0)
      {
        // it actually fits 8 bits, but we save one for space consupmtion
        //
        list.Add((byte) val);
        return;
      }

      if ((val & ~0x3FFFu) == 0)
      {
        list.Add((byte) (0x80 | (val >> 8)));
        list.Add((byte) val);
        return;
      }

      if ((val & ~0x1FFFFFu) == 0)
      {
        list.Add((byte) (0xC0 | (val >> 16)));
        list.Add((byte) (val >> 8));
        list.Add((byte) val);
        return;
      }

      if ((val & ~0x0FFFFFFFu) == 0)
      {
        list.Add((byte) (0xE0 | (val >> 24)));
        list.Add((byte) (val >> 16));
        list.Add((byte) (val >> 8));
        list.Add((byte) val);
        return;
      }

      // "fake" enconding to reduce processing complexity
      //
      list.Add(0xF0);
      list.Add((byte) (val >> 24));
      list.Add((byte) (val >> 16));
      list.Add((byte) (val >> 8));
      list.Add((byte) val);
    }
    
    public static int ReadFromList(IList<byte> list, ref int index)
    {
      // read an unsigned integer
      //

      byte v = list[index++];
      int byteCount = 0;
      int mask = 0x7F;
      byte bitstest = 0x80;

      // Each leading 1 bit adds a following byte and removes one bit from the first byte's value
      // mask.
      while ((v & bitstest) != 0)
      {
        bitstest >>= 1;
        byteCount++;
        mask >>= 1;
      }

      // got byteCount
      //
      int res = v & mask;
      for (int i = 0; i < byteCount; i++)
      {
        res = (res << 8) | (list[index++]);
      }

      return res;
    }

    public static int ReadFromArray(byte[] array, ref int index)
    {
      // read an unsigned integer
      //

      byte v = array[index++];
      int byteCount = 0;
      int mask = 0x7F;
      byte bitstest = 0x80;

      while ((v & bitstest) != 0)
      {
        bitstest >>= 1;
        byteCount++;
        mask >>= 1;
      }

      // got byteCount
      //
      int res = v & mask;
      for (int i = 0; i < byteCount; i++)
      {
        res = (res << 8) | (array[index++]);
      }

      return res;
    }
  }
}

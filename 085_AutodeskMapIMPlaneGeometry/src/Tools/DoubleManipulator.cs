/*
 * Steps a double to its adjacent representable neighbour, and packs integer payloads into NaN bit
 * patterns or extracts them, all by reading the value as its 64-bit IEEE 754 layout. NextHighest
 * and NextLowest rely on finite doubles of one sign being ordered like their bit patterns. Moving
 * by one step is therefore an increment or decrement of the raw bits, with special handling where
 * the sign flips at zero and where the finite range ends. BuildNaN and GetNaNPayload are inverses
 * for payloads whose magnitude fits in 51 bits, with the payload's sign carried in the NaN's sign
 * bit.
 */
using System;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.PlaneGeometry.Tools
{
  //
  // Implementation according to UTR #43:
  // http://www.unicode.org/review/pri241/ucd/dm-order-spec-1.1.html
  // 
  public static class DoubleManipulator
  {
    /// <summary>
    /// Bit patterns of double.MinValue, double.MaxValue and the smallest positive and negative
    /// subnormals.
    /// </summary>
    private const ulong MinValue = 0xFFEFFFFFFFFFFFFF;
    private const ulong MaxValue = 0x7FEFFFFFFFFFFFFF;
    private const ulong Epsilon = 0x0000000000000001;
    private const ulong MinusEpsilon = 0x8000000000000001;

    private const ulong BitmaskSign = 0x8000000000000000;
    private const ulong BitmaskExponent = 0x7FF0000000000000;
    private const ulong BitmaskSignificand = 0x000FFFFFFFFFFFFF;
    private const ulong NoBitsSet = 0x0000000000000000;

    public static double NextHighest(this double value)
    {
      var bits = GetBits(value);

      // Return argument if NaN or Infinity
      //
      if (IsIrregular(bits))
        return value;

      if (IsSignBitCleared(bits))
      {
        // Positive value, already at max
        //
        if (bits == MaxValue)
          return double.PositiveInfinity;

        // +0.0 (all bits clear) becomes double.Epsilon here.
        bits++;
      }
      else
      {
        // Negative value, check if zero or minus epsilon
        //
        if ((bits & (BitmaskSign - 2)) == 0)
        {
          return bits == MinusEpsilon ? 0.0 : double.Epsilon;
        }

        // For other negatives a smaller magnitude is the larger value, so the bits go down.
        bits--;
      }

      return GetDouble(bits);
    }

    public static double NextLowest(double value)
    {
      var bits = GetBits(value);

      // Return argument if NaN or Infinity
      //
      if (IsIrregular(bits))
        return value;      

      if (IsSignBitCleared(bits))
      {
        // Positive value, check if zero or epsilon
        //
        if ((bits & (BitmaskSign - 2)) == 0)
        {
          return bits == Epsilon ? 0.0 : -double.Epsilon;
        }

        bits--;
      }
      else
      {
        // Negative value, already at min
        //
        if (bits == MinValue)
          return double.NegativeInfinity;

        // Growing the magnitude of a negative value moves it down.
        bits++;
      }

      return GetDouble(bits);
    }

    /// <summary>
    /// Rejects finite values and infinities; infinities share the all-ones exponent but have a zero
    /// significand. The payload is the low 51 significand bits, without the top one, and a set sign
    /// bit negates it, so bits 0xFFF8000000000005 give -5.
    /// </summary>
    public static long GetNaNPayload(double value)
    {
      var bits = GetBits(value);

      if (!IsIrregular(bits) || (bits & BitmaskSignificand) == 0)
      {
        throw new ArgumentOutOfRangeException(nameof(value), "The value must be a NaN.");
      }

      bool negative = IsSignBitSet(bits);
      ulong payload = bits & (BitmaskSignificand >> 1);

      if (negative)
      {
        payload = TwosComplement(payload);
      }

      return (long)payload;
    }

    /// <summary>
    /// Zero and negative payloads set the sign bit and store their magnitude, so -5 gives
    /// 0xFFF8000000000005, which GetNaNPayload turns back into -5.
    /// </summary>
    public static double BuildNaN(long payload)
    {
      bool negative;
      ulong p;
      if (payload <= 0)
      {
        negative = true;
        p = TwosComplement((ulong) payload);
      }
      else
      {
        negative = false;
        p = (ulong) payload;
      }

      // Make sure that payload will fit into the significand.
      if ((p & ~(BitmaskSignificand >> 1)) != 0)
      {
        throw new ArgumentOutOfRangeException(nameof(payload), "The absolute value of the payload is too large.");
      }

      // Sets the all-ones exponent and the top significand bit, which keeps the significand
      // nonzero so the result is a NaN even for payload 0.
      p |= (BitmaskExponent & ~BitmaskSign) | (BitmaskSignificand & ~(BitmaskSignificand >> 1));

      if (negative)
      {
        p |= BitmaskSign;
      }

      return GetDouble(p);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static ulong GetBits(double value)
    {
      return (ulong)BitConverter.DoubleToInt64Bits(value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static double GetDouble(ulong bits)
    {
      return BitConverter.Int64BitsToDouble((long)bits);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static ulong TwosComplement(ulong bits)
    {
      return (~bits + 1);
    }

    /// <summary>
    /// True for NaN and both infinities, whose exponent bits are all ones.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsIrregular(ulong bits)
    {
      return (bits & BitmaskExponent) == BitmaskExponent;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsSignBitCleared(ulong bits)
    {
      return (bits & BitmaskSign) == NoBitsSet;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool IsSignBitSet(ulong bits)
    {
      return (bits & BitmaskSign) == BitmaskSign;
    }
  }
}

/*
 * Losslessly compresses sequences of doubles. Each value is predicted from two hash tables, XORed
 * with the closer prediction, and only the bytes below the XOR's leading zero bytes are stored.
 * One table maps a hash of recent values to the value that followed; the other maps a hash of
 * recent differences to the next difference, which is added to the last value. Values go in pairs:
 * one header byte holds a four-bit code per value (leading-zero count and predictor choice),
 * followed by the residual bytes of both. The tables persist across calls, so decoding needs a
 * compressor of the same size in the state the encoder started from, such as a new one or one
 * after ClearState, and the same sequence of calls with the same counts.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.PlaneGeometry.Tools
{
  public class FpcCompressor
  {
    public const int DefaultFcmSize = 1024;

    /// <summary>
    /// Table size minus one. Since the size is a power of two, ANDing a hash with it keeps the hash
    /// inside the tables.
    /// </summary>
    private readonly int sizeMinusOne;
    private int fcmHash;
    private readonly ulong[] fcm;
    /// <summary>
    /// Last value seen; the difference predictor adds its stored difference to it.
    /// </summary>
    private ulong dfcmLastValue;
    private int dfcmHash;
    private readonly ulong[] dfcm;

    public FpcCompressor()
    {
      sizeMinusOne = DefaultFcmSize - 1;
      fcm = new ulong[DefaultFcmSize];
      dfcm = new ulong[DefaultFcmSize];
    }

    public FpcCompressor(int predictorSize)
    {
      // Zero and negative sizes are rejected. x & (x - 1) clears the lowest set bit, so it is zero
      // only for powers of two: 1024 passes, while 1000 leaves 992 and fails.
      if (predictorSize <= 0)
      {
        throw new ArgumentOutOfRangeException(nameof(predictorSize), predictorSize, "Must be >= 0.");
      }

      uint x = (uint) predictorSize;
      x &= (x-1);
      if (x != 0)
      {
        throw new ArgumentOutOfRangeException(nameof(predictorSize), predictorSize, "Must be power of two.");
      }

      sizeMinusOne = predictorSize - 1;
      fcm = new ulong[predictorSize];
      dfcm = new ulong[predictorSize];
    }

    /// <summary>
    /// Appends all values to result in compressed form: for n values, ceil(n / 2) header bytes plus
    /// residual bytes. An empty list writes nothing.
    /// </summary>
    public void Encode(IList<double> values, IList<byte> result)
    {
      int resultCount = values.Count;

      // Compress the input values.
      //
      for (int i = 0; i < resultCount; i++)
      {
        // Predict next values.
        //
        ulong otherValue1 = (ulong) BitConverter.DoubleToInt64Bits(values[i]);

        // Each prediction is read before its table is updated, because the update moves the hash
        // to the slot for the next value; Decode keeps the same order.
        ulong xor1 = PredictFcm() ^ otherValue1;
        UpdateFcmPredictor(otherValue1);

        ulong xor2 = PredictDfcm() ^ otherValue1;
        UpdateDfcmPredictor(otherValue1);

        // Find the leading zero bytes in the XOR values.
        //
        byte code, lzb1;
        ulong value1;
        // The smaller XOR has at least as many leading zero bytes; a tie picks the value-history
        // table.
        if (xor1 <= xor2)
        {
          lzb1 = CountLeadingZeroBytes(xor1);
          // AssembleCode may lower lzb1 through ref, so the later append uses the adjusted count.
          code = (byte) (AssembleCode(ref lzb1, true) << 4);
          value1 = xor1;
        }
        else
        {
          lzb1 = CountLeadingZeroBytes(xor2);
          code = (byte) (AssembleCode(ref lzb1, false) << 4);
          value1 = xor2;
        }

        // The inner increment takes the pair's second value. With an odd count the last header
        // byte carries only the high nibble, and its low nibble stays zero.
        if (++i == resultCount)
        {
          // Store header byte containing first code.
          //
          result.Add(code);

          // Append the non-zero bytes of the XOR values.
          //
          AppendResidualBytes(result, value1, lzb1);
        }
        else
        {
          // Predict next values.
          //
          ulong otherValue2 = (ulong) BitConverter.DoubleToInt64Bits(values[i]);

          ulong xor1b = PredictFcm() ^ otherValue2;
          UpdateFcmPredictor(otherValue2);

          ulong xor2b = PredictDfcm() ^ otherValue2;
          UpdateDfcmPredictor(otherValue2);
        
          // Find the leading zero bytes in the XOR values.
          //
          if (xor1b <= xor2b)
          {
            byte lzb2 = CountLeadingZeroBytes(xor1b);
            code |= AssembleCode(ref lzb2, true);

            // Store header byte containing both codes.
            //
            result.Add(code);

            // Append the non-zero bytes of the XOR values.
            //
            AppendResidualBytes(result, value1, lzb1);
            // The second value's bytes follow the first's, the order in which Decode reads them.
            AppendResidualBytes(result, xor1b, lzb2);
          }
          else
          {
            byte lzb2 = CountLeadingZeroBytes(xor2b);
            code |= AssembleCode(ref lzb2, false);

            // Store header byte containing both codes.
            //
            result.Add(code);

            // Append the non-zero bytes of the XOR values.
            //
            AppendResidualBytes(result, value1, lzb1);
            AppendResidualBytes(result, xor2b, lzb2);
          }
        }
      }
    }

    /// <summary>
    /// Reads count values starting at index, which ends just past the last byte consumed, and
    /// appends them to result. Each header byte's high nibble describes a pair's first value and
    /// its low nibble the second.
    /// </summary>
    public void Decode(IList<byte> values, ref int index, int count, IList<double> result)
    {
      // Decompress the input values.
      //
      for (int i = 0; i < count; i++)
      {
        // Determine leading zero bytes, predictor number and length for the first value.
        //
        byte code = values[index++];
        DisassembleCode((byte) (code >> 4), out byte lzb, out bool forFcm);

        // Decompress first value.
        //
        ulong u = ReadResidualBytes(values, ref index, lzb);
        ulong fcmPrediction = PredictFcm();
        ulong dfcmPrediction = PredictDfcm();
        // The residual is XORed with the prediction its code names. Both tables are then updated
        // with the restored value, as in Encode, so the following predictions match.
        u ^= forFcm ? fcmPrediction : dfcmPrediction;

        UpdateFcmPredictor(u);
        UpdateDfcmPredictor(u);

        double value = BitConverter.Int64BitsToDouble((long) u);
        result.Add(value);

        // With an odd count, the low nibble of the last header byte is never read.
        if (++i == count)
          break;

        // Determine leading zero bytes, predictor number and length for the second value.
        //
        DisassembleCode((byte) (code & 0x0F), out lzb, out forFcm);

        // Decompress second value.
        //
        u  = ReadResidualBytes(values, ref index, lzb);
        fcmPrediction = PredictFcm();
        dfcmPrediction = PredictDfcm();
        u ^= forFcm ? fcmPrediction : dfcmPrediction;

        UpdateFcmPredictor(u);
        UpdateDfcmPredictor(u);

        value = BitConverter.Int64BitsToDouble((long) u);
        result.Add(value);
      }
    }

    /// <summary>
    /// Same stream as the list overload, but writes into result from resultIndex onward, so the
    /// array needs room for count more values.
    /// </summary>
    public void Decode(byte[] values, ref int index, int count, double[] result, int resultIndex)
    {
      // Decompress the input values.
      //
      for (int i = 0; i < count; i++)
      {
        // Determine leading zero bytes, predictor number and length for the first value.
        //
        byte code = values[index++];
        DisassembleCode((byte) (code >> 4), out byte lzb, out bool forFcm);

        // Decompress first value.
        //
        ulong u = ReadResidualBytes(values, ref index, lzb);
        ulong fcmPrediction = PredictFcm();
        ulong dfcmPrediction = PredictDfcm();
        u ^= forFcm ? fcmPrediction : dfcmPrediction;

        UpdateFcmPredictor(u);
        UpdateDfcmPredictor(u);

        double value = BitConverter.Int64BitsToDouble((long) u);
        result[resultIndex++] = value;

        if (++i == count)
          break;

        // Determine leading zero bytes, predictor number and length for the second value.
        //
        DisassembleCode((byte) (code & 0x0F), out lzb, out forFcm);

        // Decompress second value.
        //
        u  = ReadResidualBytes(values, ref index, lzb);
        fcmPrediction = PredictFcm();
        dfcmPrediction = PredictDfcm();
        u ^= forFcm ? fcmPrediction : dfcmPrediction;

        UpdateFcmPredictor(u);
        UpdateDfcmPredictor(u);

        value = BitConverter.Int64BitsToDouble((long) u);
        result[resultIndex++] = value;
      }
    }

    /// <summary>
    /// Returns both predictors to the zeroed state of a new instance of the same size.
    /// </summary>
    public void ClearState()
    {
      fcmHash = 0;
      Array.Clear(fcm, 0, sizeMinusOne + 1);
      dfcmLastValue = 0;
      dfcmHash = 0;
      Array.Clear(dfcm, 0, sizeMinusOne + 1);
    }

    private ulong PredictFcm()
    {
      ulong prediction = fcm[fcmHash];
      return prediction;
    }

    /// <summary>
    /// Stores the value in the slot it was predicted from, then folds its top 16 bits into the
    /// shifted hash so the next slot depends on recent values.
    /// </summary>
    private void UpdateFcmPredictor(ulong value)
    {
      fcm[fcmHash] = value;
      fcmHash = ((fcmHash << 6) ^ (int)(value >> 48)) & sizeMinusOne;
    }

    private ulong PredictDfcm()
    {
      ulong diff = dfcm[dfcmHash];
      ulong prediction = dfcmLastValue + diff;
      return prediction;
    }

    /// <summary>
    /// The difference uses wrapping unsigned subtraction, so a smaller value gives a large ulong
    /// that the addition in PredictDfcm undoes. The hash takes the difference's top 24 bits.
    /// </summary>
    private void UpdateDfcmPredictor(ulong value)
    {
      ulong diff = value - dfcmLastValue;
      dfcm[dfcmHash] = diff;
      dfcmHash = ((dfcmHash << 2) ^ (int)(diff >> 40)) & sizeMinusOne;
      dfcmLastValue = value;
    }

    /// <summary>
    /// Binary search over value ranges for the number of zero high-order bytes, 0 to 8; 8 means the
    /// prediction was exact and no residual bytes are stored.
    /// </summary>
    private static byte CountLeadingZeroBytes(ulong value)
    {
      if (value > 0x00000000FFFFFFFF)
      {
        if (value > 0x0000FFFFFFFFFFFF)
        {
          return value <= 0x00FFFFFFFFFFFFFF ? (byte) 1 : (byte) 0;
        }

        return value <= 0x000000FFFFFFFFFF ? (byte) 3 : (byte) 2;
      }

      if (value > 0x000000000000FFFF)
      {
        return value <= 0x0000000000FFFFFF ? (byte) 5 : (byte) 4;
      }

      if (value == 0)
      {
        return (byte) 8;
      }

      return value <= 0x00000000000000FF ? (byte) 7 : (byte) 6;
    }

    /// <summary>
    /// Packs the leading-zero count into three bits, shifted left by one, with the low bit set for
    /// the difference predictor. Counts 0 to 3 keep their value and 5 to 8 become 4 to 7. Count 4
    /// cannot be stored, so it is lowered to 3 through ref and one extra zero byte is written. Six
    /// zero bytes with the difference predictor give (5 &lt;&lt; 1) | 1 = 11.
    /// </summary>
    private static byte AssembleCode(ref byte leadingZeroCount, bool useFcmPredictor)
    {
      byte code;
      if (leadingZeroCount >= 4)
      {
        code = (byte) ((leadingZeroCount - 1) << 1);
        if (leadingZeroCount == 4)
        {
          leadingZeroCount = 3;
        }
      }
      else
      {
        code = (byte) (leadingZeroCount << 1);
      }

      if (!useFcmPredictor)
      {
        code |= 1;
      }

      return code;
    }

    /// <summary>
    /// Inverse of AssembleCode: code 11 yields 5, raised to 6, with the difference predictor. A
    /// stored 3 stays 3.
    /// </summary>
    private static void DisassembleCode(byte code, out byte leadingZeroCount, out bool useFcmPredictor)
    {
      leadingZeroCount = (byte) (code >> 1);
      if (leadingZeroCount >= 4)
      {
        leadingZeroCount++;
      }

      useFcmPredictor = (code & 1) == 0;
    }

    /// <summary>
    /// Writes the 8 - leadingZeroCount low bytes of value, most significant first; for 6 that is
    /// value &gt;&gt; 8, then the lowest byte.
    /// </summary>
    private static void AppendResidualBytes(IList<byte> bytes, ulong value, int leadingZeroCount)
    {
      if (leadingZeroCount != 8)
      {
        for (int i = 56 - (leadingZeroCount << 3); i > 0; i -= 8)
        {
          byte residual = (byte) (value >> i);
          bytes.Add(residual);
        }

        bytes.Add((byte) value);
      }
    }

    /// <summary>
    /// Rebuilds a value from 8 - leadingZeroCount big-endian bytes and advances index by that many;
    /// a count of 8 reads nothing and yields 0.
    /// </summary>
    private static ulong ReadResidualBytes(IList<byte> bytes, ref int index, int leadingZeroCount)
    {
      ulong u = 0;

      if (leadingZeroCount != 8)
      {
        for (int i = 7 - leadingZeroCount; i > 0; i--)
        {
          u |= bytes[index++];
          u <<= 8;
        }
        u |= bytes[index++];
      }

      return u;
    }

    private static ulong ReadResidualBytes(byte[] bytes, ref int index, int leadingZeroCount)
    {
      ulong u = 0;

      if (leadingZeroCount != 8)
      {
        for (int i = 7 - leadingZeroCount; i > 0; i--)
        {
          u |= bytes[index++];
          u <<= 8;
        }
        u |= bytes[index++];
      }

      return u;
    }
  }
}

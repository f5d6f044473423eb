/*
 * Reads the four components of a native rotation record through the wrapper's handle, formats them
 * as text, gets the identity rotation and splits a rotation into turns around the fixed x, y and z
 * axes. Each read checks the wrapper first, reads through the raw pointer, then keeps the wrapper
 * reachable until the read has returned.
 */
using System;
using System.Globalization;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of Rotation3D that read or make its native record, the quaternion A, B, C, D.
  /// </summary>
  public partial class Rotation3D
  {
    private string ToStringImpl()
    {
      // Formatting uses the current culture, so number formatting follows the user's locale;
      // components 1, 0, 0, 0 give "(1,0,0,0)".
      return string.Format(CultureInfo.CurrentCulture, "({0},{1},{2},{3})", GetA(), GetB(), GetC(), GetD());
    }

    private double GetIndexedValue(int index)
    {
      // Index 0 maps to A and 1 to 3 map to B, C and D; any other index, negative ones included,
      // throws.
      switch (index)
      {
        case 0: return GetA();
        case 1: return GetB();
        case 2: return GetC();
        case 3: return GetD();
        default: throw new ArgumentOutOfRangeException("index");
      }
    }

    private unsafe double GetB()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double result = ((LcLRotation3f*)NativeHandleImpl.GetHandle(this))->b;
      // Keeps the wrapper reachable until after its raw pointer has been dereferenced.
      GC.KeepAlive(this);
      return result;
    }

    private unsafe double GetC()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double result = ((LcLRotation3f*)NativeHandleImpl.GetHandle(this))->c;
      GC.KeepAlive(this);
      return result;
    }

    private unsafe double GetD()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double result = ((LcLRotation3f*)NativeHandleImpl.GetHandle(this))->d;
      GC.KeepAlive(this);
      return result;
    }

    private static unsafe Rotation3D CreateIdentity()
    {
      // The identity record is wrapped with wrapper ownership and no parent, so the new Rotation3D
      // alone is responsible for it.
      return InternalCreator((IntPtr)ApiImpl.LcLRotation3f_identity(), NativeHandleOwnership.eWRAPPER, null);
    }

    /// <summary>
    /// Splits the rotation into turns around the fixed x, y and z axes; false when it cannot.
    /// </summary>
    private unsafe bool FactorEulerXYZ(ref double x, ref double y, ref double z)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double ex, ey, ez;
      bool result = ApiImpl.LcLRotation3f_factorEulerXYZ((LcLRotation3f*)NativeHandleImpl.GetHandle(this), &ex, &ey, &ez);
      GC.KeepAlive(this);
      // The ref values are written only on success; on false, the caller's x, y and z keep what
      // they held before.
      if (result)
      {
        x = ex;
        y = ey;
        z = ez;
      }
      return result;
    }
  }
}

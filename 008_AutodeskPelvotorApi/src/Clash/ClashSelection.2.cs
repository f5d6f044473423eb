/*
 * Wraps a native clash selection pointer as a managed handle and exposes the selection it holds, a
 * self-intersect flag and the primitive types to test. Wrappers are made by InternalCreator, which
 * builds a NativeHandleInit and passes it to InternalFactory. Each accessor then takes the raw
 * pointer from GetNativePtr, makes one Module1 call and calls GC.KeepAlive, so the wrapper stays
 * reachable until that call returns. Getters pass true to NativeHandleImpl.RuntimeChecks, while
 * setters and ValidPrimitiveTypes pass false. The native side checks a primitive type combination
 * before it is stored.
 */
using System;
using System.ComponentModel;
using Autodesk.Pelvotor.Api.Runtime;
using Autodesk.Pelvotor.Api.Interop;
using IntPtr = System.IntPtr;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Clash
{
/// <summary>
/// The Clash selection. Contains Selections and clash options
/// </summary>
public class ClashSelection : NativeHandle
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected ClashSelection(ref NativeHandleInit init) : base(ref init)
  {
  }

  /// <summary>
  /// The static new modifier hides the base factory so that this type's wrapper is built. Each call
  /// creates a new object, so two reads of the same native selection give two different wrappers,
  /// which are equal only through ValueEquals.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    ClashSelection ret = new ClashSelection(ref reserved);
    NativeHandleImpl.GetOwnership(ret);
    return ret;
  }

  public override bool IsReadOnly
  {
    get 
    {
      // Read-only status comes from the base class's ownership check, not from native state.
      return InternalIsReadOnlyByOwnership();
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  static unsafe public new ClashSelection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) 
  {unsafe{
    {
      global::LcOclClashSelection* handle = (global::LcOclClashSelection*) handleIn.ToPointer();
      // A null native pointer, for example IntPtr.Zero, gives null instead of a wrapper, so
      // properties built on this method can return null.
      if(handle == null)
      {
        return null;
      }
      NativeHandleInit init = new NativeHandleInit((void*) handle, ownership, parent);
      return (ClashSelection)InternalFactory(ref init);
    }
  }}

  public bool ValueEquals(ClashSelection value)
  {
    return ValueEquals(value, this);
  }

  static unsafe public bool ValueEquals(ClashSelection value1, ClashSelection value2)
  {
    // The checks run in a fixed order. A null argument gives false, even when both are null, and a
    // disposed argument gives false, even for ValueEquals(a, a) on a disposed a. Next, the same
    // object or the same native pointer gives true without calling native code. Only two different
    // pointers reach Module1.awn.
    if (null == value1) 
    {
      return false;
    }
    if (null == value2)
    {
      return false;
    }
    if (value1.IsDisposed) 
    {
      return false;
    }
    if (value2.IsDisposed)
    {
      return false;
    }
    if (Object.ReferenceEquals(value1, value2))
    {
      return true;
    }
    global::LcOclClashSelection* lhs = (global::LcOclClashSelection*) NativeHandleImpl.GetHandle(value1);
    global::LcOclClashSelection* rhs = (global::LcOclClashSelection*) NativeHandleImpl.GetHandle(value2);
    if (lhs == rhs)
    {
      return true;
    }
    return global::Module1.awn(lhs, rhs);
  }

  /// <summary>
  /// This pointer is valid only while the wrapper is alive, which is why every caller calls
  /// GC.KeepAlive(this) after using it.
  /// </summary>
  internal unsafe global::LcOclClashSelection* GetNativePtr()
  {
    return  (global::LcOclClashSelection*)NativeHandleImpl.GetHandle(this);
  }

  unsafe private Selection GetSelection()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      // The child wrapper gets Managed ownership and this selection as parent, and a new one is
      // created on every read.
      Selection ret = Selection.InternalCreator((IntPtr)(global::Module1.bgb(GetNativePtr())), NativeHandleOwnership.Managed, this); // Generator_CsMethodBodyCopyOutPartByReference
      GC.KeepAlive(this);
      return ret;
    }
  }

  /// <summary>
  /// Returns the selection for this clash test
  /// </summary>
  public Selection Selection
  {
    get
    {
      return GetSelection();
    }
  }

  unsafe private bool GetSelfIntersect()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      bool ret = global::Module1.bfv(GetNativePtr()); // Generator_CsCallPText
      GC.KeepAlive(this);
      return ret;
    }
  }

  unsafe private void SetSelfIntersect(bool rhs)
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, false);
      global::Module1.bfw(GetNativePtr(), rhs); // Generator_CsNativeMethodCall
      GC.KeepAlive(rhs);
      GC.KeepAlive(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// This flag is set when the two selections to be compared are the same. In essence, it performs a self clash.
  /// </summary>
  public bool SelfIntersect
  {
    get
    {
      return GetSelfIntersect();
    }
    set
    {
      SetSelfIntersect(value);
    }
  }

  unsafe private PrimitiveTypes GetPrimTypes()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      // The native value is cast to PrimitiveTypes by number, so the managed and native enums must
      // agree on their numeric values.
      PrimitiveTypes ret = (PrimitiveTypes)global::Module1.bfx(GetNativePtr()); // Generator_CsMethodCallEnum
      GC.KeepAlive(this);
      return ret;
    }
  }

  unsafe private void SetPrimTypes(PrimitiveTypes rhs)
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcOclClashSelection* self = GetNativePtr();
      // The value is checked before anything is written. A rejected combination throws
      // ArgumentOutOfRangeException named "rhs" from the public PrimitiveTypes setter, and
      // Module1.bfy is never called.
      if (!ValidPrimitiveTypes(rhs))
      {
        throw new System.ArgumentOutOfRangeException("rhs", "Clash detection can only be applied to a combination of Lines, Triangles or Points");
      }
      global::Module1.bfy(self, (global::LcLPrimitiveTypes.Enum)rhs); // Generator_CsNativeMethodCallEnum
      GC.KeepAlive(rhs);
      GC.KeepAlive(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Specifies the type of primitives to consider for clashing; lines, points, triangles or any combination of these
  /// </summary>
  public PrimitiveTypes PrimitiveTypes
  {
    get
    {
      return GetPrimTypes();
    }
    set
    {
      SetPrimTypes(value);
    }
  }

  unsafe public void CopyFrom(ClashSelection other)
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcOclClashSelection* self = GetNativePtr();
      // A null argument throws ArgumentNullException and a disposed one throws ArgumentException,
      // both before any native call. After that, the receiver's pointer goes to Module1.bfz first
      // and other's second.
      if (null == other)
      {
        throw new System.ArgumentNullException("other",  "Argument 'other' is null");
      }
      if (other != null && other.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'other' has been Disposed", "other");
      }
      global::LcOclClashSelection* _other = (global::LcOclClashSelection*)NativeHandleImpl.GetHandle(other);
      global::Module1.bfz(self, _other); // Generator_CsNativeMethodCall
      GC.KeepAlive(other);
      GC.KeepAlive(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Check the validity of a primitive type combination in a selection.
  /// </summary>
  /// <returns>
  /// true if the primitive combination is valid, false otherwise
  /// </returns>
  internal unsafe bool ValidPrimitiveTypes(PrimitiveTypes val)
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, false);
      // The native side decides validity from this selection's pointer and the value cast to the
      // native enum. No managed bit check is made.
      bool ret = global::Module1.bga(GetNativePtr(), (global::LcLPrimitiveTypes.Enum)val); // Generator_CsCallPText
      GC.KeepAlive(val);
      GC.KeepAlive(this);
      return ret;
    }
  }

}


}

/*
 * Wraps a native affine-component block so managed code can read and change its parts in place: a
 * scale vector, a scale orientation, a rotation, a center and a translation, laid out back to back
 * as doubles. InternalCreator and InternalFactory build the wrapper around an existing native
 * pointer with an ownership mode. InternalCleanup later frees, releases or leaves that memory
 * according to the mode, then zeroes the handle. Get and Edit methods return Vector3D or
 * Rotation3D wrappers that point into this block rather than copies, while Set methods copy a
 * value's doubles in. MakeIdentity, ApplyWorldSpaceCenter and Combine hand the whole block to
 * native calls.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Byte offsets used below: scale at 0 (three doubles, 24 bytes), scale orientation at 24 (four
  /// doubles, 32 bytes), rotation at 56 (24 + 32), center at 88 (56 + 32) and translation at 112
  /// (88 + 24). Each section starts where the one before it ends.
  /// </summary>
  public unsafe class LcLComponentAffine3f : NativeHandle
  {
    /// <summary>
    /// Releases the native side according to ownership. When queue is true it uses Delete or
    /// ReleaseWeakReference, and otherwise Destroy or CleanupAnyWeakRef. An externally owned handle
    /// must never reach the queued path, which throws.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !" +
                                            "Api::Interop::" +
                                            "LcLComponentAffine3f should be supressed for eEXTERNAL");
      }

      // A handle already zeroed by an earlier cleanup skips the switch, so a repeated call only
      // resets the handle again.
      global::LcLComponentAffine3f* thisPtr = ((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this));
      if (thisPtr != null)
      {
        switch (NativeHandleImpl.GetOwnership(this))
        {
        // External memory is left untouched here; this wrapper does not free it.
        case NativeHandleOwnership.eEXTERNAL:
          break;
        case NativeHandleOwnership.eOWNED:
          if (queue)
          {
            Internal_ApiNative.NativeCalls.DeleteComponentAffine3f(((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this)));
          }
          else
          {
            // On the non-queued path the native object is destroyed directly, with 1 passed as the
            // second argument.
            Internal_ApiNative.NativeCalls.DestroyComponentAffine3f(((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this)), 1u);
          }
          break;
        case NativeHandleOwnership.eWEAK_REFERENCE:
          if (queue)
          {
            LcUWeakReferenceHandle* weakRefPtr = ((LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this));
            if (weakRefPtr != null)
            {
              // The stored weak reference is cleared before it is released, so the wrapper no
              // longer holds a pointer to a released reference.
              NativeHandleImpl.SetWeakRef(this, 0);
              Internal_ApiNative.NativeCalls.ReleaseWeakReference(weakRefPtr);
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
          break;
        }
      }
         
      // The handle is zeroed in every branch, so later GetHandle calls see null and the null check
      // above skips native work.
      IntPtr tmpPtr = new IntPtr(0);
      NativeHandleImpl.SetHandle(this, tmpPtr);
    }

    /// <summary>
    /// Only forwards the init block to the base; pointer, ownership and source all come from it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification="By design")]
    protected LcLComponentAffine3f(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Builds a wrapper from an init block the caller has already filled.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification="By design")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcLComponentAffine3f newObj = new LcLComponentAffine3f(ref reserved);
      NativeHandleOwnership tmpOwner = NativeHandleImpl.GetOwnership(newObj);

      return newObj;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcLComponentAffine3f
      InternalCreator(IntPtr handleIn,
                      NativeHandleOwnership ownership,
                      NativeHandle parent)
    {
      LcLComponentAffine3f newObj;
      global::LcLComponentAffine3f* nativePtr = ((global::LcLComponentAffine3f*)handleIn.ToPointer());
      // A zero handle gives null rather than a wrapper around nothing, so callers must check the
      // result.
      if (nativePtr == null) return null;
      
      NativeHandleInit init;
      init.NativePtr = ((void*)nativePtr);
      init.Ownership = ownership;
      init.Source    = parent;
      newObj = new LcLComponentAffine3f(ref init);
      NativeHandleOwnership tmpOwner = NativeHandleImpl.GetOwnership(newObj);

      return newObj;
    }
    
    /// <summary>
    /// Returns the raw pointer without RuntimeChecks, so it is null once cleanup has zeroed the
    /// handle.
    /// </summary>
    internal unsafe global::LcLComponentAffine3f*
      GetNativePtr()
    {
      global::LcLComponentAffine3f* thisPtr = ((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this));
            return thisPtr;
    }
    
    /// <summary>
    /// Always false for this type, whatever its ownership.
    /// </summary>
    public unsafe override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
       
        return false;
      }
    }
    
    /// <summary>
    /// Returns a Vector3D aimed at offset 0 with eEXTERNAL ownership, so it shares this block's
    /// memory and its own cleanup never frees it. Changes made through it show up here. Get methods
    /// pass true to RuntimeChecks, while Edit and Set methods pass false.
    /// </summary>
    public unsafe Vector3D GetScale()
    {
      NativeHandleImpl.RuntimeChecks(this,true);
      return Vector3D.InternalCreator(
                        ((IntPtr)(((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this)))),
                        NativeHandleOwnership.eEXTERNAL,
                        this);
    }

    /// <summary>
    /// Same address and ownership as GetScale; only the RuntimeChecks flag differs.
    /// </summary>
    public unsafe Vector3D EditScale()
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      return Vector3D.InternalCreator(
                        ((IntPtr)(((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this)))),
                        NativeHandleOwnership.eEXTERNAL,
                        this);
    }
    
    /// <summary>
    /// Copies the three doubles of scale into bytes 0 to 23 by value, so later changes to scale do
    /// not affect this object.
    /// </summary>
    public unsafe void SetScale(Vector3D scale)
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      global::LcLComponentAffine3f* thisPtr = ((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this));
      // The argument checks run after this object's pointer is read. A null argument throws
      // ArgumentNullException and a disposed one throws ArgumentException, both before anything is
      // written.
      if (null == (NativeHandle)scale)
      {
        throw new ArgumentNullException("scale", "Argument 'scale' is null");
      }
      else if (((null != (NativeHandle)scale)) && (scale.IsDisposed))
      {
        throw new ArgumentException(
                          "Argument 'scale' has been Disposed",
                          "scale");
      }
      LcLVec3f* scalePtr = ((LcLVec3f*)NativeHandleImpl.GetHandle(scale));
      *((double*)((global::LcLComponentAffine3f*)thisPtr)) = *((double*)scalePtr);
      *((double*)((long)((byte*)((global::LcLComponentAffine3f*)thisPtr)) + 8)) = *((double*)((long)((byte*)scalePtr) + 8));
      *((double*)((long)((byte*)((global::LcLComponentAffine3f*)thisPtr)) + 16)) = *((double*)((long)((byte*)scalePtr) + 16));
      // Keeps this wrapper reachable until the writes finish, so its finalizer cannot run cleanup
      // and free the native block mid-copy.
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Scale orientation starts at byte 24, right after the 24 bytes of scale.
    /// </summary>
    public unsafe Rotation3D GetScaleOrientation()
    {
      NativeHandleImpl.RuntimeChecks(this,true);
      return Rotation3D.InternalCreator(
                        ((IntPtr)(((byte*)((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this))) + 24)),
                        NativeHandleOwnership.eEXTERNAL,
                        this);
    }

    public unsafe Rotation3D EditScaleOrientation()
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      return Rotation3D.InternalCreator(
                        ((IntPtr)(((byte*)((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this))) + 24)),
                        NativeHandleOwnership.eEXTERNAL,
                        this);
    }
    
    /// <summary>
    /// Copies four doubles (32 bytes) into bytes 24 to 55, with the same argument checks as
    /// SetScale.
    /// </summary>
    public unsafe void SetScaleOrientation(Rotation3D scale_orientation)
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      global::LcLComponentAffine3f* thisPtr = ((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this));
      if (null == (NativeHandle)scale_orientation)
      {
        throw new ArgumentNullException("scale_orientation", "Argument 'scale_orientation' is null");
      }
      else if (((null != (NativeHandle)scale_orientation)) && (scale_orientation.IsDisposed))
      {
        throw new ArgumentException(
                          "Argument 'scale_orientation' has been Disposed",
                          "scale_orientation");
      }
      LcLRotation3f* scaleOrientationPtr = ((LcLRotation3f*)NativeHandleImpl.GetHandle(scale_orientation));
      *((double*)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 24)) = *((double*)scaleOrientationPtr);
      *((double*)((long)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 24) + 8)) = *((double*)((long)((byte*)scaleOrientationPtr) + 8));
      *((double*)((long)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 24) + 16)) = *((double*)((long)((byte*)scaleOrientationPtr) + 16));
      *((double*)((long)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 24) + 24)) = *((double*)((long)((byte*)scaleOrientationPtr) + 24));
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Rotation starts at byte 56, which is 24 + 32, directly after the scale orientation.
    /// </summary>
    public unsafe Rotation3D GetRotation()
    {
      NativeHandleImpl.RuntimeChecks(this,true);
      return Rotation3D.InternalCreator(
                        ((IntPtr)(((byte*)((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this))) + 56)),
                        NativeHandleOwnership.eEXTERNAL,
                        this);
    }

    public unsafe Rotation3D EditRotation()
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      return Rotation3D.InternalCreator(
                        ((IntPtr)(((byte*)((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this))) + 56)),
                        NativeHandleOwnership.eEXTERNAL,
                        this);
    }
    
    /// <summary>
    /// Copies four doubles into bytes 56 to 87; a null or disposed rotation throws before any
    /// write.
    /// </summary>
    public unsafe void SetRotation(Rotation3D rotation)
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      global::LcLComponentAffine3f* thisPtr = ((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this));
      if (null == (NativeHandle)rotation)
      {
        throw new ArgumentNullException("rotation", "Argument 'rotation' is null");
      }
      else if (((null != (NativeHandle)rotation)) && (rotation.IsDisposed))
      {
        throw new ArgumentException(
                          "Argument 'rotation' has been Disposed",
                          "rotation");
      }
      LcLRotation3f* rotationPtr = ((LcLRotation3f*)NativeHandleImpl.GetHandle(rotation));
      *((double*)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 56)) = *((double*)rotationPtr);
      *((double*)((long)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 56) + 8)) = *((double*)((long)((byte*)rotationPtr) + 8));
      *((double*)((long)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 56) + 16)) = *((double*)((long)((byte*)rotationPtr) + 16));
      *((double*)((long)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 56) + 24)) = *((double*)((long)((byte*)rotationPtr) + 24));
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Center starts at byte 88, which is 56 + 32, directly after the rotation.
    /// </summary>
    public unsafe Vector3D GetCenter()
    {
      NativeHandleImpl.RuntimeChecks(this,true);
      return Vector3D.InternalCreator(
                        ((IntPtr)(((byte*)((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this))) + 88)),
                        NativeHandleOwnership.eEXTERNAL,
                        this);
    }

    public unsafe Vector3D EditCenter()
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      return Vector3D.InternalCreator(
                        ((IntPtr)(((byte*)((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this))) + 88)),
                        NativeHandleOwnership.eEXTERNAL,
                        this);
    }
    
    /// <summary>
    /// Copies three doubles into bytes 88 to 111 by value.
    /// </summary>
    public unsafe void SetCenter(Vector3D center)
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      global::LcLComponentAffine3f* thisPtr = ((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this));
      if (null == (NativeHandle)center)
      {
        throw new ArgumentNullException("center", "Argument 'center' is null");
      }
      else if (((null != (NativeHandle)center)) && (center.IsDisposed))
      {
        throw new ArgumentException(
                          "Argument 'center' has been Disposed",
                          "center");
      }
      LcLVec3f* centerPtr = ((LcLVec3f*)NativeHandleImpl.GetHandle(center));
      *((double*)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 88)) = *((double*)centerPtr);
      *((double*)((long)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 88) + 8)) = *((double*)((long)((byte*)centerPtr) + 8));
      *((double*)((long)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 88) + 16)) = *((double*)((long)((byte*)centerPtr) + 16));
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Translation starts at byte 112, which is 88 + 24, and spans to byte 135.
    /// </summary>
    public unsafe Vector3D GetTranslation()
    {
      NativeHandleImpl.RuntimeChecks(this,true);
      return Vector3D.InternalCreator(
                        ((IntPtr)(((byte*)((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this))) + 112)),
                        NativeHandleOwnership.eEXTERNAL,
                        this);
    }

    public unsafe Vector3D EditTranslation()
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      return Vector3D.InternalCreator(
                        ((IntPtr)(((byte*)((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this))) + 112)),
                        NativeHandleOwnership.eEXTERNAL,
                        this);
    }
    
    /// <summary>
    /// Copies three doubles into bytes 112 to 135 by value.
    /// </summary>
    public unsafe void SetTranslation(Vector3D translation)
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      global::LcLComponentAffine3f* thisPtr = ((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this));
      if (null == (NativeHandle)translation)
      {
        throw new ArgumentNullException("translation", "Argument 'translation' is null");
      }
      else if (((null != (NativeHandle)translation)) && (translation.IsDisposed))
      {
        throw new ArgumentException(
                          "Argument 'translation' has been Disposed",
                          "translation");
      }
      LcLVec3f* translationPtr = ((LcLVec3f*)NativeHandleImpl.GetHandle(translation));
      *((double*)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 112)) = *((double*)translationPtr);
      *((double*)((long)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 112) + 8)) = *((double*)((long)((byte*)translationPtr) + 8));
      *((double*)((long)((byte*)((global::LcLComponentAffine3f*)thisPtr) + 112) + 16)) = *((double*)((long)((byte*)translationPtr) + 16));
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Resets the whole block in native code. Any Vector3D or Rotation3D already taken from a Get
    /// or Edit method sees the new values, since it points into this block.
    /// </summary>
    public unsafe void MakeIdentity()
    {
      NativeHandleImpl.RuntimeChecks(this,false);
              Internal_ApiNative.NativeCalls.ComponentAffine3fMakeIdentity(((global::LcLComponentAffine3f*)NativeHandleImpl.GetHandle(this)));
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Passes the center's native pointer to native code, which reads it during the call. Center
    /// must be non-null and not disposed.
    /// </summary>
    public unsafe void ApplyWorldSpaceCenter(Vector3D center)
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      if (null == (NativeHandle)center)
      {
        throw new ArgumentNullException("center", "Argument 'center' is null");
      }
      else if (((null != (NativeHandle)center)) && (center.IsDisposed))
      {
        throw new ArgumentException(
                          "Argument 'center' has been Disposed",
                          "center");
      }
      LcLVec3f* centerPtr = ((LcLVec3f*)NativeHandleImpl.GetHandle(center));
              Internal_ApiNative.NativeCalls.ComponentAffine3fApplyWorldSpaceCenter((((global::LcLComponentAffine3f*)thisPtr)), ((LcLVec3f*)centerPtr));
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Unlike the other methods, a null transform is allowed here and is passed on as a null
    /// pointer; only a disposed transform throws.
    /// </summary>
    public unsafe void Combine(Transform3D transform)
    {
      NativeHandleImpl.RuntimeChecks(this,true);
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      if (((null != (NativeHandle)transform)) && (transform.IsDisposed))
      {
        throw new ArgumentException(
                          "Argument 'transform' has been Disposed",
                          "transform");
      }
      global::LcLTransform3f* transformPtr = ((global::LcLTransform3f*)0);
      if (null != (NativeHandle)transform)
      {
        transformPtr = ((global::LcLTransform3f*)NativeHandleImpl.GetHandle(transform));
      }
              Internal_ApiNative.NativeCalls.ComponentAffine3fCombine((((global::LcLComponentAffine3f*)thisPtr)), ((global::LcLTransform3f*)transformPtr));
      GC.KeepAlive(this);
    }
  }
}

/*
 * Wraps a native pointer of type io in a managed NativeHandle. InternalFactory or InternalCreator
 * builds it from a NativeHandleInit record that holds the pointer, an ownership kind and a source
 * handle. InternalCleanup releases the native side according to that ownership kind and whether
 * the call is queued, then zeroes the stored handle. Each read of the handle is followed by
 * GC.KeepAlive(this), so the wrapper stays reachable while the raw pointer is in use.
 */
#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop
{
   using System;
   using Autodesk.Internal;
   using Autodesk.Pelvotor.Internal.ApiImplementation;
   using System.Diagnostics.CodeAnalysis;

   public class LcOpKeyFrameVector : NativeHandle
   {
      /// <summary>
      /// A queued cleanup of an eEXTERNAL handle throws InvalidOperationException. For eWRAPPER and
      /// eREF_COUNTED, a queued call passes the pointer to NativeFunctions.ucr, and a direct call
      /// passes it to NativeFunctions.ucq together with 1u. For eWEAK_REFERENCE, only the weak
      /// reference is released.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      protected override unsafe void InternalCleanup(System.Boolean queue)
      {
         if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
         {
            throw new InvalidOperationException("Internal error: !Api::Interop::LcOpKeyFrameVector should be supressed for eEXTERNAL");
         }

         io* handle = (io*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         if (handle != null)
         {

            NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
            if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
            {
               if (queue)
               {
                  io* cleanUpObject = (io*)NativeHandleImpl.GetHandle(this);
                  System.GC.KeepAlive(this);
                  NativeFunctions.ucr(cleanUpObject);
               }
               else
               {
                  io* superCleanUp = (io*)NativeHandleImpl.GetHandle(this);
                  System.GC.KeepAlive(this);
                  // The handle is read again here, and ucq is called only when that read is
                  // non-null.
                  if (superCleanUp != null)
                  {
                     NativeFunctions.ucq(superCleanUp, 1u);
                  }
               }
            }
            else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
            {   
               if (queue)
               {
                  LcUWeakReferenceHandle* doomedWeakReferenceHandle = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                  if (doomedWeakReferenceHandle != null)
                  {
                     // The weak reference is zeroed on the wrapper before ssz receives it, so the
                     // wrapper keeps no copy.
                     NativeHandleImpl.SetWeakRef(this, default(nint));
                     NativeFunctions.ssz(doomedWeakReferenceHandle);
                  }
               }
               else
               {
                  NativeHandleImpl.CleanupAnyWeakRef(this);
               }
            }

         }
         // This runs on every path that does not throw, including a null handle and ownership
         // kinds with no branch above.
         NativeHandleImpl.SetHandle(this, default(nint));
         System.GC.KeepAlive(this);
      }

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      protected LcOpKeyFrameVector (ref NativeHandleInit init) : base (ref init)
      {
      }

      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public static NativeHandle InternalFactory (ref NativeHandleInit reserved)
      {
         LcOpKeyFrameVector handle = new LcOpKeyFrameVector(ref reserved);
         NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(handle);
         
         return handle;
      }

   /// <summary>
   /// Returns false for every instance.
   /// </summary>
   public override System.Boolean IsReadOnly
   { 
   get 
   {
      return false;
   }
   }


      /// <summary>
      /// A null handleIn returns null. Otherwise the pointer, the ownership and the parent (stored
      /// as Source) are packed into the init record for the constructor.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public unsafe static LcOpKeyFrameVector InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
      {
        io* nativePtr = (io*)handleIn;

        if (nativePtr != null)
        {
            NativeHandleInit reserved;
            reserved.NativePtr = nativePtr;
            reserved.Ownership = ownership;
            reserved.Source = parent;

            LcOpKeyFrameVector handle = new LcOpKeyFrameVector(ref reserved);
            NativeHandleOwnership ownership2 = NativeHandleImpl.GetOwnership(handle);

            return handle;
        }

        return null;
      }

      /// <summary>
      /// The pointer is unprotected after return, so callers must keep the wrapper reachable while
      /// they use it.
      /// </summary>
      internal unsafe io* GetNativePtr()
      {
         io* nativePtr = (io*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         return nativePtr;
      }
   }
}
#pragma warning restore 1591

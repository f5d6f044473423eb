/*
 * Wraps a native LcOpAnimBase pointer in a managed NativeHandle so managed code can create, read
 * and release it. InternalFactory and InternalCreator build wrappers from a NativeHandleInit
 * record that holds the pointer, an ownership kind and a source handle, and GetNativePtr reads the
 * pointer back. InternalCleanup releases the native side according to that ownership kind and
 * whether the call is queued, then zeroes the stored handle. Each read of the handle is followed
 * by GC.KeepAlive(this), so the wrapper stays reachable while the raw pointer is in use.
 */
#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop
{
   using System;
   using Autodesk.Internal;
   using Autodesk.Pelvotor.Internal.ApiImplementation;
   using System.Diagnostics.CodeAnalysis;

   public class LcOpAnimBase : NativeHandle
   {
      /// <summary>
      /// A queued cleanup of an eEXTERNAL handle is rejected with InvalidOperationException before
      /// anything is read. For eWRAPPER and eREF_COUNTED, the pointer goes to NativeFunctions.ucx
      /// when queued and to Module1.ucw otherwise. For eWEAK_REFERENCE, only the weak reference is
      /// released. Any other ownership kind, or a null handle, releases nothing native.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      protected override unsafe void InternalCleanup(System.Boolean queue)
      {
         if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
         {
            throw new InvalidOperationException("Internal error: !Api::Interop::LcOpAnimBase should be supressed for eEXTERNAL");
         }

         global::LcOpAnimBase* handle = (global::LcOpAnimBase*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         if (handle != null)
         {

            NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
            if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
            {
               if (queue)
               {
                  global::LcOpAnimBase* cleanUpObject = (global::LcOpAnimBase*)NativeHandleImpl.GetHandle(this);
                  System.GC.KeepAlive(this);
                  NativeFunctions.ucx(cleanUpObject);
               }
               else
               {
                  global::LcOpAnimBase* cleanUpObject = (global::LcOpAnimBase*)NativeHandleImpl.GetHandle(this);
                  System.GC.KeepAlive(this);
                  global::Module1.ucw(cleanUpObject);
               }
            }
            else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
            {   
               if (queue)
               {
                  LcUWeakReferenceHandle* doomedWeakReferenceHandle = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                  if (doomedWeakReferenceHandle != null)
                  {
                     // The stored weak reference is zeroed before ssz receives it, so the wrapper
                     // keeps no copy of a handle that has already been passed on.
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
         // This runs on every path that does not throw, so after cleanup the wrapper holds a zero
         // handle whatever its ownership was.
         NativeHandleImpl.SetHandle(this, default(nint));
         System.GC.KeepAlive(this);
      }

      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      protected LcOpAnimBase (ref NativeHandleInit init) : base (ref init)
      {
      }

      /// <summary>
      /// Builds a plain LcOpAnimBase wrapper from an init record prepared by the caller; the
      /// constructor passes the record to NativeHandle by reference.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public static NativeHandle InternalFactory (ref NativeHandleInit reserved)
      {
         LcOpAnimBase handle = new LcOpAnimBase(ref reserved);
         NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(handle);
         
         return handle;
      }







   /// <summary>
   /// Returns false for every instance, so this wrapper never reports itself as read-only.
   /// </summary>
   public override System.Boolean IsReadOnly
   { 
   get 
   {
      return false;
   }
   }


      /// <summary>
      /// A null handleIn yields null instead of a wrapper. Otherwise the pointer, the ownership and
      /// the parent (stored as Source) are packed into a NativeHandleInit and passed to the
      /// constructor.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public unsafe static LcOpAnimBase InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
      {
        global::LcOpAnimBase* nativePtr = (global::LcOpAnimBase*)handleIn;

        if (nativePtr != null)
        {
            NativeHandleInit reserved;
            reserved.NativePtr = nativePtr;
            reserved.Ownership = ownership;
            reserved.Source = parent;

            LcOpAnimBase handle = new LcOpAnimBase(ref reserved);
            NativeHandleOwnership ownership2 = NativeHandleImpl.GetOwnership(handle);

            return handle;
        }

        return null;
      }

      /// <summary>
      /// KeepAlive covers only the read. Once the pointer is returned, nothing here keeps the
      /// wrapper reachable, so callers must keep it alive while they use the pointer.
      /// </summary>
      internal unsafe global::LcOpAnimBase* GetNativePtr()
      {
         global::LcOpAnimBase* nativePtr = (global::LcOpAnimBase*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         return nativePtr;
      }
   }
}
#pragma warning restore 1591

/*
 * Wraps a native LcOpKeyFrame pointer in a managed NativeHandle, whose handle
 * LcOpAnimation.AddKeyFrameOwn passes to native code. InternalFactory builds the wrapper from a
 * NativeHandleInit record. GetNativePtr returns the stored pointer, and GC.KeepAlive keeps the
 * wrapper reachable during the read.
 */
#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop
{
   using System;
   using Autodesk.Internal;
   using Autodesk.Pelvotor.Internal.ApiImplementation;
   using System.Diagnostics.CodeAnalysis;

   public partial class LcOpKeyFrame : NativeHandle
   {
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      protected LcOpKeyFrame (ref NativeHandleInit init) : base (ref init)
      {
      }

      /// <summary>
      /// Builds an LcOpKeyFrame wrapper from a caller-prepared init record passed by reference.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      public static NativeHandle InternalFactory (ref NativeHandleInit reserved)
      {
         LcOpKeyFrame handle = new LcOpKeyFrame(ref reserved);
         NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(handle);
         
         return handle;
      }

   public override System.Boolean IsReadOnly
   { 
   get 
   {
      return false;
   }
   }

      /// <summary>
      /// KeepAlive covers only the read; the returned pointer has no protection after that.
      /// </summary>
      internal unsafe global::LcOpKeyFrame* GetNativePtr()
      {
         global::LcOpKeyFrame* nativePtr = (global::LcOpKeyFrame*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         return nativePtr;
      }
   }
}
#pragma warning restore 1591

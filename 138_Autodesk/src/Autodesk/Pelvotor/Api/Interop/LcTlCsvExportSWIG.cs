/*
 * Wraps a native export object in a managed NativeHandle and offers a static check of whether
 * export is available. InternalCreator turns a raw pointer into a wrapper by packing the pointer,
 * ownership and parent into a NativeHandleInit and passing it to InternalFactory. InternalFactory
 * builds the wrapper and hands it to NativeHandleImpl.GetOwnership. GetNativePtr later reads the
 * same handle back as a typed native pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcTlCsvExportSWIG: Autodesk.Pelvotor.Api.NativeHandle
    {

      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Used in interop methods")]
      protected LcTlCsvExportSWIG(ref NativeHandleInit init)
         : base(ref init)
        { }

      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Interop method")]
      public static Autodesk.Pelvotor.Api.NativeHandle
         InternalFactory(ref NativeHandleInit reserved)
      {
         // Construction comes first and the finished wrapper then goes to GetOwnership, so every
         // wrapper made by InternalCreator passes through that step.
         var wrapper = new LcTlCsvExportSWIG(ref reserved);
         NativeHandleImpl.GetOwnership(wrapper);
         return wrapper;
      }

      public override bool IsReadOnly
      {
        // Always false, so callers may treat this wrapper as writable.
        get { return false; }
      }

      /// <summary>
      /// The internal instance of interop class.
      /// </summary>
      /// <param name="handleIn">The native pointer.</param>
      /// <param name="ownership">The <see cref="Autodesk.Navisworks.Internal.ApiImplementation.NativeHandleOwnership"/> value.</param>
      /// <param name="parent">The parent <see cref="Autodesk.Navisworks.Api.NativeHandle"/> object.</param>
      /// <returns>The newly created object.</returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static unsafe LcTlCsvExportSWIG InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
      {
         // A zero IntPtr gives a null pointer, and the method then returns null instead of a
         // wrapper, so callers must handle a null result.
         global::LcTlCsvExportSWIG* nativeHandle = (global::LcTlCsvExportSWIG*) handleIn.ToPointer();
         if (nativeHandle == null) 
            return null;
         var init = new NativeHandleInit(nativeHandle, ownership, parent);
         return (LcTlCsvExportSWIG) InternalFactory(ref init);
      }

      internal unsafe global::LcTlCsvExportSWIG* GetNativePtr()
      {
         var ptr = NativeHandleImpl.GetHandle(this).ToPointer();
         // Keeps this wrapper reachable at least until its handle has been read, since the raw
         // pointer alone does not keep the managed object alive.
         GC.KeepAlive(this);
         return (global::LcTlCsvExportSWIG*) ptr;
      }

      /// <summary>
      /// The bool is marshalled as a single byte, and the value is whatever global::Module1.adp
      /// returns; no wrapper instance is needed.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public static bool IsExportAvailable()
      {
         return global::Module1.adp();
      }

    }
}

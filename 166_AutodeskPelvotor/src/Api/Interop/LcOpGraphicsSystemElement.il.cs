/*
 * Wraps a native graphics-system element as an LcOpElement subclass. The static Create, GetClass
 * and GetElementClassName hide the base versions and forward to the native statics, wrapping
 * pointers with eEXTERNAL ownership and no parent. GetNativePtr returns the typed native pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Data;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public class LcOpGraphicsSystemElement : LcOpElement
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpGraphicsSystemElement(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpGraphicsSystemElement wrapper = new LcOpGraphicsSystemElement(ref reserved);
      NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override unsafe bool IsReadOnly => false;

    internal unsafe global::LcOpGraphicsSystemElement* GetNativePtr()
    {
      // The handle is read before KeepAlive, keeping the wrapper reachable until then.
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOpGraphicsSystemElement*) nativeThis;
    }

    public static unsafe new LcOpElement Create()
    {
      // Returned as the base LcOpElement type, not as LcOpGraphicsSystemElement.
      return LcOpElement.InternalCreator(new IntPtr(global::LcOpGraphicsSystemElement.Create()),
          NativeHandleOwnership.eEXTERNAL, null);
    }

    public static unsafe new LcOpElementClass GetClass()
    {
      // Wraps the native class descriptor with no parent handle.
      return LcOpElementClass.InternalCreator(new IntPtr(global::LcOpGraphicsSystemElement.GetClass()),
          NativeHandleOwnership.eEXTERNAL, null);
    }

    public static unsafe new string GetElementClassName()
    {
      // The native name is an ASCII char pointer and is turned into a string by MarshalFromAscii.
      sbyte* native = global::LcOpGraphicsSystemElement.GetElementClassName();
      return NativeHandleImpl.MarshalFromAscii((IntPtr) native);
    }
  }
}

/*
 * Wraps a native LcOpCommentElement in the shared LcOpElement handle machinery. It adds static
 * entry points that create a native instance, fetch its class object and read that class's name.
 * Created and class objects are wrapped with eEXTERNAL ownership, so these wrappers point at
 * native memory without being responsible for freeing it.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using System.Security.Permissions;

  #region LcOpCommentElement

  public class LcOpCommentElement : LcOpElement
  {
    #region Protected Constructors

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOpCommentElement(
      ref NativeHandleInit init
      ) : base( ref init )
    {
    }

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )] [EditorBrowsable( EditorBrowsableState.Never )]
    public static new NativeHandle InternalFactory(
      ref NativeHandleInit reserved
      )
    {
      var result = new LcOpCommentElement(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    #endregion

    #region Internal Properties

    public override bool IsReadOnly
    {
      [return: MarshalAs( UnmanagedType.U1 )] get
      {
        return false;
      }
    }

    #endregion

    #region Internal Methods

    internal unsafe global::LcOpCommentElement* GetNativePtr()
    {
      // Keeping the wrapper reachable up to the handle read stops finalization from cleaning up
      // the handle in the middle of the read; a caller that uses the returned pointer later must
      // keep the wrapper alive itself.
      var result = ( global::LcOpCommentElement* )NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return result;
    }

    public static unsafe LcOpElement Create()
    {
      var result = LcOpElement.InternalCreator((IntPtr)NativeFunctions.LcOpCommentElement_Static_Create(), NativeHandleOwnership.eEXTERNAL, null);
      return result;
    }

    public static unsafe LcOpElementClass GetClass(
      )
    {
      var result = LcOpElementClass.InternalCreator((IntPtr)NativeFunctions.LcOpCommentElement_GetClassObj(), NativeHandleOwnership.eEXTERNAL, null);
      return result;
    }

    public static unsafe string GetElementClassName()
    {
      // Reads the first 64-bit field of the native class object as the address of an ASCII string
      // and converts that string to a managed one.
      var result = NativeHandleImpl.MarshalFromAscii(*( long* )NativeFunctions.LcOpCommentElement_GetClassObj());
      return result;
    }
    #endregion
  }
  #endregion
}

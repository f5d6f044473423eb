/*
 * Wraps a native texture-space element, derived from the path-dictionary element wrapper, with
 * static access to its element class. Create and GetClass wrap the pointers from tnl and tnk with
 * eEXTERNAL ownership and no owner. GetElementClassName reads the same tnk record directly to
 * produce a name string.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Drawing;
  using System.Windows;
  using Autodesk.Pelvotor.Api.DocumentParts;
  using Autodesk.Pelvotor.Api.Interop.ComApi;
  using Autodesk.Pelvotor.Api.Plugins;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  using Point = System.Windows.Point;

  public class LcOpTextureSpaceElement : LcOpPathDictElement
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected unsafe LcOpTextureSpaceElement( ref NativeHandleInit init ) : base( ref init ) {}
#pragma warning restore 1591

    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public unsafe static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      // The new wrapper takes ownership through GetOwnership before it leaves the factory.
      LcOpTextureSpaceElement newRet = new LcOpTextureSpaceElement( ref reserved );
      NativeHandleImpl.GetOwnership( newRet );
      return newRet;
    }
#pragma warning restore 1591

    /// <summary>
    /// One-byte marshalled getter that always reports false.
    /// </summary>
    public override bool IsReadOnly { [return: global::System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]get { return (bool)( false ); } }

    internal unsafe global::LcOpTextureSpaceElement* GetNativePtr()
    {
      void *thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );
      return (global::LcOpTextureSpaceElement*) thisPtr;
    }

    public unsafe static  LcOpElement Create( )
    {

      // Returned as the base LcOpElement, so code needing LcOpTextureSpaceElement members must
      // cast.
      IntPtr nativeElement = (IntPtr)NativeFunctions.tnl();

      LcOpElement toReturn = LcOpElement.InternalCreator( ( System.IntPtr ) nativeElement, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null );


      return toReturn;
    }

    public unsafe static LcOpElementClass GetClass( )
    {

      IntPtr nativeClass = (IntPtr)NativeFunctions.tnk();

      LcOpElementClass toReturn = LcOpElementClass.InternalCreator( ( System.IntPtr ) nativeClass, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null );


      return toReturn;
    }

    public unsafe static string GetElementClassName( )
    {

      // Calls tnk again rather than GetClass, so no wrapper is made. The first 64-bit field of the
      // class record goes to MarshalFromAscii.
      void* classPtr = (void*)NativeFunctions.tnk();

      string toReturn = NativeHandleImpl.MarshalFromAscii(*(long*)classPtr);


      return toReturn;
    }
  }
}

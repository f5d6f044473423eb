/*
 * Wraps a native lights element and adds static entry points around it. Create, GetClass and the
 * four Make...Light methods each call one NativeFunctions entry, wrap the returned pointer through
 * an InternalCreator with eEXTERNAL ownership and no owner, and return it. GetElementClassName
 * reads the same class record that GetClass wraps, and CanAddType forwards a type code.
 * GetLightList is the only instance call, and it checks this wrapper before reaching its native
 * pointer.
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

  public class LcOpLightsElement : LcOpSavedItemsElement
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected unsafe LcOpLightsElement( ref NativeHandleInit init ) : base( ref init ) {}
#pragma warning restore 1591

    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public unsafe static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOpLightsElement newRet = new LcOpLightsElement( ref reserved );
      NativeHandleImpl.GetOwnership( newRet );
      return newRet;
    }
#pragma warning restore 1591

    /// <summary>
    /// Marshalled as a one-byte boolean and always false for this type.
    /// </summary>
    public override bool IsReadOnly { [return: global::System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]get { return (bool)( false ); } }

    internal unsafe global::LcOpLightsElement* GetNativePtr()
    {
      void *thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );
      return (global::LcOpLightsElement*) thisPtr;
    }

    public unsafe static  LcOpElement Create( )
    {

      // The result is typed only as the base LcOpElement, so lights members such as GetLightList
      // need a cast.
      IntPtr nativeElement = (IntPtr)NativeFunctions.toz();

      LcOpElement toReturn = LcOpElement.InternalCreator( ( System.IntPtr ) nativeElement, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null );


      return toReturn;
    }

    public unsafe static LcOpElementClass GetClass( )
    {

      IntPtr nativeClass = (IntPtr)NativeFunctions.toy();

      LcOpElementClass toReturn = LcOpElementClass.InternalCreator( ( System.IntPtr ) nativeClass, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null );


      return toReturn;
    }

    public unsafe static string GetElementClassName( )
    {

      // Uses the same toy call as GetClass but does not wrap the record. It reads the record's
      // first 64-bit field and passes that value to MarshalFromAscii to build the name.
      void* classPtr = (void*)NativeFunctions.toy();

      string toReturn = NativeHandleImpl.MarshalFromAscii(*(long*)classPtr);


      return toReturn;
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe static bool CanAddType( int type )
    {
      // The int is passed through unchanged, and the answer comes only from tox.
      bool canAdd = NativeFunctions.tox((int)type);

      bool toReturn = canAdd;

      GC.KeepAlive( type );
      return toReturn;
    }

    public unsafe GroupItem GetLightList( )
    {
      // RuntimeChecks is called with true before the handle is used, as in the getters of the
      // texture-space wrappers, whose setters pass false.
      NativeHandleImpl.RuntimeChecks( this, true );

      void* thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );


      // Unlike the static creators, this passes the element itself as the last InternalCreator
      // argument, so the returned GroupItem is created with a reference to its lights element.
      GroupItem toReturn = GroupItem.InternalCreator( ( System.IntPtr ) NativeFunctions.too((global::LcOpLightsElement*)thisPtr), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this );


      return toReturn;
    }

    public unsafe static LcOpLightItem MakePointLight( )
    {

      // The Make...Light methods differ only in the native entry they call (tok, toj, toi, toh).
      // Each returns its result typed as the LcOpLightItem base.
      IntPtr nativeLight = (IntPtr)NativeFunctions.tok();

      LcOpLightItem toReturn = LcOpLightItem.InternalCreator( ( System.IntPtr ) nativeLight, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null );


      return toReturn;
    }

    public unsafe static LcOpLightItem MakeSpotLight( )
    {

      IntPtr nativeLight = (IntPtr)NativeFunctions.toj();

      LcOpLightItem toReturn = LcOpLightItem.InternalCreator( ( System.IntPtr ) nativeLight, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null );


      return toReturn;
    }

    public unsafe static LcOpLightItem MakeDistantLight( )
    {

      IntPtr nativeLight = (IntPtr)NativeFunctions.toi();

      LcOpLightItem toReturn = LcOpLightItem.InternalCreator( ( System.IntPtr ) nativeLight, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null );


      return toReturn;
    }

    public unsafe static LcOpLightItem MakeWebLight( )
    {

      IntPtr nativeLight = (IntPtr)NativeFunctions.toh();

      LcOpLightItem toReturn = LcOpLightItem.InternalCreator( ( System.IntPtr ) nativeLight, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null );


      return toReturn;
    }
  }
}

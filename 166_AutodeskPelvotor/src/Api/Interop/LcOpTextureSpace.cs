/*
 * Base wrapper for native texture spaces, plus static helpers for mapping and face-direction
 * values. CreateTextureSpace turns a mapping choice into a new native texture space. The other
 * helpers translate between axis directions and per-face UV direction ids, or give the text for
 * such an id. Every helper converts enums by plain numeric cast in both directions, so managed and
 * native enum members must share the same numeric values.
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

  public partial class LcOpTextureSpace : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected unsafe LcOpTextureSpace( ref NativeHandleInit init ) : base( ref init ) {}
#pragma warning restore 1591

    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public unsafe static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOpTextureSpace newRet = new LcOpTextureSpace( ref reserved );
      NativeHandleImpl.GetOwnership( newRet );
      return newRet;
    }
#pragma warning restore 1591

    public override bool IsReadOnly { [return: global::System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]get { return (bool)( false ); } }

    internal unsafe global::LcOpTextureSpace* GetNativePtr()
    {
      void *thisPtr = ( void * ) this.m_handle;
      System.GC.KeepAlive( this );
      return (global::LcOpTextureSpace*) thisPtr;
    }

    public unsafe static LcOpTextureSpace CreateTextureSpace( LcOpTextureSpaceTextureSpaceMapping mapping )
    {
      // This is a plain cast: a managed member with value 2 reaches tof as native value 2,
      // whatever its name, so both enums must stay in step.
      global::LcOpTextureSpace.TextureSpaceMapping nativeMapping = (global::LcOpTextureSpace.TextureSpaceMapping)(mapping);
      global::LcOpTextureSpace* nativeSpace = (global::LcOpTextureSpace*)NativeFunctions.tof((global::LcOpTextureSpace.TextureSpaceMapping)(nativeMapping));

      // Wrapped with eEXTERNAL ownership and no owner, the same way the element factories wrap
      // their results.
      LcOpTextureSpace toReturn = InternalCreator( ( System.IntPtr ) nativeSpace, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null );

      GC.KeepAlive( mapping );
      return toReturn;
    }

    public unsafe static string GetUVDirectionEachFaceString( LcOpTextureSpaceUVDirectionEachFace id )
    {
      global::LcOpTextureSpace.UVDirectionEachFace nativeId = (global::LcOpTextureSpace.UVDirectionEachFace)(id);
      char* nativeText = (char*)NativeFunctions.toe((global::LcOpTextureSpace.UVDirectionEachFace)(nativeId));

      // new string(char*) copies characters up to the first null character, so the native text
      // must be null-terminated UTF-16.
      string toReturn = new string( (char *)nativeText);

      GC.KeepAlive( id );
      return toReturn;
    }

    public static LcOpTextureSpaceUVDirectionEachFace GetUVDirectionEachFace( LcOpTextureSpaceAxisDirection udir, LcOpTextureSpaceAxisDirection vdir )
    {
      global::LcOpTextureSpace.AxisDirection nativeUdir = (global::LcOpTextureSpace.AxisDirection)(udir);
      global::LcOpTextureSpace.AxisDirection nativeVdir = (global::LcOpTextureSpace.AxisDirection)(vdir);
      // tod maps the pair of U and V axes to one per-face id. GetUDirection and GetVDirection take
      // ids of that same type and ask toc and tob for each axis back.
      global::LcOpTextureSpace.UVDirectionEachFace nativeFace = NativeFunctions.tod((global::LcOpTextureSpace.AxisDirection)(nativeUdir) ,(global::LcOpTextureSpace.AxisDirection)(nativeVdir));

      // The native result is cast back by value, so a native id with no matching managed member
      // still comes through as an unnamed numeric value.
      LcOpTextureSpaceUVDirectionEachFace toReturn = (LcOpTextureSpaceUVDirectionEachFace)nativeFace;

      GC.KeepAlive( udir );
      GC.KeepAlive( vdir );
      return toReturn;
    }

    public static LcOpTextureSpaceAxisDirection GetUDirection( LcOpTextureSpaceUVDirectionEachFace id )
    {
      global::LcOpTextureSpace.UVDirectionEachFace nativeId = (global::LcOpTextureSpace.UVDirectionEachFace)(id);
      global::LcOpTextureSpace.AxisDirection nativeAxis = NativeFunctions.toc((global::LcOpTextureSpace.UVDirectionEachFace)(nativeId));

      LcOpTextureSpaceAxisDirection toReturn = (LcOpTextureSpaceAxisDirection)nativeAxis;

      GC.KeepAlive( id );
      return toReturn;
    }

    public static LcOpTextureSpaceAxisDirection GetVDirection( LcOpTextureSpaceUVDirectionEachFace id )
    {
      global::LcOpTextureSpace.UVDirectionEachFace nativeId = (global::LcOpTextureSpace.UVDirectionEachFace)(id);
      // Mirrors GetUDirection but asks tob for the V axis.
      global::LcOpTextureSpace.AxisDirection nativeAxis = NativeFunctions.tob((global::LcOpTextureSpace.UVDirectionEachFace)(nativeId));

      LcOpTextureSpaceAxisDirection toReturn = (LcOpTextureSpaceAxisDirection)nativeAxis;

      GC.KeepAlive( id );
      return toReturn;
    }
  }
}

/*
 * Wraps a native three-component color behind a managed, read-only class that formats, hashes,
 * compares and converts it. Reads go through GetValue, direct pointer reads or native calls, and
 * are followed by GC.KeepAlive so the wrapper stays reachable while its native pointer is in use.
 * Instances come from InternalCreator, which packs pointer, ownership and parent into a
 * NativeHandleInit for InternalFactory. An externally owned pointer is rebuilt into a fresh
 * 24-byte native block that the wrapper then owns. InternalCleanup releases the native side
 * according to ownership and then zeroes the handle. Defining CODE_ANALYSIS keeps the
 * SuppressMessage attributes, which are conditional on that symbol.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api {
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using Nw = Autodesk.Pelvotor.Api;
    
    
    /// <summary>
    ///RGB Color values in the range [0,1].
    ///
    ///Elements are accessed using the indexer (color[i]), where
    ///0 is R, 1 is G, and 2 is B. 
    ///</summary>
    public partial class Color : NativeHandle
    {
      /// <summary>
      /// Returns "Disposed" for a released handle. Otherwise it reads the channels and prints them
      /// in R, G, B order with three decimals in the current culture, e.g. (1, 0.5, 0) becomes
      /// "RGB(1.000,0.500,0.000)" where the decimal separator is a period.
      /// </summary>
      public override System.String ToString() {
        if ( IsDisposed ) {
          return "Disposed";
        }
        System.ValueType blue = ( System.ValueType )( GetValue( ( int )( 2 ) ) );
        System.ValueType green = ( System.ValueType )( GetValue( ( int )( 1 ) ) );
        System.ValueType red = ( System.ValueType )( GetValue( ( int )( 0 ) ) );
        const System.String format = "RGB({0:F3},{1:F3},{2:F3})";
        System.String result = string.Format( (System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture, format, (System.Object)red, (System.Object)green, (System.Object)blue );
        // Keeps the wrapper reachable until all three native reads and the formatting are done.
        GC.KeepAlive( ( System.Object )( this ) );
        return result;
      }
      /// <summary>
      /// Each channel is scaled by 255 and truncated, then R goes in bits 0-7, G in 8-15 and B in
      /// 16-23. For example, (1, 0.5, 0) gives 255 | (127 &lt;&lt; 8) = 32767. A disposed color
      /// hashes to 0.
      /// </summary>
      public override int GetHashCode() {
        if ( IsDisposed ) {
          return 0;
        }
        int hash = ( int )( ( double )( GetValue( ( int )( 0 ) ) ) * ( double )( 255 ) );
        hash = hash | ( ( int )( ( double )( GetValue( ( int )( 1 ) ) ) * ( double )( 255 ) ) << ( int )( 8 ) );
        hash = hash | ( ( int )( ( double )( GetValue( ( int )( 2 ) ) ) * ( double )( 255 ) ) << ( int )( 16 ) );
        return hash;
      }
      public System.Double this[int index] {
        get {
          return GetValue( ( int )( index ) );
        }
      }
      /// <summary>
      /// The arithmetic operators delegate to instance methods on the color operand. Both scalar
      /// orders of * call the same Multiply.
      /// </summary>
      public static Color operator +( Color value1, Color value2 ) {
        return value1.Add( value2 );
      }
      public static Color operator -( Color value1, Color value2 ) {
        return value1.Subtract( value2 );
      }
      public static Color operator *( System.Double intensity, Color color ) {
        return color.Multiply( intensity );
      }
      public static Color operator *( Color color, System.Double intensity ) {
        return color.Multiply( intensity );
      }
      /// <summary>
      /// The queue flag picks DeleteOnAnyThread over DeleteOnAppThread. Whatever the ownership, the
      /// handle is set to zero at the end.
      /// </summary>
      [EditorBrowsable( EditorBrowsableState.Never )]
      protected override void InternalCleanup( [MarshalAs( UnmanagedType.U1 )]System.Boolean queue ) {
        unsafe{
          // A queued cleanup of an eEXTERNAL color throws, since the message expects cleanup to be
          // suppressed for that ownership.
          if ( queue && ( ( ( NativeHandleOwnership )( NativeHandleImpl.GetOwnership( ( NativeHandle )( this ) ) ) ) == ( NativeHandleOwnership.eEXTERNAL ) ) ) {
            throw new System.InvalidOperationException( "Internal error: !Api::Color should be supressed for eEXTERNAL" );
          }
          LcLColor3f* handleIn = ( LcLColor3f* )( ( ( ( global::System.IntPtr )( NativeHandleImpl.GetHandle( ( NativeHandle )( this ) ) ) ) ).ToPointer() );
          GC.KeepAlive( ( object )( this) );
          LcLColor3f* ptr = ( LcLColor3f* )( ( ( ( global::System.IntPtr )( handleIn ) ) ).ToPointer() );
          if ( null != ptr ) {
            NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership( ( NativeHandle )( this ) );
            // Only wrapper-owned and ref-counted handles delete the native color. eEXTERNAL and
            // other ownerships leave that memory untouched.
            if ( ( ( ownership == (NativeHandleOwnership.eWRAPPER) ) || ( ownership == (NativeHandleOwnership.eREF_COUNTED) ) ) ) {
              if (queue) {
                HandleHandleOps.DeleteOnAnyThread((LcLColor3f*)((global::System.IntPtr)(handleIn)).ToPointer());
              }
              else {
                HandleHandleOps.DeleteOnAppThread((LcLColor3f*)((global::System.IntPtr)(handleIn)).ToPointer());
              }
            }
            else {
              // For a weak reference only the weak-reference handle is released, never the color
              // it points to.
              if ( NativeHandleOwnership.eWEAK_REFERENCE == ownership ) {
                if ( queue ) {
                  LcUWeakReferenceHandle* weakrefptr = ( LcUWeakReferenceHandle* )( ( ( global::System.IntPtr )( NativeHandleImpl.GetWeakRef( ( NativeHandle )( this ) ) ) ).ToPointer() );
                  if ( weakrefptr != null ) {
                    // The stored weak reference is cleared before it is deleted, so the wrapper no
                    // longer holds the pointer being freed.
                    NativeHandleImpl.SetWeakRef( ( NativeHandle )( this ), ( global::System.IntPtr )( 0 ) );
                    WeakRefHandleOps.DeleteOnAnyThread( weakrefptr );
                  }
                }
                else {
                  NativeHandleImpl.CleanupAnyWeakRef( ( NativeHandle )( this ) );
                }
              }
            }
          }
          // Zeroing the handle means later reads through GetHandle see null instead of freed
          // memory.
          IntPtr handleOther = ( global::System.IntPtr )( 0 );
          NativeHandleImpl.SetHandle( ( NativeHandle )( this ), handleOther );
          GC.KeepAlive( ( object )( this) );
        }
      }
      /// <summary>
      /// Only reachable through InternalFactory or subclasses, and simply hands the init block to
      /// NativeHandle.
      /// </summary>
      [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
      [EditorBrowsable( EditorBrowsableState.Never )]
      protected Color( ref NativeHandleInit init ):base( ref init ){
      }
      /// <summary>
      /// Converts eEXTERNAL input into an owned copy: it allocates 24 bytes, equal to three 8-byte
      /// doubles, and builds a color there from the external pointer. The result is marked eWRAPPER
      /// so InternalCleanup will delete it. Other ownerships pass through unchanged.
      /// </summary>
      [EditorBrowsable( EditorBrowsableState.Never )]
      [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
      public static unsafe NativeHandle InternalFactory( ref NativeHandleInit reserved ) {
        if ( NativeHandleOwnership.eEXTERNAL == reserved.Ownership ) {
          LcLColor3f* ptype = (LcLColor3f*)NativeMethods.@new(24);
          bool ownershiptransferred = false;
          LcLColor3f* native;
          try {
            if ( ptype != null ) {
              native = NumericFactories.Color( ptype, ( LcLColor3f* )( reserved.NativePtr ) );
            }
            else {
              // A failed allocation leaves a null native pointer rather than throwing.
              native = null;
            }
            // The flag is set only once NumericFactories.Color returns. If that call throws, the
            // finally block frees the 24-byte block instead of leaking it.
            ownershiptransferred = true;
          }
          finally {
            if ( ownershiptransferred == false ) {
              NativeMethods.delete((LcLColor3f*)ptype, 24);
            }
          }
          reserved.NativePtr = ( native );
          reserved.Ownership = ( NativeHandleOwnership.eWRAPPER );
        }
        Color result = new Color( ref ( reserved ) );
        NativeHandleImpl.GetOwnership( result );
        return( result );
      }
      /// <summary>
      /// Every member shown only reads the native value, so callers are told the color cannot be
      /// changed.
      /// </summary>
      public override System.Boolean IsReadOnly {
        [return: MarshalAs( UnmanagedType.U1 )]
        get {
          return true;
        }
      }
      /// <summary>
      /// A null native pointer yields null rather than a wrapper. Otherwise pointer, ownership and
      /// parent are passed to InternalFactory.
      /// </summary>
      [EditorBrowsable( EditorBrowsableState.Never )]
      public static unsafe Color InternalCreator( System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent ) {
        LcLColor3f* handle = ( LcLColor3f* )( ( ( global::System.IntPtr )( handleIn ) ).ToPointer() );
        if ( null == handle ) {
          return null;
        }
        NativeHandleInit reserved = new NativeHandleInit();
        reserved.NativePtr = handle;
        reserved.Ownership = ownership;
        reserved.Source = parent;
        return InternalFactory( ref ( reserved ) ) as Color;
      }
      /// <summary>
      /// Checks run in this order: null or non-Color, either side disposed, same object, same
      /// native pointer, then a native value comparison. Because the disposed test comes before
      /// ReferenceEquals, a disposed color compares unequal even to itself.
      /// </summary>
      [return: MarshalAs( UnmanagedType.U1 )]
      public override unsafe System.Boolean Equals( System.Object obj ) {
        if ( null == obj ) {
          return false;
        }
        Color other = obj as Color;
        if ( (object)other == null ) {
          return false;
        }
        if ( IsDisposed ) {
          return false;
        }
        if ( other.IsDisposed ) {
          GC.KeepAlive( ( System.Object )( this ) );
          return false;
        }
        if ( ReferenceEquals( this, other ) ) {
          return true;
        }
        LcLColor3f* otherPtr = ( LcLColor3f* )( ( ( global::System.IntPtr )( NativeHandleImpl.GetHandle( ( NativeHandle )( other ) ) ) ).ToPointer() );
        if ( GetNativePtr() == otherPtr ) {
          return true;
        }
        System.Boolean result = NativeMethods.ColorEquals( GetNativePtr(), otherPtr);
        GC.KeepAlive( ( object )( this ) );
        return result;
      }
      /// <summary>
      /// Returns the raw handle without the RuntimeChecks that the public getters perform.
      /// </summary>
      internal unsafe LcLColor3f* GetNativePtr() {
        LcLColor3f* result = ( LcLColor3f* )( ( ( global::System.IntPtr )( NativeHandleImpl.GetHandle( ( NativeHandle )( this ) ) ) ).ToPointer() );
        GC.KeepAlive( ( object )( this ) );
        return( result );
      }
      /// <summary>
      /// Reads the first double stored at the handle address directly, with no native call.
      /// </summary>
      private unsafe double GetR() {
        NativeHandleImpl.RuntimeChecks( ( NativeHandle )( this ), ( System.Boolean )( true ) );
        double* result = ( double* )( ( ( global::System.IntPtr )( NativeHandleImpl.GetHandle( ( NativeHandle )( this ) ) ) ).ToPointer() );
        double _result = *( result );
        GC.KeepAlive( ( object )( this ) );
        return( _result );
      }
      public System.Double R {
        get {
          return GetR()  ;
        }
      }
      public double G {
        get {
          return GetG()  ;
        }
      }
      public double B {
        get {
          return GetB()  ;
        }
      }
      /// <summary>
      /// The index is passed to native code as given. Clamping to a byte happens there, not in this
      /// method.
      /// </summary>
      public unsafe byte GetClampedByteValue( int index ) {
        NativeHandleImpl.RuntimeChecks( ( NativeHandle )( this ), ( System.Boolean )( true ) );
        LcLColor3f* native = ( LcLColor3f* )( ( ( global::System.IntPtr )( NativeHandleImpl.GetHandle( ( NativeHandle )( this ) ) ) ).ToPointer() );
        byte result = NativeMethods.GetClampedByte( native, index );
        GC.KeepAlive( ( object )( index ) );
        GC.KeepAlive( ( object )( this ) );
        return result;
      }
      /// <summary>
      /// The vector is created from this color's own pointer under eEXTERNAL ownership, with this
      /// color recorded as its parent.
      /// </summary>
      public unsafe Vector3D ToVector3D() {
        NativeHandleImpl.RuntimeChecks( ( NativeHandle )( this ), ( System.Boolean )( true ) );
        LcLColor3f* native = ( LcLColor3f* )( ( ( global::System.IntPtr )( NativeHandleImpl.GetHandle( ( NativeHandle )( this ) ) ) ).ToPointer() );
        Vector3D result = global::Autodesk.Pelvotor.Api.Vector3D.InternalCreator( ( System.IntPtr )( (LcLColor3f* )( native ) ), ( Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL ), ( NativeHandle )( this ) );
        GC.KeepAlive( ( object )( this ) );
        return result;
      }
      [return: MarshalAs( UnmanagedType.U1 )]
      private unsafe bool GetIsBlack() {
        NativeHandleImpl.RuntimeChecks( ( NativeHandle )( this ), ( System.Boolean )( true ) );
        LcLColor3f* native = ( LcLColor3f* )( ( ( global::System.IntPtr )( NativeHandleImpl.GetHandle( ( NativeHandle )( this ) ) ) ).ToPointer() );
        bool result = NativeMethods.IsBlack( ( LcLColor3f* )( native ));
        GC.KeepAlive( ( object )( this ) );
        return result;
      }
      public bool IsBlack {
        [return: MarshalAs( UnmanagedType.U1 )]
        get {
          return GetIsBlack()  ;
        }
      }
      /// <summary>
      /// Each read calls its factory again; no instance is cached in this class.
      /// </summary>
      public static Color Black {
        get {
          return CreateBlack();
        }
      }
      public static Color White {
        get {
          return CreateWhite();
        }
      }
      public static Color Red {
        get {
          return CreateRed();
        }
      }
      public static Color Green {
        get {
          return CreateGreen();
        }
      }
      public static Color Blue {
        get {
          return CreateBlue();
        }
      }
    }
}

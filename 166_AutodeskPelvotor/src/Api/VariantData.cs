/*
 * VariantData wraps a native value block whose first 32-bit integer is a type tag, and exposes
 * that value to managed code. The type queries read the tag straight from the block. ToString
 * switches on the tag and calls the matching converter. Equality and hashing are passed to native
 * functions once the managed checks are done. Wrappers are built through InternalCreator and
 * InternalFactory, which copy externally owned blocks into a new wrapper-owned block;
 * InternalCleanup releases the block according to its ownership and then zeroes the handle. Native
 * reads are followed by GC.KeepAlive(this) so the wrapper stays reachable while a raw pointer
 * taken from it is still in use.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>Covers the value in a named <see cref="DataProperty"/>.</summary>
    public partial class VariantData : NativeHandle
    {
      #region Appearance
      /// <summary>
      /// Gets the string representation of the object
      /// </summary>
      /// <returns>A <see cref="string"/> value.</returns>
      public override string ToString()
      {
        // A disposed wrapper is reported as "Disposed" before any native read, so ToString can
        // still be called after InternalCleanup has cleared the handle.
        if (IsDisposed)
          return "Disposed";
        // The tag is read once, and each case calls the converter for that type and prefixes the
        // type name. For example, an Int32 holding 42 gives "Int32:42", and a Double holding 1.5
        // gives "Double:1.5" or "Double:1,5" depending on the current culture's decimal separator.
        switch (GetDataType())
        {
            // None carries no payload, so no converter is called.
            case VariantDataType.None:
                return "None";
            case VariantDataType.Double:
                var myDouble = ToDouble();
                // Numeric text uses the current culture, so the same value can print differently
                // on differently configured machines; this output is for display, not for
                // round-tripping.
                var myDoubleString = myDouble.ToString(System.Globalization.CultureInfo.CurrentCulture);
                var rString = "Double:" + myDoubleString;
                // KeepAlive after the converter and formatting keeps the wrapper reachable until
                // the native value has been fully read; every returning case repeats this step.
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.Int32:
                var myInt = ToInt32();
                var myIntString = myInt.ToString(System.Globalization.CultureInfo.CurrentCulture);
                rString = "Int32:" + myIntString;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.Boolean:
                var myBool = ToBoolean();
                var myBoolString = myBool.ToString(System.Globalization.CultureInfo.CurrentCulture);
                rString = "Boolean:" + myBoolString;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.DisplayString:
                // Display text is appended exactly as the converter returns it, with no culture
                // formatting.
                var myDispString = ToDisplayString();
                rString = "DisplayString:" + myDispString;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.DateTime:
                var myDateTime = ToDateTime();
                // The date uses the current culture's default date and time pattern.
                var myDateTimeString = myDateTime.ToString(System.Globalization.CultureInfo.CurrentCulture);
                rString = "DateTime:" + myDateTimeString;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.DoubleLength:
                var myDoubleLength = ToDoubleLength();
                var myDoubleLengthString = myDoubleLength.ToString(System.Globalization.CultureInfo.CurrentCulture);
                rString = "DoubleLength:" + myDoubleLengthString;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.DoubleAngle:
                var myDoubleAngle = ToDoubleAngle();
                var myDoubleAngleString = myDoubleAngle.ToString(System.Globalization.CultureInfo.CurrentCulture);
                rString = "DoubleAngle:" + myDoubleAngleString;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.NamedConstant:
                var myNamedConstant = ToNamedConstant();
                // The named-constant converter can return null, which is written as "<null>"
                // instead of calling ToString on a null reference.
                string myConstString;
                if (myNamedConstant == null)
                    myConstString = "<null>";
                else
                    myConstString = myNamedConstant.ToString();
                rString = "NamedConstant:" + myConstString;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.IdentifierString:
                var myIdentString = ToIdentifierString();
                rString = "IdentifierString:" + myIdentString;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.DoubleArea:
                var myDoubleArea = ToDoubleArea();
                var myDoubleAreaString = myDoubleArea.ToString(System.Globalization.CultureInfo.CurrentCulture);
                rString = "DoubleArea:" + myDoubleAreaString;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.DoubleVolume:
                var myDoubleVolume = ToDoubleVolume();
                var myDoubleVolumeString = myDoubleVolume.ToString(System.Globalization.CultureInfo.CurrentCulture);
                rString = "DoubleVolume:" + myDoubleVolumeString;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.Point3D:
                // Both point kinds are formatted by the point type's own ToString.
                var myPoint3DString = ToPoint3D().ToString();
                rString = "Point3D:" + myPoint3DString;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.Point2D:
                var myPoint2DString = ToPoint2D().ToString();
                rString = "Point2D:" + myPoint2DString;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.Nat32:
                var myNat32 = ToNat32();
                // Nat32, Int64 and Nat64 call the parameterless ToString rather than passing a
                // culture explicitly as the other numeric cases do.
                var myNat32String = myNat32.ToString();
                rString = "Nat32:" + myNat32String;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.Int64:
                var myInt64 = ToInt64();
                var myInt64String = myInt64.ToString();
                rString = "Int64:" + myInt64String;
                GC.KeepAlive(this);
                return rString;
            case VariantDataType.Nat64:
                var myNat64 = ToNat64();
                var myNat64String = myNat64.ToString();
                rString = "Nat64:" + myNat64String;
                GC.KeepAlive(this);
                return rString;
            // A tag matching none of the cases fails the assertion in debug builds; in release
            // builds it returns "unknown" rather than throwing.
            default: Debug.Assert(false);
                GC.KeepAlive(this);
                return "unknown";
        }
      }

      /// <summary>
      /// Gets the hash code for the object.
      /// </summary>
      /// <returns>A <see cref="System.Int32"/> value.</returns>
      public override int GetHashCode()
      {
        // A disposed wrapper hashes to 0 without touching native memory. This matches Equals,
        // which never reports a disposed wrapper as equal to anything.
        if (IsDisposed)
          return 0;
        // Live wrappers take their hash from the native value through CalcHashCode.
        return CalcHashCode();
      }

      #endregion


      #region Static Constructors
      /// <summary>Creates a 3D points value.</summary>
      /// <returns>A <see cref="VariantData"/> value.</returns>
      public static VariantData FromPoint3D(Point3D point)
      {
         // The point is split into its X, Y and Z coordinates, which are passed to the overload
         // that takes them separately.
         return FromPoint3D(point.X, point.Y, point.Z);
      }

      /// <summary>Creates a 2D points value.</summary>
      /// <returns>A <see cref="VariantData"/> value.</returns>
      public static VariantData FromPoint2D(Point2D point)
      {
         // The point is split into its X and Y coordinates, which are passed to the overload that
         // takes them separately.
         return FromPoint2D(point.X, point.Y);
      }
      #endregion


      #region Internal Methods
      /// <summary>
      /// Always reports read-only, whatever the tag or ownership.
      /// </summary>
      public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return true; } }
      /// <summary>
      /// Releases the native block according to the ownership recorded for this wrapper, then
      /// clears the handle. With queue set, an externally owned wrapper is an error and throws.
      /// Without queue, an external wrapper does no native release and only has its handle cleared.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
      {
        if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this) == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL)
          throw new System.InvalidOperationException("Internal error: !Api::VariantData should be supressed for eEXTERNAL");
        // The handle is read first; null means it was already cleared, and only the final reset
        // then runs.
        LcUData* pNative = (LcUData*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
        if (pNative != null)
        {
          var ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
          // Wrapper-owned and ref-counted blocks go through the same release path.
          if( ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED )
          {
              // With queue set, the pointer is handed to NativeFunctions.vqb. Without it, NativeFunctions.uvx is
              // called on the pointer directly.
              if( queue )
              {
                  {
                      // The handle is read again here rather than reusing pNative, and KeepAlive
                      // follows the read.
                      var nat_ptr = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
                      GC.KeepAlive(this);
                      NativeFunctions.vqb((LcUData*)nat_ptr);
                  }
              }
              else
              {
                  // The non-queued path also re-reads and null-checks the handle before passing it
                  // on.
                  pNative = (LcUData*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
                  if( pNative != null )
                  {
                      NativeFunctions.uvx(pNative, 1);
                  }
              }
          }
          else if( ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE )
          {
              // For a weak reference, only the stored weak-reference handle is released, never the
              // value block itself.
              if( queue )
              {
                  var weakRef = (LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
                  if( weakRef != null )
                  {
                      // The stored weak reference is cleared before being passed to ssz, so a
                      // repeated queued cleanup finds null and does not pass the same handle
                      // twice.
                      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, (IntPtr)0);
                      NativeFunctions.ssz(weakRef);
                  }
              }
              else
              {
                  // The non-queued weak-reference release is left entirely to CleanupAnyWeakRef.
                  Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
              }
          }
        }
        // The handle is zeroed on every path that gets this far. Afterwards GetNativePtr returns
        // null, and a second InternalCleanup skips all native release.
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, (IntPtr)0); GC.KeepAlive(this);
      }
      #endregion


      #region Constructors
      /// <summary>
      /// Only passes the prepared init to the base class; InternalFactory is where init is adjusted
      /// before construction.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      protected VariantData(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) {}

      /// <summary>
      /// Builds a wrapper from a filled-in init. An externally owned block is first copied into a
      /// newly allocated block that the wrapper owns. Any other ownership is wrapped around the
      /// given pointer unchanged.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      public static unsafe NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit @reserved)
      {
        // Only eEXTERNAL triggers a copy, so the wrapper never holds a pointer to memory it does
        // not control the lifetime of.
        if (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == ( @reserved.Ownership))
        {
          // A fixed 16-byte block is requested for the copy.
          var pNew = (LcUData*)Module1.sse(16, false).ToPointer();
          try
          {
            if (pNew != null)
            {
              // pTo is the caller's block. The new block's first int, the same slot GetDataType
              // reads as the tag, is set to 0 before ssd is called with both pointers; IsNone
              // treats 0 as None.
              var pTo = (LcUData*)(@reserved.NativePtr);
              ((int*)pNew)[ 0 ] = 0;
              Module1.ssd(pNew, pTo);
            }
          }
          catch
          {
            // If ssd throws, the partly set-up block is handed to the unwind helper with
            // Module1.nmc and the exception is rethrown, so no wrapper is created around it.
            Module1.___CxxCallUnwindDelDtor(&Module1.nmc, (void*)pNew);
            throw;
          }
          // init now points at the copy and records eWRAPPER, so InternalCleanup later takes the
          // wrapper-owned branch for it. The caller's original block is left untouched.
          @reserved.NativePtr = (void*)pNew;
          @reserved.Ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER;
        }
        // The wrapper takes whatever pointer and ownership init holds at this point.
        VariantData @retval = new VariantData(ref @reserved);
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(@retval);
        return @retval;
      }
      #endregion


      #region CreateFrom Methods


      /// <summary>
      /// Entry point for wrapping a raw handle: it fills a NativeHandleInit from the arguments and
      /// sends it through InternalFactory, so external handles are copied as described there.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static unsafe VariantData InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
      {
        LcUData* pNative = (LcUData*)handleIn.ToPointer();
        // A null handle yields a null reference rather than an empty wrapper.
        if( pNative == null ) return null;
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
        init.NativePtr = pNative;
        init.Ownership = ownership;
        // The parent is stored as the init's Source alongside the pointer and ownership.
        init.Source = parent;
        return (VariantData) InternalFactory (ref init);
      }

      /// <summary>Compares the value to an object for equality.</summary>
      /// <returns>A <see cref="System.Boolean"/> value.</returns>
      /// <param name="obj">The object to compare with.</param>

      [return: MarshalAs(UnmanagedType.U1)]
      public override unsafe bool Equals(Object obj)
      {
        // Anything that is null or not a VariantData is unequal before any native access.
        if (null == obj)
          return false;
        var data = obj as VariantData;
        if (data is null)
          return false;
        // Disposal is checked before reference identity, so a disposed wrapper is unequal even to
        // itself: after cleanup, x.Equals(x) returns false.
        if (IsDisposed)
          return false;
        if (data.IsDisposed)
        {
          GC.KeepAlive(this);
          return false; 
        }
        // The same wrapper instance is equal without reading native memory.
        if (ReferenceEquals(this, data))
          return true;
        LcUData* pNative = (LcUData*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(data).ToPointer(); 
        // Two wrappers around the same native block are equal without a native comparison.
        // Otherwise NativeFunctions.vpl decides.
        if (GetNativePtr() == pNative)
          return true;
        // Distinct blocks are compared natively by vpl with this wrapper's pointer first, and its
        // result is returned as is.
        LcUData* myNative = GetNativePtr();
        bool result = NativeFunctions.vpl(myNative, pNative);
        GC.KeepAlive(this);
        return result;
      }
      #endregion

      /// <summary>
      /// Reads the current handle without calling RuntimeChecks; once InternalCleanup has run, it
      /// returns null.
      /// </summary>
      internal unsafe LcUData* GetNativePtr()
      {
        var returnHandle = (LcUData*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        return returnHandle;
      }

     /// <summary>
     /// Gets the data type of variant data.
     /// </summary>
     /// <value>A <see cref="VariantDataType"/> value.</value>
     private unsafe VariantDataType GetDataType()
     {
        // As in each type query below, RuntimeChecks(this, true) runs before the handle is
        // dereferenced.
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        // The tag is the first 32-bit int of the native block, the same slot InternalFactory
        // zeroes. It is cast to VariantDataType without a range check, so an unlisted tag reaches
        // ToString's default case.
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = ((VariantDataType)typeholder[ 0 ]); GC.KeepAlive(this); return @retval;
     }

     /// <summary>
     /// Gets the data type of variant data.
     /// </summary>
     /// <value>A <see cref="VariantDataType"/> value.</value>
    public VariantDataType DataType
     {
      // Public form of GetDataType; each read goes back to native memory, so no value is cached in
      // the wrapper.
      get
      {
        return (GetDataType());
     }
    }

     /// <summary>
     /// Tests the tag against the literal 0 rather than against a named enum member.
     /// </summary>
     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool GetIsNone()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == 0 ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.None"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsNone
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (GetIsNone());
     }
    }

     /// <summary>
     /// The tag is cast to the native LcUData.Type enum, and any of five double kinds counts as a
     /// float. The single-kind checks below compare against VariantDataType values instead.
     /// </summary>
     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool IsAnyFloat()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        switch ((LcUData.Type)typeholder[0])
        {
            case LcUData.Type.eDOUBLE_INTERNAL:
            case LcUData.Type.eDOUBLE_LENGTH:
            case LcUData.Type.eDOUBLE_ANGLE:
            case LcUData.Type.eDOUBLE_AREA:
            case LcUData.Type.eDOUBLE_VOLUME:
                var @retval = 1; GC.KeepAlive(this); return @retval != 0;
            // Every other tag, including integers, strings, points and None, gives false.
            default: var @retval2 = 0;  GC.KeepAlive(this); 
                    return @retval2 != 0;
        }
     }

     /// <summary>
     /// Value is one of double type.
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsAnyDouble
     {
      // Covers all five double kinds. For example, a DoubleAngle value gives IsAnyDouble true but
      // IsDouble false.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (IsAnyFloat());
     }
    }

     /// <summary>
     /// Matches only the plain Double tag; the length, area, volume and angle kinds are separate
     /// tags and give false here.
     /// </summary>
     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool IsFloat()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.Double ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.Double"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsDouble
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (IsFloat());
     }
    }

     /// <summary>
     /// Like each single-kind check that follows, this needs an exact tag match, so only one
     /// VariantDataType value gives true.
     /// </summary>
     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool IsLinearFloat()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.DoubleLength ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.DoubleLength"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsDoubleLength
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (IsLinearFloat());
     }
    }

     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool IsAreaFloat()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.DoubleArea ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.DoubleArea"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsDoubleArea
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (IsAreaFloat());
     }
    }

     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool IsVolumeFloat()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.DoubleVolume ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.DoubleVolume"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsDoubleVolume
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (IsVolumeFloat());
     }
    }

     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool IsAngularFloat()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.DoubleAngle ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.DoubleAngle"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsDoubleAngle
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (IsAngularFloat());
     }
    }

     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool GetIsInt32()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.Int32 ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.Int32"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsInt32
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (GetIsInt32());
     }
    }

     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool GetIsBoolean()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.Boolean ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.Boolean"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsBoolean
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (GetIsBoolean());
     }
    }

     /// <summary>
     /// Matches IdentifierString only; display strings are matched separately by IsWideString.
     /// </summary>
     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool IsString()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.IdentifierString ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.IdentifierString"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsIdentifierString
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (IsString());
     }
    }

     /// <summary>
     /// Matches DisplayString only, so a value is never both an identifier string and a display
     /// string.
     /// </summary>
     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool IsWideString()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.DisplayString ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.DisplayString"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsDisplayString
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (IsWideString());
     }
    }

     /// <summary>
     /// Matches the DateTime tag only.
     /// </summary>
     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool IsTime()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.DateTime ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.DateTime"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsDateTime
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (IsTime());
     }
    }

     /// <summary>
     /// Matches the NamedConstant tag only.
     /// </summary>
     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool IsName()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.NamedConstant ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.NamedConstant"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsNamedConstant
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (IsName());
     }
    }

     /// <summary>
     /// Point3D and Point2D are separate tags, so a 2D point gives false here.
     /// </summary>
     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool GetIsPoint3D()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.Point3D ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.Point3D"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsPoint3D
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (GetIsPoint3D());
     }
    }

     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool GetIsPoint2D()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.Point2D ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.Point2D"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsPoint2D
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (GetIsPoint2D());
     }
    }

     /// <summary>
     /// Nat32 and Int32 are distinct tags, so an Int32 value gives IsNat32 false and IsInt32 true.
     /// </summary>
     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool GetIsNat32()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.Nat32 ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.Nat32"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsNat32
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (GetIsNat32());
     }
    }

     /// <summary>
     /// Nat64 and Int64 are likewise distinct tags with separate checks.
     /// </summary>
     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool GetIsNat64()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.Nat64 ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.Nat64"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsNat64
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (GetIsNat64());
     }
    }

     [return: MarshalAs(UnmanagedType.U1)]
     private unsafe bool GetIsInt64()
     {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
        var typeholder = (int*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
        GC.KeepAlive(this);
        var @retval = typeholder[0] == (int)VariantDataType.Int64 ? 1 : 0; GC.KeepAlive(this); return @retval != 0;
     }

     /// <summary>
     /// Value is <see cref="VariantDataType.Int64"/>
     /// </summary>
     /// <value>A <see cref="System.Boolean"/> value.</value>
    public bool IsInt64
     {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return (GetIsInt64());
     }
    }

     /// <summary>Name of this element in the XML persisted form.</summary>
     /// <returns>A <see cref="System.String"/> value.</returns>
     public static unsafe System.String ElementName()
     {
        // A new managed string is built on each call from the pointer that vpt returns.
        return (new System.String(NativeFunctions.vpt()));
     }

     /// <summary>Name of any XML attributes in the XML persisted form.</summary>
     /// <returns>A <see cref="System.String"/> value.</returns>
     public static unsafe System.String XmlAttribName()
     {
        // Built the same way as ElementName, from the pointer that vps returns.
        return (new System.String(NativeFunctions.vps()));
     }

     /// <summary>
     /// Runs the runtime checks and takes the hash from vpo. GetHashCode skips this method for
     /// disposed wrappers, but a direct internal call gets no such guard before RuntimeChecks.
     /// </summary>
     internal unsafe int CalcHashCode()
     {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var nat_ptr = (void*)(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
      GC.KeepAlive(this);
      var @retval = NativeFunctions.vpo((LcUData*)nat_ptr); GC.KeepAlive(this); return @retval;
     }

    }
}

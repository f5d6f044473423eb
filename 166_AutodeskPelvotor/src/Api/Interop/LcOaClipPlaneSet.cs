/*
 * Wraps a pointer to a native clip plane set in a NativeHandle and exposes its queries and edits
 * as instance methods. Wrappers are built by InternalFactory or InternalCreator, and the ownership
 * kind recorded there decides what InternalCleanup does with the pointer; unless it throws,
 * cleanup ends by zeroing the stored handle. The clip-plane methods from GetMode onward first call
 * NativeHandleImpl.RuntimeChecks, with true for queries and false for methods that change the set
 * or hand out a plane through Edit. They then reject null or disposed wrapper arguments where
 * required, pass raw pointers to one NativeFunctions entry point, and call GC.KeepAlive on the
 * wrappers they used. The CODE_ANALYSIS define lets the SuppressMessage attributes below take
 * effect, because that attribute is conditional on this symbol.
 */
#define CODE_ANALYSIS
namespace Autodesk.Pelvotor.Api.Interop
{
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Api;
using Internal.ApiImplementation;
public class LcOaClipPlaneSet  : NativeHandle
{
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/IDisposable_Members/Dispose[@name="InternalCleanup"]/*' />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup(
        [MarshalAs(UnmanagedType.U1)] bool queue)
    {
        // The queued path is not allowed for an eEXTERNAL handle and throws before anything is
        // touched. The check comes ahead of the handle test, so it fires even when the handle is
        // already zero.
        if ((queue) && 
            (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
        {
            System.String message = "Internal error: !Api::Interop::LcOaClipPlaneSet should be supressed for eEXTERNAL";
            throw new System.InvalidOperationException(message);
        }
        // A zero handle skips the ownership switch and only gets re-zeroed below, so a second
        // non-queued cleanup makes no native call.
        if (System.IntPtr.Zero != NativeHandleImpl.GetHandle(this))
        {
            NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
            // eEXTERNAL has no case here, so an externally owned pointer is never passed to a
            // native cleanup call and is only dropped from the wrapper.
            switch (ownership)
            {
                // Wrapper-owned and ref-counted pointers share one path. The queued form goes to
                // rhe, and the immediate form goes to rhd with a second argument of 1.
                case NativeHandleOwnership.eWRAPPER:
                case NativeHandleOwnership.eREF_COUNTED:
                    {
                        if (queue)
                        {
                            NativeFunctions.rhe(
                                (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer());
                        }
                        else
                        {
							var handle = NativeHandleImpl.GetHandle(this);
							if (handle != System.IntPtr.Zero) {
	                            NativeFunctions.rhd(
	                                (global::LcOaClipPlaneSet *) handle.ToPointer(), 1);
							}
                        }
                        break;
                    }
                // For a weak reference, the stored weak-reference pointer is handled rather than
                // the main handle.
                case NativeHandleOwnership.eWEAK_REFERENCE:
                    {
                        if (queue)
                        {
                             global::LcUWeakReferenceHandle* wkref =
                                 (global::LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
	                         if (null != wkref)
	                         {
	                             // The stored weak reference is set to 0 before it is passed to
	                             // rcq, so a later cleanup sees null at the check above and does
	                             // not pass it again.
	                             NativeHandleImpl.SetWeakRef(this, 0);
	                             NativeFunctions.rcq(wkref);
	                         }
                        }
                        else
                        {
                            // The non-queued weak-reference path leaves the work to
                            // NativeHandleImpl.CleanupAnyWeakRef.
                            NativeHandleImpl.CleanupAnyWeakRef(this);
                        }
                        break;
                    }
            }
        }
        // Every ownership kind ends here with a zero handle, which is what makes repeated cleanup
        // skip the switch.
        System.IntPtr nullHandle = System.IntPtr.Zero;
        NativeHandleImpl.SetHandle(this, nullHandle);
        // Keeps the wrapper reachable until the handle has been cleared.
        System.GC.KeepAlive(this);
    }

    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Constructor/InternalFactory/*' />
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOaClipPlaneSet(ref NativeHandleInit init) 
        : base(ref init)
    {
    }
    
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Constructor/InternalFactory/*' />
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        // General factory routine
        LcOaClipPlaneSet newHandle = new LcOaClipPlaneSet (ref reserved);
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(newHandle);
        // The pointer, ownership and source all come from the reserved init, which the constructor
        // passes unchanged to the base class.
        return newHandle;
        
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Properties/IsReadOnly/*' />
    public override bool IsReadOnly
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            // Reports false unconditionally, whatever ownership the handle has.
            return false;
        }
    }
    /// <summary>
    /// Builds a NativeHandleInit from the raw pointer, the ownership kind and the parent, then
    /// constructs the wrapper from it. Callers must allow for a null result.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOaClipPlaneSet InternalCreator(
        System.IntPtr  handleIn,
        NativeHandleOwnership ownership,
        NativeHandle parent)
    {
        global::LcOaClipPlaneSet * cPtr= 
                       (global::LcOaClipPlaneSet * ) handleIn.ToPointer();
        // A null native pointer yields null instead of a wrapper around nothing.
        if (cPtr == null)
        {
            return null;
        }
        NativeHandleInit wrappedType;
        wrappedType.NativePtr = cPtr;
        wrappedType.Ownership = ownership;
        // The parent handle is recorded as Source in the init passed to the base constructor.
        wrappedType.Source = parent;
        LcOaClipPlaneSet newHandle = new LcOaClipPlaneSet(ref wrappedType);
        NativeHandleOwnership newOwnership = NativeHandleImpl.GetOwnership(newHandle);
        return newHandle;
    } 
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/EqualityHelpers/ValueEquals/*' />
    [return: MarshalAs(UnmanagedType.U1)]
    public bool ValueEquals(LcOaClipPlaneSet value)
    {
        // Delegates to the static form with this as the second argument, so both forms give the
        // same answer.
        return ValueEquals(value, this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/EqualityHelpers/ValueEquals/*' />
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ValueEquals(LcOaClipPlaneSet value1, LcOaClipPlaneSet value2)
    {
        // Null and disposed checks run before the identity check, so a disposed wrapper is not
        // even equal to itself: ValueEquals(x, x) after x is disposed returns false.
        if (null == value1)
            return false;
        if (null == value2)
            return false;
        if (value1.IsDisposed)
            return false;
        if (value2.IsDisposed)
            return false;
        // The same wrapper, or two wrappers over the same native pointer, count as equal without a
        // native call.
        if (object.ReferenceEquals(value1,value2))
            return true;
        global::LcOaClipPlaneSet * handle1 = (global::LcOaClipPlaneSet *)NativeHandleImpl.GetHandle(value1).ToPointer();
        global::LcOaClipPlaneSet * handle2 = (global::LcOaClipPlaneSet *)NativeHandleImpl.GetHandle(value2).ToPointer();
        if (handle1 == handle2)
            return true;
        // Only distinct pointers reach ufy, whose result is returned unchanged.
        bool equals = NativeFunctions.ufy(handle1,handle2);
        return equals;
    }
    /// <summary>
    /// Return the internal native type pointer.
    /// </summary>
    internal unsafe global::LcOaClipPlaneSet * GetNativePtr()
    {
        // Runs no RuntimeChecks and no KeepAlive. After InternalCleanup has zeroed the handle,
        // this returns a null pointer.
        return (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer();
    }
    
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/GetMode/*' />
    public unsafe LcOaClipPlaneSetMode GetMode()
    {
        // Queries pass true to RuntimeChecks before the handle is read.
        NativeHandleImpl.RuntimeChecks(this,true);
        // The native Mode value is cast straight to LcOaClipPlaneSetMode, which relies on the two
        // enums sharing underlying values. SetMode casts the other way.
        global::LcOaClipPlaneSet.Mode tmpEnum = NativeFunctions.rhc(
               (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer() 
              );
        // GC.KeepAlive stops the wrapper from being treated as unreachable while native code is
        // still using its pointer.
        System.GC.KeepAlive(this);
        return (LcOaClipPlaneSetMode)tmpEnum;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/Get/*' />
    public unsafe LcOaClipPlane Get(
        System.Int32 i)
    {
        NativeHandleImpl.RuntimeChecks(this,true);
        // The index goes to rhb with no range check on the managed side. Size reports the count
        // that rgz returns.
        global::LcOaClipPlane * rawRetVal = NativeFunctions.rhb(
                   (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer()
                  ,
                  i );
        System.GC.KeepAlive(i);
        // The returned plane is marked eEXTERNAL, the ownership kind for which this class's own
        // cleanup makes no native call, and gets this set as its parent.
        LcOaClipPlane retVal = LcOaClipPlane.InternalCreator(
                   (System.IntPtr)rawRetVal,
                   NativeHandleOwnership.eEXTERNAL,
                   this);
        System.GC.KeepAlive(this);
        return retVal;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/GetCurrentPlane/*' />
    public unsafe LcOaClipPlane GetCurrentPlane()
    {
        NativeHandleImpl.RuntimeChecks(this,true);
        // Same path as Get, but the native side chooses the plane through rha with no index
        // argument.
        global::LcOaClipPlane * rawRetVal = NativeFunctions.rha(
                   (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer()
                  );
        LcOaClipPlane retVal = LcOaClipPlane.InternalCreator(
                   (System.IntPtr)rawRetVal,
                   NativeHandleOwnership.eEXTERNAL,
                   this);
        System.GC.KeepAlive(this);
        return retVal;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/Size/*' />
    public unsafe System.Int32 Size()
    {
        NativeHandleImpl.RuntimeChecks(this,true);
        // The count comes directly from rgz.
        System.Int32 retVal = NativeFunctions.rgz(
               (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer()
              );
        System.GC.KeepAlive(this);
        return retVal;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/IsLinked/*' />
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsLinked()
    {
        NativeHandleImpl.RuntimeChecks(this,true);
        // Returns the rgy flag unchanged; SetLinked writes the matching setting through rgi.
        System.Boolean retVal = NativeFunctions.rgy(
               (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer()
              );
        System.GC.KeepAlive(this);
        return retVal;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/GetCurrentPlaneIndex/*' />
    public unsafe System.Int32 GetCurrentPlaneIndex()
    {
        NativeHandleImpl.RuntimeChecks(this,true);
        // Returns the index that rgx reports, with no managed-side adjustment;
        // SetCurrentPlaneIndex writes through rgh.
        System.Int32 retVal = NativeFunctions.rgx(
               (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer()
              );
        System.GC.KeepAlive(this);
        return retVal;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/IsOffsetPlanes/*' />
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsOffsetPlanes(
        LcOaClipPlaneSet p)
    {
        NativeHandleImpl.RuntimeChecks(this,true);
        // This set's pointer is read before the argument checks, but a null or disposed p throws
        // before any native call is made.
        void* pthWrapper = NativeHandleImpl.GetHandle(this).ToPointer();
        if (null == p)
        {
            throw new System.ArgumentNullException("p", "Argument 'p' is null");
        }
        if ((null != p) && (p.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'p' has been Disposed","p");
        }
        global::LcOaClipPlaneSet * pWrapper = 
                       (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(p).ToPointer();
        // Both set pointers go to rgw, and its boolean result is returned as is.
        System.Boolean retVal = NativeFunctions.rgw(
                   (global::LcOaClipPlaneSet *) pthWrapper ,  pWrapper );
        System.GC.KeepAlive(p);
        System.GC.KeepAlive(this);
        return retVal;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/IsEnabled/*' />
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsEnabled()
    {
        NativeHandleImpl.RuntimeChecks(this,true);
        // Returns the rgv flag unchanged; SetEnabled writes through rgg.
        System.Boolean retVal = NativeFunctions.rgv(
               (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer()
              );
        System.GC.KeepAlive(this);
        return retVal;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/GetBox/*' />
    public unsafe BoundingBox3D GetBox()
    {
        NativeHandleImpl.RuntimeChecks(this,true);
        // The native box pointer is wrapped as an eEXTERNAL BoundingBox3D with this set as parent,
        // in the same way Get wraps planes.
        global::LcLBox3f * rawRetVal = NativeFunctions.rgu(
               (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer()
              );
        BoundingBox3D retVal = BoundingBox3D.InternalCreator(
                   (System.IntPtr)rawRetVal,
                   NativeHandleOwnership.eEXTERNAL,
                   this);
        System.GC.KeepAlive(this);
        return retVal;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/GetOrientedBox/*' />
    public unsafe void GetOrientedBox(
        BoundingBox3D box,
        Rotation3D rotation)
    {
        // Unlike SetOrientedBox, this accepts a null box or rotation. Only a disposed argument
        // throws.
        NativeHandleImpl.RuntimeChecks(this,true);
        void* pthWrapper = NativeHandleImpl.GetHandle(this).ToPointer();
        if ((null != box) && (box.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'box' has been Disposed","box");
        }
        if ((null != rotation) && (rotation.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'rotation' has been Disposed","rotation");
        }
        // A null box argument reaches rgt as a null pointer. The rotation below is handled the
        // same way.
        global::LcLBox3f * boxWrapper = null;
        if (null != box)
        {
            boxWrapper = 
                (global::LcLBox3f *) NativeHandleImpl.GetHandle(box).ToPointer();
        }
        global::LcLRotation3f * rotationWrapper = null;
        if (null != rotation)
        {
            rotationWrapper =
            (global::LcLRotation3f *) NativeHandleImpl.GetHandle(rotation).ToPointer();
        }
        NativeFunctions.rgt(
                   (global::LcOaClipPlaneSet *) pthWrapper ,  boxWrapper , 
                   rotationWrapper);
        // Keeps the argument wrappers reachable until rgt has returned, because only their raw
        // pointers were passed.
        System.GC.KeepAlive(box);
        System.GC.KeepAlive(rotation);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/GetRange/*' />
    public unsafe BoundingBox3D GetRange()
    {
        NativeHandleImpl.RuntimeChecks(this,true);
        // Same wrapping as GetBox, but the native box comes from rgs.
        global::LcLBox3f * rawRetVal = NativeFunctions.rgs(
               (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer()
              );
        BoundingBox3D retVal = BoundingBox3D.InternalCreator(
                   (System.IntPtr)rawRetVal,
                   NativeHandleOwnership.eEXTERNAL,
                   this);
        System.GC.KeepAlive(this);
        return retVal;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/Clips/*' />
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Clips(
        Point3D pnt)
    {
        NativeHandleImpl.RuntimeChecks(this,true);
        void* pthWrapper = NativeHandleImpl.GetHandle(this).ToPointer();
        // The point is required and must not be disposed. Its raw LcLPos3f pointer is what rgr
        // tests.
        if (null == pnt)
        {
            throw new System.ArgumentNullException("pnt", "Argument 'pnt' is null");
        }
        if ((null != pnt) && (pnt.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'pnt' has been Disposed","pnt");
        }
        global::LcLPos3f * pntWrapper = 
                       (global::LcLPos3f *) NativeHandleImpl.GetHandle(pnt).ToPointer();
        System.Boolean retVal = NativeFunctions.rgr(
                   (global::LcOaClipPlaneSet *) pthWrapper ,  pntWrapper );
        System.GC.KeepAlive(pnt);
        System.GC.KeepAlive(this);
        return retVal;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/Edit/*' />
    public unsafe LcOaClipPlane Edit(
        System.Int32 i)
    {
        // Passes false to RuntimeChecks, unlike Get, but otherwise follows the same
        // index-to-eEXTERNAL-plane path through rgq.
        NativeHandleImpl.RuntimeChecks(this,false);
        global::LcOaClipPlane * rawRetVal = NativeFunctions.rgq(
                   (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer()
                  ,
                  i );
        // The index goes to rgq without a managed-side range check.
        System.GC.KeepAlive(i);
        LcOaClipPlane retVal = LcOaClipPlane.InternalCreator(
                   (System.IntPtr)rawRetVal,
                   NativeHandleOwnership.eEXTERNAL,
                   this);
        System.GC.KeepAlive(this);
        return retVal;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/EditCurrentPlane/*' />
    public unsafe LcOaClipPlane EditCurrentPlane()
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        // Same as GetCurrentPlane except for the false RuntimeChecks flag and the rgp entry point.
        global::LcOaClipPlane * rawRetVal = NativeFunctions.rgp(
                   (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer()
                  );
        LcOaClipPlane retVal = LcOaClipPlane.InternalCreator(
                   (System.IntPtr)rawRetVal,
                   NativeHandleOwnership.eEXTERNAL,
                   this);
        System.GC.KeepAlive(this);
        return retVal;
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/SetTransform/*' />
    public unsafe void SetTransform(
        System.Int32 i
        ,
        Transform3D trans)
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        void* pthWrapper = NativeHandleImpl.GetHandle(this).ToPointer();
        // The transform is required. The plane index i goes to rgn unchecked.
        if (null == trans)
        {
            throw new System.ArgumentNullException("trans", "Argument 'trans' is null");
        }
        if ((null != trans) && (trans.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'trans' has been Disposed","trans");
        }
        global::LcLTransform3f * transWrapper = 
                       (global::LcLTransform3f *) NativeHandleImpl.GetHandle(trans).ToPointer();
        NativeFunctions.rgn(
                   (global::LcOaClipPlaneSet *) pthWrapper , 
                  i 
               ,  transWrapper );
        System.GC.KeepAlive(i);
        System.GC.KeepAlive(trans);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/Transform/*' />
    public unsafe void Transform(
        Transform3D trans)
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        void* pthWrapper = NativeHandleImpl.GetHandle(this).ToPointer();
        // Applies one transform through rgm with no index, so no single plane is selected here.
        if (null == trans)
        {
            throw new System.ArgumentNullException("trans", "Argument 'trans' is null");
        }
        if ((null != trans) && (trans.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'trans' has been Disposed","trans");
        }
        global::LcLTransform3f * transWrapper = 
                       (global::LcLTransform3f *) NativeHandleImpl.GetHandle(trans).ToPointer();
        NativeFunctions.rgm(
                   (global::LcOaClipPlaneSet *) pthWrapper ,  transWrapper );
        System.GC.KeepAlive(trans);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/Translate/*' />
    public unsafe void Translate(
        System.Int32 i
        ,
        Vector3D offset)
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        void* pthWrapper = NativeHandleImpl.GetHandle(this).ToPointer();
        // The offset vector is required and must not be disposed. The plane index goes to rgk
        // unchecked.
        if (null == offset)
        {
            throw new System.ArgumentNullException("offset", "Argument 'offset' is null");
        }
        if ((null != offset) && (offset.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'offset' has been Disposed","offset");
        }
        global::LcLVec3f * offsetWrapper = 
                       (global::LcLVec3f *) NativeHandleImpl.GetHandle(offset).ToPointer();
        NativeFunctions.rgk(
                   (global::LcOaClipPlaneSet *) pthWrapper , 
                  i 
               ,  offsetWrapper );
        System.GC.KeepAlive(i);
        System.GC.KeepAlive(offset);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/SetMode/*' />
    public unsafe void SetMode(
        LcOaClipPlaneSetMode mode)
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        // The managed mode is cast to the native Mode enum value-for-value before rgj is called.
        NativeFunctions.rgj(
                   (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer() 
                  ,
                  ((global::LcOaClipPlaneSet.Mode) mode));
        System.GC.KeepAlive(mode);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/SetLinked/*' />
    public unsafe void SetLinked(
        [MarshalAs(UnmanagedType.U1)] bool b)
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        // The flag is passed to rgi unchanged; IsLinked reads the setting back.
        NativeFunctions.rgi(
                   (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer() 
                  ,
                  b);
        System.GC.KeepAlive(b);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/SetCurrentPlaneIndex/*' />
    public unsafe void SetCurrentPlaneIndex(
        System.Int32 p)
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        // The index goes to rgh with no managed-side check against Size.
        NativeFunctions.rgh(
                   (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer() 
                  ,
                  p);
        System.GC.KeepAlive(p);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/SetEnabled/*' />
    public unsafe void SetEnabled(
        [MarshalAs(UnmanagedType.U1)] bool b)
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        // The flag is passed to rgg unchanged; IsEnabled reads it back.
        NativeFunctions.rgg(
                   (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(this).ToPointer() 
                  ,
                  b);
        System.GC.KeepAlive(b);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/SetBox/*' />
    public unsafe void SetBox(
        BoundingBox3D box)
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        void* pthWrapper = NativeHandleImpl.GetHandle(this).ToPointer();
        // A box is required here, while GetOrientedBox tolerates null.
        if (null == box)
        {
            throw new System.ArgumentNullException("box", "Argument 'box' is null");
        }
        if ((null != box) && (box.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'box' has been Disposed","box");
        }
        global::LcLBox3f * boxWrapper = 
                       (global::LcLBox3f *) NativeHandleImpl.GetHandle(box).ToPointer();
        NativeFunctions.rgf(
                   (global::LcOaClipPlaneSet *) pthWrapper ,  boxWrapper );
        System.GC.KeepAlive(box);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/SetOrientedBox/*' />
    public unsafe void SetOrientedBox(
        BoundingBox3D box,
        Rotation3D rotation)
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        void* pthWrapper = NativeHandleImpl.GetHandle(this).ToPointer();
        // Checks run in the order box null, box disposed, rotation null, rotation disposed. A null
        // box is therefore reported even when rotation is also invalid.
        if (null == box)
        {
            throw new System.ArgumentNullException("box", "Argument 'box' is null");
        }
        if ((null != box) && (box.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'box' has been Disposed","box");
        }
        if (null == rotation)
        {
            throw new System.ArgumentNullException("rotation", "Argument 'rotation' is null");
        }
        if ((null != rotation) && (rotation.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'rotation' has been Disposed","rotation");
        }
        global::LcLBox3f * boxWrapper = 
                       (global::LcLBox3f *) NativeHandleImpl.GetHandle(box).ToPointer();
        global::LcLRotation3f * rotationWrapper = 
             (global::LcLRotation3f *) NativeHandleImpl.GetHandle(rotation).ToPointer();
        NativeFunctions.rge(
                   (global::LcOaClipPlaneSet *) pthWrapper ,  boxWrapper , 
                   rotationWrapper);
        System.GC.KeepAlive(box);
        System.GC.KeepAlive(rotation);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/SetRange/*' />
    public unsafe void SetRange(
        BoundingBox3D range)
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        void* pthWrapper = NativeHandleImpl.GetHandle(this).ToPointer();
        // The range box is required and must not be disposed before its pointer goes to rgd.
        if (null == range)
        {
            throw new System.ArgumentNullException("range", "Argument 'range' is null");
        }
        if ((null != range) && (range.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'range' has been Disposed","range");
        }
        global::LcLBox3f * rangeWrapper = 
                       (global::LcLBox3f *) NativeHandleImpl.GetHandle(range).ToPointer();
        NativeFunctions.rgd(
                   (global::LcOaClipPlaneSet *) pthWrapper ,  rangeWrapper );
        System.GC.KeepAlive(range);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/FitToBox/*' />
    public unsafe void FitToBox(
        BoundingBox3D boundingbox)
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        void* pthWrapper = NativeHandleImpl.GetHandle(this).ToPointer();
        // The bounding box is required, and only its raw pointer reaches rgc.
        if (null == boundingbox)
        {
            throw new System.ArgumentNullException("boundingbox", "Argument 'boundingbox' is null");
        }
        if ((null != boundingbox) && (boundingbox.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'boundingbox' has been Disposed","boundingbox");
        }
        global::LcLBox3f * boundingboxWrapper = 
                       (global::LcLBox3f *) NativeHandleImpl.GetHandle(boundingbox).ToPointer();
        NativeFunctions.rgc(
                   (global::LcOaClipPlaneSet *) pthWrapper ,  boundingboxWrapper );
        System.GC.KeepAlive(boundingbox);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
    /// <include file='NavisworksInternal.xml' path='NavisworksAPIInternal/LcOaClipPlaneSet/Methods/CopyFrom/*' />
    public unsafe void CopyFrom(
        LcOaClipPlaneSet other)
    {
        NativeHandleImpl.RuntimeChecks(this,false);
        void* pthWrapper = NativeHandleImpl.GetHandle(this).ToPointer();
        // The other set must be non-null and not disposed. Passing this set itself is not
        // rejected, and both pointers go to rgb.
        if (null == other)
        {
            throw new System.ArgumentNullException("other", "Argument 'other' is null");
        }
        if ((null != other) && (other.IsDisposed))
        {
            throw new System.ArgumentException("Argument 'other' has been Disposed","other");
        }
        global::LcOaClipPlaneSet * otherWrapper = 
                       (global::LcOaClipPlaneSet *) NativeHandleImpl.GetHandle(other).ToPointer();
        NativeFunctions.rgb(
                   (global::LcOaClipPlaneSet *) pthWrapper ,  otherWrapper );
        // Keeps the source wrapper reachable until rgb has returned.
        System.GC.KeepAlive(other);
        System.GC.KeepAlive(this);
        System.GC.KeepAlive(this);
    }
}    
}

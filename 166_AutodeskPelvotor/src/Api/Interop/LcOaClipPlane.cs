/*
 * Wraps a native clip-plane object behind the handle kept by the NativeHandle base and forwards
 * every operation to a matching UnsafeNativeMethods entry point. InternalCreator or
 * InternalFactory builds a wrapper from a native pointer, an ownership kind and a parent, and
 * InternalCleanup later releases that pointer according to its ownership. Each public method
 * follows one path: run NativeHandleImpl.RuntimeChecks, read the native pointer, reject null or
 * disposed wrapper arguments, turn each argument wrapper into its native pointer, make the native
 * call, then call GC.KeepAlive on the wrappers. Enums cross the boundary by numeric cast, and bool
 * parameters and returns are marshalled as single bytes.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// Provides an implementation of class LcOaClipPlane.
    /// </summary>
    public class LcOaClipPlane : NativeHandle
    {
        // Destructor equivalent.
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // Called to tear down the native side; queue selects the deferred release routine.
            // Asking for a queued cleanup of an eEXTERNAL handle throws before anything is read or
            // released, so the handle is left as it was.
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcOaClipPlane should be supressed for eEXTERNAL");
            }

            // A zero handle skips every release branch and goes straight to the final reset, so a
            // cleanup after an earlier one has zeroed the handle releases nothing.
            if ((IntPtr)NativeHandleImpl.GetHandle(this) != IntPtr.Zero)
            {
                // Ownership is read once and decides the release route: wrapper-owned and
                // reference-counted handles release the object itself, weak references release
                // only the weak-reference record, and any other ownership releases nothing.
                NativeHandleOwnership oldOwnership = NativeHandleImpl.GetOwnership(this);

                if (oldOwnership == NativeHandleOwnership.eWRAPPER ||
                    oldOwnership == NativeHandleOwnership.eREF_COUNTED)
                {
                    // The queued path hands the object pointer to the shared Api_releaseOrQueue
                    // routine instead of the type-specific release call used below.
                    if (queue)
                    {
                        UnsafeNativeMethods.Api_releaseOrQueue((global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this));
                    }
                    else
                    {
                        // Non-queued path: the handle is re-read and released at once through the
                        // type's own release entry point, with the count argument given as 1u.
                        global::LcOaClipPlane* handle = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
                        if (handle != null)
                        {
                            UnsafeNativeMethods.Api_LcOaClipPlane_release(handle, 1u);
                        }
                    }
                }
                else if (oldOwnership == NativeHandleOwnership.eWEAK_REFERENCE)
                {
                    // For weak references the handle is not released; only the separate
                    // weak-reference record kept by NativeHandleImpl is dealt with.
                    if (queue)
                    {
                        // The weak-reference pointer is read from NativeHandleImpl, not from the
                        // object handle, and is skipped when null.
                        LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (weakRef != null)
                        {
                            // The stored weak reference is set to zero before it is handed off, so
                            // the wrapper no longer holds a pointer it has given away and a later
                            // cleanup finds null here.
                            NativeHandleImpl.SetWeakRef(this, 0);
                            UnsafeNativeMethods.Api_releaseOrQueue(weakRef);
                        }
                    }
                    else
                    {
                        // Without queueing, NativeHandleImpl.CleanupAnyWeakRef handles the weak
                        // reference in one call.
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            // Every path that does not throw ends here: the handle is set to IntPtr.Zero, so later
            // calls to GetHandle see zero and a repeated cleanup takes the zero-handle shortcut
            // above.
            IntPtr ptrToNothing = IntPtr.Zero;
            NativeHandleImpl.SetHandle(this, ptrToNothing);
            // Keeps the wrapper reachable until the native release calls and the handle reset have
            // finished.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Protected constructor: all state comes from the NativeHandleInit passed by reference to
        /// the base, so instances are built through InternalFactory, InternalCreator or a derived
        /// class.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOaClipPlane(ref NativeHandleInit init) : base(ref init) {}


        /// <summary>
        /// Builds a wrapper from an already filled NativeHandleInit and returns it typed as the
        /// NativeHandle base, for callers that create handles without knowing the concrete type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
           // The init structure is passed on unchanged, so pointer, ownership and source come
           // entirely from the caller.
           LcOaClipPlane ret = new LcOaClipPlane(ref reserved);
            NativeHandleImpl.GetOwnership(ret);
            return ret;
        }

        /// <summary>
        /// Returns false for every instance of this type.
        /// </summary>
        public override bool IsReadOnly
        {
            // The bool is marshalled as a single byte, matching the other bool returns and
            // parameters in this type.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        /// <summary>
        /// Wraps a raw pointer received as IntPtr. IntPtr.Zero gives null, not a wrapper with an
        /// empty handle; for example InternalCreator(IntPtr.Zero, ownership, parent) returns null
        /// whatever ownership and parent are.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static LcOaClipPlane InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcOaClipPlane* mptr = (global::LcOaClipPlane*)handleIn.ToPointer();
            if (mptr == null) return null;

            // The init structure carries the pointer, the ownership kind later read by
            // InternalCleanup, and the parent handle as its Source.
            NativeHandleInit reserved;
            reserved.NativePtr = mptr;
            reserved.Ownership = ownership;
            reserved.Source = parent;
            LcOaClipPlane ret = new LcOaClipPlane(ref reserved);
            NativeHandleImpl.GetOwnership(ret);
            return ret;
        }

        /// <summary>
        /// Hands other code in the assembly the raw native pointer. Unlike the public methods it
        /// runs no RuntimeChecks and calls no GC.KeepAlive, so the caller must keep this wrapper
        /// alive while it uses the pointer, and gets a zero pointer after cleanup.
        /// </summary>
        internal unsafe global::LcOaClipPlane* GetNativePtr()
        {
            return (global::LcOaClipPlane*) NativeHandleImpl.GetHandle(this).ToPointer();
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void SetAlignment(LcOaClipPlaneAlignment align)
        {
            // Every mutating method passes objectIsConst false to RuntimeChecks; query methods
            // such as IsEnabled, GetState and Clips pass true. The check runs before the handle is
            // used.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            // The managed alignment is cast to the native Alignment enum by numeric value; nothing
            // here checks the value against the declared members, so any number passes through
            // unchanged.
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_SetAlignment((global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this), (global::LcOaClipPlane.Alignment)align);
            // KeepAlive after the native call keeps the argument and this wrapper reachable until
            // the call returns, so the wrapper's cleanup cannot release the native object while
            // native code is still using the pointer.
            GC.KeepAlive(align);GC.KeepAlive(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void Reset()
        {
            // Takes no arguments, so only the runtime check runs before the native reset call.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_Reset((global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Initialise(LcOaClipPlaneAlignment align, UnitVector3D normal, double distance)
        {
            // In this overload normal is required: null throws ArgumentNullException and a
            // disposed wrapper throws ArgumentException, both before the native call.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            // The native pointer is read before the arguments are validated; if validation throws,
            // the pointer is simply not used.
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)normal)
            {
                throw new System.ArgumentNullException("normal", "Argument 'normal' is null");
            }
            // The disposed test comes before GetHandle on the argument, so no handle is read from
            // a disposed wrapper.
            if ((Object)(Vector3D)normal != null && normal.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'normal' has been Disposed","normal");
            }
            // The UnitVector3D wrapper's handle is reinterpreted as a native unit-vector pointer;
            // the managed vector's data is not passed by value.
            LcLUnitVec3f* p1_ =
                (LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
            // Calls the native Initialise that takes a normal and a distance; the distance is
            // passed as is, and the native bool result is returned unchanged.
            bool result = UnsafeNativeMethods.Api_Interop_LcOaClipPlane_Initialise(pTHIS_, (global::LcOaClipPlane.Alignment)align, p1_, distance);
            GC.KeepAlive(align);GC.KeepAlive(normal);GC.KeepAlive(distance);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Initialise(LcOaClipPlaneAlignment align, Point3D origin, UnitVector3D up, UnitVector3D front)
        {
            // Here only origin is required; up and front may be null and are then passed as null
            // pointers. This overload and the next two share one seven-argument native Initialise
            // and differ only in how many trailing slots they fill.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)origin)
            {
                throw new System.ArgumentNullException("origin", "Argument 'origin' is null");
            }
            // origin is checked for null above and for disposal here before its handle is read.
            if ((Object)origin != null && origin.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'origin' has been Disposed","origin");
            }
            // up and front are tested for disposal only when they are not null; a null vector
            // skips the test and becomes a null pointer below.
            if ((Object)(Vector3D)up != null && up.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'up' has been Disposed","up");
            }
            if ((Object)(Vector3D)front != null && front.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'front' has been Disposed","front");
            }
            LcLPos3f* p1_ =
                (LcLPos3f*)NativeHandleImpl.GetHandle(origin);
            // p2_ starts as null and receives a handle only for a non-null up, so for a null up
            // the native side gets a null pointer, not a failure on the managed side.
            LcLUnitVec3f* p2_ = null;
            if (null != (NativeHandle)up) p2_ = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(up);
            LcLUnitVec3f* p3_ = null;
            if (null != (NativeHandle)front) p3_ = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(front);
            // The two trailing slots, used for normal and x_axis by the longer overloads, are
            // passed as null; for example Initialise(a, o, null, f) sends (this, a, o, null, f,
            // null, null).
            bool result = UnsafeNativeMethods.Api_Interop_LcOaClipPlane_Initialise(pTHIS_, (global::LcOaClipPlane.Alignment)align, p1_, p2_, p3_, (LcLUnitVec3f*)null, (LcLUnitVec3f*)null);
            GC.KeepAlive(align);GC.KeepAlive(origin);GC.KeepAlive(up);GC.KeepAlive(front);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Initialise(LcOaClipPlaneAlignment align, Point3D origin, UnitVector3D up, UnitVector3D front, UnitVector3D normal)
        {
            // Same rules as the overload above with one more optional vector, normal, which fills
            // the sixth native slot.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)origin)
            {
                throw new System.ArgumentNullException("origin", "Argument 'origin' is null");
            }
            if ((Object)origin != null && origin.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'origin' has been Disposed","origin");
            }
            if ((Object)(Vector3D)up != null && up.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'up' has been Disposed","up");
            }
            if ((Object)(Vector3D)front != null && front.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'front' has been Disposed","front");
            }
            // normal is optional here, unlike the three-argument overload where a null normal
            // throws.
            if ((Object)(Vector3D)normal != null && normal.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'normal' has been Disposed","normal");
            }
            LcLPos3f* p1_ =
                (LcLPos3f*)NativeHandleImpl.GetHandle(origin);
            LcLUnitVec3f* p2_ = null;
            if (null != (NativeHandle)up) p2_ = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(up);
            LcLUnitVec3f* p3_ = null;
            if (null != (NativeHandle)front) p3_ = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(front);
            LcLUnitVec3f* p4_ = null;
            if (null != (NativeHandle)normal) p4_ = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
            // Only the last slot, used for x_axis by the six-argument overload, is left null.
            bool result = UnsafeNativeMethods.Api_Interop_LcOaClipPlane_Initialise(pTHIS_, (global::LcOaClipPlane.Alignment)align, p1_, p2_, p3_, p4_, (LcLUnitVec3f*)null);
            GC.KeepAlive(align);GC.KeepAlive(origin);GC.KeepAlive(up);GC.KeepAlive(front);GC.KeepAlive(normal);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Initialise(LcOaClipPlaneAlignment align, Point3D origin, UnitVector3D up, UnitVector3D front, UnitVector3D normal, UnitVector3D x_axis)
        {
            // All five vectors map to native slots; origin is the only argument that must be
            // non-null, and each of the others becomes a null pointer when it is null.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)origin)
            {
                throw new System.ArgumentNullException("origin", "Argument 'origin' is null");
            }
            if ((Object)origin != null && origin.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'origin' has been Disposed","origin");
            }
            if ((Object)(Vector3D)up != null && up.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'up' has been Disposed","up");
            }
            if ((Object)(Vector3D)front != null && front.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'front' has been Disposed","front");
            }
            if ((Object)(Vector3D)normal != null && normal.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'normal' has been Disposed","normal");
            }
            // x_axis gets the same optional handling as the other vectors: rejected only when
            // present and disposed.
            if ((Object)(Vector3D)x_axis != null && x_axis.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'x_axis' has been Disposed","x_axis");
            }
            LcLPos3f* p1_ =
                (LcLPos3f*)NativeHandleImpl.GetHandle(origin);
            LcLUnitVec3f* p2_ = null;
            if (null != (NativeHandle)up) p2_ = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(up);
            LcLUnitVec3f* p3_ = null;
            if (null != (NativeHandle)front) p3_ = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(front);
            LcLUnitVec3f* p4_ = null;
            if (null != (NativeHandle)normal) p4_ = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
            LcLUnitVec3f* p5_ = null;
            if (null != (NativeHandle)x_axis) p5_ = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(x_axis);
            // Every native slot comes from an argument; with all optional vectors null this sends
            // the same values as the two-argument-vector overload with no up or front.
            bool result = UnsafeNativeMethods.Api_Interop_LcOaClipPlane_Initialise(pTHIS_, (global::LcOaClipPlane.Alignment)align, p1_, p2_, p3_, p4_, p5_);
            GC.KeepAlive(align);GC.KeepAlive(origin);GC.KeepAlive(up);GC.KeepAlive(front);GC.KeepAlive(normal);GC.KeepAlive(x_axis);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void AlignToOrientation(LcOaClipPlaneAlignment align, UnitVector3D up, UnitVector3D front)
        {
            // Unlike the Initialise overloads, both up and front are required here: either one
            // null throws ArgumentNullException before the native call.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)up)
            {
                throw new System.ArgumentNullException("up", "Argument 'up' is null");
            }
            if ((Object)(Vector3D)up != null && up.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'up' has been Disposed","up");
            }
            if (null == (NativeHandle)front)
            {
                throw new System.ArgumentNullException("front", "Argument 'front' is null");
            }
            if ((Object)(Vector3D)front != null && front.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'front' has been Disposed","front");
            }
            LcLUnitVec3f* p1_ =
                (LcLUnitVec3f*)NativeHandleImpl.GetHandle(up);
            LcLUnitVec3f* p2_ =
                (LcLUnitVec3f*)NativeHandleImpl.GetHandle(front);
            // The native call returns nothing, so success or failure of the alignment is not
            // reported back to the caller.
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_AlignToOrientation(pTHIS_, (global::LcOaClipPlane.Alignment)align, p1_, p2_);
            GC.KeepAlive(align);GC.KeepAlive(up);GC.KeepAlive(front);
            GC.KeepAlive(this);GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void AlignToPick(LcOaClipPlaneAlignment align, Point3D origin, UnitVector3D normal)
        {
            // origin and normal are required; the trailing unit-vector slot of the native call is
            // passed as null in this overload.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)origin)
            {
                throw new System.ArgumentNullException("origin", "Argument 'origin' is null");
            }
            if ((Object)origin != null && origin.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'origin' has been Disposed","origin");
            }
            if (null == (NativeHandle)normal)
            {
                throw new System.ArgumentNullException("normal", "Argument 'normal' is null");
            }
            if ((Object)(Vector3D)normal != null && normal.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'normal' has been Disposed","normal");
            }
            LcLPos3f* p1_ =
                (LcLPos3f*)NativeHandleImpl.GetHandle(origin);
            LcLUnitVec3f* p2_ =
                (LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
            // The final slot is the same one the next overload fills from x_axis; here it is
            // always null.
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_AlignToPick(pTHIS_, (global::LcOaClipPlane.Alignment)align, p1_, p2_, (LcLUnitVec3f*)null);
            GC.KeepAlive(align);GC.KeepAlive(origin);GC.KeepAlive(normal);
            GC.KeepAlive(this);GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void AlignToPick(LcOaClipPlaneAlignment align, Point3D origin, UnitVector3D normal, UnitVector3D x_axis)
        {
            // Same as the previous overload, but with an extra x_axis that is optional: null is
            // passed through as a null pointer, and only a disposed wrapper is rejected.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)origin)
            {
                throw new System.ArgumentNullException("origin", "Argument 'origin' is null");
            }
            if ((Object)origin != null && origin.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'origin' has been Disposed","origin");
            }
            if (null == (NativeHandle)normal)
            {
                throw new System.ArgumentNullException("normal", "Argument 'normal' is null");
            }
            if ((Object)(Vector3D)normal != null && normal.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'normal' has been Disposed","normal");
            }
            if ((Object)(Vector3D)x_axis != null && x_axis.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'x_axis' has been Disposed","x_axis");
            }
            LcLPos3f* p1_ =
                (LcLPos3f*)NativeHandleImpl.GetHandle(origin);
            LcLUnitVec3f* p2_ =
                (LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
            LcLUnitVec3f* p3_ = null;
            if (null != (NativeHandle)x_axis) p3_ = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(x_axis);
            // With x_axis null this sends the same values as the shorter AlignToPick overload.
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_AlignToPick(pTHIS_, (global::LcOaClipPlane.Alignment)align, p1_, p2_, p3_);
            GC.KeepAlive(align);GC.KeepAlive(origin);GC.KeepAlive(normal);GC.KeepAlive(x_axis);
            GC.KeepAlive(this);GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void Transform(Transform3D trans)
        {
            // trans is required and disposal-checked; its handle is passed as a native transform
            // pointer for the native side to apply to the plane.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)trans)
            {
                throw new System.ArgumentNullException("trans", "Argument 'trans' is null");
            }
            if ((Object)trans != null && trans.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'trans' has been Disposed","trans");
            }
            LcLTransform3f* p1_ =
                (LcLTransform3f*)NativeHandleImpl.GetHandle(trans);
            // This calls the Transform entry point, which is separate from the one SetTransform
            // uses, although both take the same validated transform pointer.
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_Transform(pTHIS_, p1_);
            GC.KeepAlive(trans);
            GC.KeepAlive(this);GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void Translate(Vector3D offset)
        {
            // offset is a general Vector3D, not a unit vector, so its handle is cast to the plain
            // vector type rather than the unit-vector type the other methods use.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)offset)
            {
                throw new System.ArgumentNullException("offset", "Argument 'offset' is null");
            }
            if ((Object)offset != null && offset.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'offset' has been Disposed","offset");
            }
            LcLVec3f* p1_ =
                (LcLVec3f*)NativeHandleImpl.GetHandle(offset);
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_Translate(pTHIS_, p1_);
            GC.KeepAlive(offset);
            GC.KeepAlive(this);GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void Move(double dist)
        {
            // Takes only a scalar, so there is no argument validation; any double, including zero,
            // negative or NaN, reaches the native call unchanged.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_Move(pTHIS_, dist);
            GC.KeepAlive(dist);
            GC.KeepAlive(this);GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void SetFrom(LcOaClipPlane from)
        {
            // from is required and must not be disposed; nothing checks whether it is this same
            // wrapper, in which case both native pointers are equal.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)from)
            {
                throw new System.ArgumentNullException("from", "Argument 'from' is null");
            }
            if ((Object)from != null && from.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'from' has been Disposed","from");
            }
            // The source wrapper's handle is passed as a pointer to the same native clip-plane
            // type as this object.
            global::LcOaClipPlane* p1_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(from);
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_SetFrom(pTHIS_, p1_);
            GC.KeepAlive(from);
            GC.KeepAlive(this);GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsEnabled()
        {
            // Read-only query: RuntimeChecks gets objectIsConst true, and the native bool is
            // returned as is.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ true);
            bool result = UnsafeNativeMethods.Api_Interop_LcOaClipPlane_IsEnabled((global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsDefault()
        {
            // Another read-only query with the same pattern as IsEnabled; the result comes
            // straight from the native side.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ true);
            bool result = UnsafeNativeMethods.Api_Interop_LcOaClipPlane_IsDefault((global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void SetEnabled([MarshalAs(UnmanagedType.U1)] bool value)
        {
            // The bool parameter is marshalled as one byte on the way in, matching the one-byte
            // bool returns.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_SetEnabled((global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this), value);
            GC.KeepAlive(value);GC.KeepAlive(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe LcOaClipPlaneState GetState()
        {
            // The native State value is cast to the managed enum by number; because C# enum casts
            // do no validation, a native value with no matching managed member is returned
            // unchanged.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ true);
            global::LcOaClipPlane.State result = UnsafeNativeMethods.Api_Interop_LcOaClipPlane_GetState((global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return (LcOaClipPlaneState)result;
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void SetOrigin(Point3D origin)
        {
            // origin is required and disposal-checked, then passed as a native position pointer.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)origin)
            {
                throw new System.ArgumentNullException("origin", "Argument 'origin' is null");
            }
            if ((Object)origin != null && origin.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'origin' has been Disposed","origin");
            }
            LcLPos3f* p1_ =
                (LcLPos3f*)NativeHandleImpl.GetHandle(origin);
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_SetOrigin(pTHIS_, p1_);
            GC.KeepAlive(origin);
            GC.KeepAlive(this);GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe LcOaClipPlaneAlignment GetAlignment()
        {
            // Read-only counterpart of SetAlignment; the native value is cast back to the managed
            // enum by number without range checks.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ true);
            global::LcOaClipPlane.Alignment result = UnsafeNativeMethods.Api_Interop_LcOaClipPlane_GetAlignment((global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return (LcOaClipPlaneAlignment)result;
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void SetTransform(Transform3D trans)
        {
            // Same validation as Transform, but forwards to the SetTransform entry point.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)trans)
            {
                throw new System.ArgumentNullException("trans", "Argument 'trans' is null");
            }
            if ((Object)trans != null && trans.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'trans' has been Disposed","trans");
            }
            LcLTransform3f* p1_ =
                (LcLTransform3f*)NativeHandleImpl.GetHandle(trans);
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_SetTransform(pTHIS_, p1_);
            GC.KeepAlive(trans);
            GC.KeepAlive(this);GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void SetNormal(UnitVector3D normal)
        {
            // normal is required here; a null normal throws ArgumentNullException instead of being
            // sent as a null pointer.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)normal)
            {
                throw new System.ArgumentNullException("normal", "Argument 'normal' is null");
            }
            if ((Object)(Vector3D)normal != null && normal.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'normal' has been Disposed","normal");
            }
            LcLUnitVec3f* p1_ =
                (LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_SetNormal(pTHIS_, p1_);
            GC.KeepAlive(normal);
            GC.KeepAlive(this);GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe double GetDistance()
        {
            // Read-only query whose double result is returned unchanged.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ true);
            double result = UnsafeNativeMethods.Api_Interop_LcOaClipPlane_GetDistance((global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void SetPlane3f(LcLPlane3f value)
        {
            // value is the managed LcLPlane3f wrapper; its handle is cast to the native type of
            // the same name through the global:: qualifier, which names the native type rather
            // than the wrapper in this namespace.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)value)
            {
                throw new System.ArgumentNullException("value", "Argument 'value' is null");
            }
            if ((Object)value != null && value.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'value' has been Disposed","value");
            }
            global::LcLPlane3f* p1_ =
                (global::LcLPlane3f*)NativeHandleImpl.GetHandle(value);
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_SetPlane3f(pTHIS_, p1_);
            GC.KeepAlive(value);
            GC.KeepAlive(this);GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        public unsafe void SetState(LcOaClipPlaneState state)
        {
            // The managed state is cast to the native State enum by numeric value before the call,
            // without range checks.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ false);
            UnsafeNativeMethods.Api_Interop_LcOaClipPlane_SetState((global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this), (global::LcOaClipPlane.State)state);
            GC.KeepAlive(state);
            GC.KeepAlive(this);GC.KeepAlive(this);
        }

        /// <summary>
        /// This method is an interop method, where changes will typically be regenerated and lost.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Clips(Point3D pnt)
        {
            // A read-only query that still takes an argument: RuntimeChecks gets objectIsConst
            // true, and pnt is rejected when null or disposed before its handle is read.
            NativeHandleImpl.RuntimeChecks(this, /* objectIsConst = */ true);
            global::LcOaClipPlane* pTHIS_ = (global::LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            if (null == (NativeHandle)pnt)
            {
                throw new System.ArgumentNullException("pnt", "Argument 'pnt' is null");
            }
            if ((Object)pnt != null && pnt.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'pnt' has been Disposed","pnt");
            }
            LcLPos3f* p1_ =
                (LcLPos3f*)NativeHandleImpl.GetHandle(pnt);
            // The native result says whether the point is clipped by this plane and is returned
            // unchanged after the KeepAlive calls.
            bool result = UnsafeNativeMethods.Api_Interop_LcOaClipPlane_Clips(pTHIS_, p1_);
            GC.KeepAlive(pnt);
            GC.KeepAlive(this);
            return result;
        }

    }
}

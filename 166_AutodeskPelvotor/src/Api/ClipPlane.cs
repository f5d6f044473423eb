#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Internal.ApiImplementation;


    /// <summary>
    /// Represents a clipping plane
    /// </summary>
    public partial class ClipPlane : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        unsafe protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)]bool queue)
        {
            // A queued cleanup must never see an externally owned plane, because such a wrapper
            // should not take part in queued release at all. Finding one here is an internal
            // error, so the method throws instead of touching memory it does not own.
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new System.InvalidOperationException("Internal error: !Api::ClipPlane should be supressed for eEXTERNAL");
            }
            // The native pointer is read before any ownership branch. A null handle skips every
            // release path and only clears the handle below, so cleanup of a wrapper that was
            // already cleared does nothing.
            var pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            // Keeps this wrapper alive past the handle read, so the garbage collector cannot
            // finalize it and free the native plane while the raw pointer is still in use.
            GC.KeepAlive(this);
            if (pNative != null)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // A weak reference owns no plane, only a weak-reference context, so this branch
                // releases the context and never the plane itself.
                if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
                {
                    // On the queued path the context is detached from the wrapper before it is
                    // released. Any later cleanup then finds zero and cannot release the same
                    // context twice.
                    if (queue)
                    {
                        var ctx = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (ctx != null)
                        {
                            NativeHandleImpl.SetWeakRef(this, 0);
                            LtObject.ReleaseWeakRef(ctx);
                        }
                    }
                    else
                    {
                        // The direct path hands the whole weak-reference teardown to the shared
                        // helper instead of releasing the context here.
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
                else if (ownership == NativeHandleOwnership.eWRAPPER
                         || ownership == NativeHandleOwnership.eREF_COUNTED)
                {
                    // Wrapper-owned and reference-counted planes go through the same two paths.
                    // Queued cleanup hands the pointer to DeleteNativeRef, and direct cleanup
                    // drops exactly one reference.
                    if (queue)
                        DeleteNativeRef((LcOaClipPlane*)NativeHandleImpl.GetHandle(this));
                    else
                    {
                        // The handle is read again, not reused from above, and checked for null
                        // before one reference is released.
                        var pNsRefCounted = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        if (pNsRefCounted != null)
                            Release(pNsRefCounted, 1u);
                    }
                }
            }
            // Clear the handle
            IntPtr other = IntPtr.Zero;
            // The handle is cleared on every path, including external ownership and null pointers.
            // After this the wrapper holds no pointer, and any release code run on it later meets
            // a null handle.
            NativeHandleImpl.SetHandle(this, other);
            // Keeps the wrapper reachable until its handle is cleared, so finalization cannot run
            // against a half-cleared object.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Takes the init record by reference to match the base constructor; the attribute only
        /// silences the design warning.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected ClipPlane(ref NativeHandleInit init)
            : base(ref init)
        { }

        /// <summary>
        /// Factory used by the shared handle machinery to wrap a native plane whose pointer and
        /// ownership are already in the init record.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var ret = new ClipPlane(ref reserved);
            var o = NativeHandleImpl.GetOwnership(ret);
            return ret;
        }

        /// <summary>
        /// Read-only status comes from the ownership kind, not from the native plane.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return InternalIsReadOnlyByOwnership(); }
        }

        /// <summary>
        /// Wraps a raw native pointer with the given ownership. A zero pointer gives null, not a
        /// wrapper around nothing. The parent is stored as the source of the new wrapper.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        unsafe public static ClipPlane InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcOaClipPlane* pIn = (LcOaClipPlane*)handleIn.ToPointer();
            if (null == pIn)
                return null;
            NativeHandleInit init;
            // Fills every field of the init record before it is passed by reference, as definite
            // assignment requires.
            init.NativePtr = (void*)pIn;
            init.Ownership = ownership;
            init.Source = parent;
            var ret = new ClipPlane(ref init);
            var o = NativeHandleImpl.GetOwnership(ret);
            return ret;
        }

        /// <summary>
        /// Returns the raw pointer for internal callers. The pointer stays valid only while this
        /// wrapper is reachable, so callers must keep the wrapper alive until they finish with the
        /// pointer.
        /// </summary>
        internal unsafe LcOaClipPlane* GetNativePtr()
        {
            var native = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return native;
        }


        /// <summary>
        /// Reset the clipping plane so that the clipping plane will cut in the X axis
        /// </summary>
        /// <remarks>This method will reset the clipping plane to a default state, this method must be called before calling the Initialize method or any align methods</remarks>
        unsafe public void Reset()
        {
            // Mutating members pass false to the runtime checks, and getters pass true. The flag
            // seems to mark read-only access, so a setter keeps its check on a read-only wrapper.
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            Reset(pNative);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Initialize the clipping plane using a cardinal alignment axis and distance
        /// </summary>
        /// <param name="align">The cardinal alignment axis used to position the clipping plane</param>
        /// <param name="normal">A Unit Vector that represents the direction of the clipping plane normal</param>
        /// <param name="distance">The positioning distance of the clipping plane</param>
        /// <remarks>This method will also enable the clipping plane</remarks>
        /// <returns>true if this clipping plane has been successfully aligned</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Initialize(ClipPlaneAlignment align, UnitVector3D normal, double distance)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // The cast to NativeHandle makes this a reference comparison with null, so no
            // overloaded equality operator on the vector type can affect the null test.
            if (null == (NativeHandle)normal)
            {
                throw new System.ArgumentNullException("normal", "Argument 'normal' is null");
            }
            // A disposed vector keeps an object reference but no usable handle, so it is rejected
            // before its handle is read.
            if ((null != (Vector3D)normal) && (normal.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'normal' has been Disposed", "normal");
            }
            bool retval;
            LcLUnitVec3f* param_normal;

            param_normal = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
            // The normal is passed as a native pointer, not copied into managed memory, so it must
            // stay alive until the native call returns.
            retval = (bool)Initialize(pNative, (LcOaClipPlane.Alignment)align, param_normal, distance);
            // These calls keep every argument reachable until after the native call. Without them
            // the collector could finalize a vector and free its native data while the call still
            // reads it. KeepAlive on the value-type arguments only boxes them and has no effect.
            GC.KeepAlive(align);
            GC.KeepAlive(normal);
            GC.KeepAlive(distance);
            GC.KeepAlive(this);
            return retval;
        }


        /// <summary>
        /// Initialize the clipping plane using a view orientation
        /// </summary>
        /// <param name="align">The cardinal alignment axis used to position the clipping plane</param>
        /// <param name="origin">A Point3D that represents the center of the clipping plane</param>
        /// <param name="up">A Unit Vector that represents the up direction of the clipping plane</param>
        /// <param name="front">A Unit Vector that represents the front direction of the clipping plane</param>
        /// <remarks>This method will also enable the clipping plane</remarks>
        /// <returns>true if this clipping plane has been successfully aligned</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Initialize(ClipPlaneAlignment align, Point3D origin, UnitVector3D up, UnitVector3D front)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // Of the orientation arguments only the origin is required. Up and front may be null,
            // and are only checked for disposal when present.
            if (null == (NativeHandle)origin)
            {
                throw new System.ArgumentNullException("origin", "Argument 'origin' is null");
            }
            if ((null != (Point3D)origin) && (origin.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'origin' has been Disposed", "origin");
            }
            if ((null != (Vector3D)up) && (up.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'up' has been Disposed", "up");
            }
            if ((null != (Vector3D)front) && (front.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'front' has been Disposed", "front");
            }
            bool retval;
            LcLPos3f* param_origin;
            LcLUnitVec3f* param_up;
            LcLUnitVec3f* param_front;

            param_origin = (LcLPos3f*)NativeHandleImpl.GetHandle(origin);
            // A null managed vector becomes a null native pointer, so the native side receives
            // "not given" rather than an error.
            param_up = null;
            if ((NativeHandle)up != null)
            {
                param_up = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(up);
            }
            param_front = null;
            if ((NativeHandle)front != null)
            {
                param_front = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(front);
            }
            // This overload gives no normal or X axis, so both trailing native arguments are null.
            // The other overloads fill them in as more vectors are supplied.
            retval = (bool)Initialize(pNative, (LcOaClipPlane.Alignment)align, param_origin, param_up, param_front, null, null);
            GC.KeepAlive(align);
            GC.KeepAlive(origin);
            GC.KeepAlive(up);
            GC.KeepAlive(front);
            GC.KeepAlive(this);
            return retval;
        }


        /// <summary>
        /// Initialize the clipping plane using a view orientation
        /// </summary>
        /// <param name="align">The cardinal alignment axis used to position the clipping plane</param>
        /// <param name="origin">A Point3D that represents the center of the clipping plane</param>
        /// <param name="up">A Unit Vector that represents the up direction of the clipping plane</param>
        /// <param name="front">A Unit Vector that represents the front direction of the clipping plane</param>
        /// <param name="normal">A Unit Vector that represents the direction of the clipping plane normal</param>
        /// <remarks>This method will also enable the clipping plane</remarks>
        /// <returns>true if this clipping plane has been successfully aligned</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Initialize(ClipPlaneAlignment align, Point3D origin, UnitVector3D up, UnitVector3D front, UnitVector3D normal)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null == (NativeHandle)origin)
            {
                throw new System.ArgumentNullException("origin", "Argument 'origin' is null");
            }
            if ((null != (Point3D)origin) && (origin.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'origin' has been Disposed", "origin");
            }
            if ((null != (Vector3D)up) && (up.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'up' has been Disposed", "up");
            }
            if ((null != (Vector3D)front) && (front.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'front' has been Disposed", "front");
            }
            if ((null != (Vector3D)normal) && (normal.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'normal' has been Disposed", "normal");
            }
            bool retval;
            LcLPos3f* param_origin;
            LcLUnitVec3f* param_up;
            LcLUnitVec3f* param_front;
            LcLUnitVec3f* param_normal;

            param_origin = (LcLPos3f*)NativeHandleImpl.GetHandle(origin);
            param_up = null;
            if ((NativeHandle)up != null)
            {
                param_up = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(up);
            }
            param_front = null;
            if ((NativeHandle)front != null)
            {
                param_front = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(front);
            }
            param_normal = null;
            if ((NativeHandle)normal != null)
            {
                param_normal = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
            }
            // Same call as the shorter overload, with the normal now filled in when given and the
            // X axis still null.
            retval = (bool)Initialize(pNative, (LcOaClipPlane.Alignment)align, param_origin, param_up, param_front, param_normal, null);
            GC.KeepAlive(align);
            GC.KeepAlive(origin);
            GC.KeepAlive(up);
            GC.KeepAlive(front);
            GC.KeepAlive(normal);
            GC.KeepAlive(this);
            return retval;
        }


        /// <summary>
        /// Initialize the clipping plane using a view orientation
        /// </summary>
        /// <param name="align">The cardinal alignment axis used to position the clipping plane</param>
        /// <param name="origin">A Point3D that represents the center of the clipping plane</param>
        /// <param name="up">A Unit Vector that represents the up direction of the clipping plane</param>
        /// <param name="front">A Unit Vector that represents the front direction of the clipping plane</param>
        /// <param name="normal">A Unit Vector that represents the direction of the clipping plane normal</param>
        /// <param name="xAxis">A Unit Vector that represents the direction of the clipping plane X axis</param>
        /// <remarks>This method will also enable the clipping plane</remarks>
        /// <returns>true if this clipping plane has been successfully aligned</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Initialize(ClipPlaneAlignment align, Point3D origin, UnitVector3D up, UnitVector3D front, UnitVector3D normal, UnitVector3D xAxis)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null == (NativeHandle)origin)
            {
                throw new System.ArgumentNullException("origin", "Argument 'origin' is null");
            }
            if ((null != (Point3D)origin) && (origin.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'origin' has been Disposed", "origin");
            }
            if ((null != (Vector3D)up) && (up.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'up' has been Disposed", "up");
            }
            if ((null != (Vector3D)front) && (front.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'front' has been Disposed", "front");
            }
            if ((null != (Vector3D)normal) && (normal.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'normal' has been Disposed", "normal");
            }
            if ((null != (Vector3D)xAxis) && (xAxis.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'xAxis' has been Disposed", "xAxis");
            }
            bool retval;
            LcLPos3f* param_origin;
            LcLUnitVec3f* param_up;
            LcLUnitVec3f* param_front;
            LcLUnitVec3f* param_normal;
            LcLUnitVec3f* param_xAxis;

            param_origin = (LcLPos3f*)NativeHandleImpl.GetHandle(origin);
            param_up = null;
            if ((NativeHandle)up != null)
            {
                param_up = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(up);
            }
            param_front = null;
            if ((NativeHandle)front != null)
            {
                param_front = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(front);
            }
            param_normal = null;
            if ((NativeHandle)normal != null)
            {
                param_normal = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
            }
            param_xAxis = null;
            if ((NativeHandle)xAxis != null)
            {
                param_xAxis = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(xAxis);
            }
            // All optional vectors may reach the native call as null pointers. Only the origin is
            // always non-null.
            retval = (bool)Initialize(pNative, (LcOaClipPlane.Alignment)align, param_origin, param_up, param_front, param_normal, param_xAxis);
            GC.KeepAlive(align);
            GC.KeepAlive(origin);
            GC.KeepAlive(up);
            GC.KeepAlive(front);
            GC.KeepAlive(normal);
            GC.KeepAlive(xAxis);
            GC.KeepAlive(this);
            return retval;
        }


        /// <summary>
        /// Align the clipping plane using a cardinal alignment axis
        /// </summary>
        /// <param name="align">The cardinal alignment axis to transform the clipping plane to</param>
        /// <param name="up">A Unit Vector that represents the up direction </param>
        /// <param name="front">A Unit Vector that represents the front direction </param>
        unsafe public void AlignToOrientation(ClipPlaneAlignment align, UnitVector3D up, UnitVector3D front)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // Aligning to an orientation needs both up and front, so neither may be null here,
            // unlike in Initialize.
            if (null == (NativeHandle)up)
            {
                throw new System.ArgumentNullException("up", "Argument 'up' is null");
            }
            if ((null != (Vector3D)up) && (up.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'up' has been Disposed", "up");
            }
            if (null == (NativeHandle)front)
            {
                throw new System.ArgumentNullException("front", "Argument 'front' is null");
            }
            if ((null != (Vector3D)front) && (front.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'front' has been Disposed", "front");
            }
            LcLUnitVec3f* param_up;
            LcLUnitVec3f* param_front;

            param_up = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(up);
            param_front = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(front);
            AlignOrientation(pNative, (LcOaClipPlane.Alignment)align, param_up, param_front);
            GC.KeepAlive(align);
            GC.KeepAlive(up);
            GC.KeepAlive(front);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Align the clipping plane using a cardinal alignment axis
        /// </summary>
        /// <param name="align">The cardinal alignment axis to transform the clipping plane to</param>
        /// <param name="origin">A Point3D that represents the center of the clipping plane</param>
        /// <param name="normal">A Unit Vector that represents the normal direction of the clipping plane</param>
        unsafe public void AlignToPick(ClipPlaneAlignment align, Point3D origin, UnitVector3D normal)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null == (NativeHandle)origin)
            {
                throw new System.ArgumentNullException("origin", "Argument 'origin' is null");
            }
            if ((null != (Point3D)origin) && (origin.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'origin' has been Disposed", "origin");
            }
            if (null == (NativeHandle)normal)
            {
                throw new System.ArgumentNullException("normal", "Argument 'normal' is null");
            }
            if ((null != (Vector3D)normal) && (normal.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'normal' has been Disposed", "normal");
            }
            LcLPos3f* param_origin;
            LcLUnitVec3f* param_normal;

            param_origin = (LcLPos3f*)NativeHandleImpl.GetHandle(origin);
            param_normal = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
            // This overload has no X axis, so null is passed for it. Origin and normal are
            // required.
            AlignPick(pNative, (LcOaClipPlane.Alignment)align, param_origin, param_normal, null);
            GC.KeepAlive(align);
            GC.KeepAlive(origin);
            GC.KeepAlive(normal);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Align the clipping plane using a cardinal alignment axis
        /// </summary>
        /// <param name="align">The cardinal alignment axis to transform the clipping plane to</param>
        /// <param name="origin">A Point3D that represents the center of the clipping plane</param>
        /// <param name="normal">A Unit Vector that represents the normal direction of the clipping plane</param>
        /// <param name="xAxis">A Unit Vector that represents the x-axis direction of the clipping plane</param>
        unsafe public void AlignToPick(ClipPlaneAlignment align, Point3D origin, UnitVector3D normal, UnitVector3D xAxis)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null == (NativeHandle)origin)
            {
                throw new System.ArgumentNullException("origin", "Argument 'origin' is null");
            }
            if ((null != (Point3D)origin) && (origin.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'origin' has been Disposed", "origin");
            }
            if (null == (NativeHandle)normal)
            {
                throw new System.ArgumentNullException("normal", "Argument 'normal' is null");
            }
            if ((null != (Vector3D)normal) && (normal.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'normal' has been Disposed", "normal");
            }
            // The X axis is optional here. It is checked for disposal only when present and is
            // otherwise passed as null.
            if ((null != (Vector3D)xAxis) && (xAxis.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'xAxis' has been Disposed", "xAxis");
            }
            LcLPos3f* param_origin;
            LcLUnitVec3f* param_normal;
            LcLUnitVec3f* param_xAxis;

            param_origin = (LcLPos3f*)NativeHandleImpl.GetHandle(origin);
            param_normal = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
            param_xAxis = null;
            if ((NativeHandle)xAxis != null)
            {
                param_xAxis = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(xAxis);
            }
            AlignPick(pNative, (LcOaClipPlane.Alignment)align, param_origin, param_normal, param_xAxis);
            GC.KeepAlive(align);
            GC.KeepAlive(origin);
            GC.KeepAlive(normal);
            GC.KeepAlive(xAxis);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Apply a transform to the ClipPlane
        /// </summary>
        /// <param name="trans">Transform3D to apply to the clipping plane</param>
        unsafe public void ApplyTransform(Transform3D trans)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // A transform is required. It is rejected both when null and when disposed before its
            // native handle is used.
            if (null == (NativeHandle)trans)
            {
                throw new System.ArgumentNullException("trans", "Argument 'trans' is null");
            }
            if ((null != (Transform3D)trans) && (trans.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'trans' has been Disposed", "trans");
            }
            LcLTransform3f* param_trans;

            param_trans = (LcLTransform3f*)NativeHandleImpl.GetHandle(trans);
            OaClipPlane_ApplyTransform(pNative, param_trans);
            GC.KeepAlive(trans);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Translate the clipping plane by an offset
        /// </summary>
        /// <param name="offset">The offset Vector3D to translate the clipping plane by</param>
        unsafe public void Translate(Vector3D offset)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // The offset is a general vector, not a unit vector, so it is passed as a plain native
            // vector.
            if (null == (NativeHandle)offset)
            {
                throw new System.ArgumentNullException("offset", "Argument 'offset' is null");
            }
            if ((null != (Vector3D)offset) && (offset.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'offset' has been Disposed", "offset");
            }
            LcLVec3f* param_offset;

            param_offset = (LcLVec3f*)NativeHandleImpl.GetHandle(offset);
            Translate(pNative, param_offset);
            GC.KeepAlive(offset);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Move the clipping plane along its normal direction
        /// </summary>
        /// <param name="dist">The distance to move the clipping plane</param>
        /// <seealso cref="Autodesk.Pelvotor.Api.ClipPlane.Distance" />
        unsafe public void Move(double dist)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // The distance goes to the native move call unchanged. Going by the method summary,
            // the plane moves along its own normal, so the sign of dist picks the direction along
            // that normal.
            Move(pNative, dist);
            GC.KeepAlive(dist);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Copies another clipping plane state into this clipping plane
        /// </summary>
        /// <param name="from">The clipping plane that should be copied</param>
        /// <remarks>Calling this method will copy all values of the passed in ClipPlane, but no references are kept</remarks>
        unsafe public void CopyFrom(ClipPlane from)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // The source plane must be live. Its state is copied natively, and the source is kept
            // alive only until the copy returns, since no reference to it is kept.
            if (null == (NativeHandle)from)
            {
                throw new System.ArgumentNullException("from", "Argument 'from' is null");
            }
            if ((null != (ClipPlane)from) && (from.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'from' has been Disposed", "from");
            }
            LcOaClipPlane* param_from;

            param_from = (LcOaClipPlane*)NativeHandleImpl.GetHandle(from);
            Copy(pNative, param_from);
            GC.KeepAlive(from);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Gets a value indicating whether this instance is currently in the defautl state
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe private bool IsDefault()
        {
            // Getters pass true to the runtime checks, so reads are allowed on read-only wrappers.
            NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            bool retval;

            retval = (bool)IsDefault(pNative);
            GC.KeepAlive(this);
            return retval;
        }


        /// <summary>
        /// Gets a value indicating whether this instance is currently in the defautl state
        /// </summary>
        public bool Default
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Default, Enabled, State, Alignment and Distance forward to private wrappers, so
                // every read goes through the same runtime checks and keep-alive steps.
                return (bool)this.IsDefault();
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled or not
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe private bool GetEnabled()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            bool retval;

            retval = (bool)GetEnabled(pNative);
            GC.KeepAlive(this);
            return retval;
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled or not
        /// </summary>
        unsafe private void SetEnabled([MarshalAs(UnmanagedType.U1)] bool value)
        {
            // Setting the enabled flag passes false, so it follows the same checks as every other
            // mutation.
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            SetEnabled(pNative, value);
            GC.KeepAlive(value);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled or not
        /// </summary>
        public bool Enabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (bool)this.GetEnabled();
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.SetEnabled(value);
            }
        }


        /// <summary>
        /// Sets the state of this clipping plane
        /// </summary>
        unsafe private ClipPlaneState GetState()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            LcOaClipPlane.State retval;

            // Native and public enums are converted by casting. This relies on the two enums
            // keeping the same numeric values.
            retval = (LcOaClipPlane.State)GetState(pNative);
            GC.KeepAlive(this);
            return (ClipPlaneState)retval;
        }


        /// <summary>
        /// Sets the state of this clipping plane
        /// </summary>
        unsafe private void SetState(ClipPlaneState state)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            SetState(pNative, (LcOaClipPlane.State)state);
            GC.KeepAlive(state);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Sets the state of this clipping plane
        /// </summary>
        public ClipPlaneState State
        {
            get
            {
                return this.GetState();
            }
            set
            {
                this.SetState(value);
            }
        }


        /// <summary>
        /// Sets the origin of the clipping plane
        /// </summary>
        /// <remarks>When setting the origin of the clipping plane, you must also set the Normal of the clipping plane</remarks>
        unsafe private void SetOrigin(Point3D origin)
        {
            // Null and disposed origins are rejected before use. Per the remarks, setting the
            // origin alone is not enough; the normal must be set as well.
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null == (NativeHandle)origin)
            {
                throw new System.ArgumentNullException("origin", "Argument 'origin' is null");
            }
            if ((null != (Point3D)origin) && (origin.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'origin' has been Disposed", "origin");
            }
            LcLPos3f* param_origin;

            param_origin = (LcLPos3f*)NativeHandleImpl.GetHandle(origin);
            SetOrigin(pNative, param_origin);
            GC.KeepAlive(origin);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Sets the origin of the clipping plane
        /// </summary>
        /// <remarks>When setting the origin of the clipping plane, you must also set the Normal of the clipping plane</remarks>
        public Point3D Origin
        {
            get
            {
                // The getter returns whatever GetOrigin yields, cast to Point3D, so a new wrapper
                // is built on each read.
                return (Point3D)GetOrigin();
            }
            set
            {
                this.SetOrigin(value);
            }
        }


        /// <summary>
        /// Sets the cardinal axis alignment of the clipping plane
        /// </summary>
        unsafe private ClipPlaneAlignment GetAlignment()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            LcOaClipPlane.Alignment retval;

            retval = (LcOaClipPlane.Alignment)GetAlignment(pNative);
            GC.KeepAlive(this);
            return (ClipPlaneAlignment)retval;
        }


        /// <summary>
        /// Sets the cardinal axis alignment of the clipping plane
        /// </summary>
        unsafe private void SetAlignment(ClipPlaneAlignment align)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // The public alignment value is cast straight to the native enum with no range check,
            // so an undefined value reaches the native call as it is.
            SetAlignment(pNative, (LcOaClipPlane.Alignment)align);
            GC.KeepAlive(align);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Sets the cardinal axis alignment of the clipping plane
        /// </summary>
        public ClipPlaneAlignment Alignment
        {
            get
            {
                return this.GetAlignment();
            }
            set
            {
                this.SetAlignment(value);
            }
        }

        /// <summary>
        /// Exposes the raw native plane struct. It is hidden from editors because it uses an
        /// interop type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LcLPlane3f Plane { get { return GetPlane3f(); } }


        /// <summary>
        /// Sets the transform of the clipping plane
        /// </summary>
        unsafe private void SetTransform(Transform3D trans)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null == (NativeHandle)trans)
            {
                throw new System.ArgumentNullException("trans", "Argument 'trans' is null");
            }
            if ((null != (Transform3D)trans) && (trans.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'trans' has been Disposed", "trans");
            }
            LcLTransform3f* param_trans;

            param_trans = (LcLTransform3f*)NativeHandleImpl.GetHandle(trans);
            // The transform is set from a native pointer, so the managed transform is kept alive
            // until the call returns.
            SetTransform(pNative, param_trans);
            GC.KeepAlive(trans);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Sets the transform of the clipping plane
        /// </summary>
        public Transform3D Transform
        {
            get
            {
                return (Transform3D)GetTransform();
            }
            set
            {
                this.SetTransform(value);
            }
        }


        /// <summary>
        /// Sets the normal of the clipping plane
        /// </summary>
        unsafe private void SetNormal(UnitVector3D normal)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null == (NativeHandle)normal)
            {
                throw new System.ArgumentNullException("normal", "Argument 'normal' is null");
            }
            if ((null != (Vector3D)normal) && (normal.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'normal' has been Disposed", "normal");
            }
            LcLUnitVec3f* param_normal;

            // A normal is required whenever one is set through the property. A null value throws
            // instead of clearing the normal.
            param_normal = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
            SetNormal(pNative, param_normal);
            GC.KeepAlive(normal);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Sets the normal of the clipping plane
        /// </summary>
        public UnitVector3D Normal
        {
            get
            {
                return (UnitVector3D)GetNormal();
            }
            set
            {
                this.SetNormal(value);
            }
        }


        /// <summary>
        /// The X axis is read-only here. It is set only through Initialize or AlignToPick.
        /// </summary>
        public UnitVector3D XAxis
        {
            get
            {
                return (UnitVector3D)GetXAxis();
            }
        }


        /// <summary>
        /// Gets the distance of the clipping plane along its normal
        /// </summary>
        unsafe private double GetDistance()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlane* pNative;
            pNative = (LcOaClipPlane*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            double retval;

            // Distance has no setter. To change it, use Move or realign the plane.
            retval = (double)GetDistance(pNative);
            GC.KeepAlive(this);
            return retval;
        }


        /// <summary>
        /// Gets the distance of the clipping plane along its normal
        /// </summary>
        public double Distance
        {
            get
            {
                return (double)this.GetDistance();
            }
        }


    }
}
#pragma warning restore 1591

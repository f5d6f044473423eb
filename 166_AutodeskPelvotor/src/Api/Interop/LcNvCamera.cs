/*
 * Wraps a native camera object in a managed NativeHandle. Each instance method reads the raw
 * pointer through NativeHandleImpl.GetHandle, runs NativeHandleImpl.RuntimeChecks (passing true in
 * the Get* methods and false elsewhere), and forwards to a native entry point. It then calls
 * GC.KeepAlive so that the wrapper, and any Point3D or Vector3D argument, stays reachable until
 * the native call has returned. Wrappers are built either from a prepared NativeHandleInit or from
 * a raw pointer plus ownership and parent, and InternalCleanup later releases them according to
 * that ownership. The static Initialise, Terminate and IsInitialised calls act without any
 * instance.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcNvCamera : NativeHandle
    {
        /// <summary>
        /// Tears down the native side according to the ownership recorded for this wrapper. With
        /// queue true, ref-counted and wrapper handles go to svr and weak references are detached
        /// and passed to ssz. With queue false, they go to svq with 1u or to CleanupAnyWeakRef. Any
        /// ownership without a case leaves the native object alone, and the handle is still cleared
        /// at the end.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup(bool queue)
        {
            global::LcNvCamera* y;

            // A queued cleanup of an eEXTERNAL wrapper is treated as an internal error and throws
            // before any native work is done.
            if (queue)
            {
                if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
                {
                    throw new InvalidOperationException("Internal error: !Api::Interop::LcNvCamera should be supressed for eEXTERNAL");
                }
            }

            void* a;
            // With a null handle every native step is skipped, so cleaning up an already-cleared
            // wrapper only re-zeroes the handle.
            if ((a = (void*)(IntPtr)NativeHandleImpl.GetHandle(this)) != null)
            {
                switch (NativeHandleImpl.GetOwnership(this))
                {
                    case NativeHandleOwnership.eREF_COUNTED:
                    case NativeHandleOwnership.eWRAPPER:
                        if (queue)
                        {
                            void* a2 = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
                            global::LcNvCamera* a3 = (global::LcNvCamera*)a2;
                            NativeFunctions.svr(a3);
                        }
                        else if ((y = (global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this)) != null)
                        {
                            NativeFunctions.svq(y, 1u);
                        }

                        break;
                    case NativeHandleOwnership.eWEAK_REFERENCE:
                        {
                            if (queue)
                            {
                                LcUWeakReferenceHandle* weak;
                                if ((weak = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this)) != null)
                                {
                                    // The weak-reference slot is zeroed before the pointer is
                                    // handed to ssz, so the wrapper no longer holds that pointer
                                    // while or after ssz runs.
                                    NativeHandleImpl.SetWeakRef(this, 0);
                                    NativeFunctions.ssz(weak);
                                }
                            }
                            else
                            {
                                NativeHandleImpl.CleanupAnyWeakRef(this);
                            }

                            break;
                        }
                }
            }

            // Reached on every path, including ownerships with no case and a null handle, so after
            // cleanup GetHandle yields IntPtr.Zero.
            NativeHandleImpl.SetHandle(this, IntPtr.Zero);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcNvCamera(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Builds a wrapper straight from a caller-filled NativeHandleInit, with no null check on
        /// the pointer it carries, unlike InternalCreator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcNvCamera camera = new LcNvCamera(ref reserved);
            NativeHandleImpl.GetOwnership(camera);
            return camera;
        }

        /// <summary>
        /// Always false for this type, whatever the ownership or parent.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Turns a raw pointer into a wrapper and records the given ownership and parent as the
        /// init's Source. IntPtr.Zero gives null rather than a wrapper around a null pointer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new static unsafe LcNvCamera InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcNvCamera* nativePtr;
            if ((nativePtr = (global::LcNvCamera*)handleIn.ToPointer()) == null)
            {
                return null;
            }
            
            NativeHandleInit init;
            init.NativePtr = nativePtr;
            init.Ownership = ownership;
            init.Source = parent;

            LcNvCamera camera = new LcNvCamera(ref init);
            NativeHandleImpl.GetOwnership(camera);
            return camera;
        }

        /// <summary>
        /// Returns the pointer with no RuntimeChecks and no GC.KeepAlive, so the caller must keep
        /// the wrapper reachable for as long as it uses the pointer.
        /// </summary>
        internal unsafe global::LcNvCamera* GetNativePtr() { return (global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this); }

        /// <summary>
        /// This is the pattern for each of the distance-based getters: checks are run with true,
        /// the handle and distance are passed to the native function, and the wrapper is kept alive
        /// until the result is back.
        /// </summary>
        public unsafe double GetVerticalExtentAtDistance(double distance)
        {
            NativeHandleImpl.RuntimeChecks(this,true);
            double result = NativeFunctions.svp((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), distance);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe double GetHorizontalExtentAtDistance(double distance)
        {
            NativeHandleImpl.RuntimeChecks(this,true);
            double result = NativeFunctions.svo((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), distance);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Sets both extents at the given distance in one native call, and runs its checks with
        /// false as the other mutators do.
        /// </summary>
        public unsafe void SetExtentsAtDistance(double distance, double horizontal, double vertical)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            NativeFunctions.svn((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), distance, horizontal, vertical);
            GC.KeepAlive(this);
        }

        public unsafe double GetUpOffsetAtDistance(double distance)
        {
            NativeHandleImpl.RuntimeChecks(this,true);
            double result = NativeFunctions.svm((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), distance);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe void SetUpOffsetAtDistance(double distance, double up_offset)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            NativeFunctions.svl((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), distance, up_offset);
            GC.KeepAlive(this);
        }

        public unsafe double GetRightOffsetAtDistance(double distance)
        {
            NativeHandleImpl.RuntimeChecks(this,true);
            double result = NativeFunctions.svk((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), distance);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe void SetRightOffsetAtDistance(double distance, double right_offset)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            NativeFunctions.svj((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), distance, right_offset);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Static and instance-free. It only forwards to svi, and nothing here checks IsInitialised
        /// first.
        /// </summary>
        public static void Initialise()
        {
            NativeFunctions.svi();
        }

        public static void Terminate()
        {
            NativeFunctions.svh();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            return NativeFunctions.svg();
        }

        /// <summary>
        /// Reads the first four bytes of the native object as an int instead of calling a native
        /// function. The enum cast does no range check, so an int with no matching
        /// ViewpointProjection member is returned unchanged.
        /// </summary>
        public unsafe ViewpointProjection GetProjection()
        {
            NativeHandleImpl.RuntimeChecks(this,true);
            int result = *(int*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (ViewpointProjection)result;
        }

        /// <summary>
        /// Rejects a null target with ArgumentNullException and a disposed one with
        /// ArgumentException, before any native call. It then passes both native pointers to svd
        /// and keeps both wrappers alive until svd returns.
        /// </summary>
        public unsafe double DistanceAlongViewDir(Point3D to)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            double result;
            if (null == to)
            {
                throw new ArgumentNullException("to", "Argument 'to' is null");
            }
            if (to != null && to.IsDisposed)
            {
                throw new ArgumentException("Argument 'to' has been Disposed", "to");
            }
            result = NativeFunctions.svd((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), (LcLPos3f*)(void*)(IntPtr)NativeHandleImpl.GetHandle(to));
            GC.KeepAlive(to);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Uses the same argument checks as DistanceAlongViewDir, then passes the camera and point
        /// pointers to svc.
        /// </summary>
        public unsafe void PointAt(Point3D to)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            if (null == to)
            {
                throw new ArgumentNullException("to", "Argument 'to' is null");
            }
            if (to != null && to.IsDisposed)
            {
                throw new ArgumentException("Argument 'to' has been Disposed", "to");
            }
            NativeFunctions.svc((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), (LcLPos3f*)(void*)(IntPtr)NativeHandleImpl.GetHandle(to));
            GC.KeepAlive(to);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Uses the same argument checks, then passes the camera and point pointers to svb.
        /// </summary>
        public unsafe void RotateCenterAt(Point3D to)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            if (null == to)
            {
                throw new ArgumentNullException("to", "Argument 'to' is null");
            }
            if (to != null && to.IsDisposed)
            {
                throw new ArgumentException("Argument 'to' has been Disposed", "to");
            }
            NativeFunctions.svb((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), (LcLPos3f*)(void*)(IntPtr)NativeHandleImpl.GetHandle(to));
            GC.KeepAlive(to);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Calls the same sva entry point as the two-argument overload, but passes 0d as the aspect
        /// ratio.
        /// </summary>
        public unsafe void PanCenterAt(Point3D to)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            if (null == to)
            {
                throw new ArgumentNullException("to", "Argument 'to' is null");
            }
            if (to != null && to.IsDisposed)
            {
                throw new ArgumentException("Argument 'to' has been Disposed", "to");
            }
            NativeFunctions.sva((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), (LcLPos3f*)(void*)(IntPtr)NativeHandleImpl.GetHandle(to), 0d);
            GC.KeepAlive(to);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Forwards the caller's aspect_ratio unchanged, with no range check, so zero gives the
        /// same call as the one-argument overload.
        /// </summary>
        public unsafe void PanCenterAt(Point3D to, double aspect_ratio)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            if (null == to)
            {
                throw new ArgumentNullException("to", "Argument 'to' is null");
            }
            if (to != null && to.IsDisposed)
            {
                throw new ArgumentException("Argument 'to' has been Disposed", "to");
            }
            NativeFunctions.sva((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), (LcLPos3f*)(void*)(IntPtr)NativeHandleImpl.GetHandle(to), aspect_ratio);
            GC.KeepAlive(to);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The Vector3D handle is passed as an LcLVec3f pointer. Null and disposed vectors are
        /// rejected before suy or suz is reached.
        /// </summary>
        public unsafe void AlignDirection(Vector3D target_dir)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            if (null == target_dir)
            {
                throw new ArgumentNullException("target_dir", "Argument 'target_dir' is null");
            }
            if (target_dir != null && target_dir.IsDisposed)
            {
                throw new ArgumentException("Argument 'target_dir' has been Disposed", "target_dir");
            }
            NativeFunctions.suz((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), (LcLVec3f*)(void*)(IntPtr)NativeHandleImpl.GetHandle(target_dir));
            GC.KeepAlive(target_dir);
            GC.KeepAlive(this);
        }

        public unsafe void AlignUp(Vector3D up)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            if (null == up)
            {
                throw new ArgumentNullException("up", "Argument 'up' is null");
            }
            if (up != null && up.IsDisposed)
            {
                throw new ArgumentException("Argument 'up' has been Disposed", "up");
            }
            NativeFunctions.suy((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), (LcLVec3f*)(void*)(IntPtr)NativeHandleImpl.GetHandle(up));
            GC.KeepAlive(up);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Writes the enum's int value directly into the first field of the native object, the same
        /// field GetProjection reads. The value is not validated, so an undefined projection is
        /// stored as given.
        /// </summary>
        public unsafe void SetProjection(ViewpointProjection proj)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            void* a = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
            *(int*)a = (int)proj;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Copies from another camera through Module1.nrc rather than through NativeFunctions. This
        /// camera's pointer goes first and the source's second, and both wrappers are kept alive
        /// until the call ends.
        /// </summary>
        public unsafe void SetValue(LcNvCamera camera)
        {
            NativeHandleImpl.RuntimeChecks(this,false);
            if (null == camera)
            {
                throw new ArgumentNullException("camera", "Argument 'camera' is null");
            }
            if (camera != null && camera.IsDisposed)
            {
                throw new ArgumentException("Argument 'camera' has been Disposed", "camera");
            }
            Module1.nrc((global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this), (global::LcNvCamera*)(void*)(IntPtr)NativeHandleImpl.GetHandle(camera));
            GC.KeepAlive(camera);
            GC.KeepAlive(this);
        }
    }
}

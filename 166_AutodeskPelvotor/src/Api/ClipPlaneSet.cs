/*
 * Wraps a native clip plane set in a managed handle class and forwards each property and method to
 * a matching LcOaClipPlaneSet_ function imported through NativeFunctions. Wrappers come from
 * InternalCreator or InternalFactory, which take a raw pointer, an ownership tag and a parent.
 * InternalCleanup later releases, destroys or detaches the native object according to that tag and
 * then zeroes the stored handle. Every wrapped call follows one sequence: RuntimeChecks, read the
 * raw pointer with GetHandle, reject null or disposed managed arguments, turn those arguments into
 * their native pointers, call native, then GC.KeepAlive on this and the arguments. Planes and
 * boxes handed back by the set are wrapped as eEXTERNAL, with this set recorded as their source.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using static NativeFunctions;

namespace Autodesk.Pelvotor.Api
{
    public partial class ClipPlaneSet : NativeHandle
    {
        /// <summary>
        /// Reached only through InternalFactory, InternalCreator or a derived class. It passes the
        /// prepared init record by reference to the NativeHandle base constructor and adds no state
        /// of its own, so everything the wrapper holds comes from that record.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected ClipPlaneSet(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Hides the base factory with new, so building from an init record yields a ClipPlaneSet
        /// rather than a plain NativeHandle. The result is still returned typed as the base class,
        /// and callers downcast if they need the set members.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            Autodesk.Pelvotor.Api.ClipPlaneSet temp = new ClipPlaneSet(ref reserved);
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(temp);
            return temp;
        }

        /// <summary>
        /// Frees the native side according to the ownership tag that NativeHandleImpl holds for
        /// this wrapper. queue true takes the queued path and false takes the direct path. Trace:
        /// eWRAPPER with queue false destroys the object; eWRAPPER with queue true, or eREF_COUNTED
        /// either way, releases it; eWEAK_REFERENCE drops only the weak reference; a tag with no
        /// case does nothing. Every run that does not throw ends with the handle zeroed.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // The queued path must never see an eEXTERNAL wrapper. Reaching it counts as an
            // internal error, and the throw happens before anything is freed or the handle is
            // cleared, so the wrapper stays as it was.
            if (queue && global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException("Internal error: !Api::ClipPlaneSet should be supressed for eEXTERNAL");
            }

            // The pointer is read up front only to decide whether there is anything to free. A
            // null handle, for example after an earlier cleanup has already zeroed it, skips the
            // whole switch and goes straight to zeroing, so a second cleanup is a no-op on the
            // native side.
            LcOaClipPlaneSet* toDelete = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            LcUWeakReferenceHandle* toClean;

            if(toDelete != null)
            {
                // Tags with no case here, such as eEXTERNAL on the direct path, match nothing. For
                // those the native object is neither released nor destroyed, and only the handle
                // is cleared below.
                switch(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
                {
                    case global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
                    case global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
                        // The queued path, and any ref-counted wrapper, drops a reference with release.
                        // The direct path destroys a wrapper-owned object outright.
                        if (queue || global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
                        {
                            // Each branch reads the handle again right before its native call and
                            // keeps this reachable across that read, the same pattern every
                            // wrapped call in this class uses.
                            LcOaClipPlaneSet* toRelease = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
                            System.GC.KeepAlive(this);
                            LcOaClipPlaneSet_release(toRelease);
                        }
                        else
                        {
                            LcOaClipPlaneSet* toDestroy = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
                            System.GC.KeepAlive(this);
                            if(toDestroy != null)
                            {
                                LcOaClipPlaneSet_Destroy(toDestroy, 1);
                            }
                        }
                        break;

                    // For a weak-reference wrapper the clip plane set itself is never released or
                    // destroyed here; only the weak reference handle stored beside it is cleaned
                    // up.
                    case global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
                        if (queue)
                        {
                            // Queued path: fetch the weak reference handle kept for this wrapper.
                            // It can be null when none was attached, and then nothing is released.
                            toClean = ((LcUWeakReferenceHandle*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this)));
                            if (toClean != null)
                            {
                                // The stored weak reference is set to 0 before it is released, so
                                // this wrapper never keeps a handle that has just been given back.
                                // A later cleanup then finds null and skips the release.
                                global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0L);
                                LcUWeakReferenceHandle_Release(toClean);
                            }
                        }
                        else
                        {
                            // Direct path: the whole weak-reference cleanup is handed to
                            // NativeHandleImpl instead of being done inline as in the queued
                            // branch.
                            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
                        }
                        break;
                }
            }

            // Runs on every path that did not throw, including when toDelete was already null. It
            // stores IntPtr.Zero as the handle, so later GetHandle reads on this wrapper see null
            // instead of a freed pointer.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, IntPtr.Zero);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Wraps an existing native pointer with the ownership tag and parent the caller chooses. A
        /// zero handleIn returns null instead of a wrapper, so an absent native object shows up as
        /// a null reference to managed callers.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public static unsafe Autodesk.Pelvotor.Api.ClipPlaneSet InternalCreator(IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            LcOaClipPlaneSet* ptr = (LcOaClipPlaneSet*)handleIn.ToPointer();
            ClipPlaneSet retval;
            if(ptr == null)
            {
                return null;
            }

            // The init record carries the raw pointer, the ownership tag and the parent as Source.
            // All three fields are assigned before the constructor receives the record by
            // reference.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
            init.NativePtr = (void*) ptr;
            init.Ownership = ownership;
            init.Source    = parent;
            retval = new ClipPlaneSet(ref init);
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(retval);
            return retval;
        }

        /// <summary>
        /// Read-only state is not asked of the native object. It is derived from the ownership this
        /// wrapper holds, through InternalIsReadOnlyByOwnership.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.InternalIsReadOnlyByOwnership();
            }
        }

        /// <summary>
        /// Delegates to the static overload with the argument first and this second. A null or
        /// disposed argument therefore gives false rather than an exception.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ValueEquals(Autodesk.Pelvotor.Api.ClipPlaneSet value)
        {
            return ValueEquals(value, this);
        }

        /// <summary>
        /// Compares in three stages. First, any null or disposed operand gives false, two nulls
        /// included, so null never equals null here. Second, the same wrapper, or two wrappers over
        /// one native pointer, give true without calling native. Otherwise
        /// LcOaClipPlaneSet_EqualValue decides. Example: two wrappers built by InternalCreator from
        /// the same pointer fail ReferenceEquals but are equal at the pointer check.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool ValueEquals(Autodesk.Pelvotor.Api.ClipPlaneSet value1, Autodesk.Pelvotor.Api.ClipPlaneSet value2)
        {
            if(value1 == null)
            {
                return false;
            }
            else if(value2 == null)
            {
                return false;
            }
            else if(value1.IsDisposed)
            {
                return false;
            }
            else if(value2.IsDisposed)
            {
                return false;
            }

            if(Object.ReferenceEquals(value1, value2))
            {
                return true;
            }

            LcOaClipPlaneSet* value1Ptr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(value1)));
            LcOaClipPlaneSet* value2Ptr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(value2)));
            if(value1Ptr == value2Ptr)
            {
                return true;
            }

            return LcOaClipPlaneSet_EqualValue(value1Ptr, value2Ptr);
        }

        /// <summary>
        /// Gives other wrappers in the assembly the raw pointer without running RuntimeChecks. The
        /// result is null once InternalCleanup has zeroed the handle, so callers must cope with
        /// that.
        /// </summary>
        internal unsafe LcOaClipPlaneSet* GetNativePtr()
        {
            LcOaClipPlaneSet* retValue = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            return retValue;
        }
    }
}

namespace Autodesk.Pelvotor.Api
{
    public partial class ClipPlaneSet
    {
        #region ClipPlaneSet mode

        /// <summary>
        /// Read accessors pass true to RuntimeChecks and mutating calls pass false; that split
        /// holds for each wrapped call below.
        /// </summary>
        private unsafe ClipPlaneSetMode GetMode()
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            // Keeps the wrapper reachable past the pointer read, so the garbage collector cannot
            // collect it while the raw pointer is still in use. The same KeepAlive calls follow
            // pointer reads and native calls throughout the class.
            System.GC.KeepAlive(this);
            LcOaClipPlaneSet.Mode result;
            result = LcOaClipPlaneSet_GetMode(nativePtr);
            System.GC.KeepAlive(this);

            // The native enum is cast by numeric value, so ClipPlaneSetMode members must keep the
            // same underlying values as LcOaClipPlaneSet.Mode. A native value with no matching
            // name still casts and becomes an unnamed member.
            return (ClipPlaneSetMode)result;
        }

        private unsafe void SetMode(ClipPlaneSetMode mode)
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            // Cast the other way by numeric value. A managed value outside the defined members
            // reaches native as it is, with no check on the managed side.
            LcOaClipPlaneSet_SetMode(nativePtr, (LcOaClipPlaneSet.Mode)mode);
            System.GC.KeepAlive(mode);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Gets or sets the value of the mode with which the ClipPlaneSet is being applied
        /// </summary>
        public ClipPlaneSetMode Mode
        {
            get
            {
                return GetMode();
            }
            set
            {
                SetMode(value);
            }
        }
        #endregion

        #region ClipPlaneSet functions

        /// <summary>
        /// Returns the clip plane at the given index.  The index goes from 0 to size() - 1.
        /// If the index is out of range for Api::ClipPlaneSet::eSEQUENCE mode, it will be wrapped around using the modulus operator
        /// to evenly cast over the size of the list.
        ///</summary>
        /// <param name="index">the index of the ClipPlane in question</param>
        public unsafe ClipPlane Get(Int32 index)
        {
            // The index is forwarded unchanged; any wrapping or range handling happens on the
            // native side. The plane is wrapped as eEXTERNAL with this set as its source.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            LcOaClipPlane* result;
            result = LcOaClipPlaneSet_get(nativePtr, index);

            System.GC.KeepAlive(index);
            return ClipPlane.InternalCreator((IntPtr)result, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
        }

        private unsafe ClipPlane GetCurrentPlane()
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);


            // The current plane comes straight from the native set and is wrapped as eEXTERNAL
            // with this set as its source, the same as Get does.
            return ClipPlane.InternalCreator((IntPtr)LcOaClipPlaneSet_getCurrentPlane(nativePtr), global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
        }

        /// <summary>
        /// Gets the Current ClipPlane
        /// </summary>
        public ClipPlane CurrentPlane
        {
            get
            {
                return GetCurrentPlane();
            }
        }

        /// <summary>
        /// Actual size of the list.
        /// </summary>
        /// <returns></returns>
        public unsafe int Size()
        {
            // The count comes from native on each call and is not cached, so it reflects changes
            // made through other calls.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            int result;
            result = LcOaClipPlaneSet_size(nativePtr);
            System.GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// The U1 attribute marshals the bool as a single byte at the native boundary, matching the
        /// other bool members of this class.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool IsLinked()
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            bool result;
            result = LcOaClipPlaneSet_IsLinked(nativePtr);
            System.GC.KeepAlive(this);

            return result;
        }

        private unsafe void SetLinked([MarshalAs(UnmanagedType.U1)] bool b)
        {
            // Mutating call, so RuntimeChecks gets false. The flag is forwarded without regard to
            // the current Mode.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            LcOaClipPlaneSet_SetLinked(nativePtr, b);
            System.GC.KeepAlive(b);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Gets or sets whether clip planes should be linked.  This applies only to clip planes sets with Api::ClipPlaneSet::eSEQUENCE.  Linked Ddefaults true.
        ///</summary>
        public bool Linked
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return IsLinked();
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                SetLinked(value);
            }
        }

        /// <summary>
        /// The value comes straight from native each time, with no managed copy kept in this
        /// wrapper.
        /// </summary>
        private unsafe int GetCurrentPlaneIndex()
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            int result;
            result = LcOaClipPlaneSet_getCurrentPlaneIndex(nativePtr);
            System.GC.KeepAlive(this);

            return result;
        }

        private unsafe void SetCurrentPlaneIndex(int p)
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            // p is forwarded without any bounds check against Size() here, so negative or
            // too-large values reach native exactly as given.
            LcOaClipPlaneSet_setCurrentPlaneIndex(nativePtr, p);
            
            System.GC.KeepAlive(p);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Gets or sets the current index of this ClipPlaneSet
        /// </summary>
        public Int32 CurrentPlaneIndex
        {
            get
            {
                return GetCurrentPlaneIndex();
            }
            set
            {
                SetCurrentPlaneIndex(value);
            }
        }

        /// <summary>
        /// Determines if the another ClipPlaneSet instance has its current ClipPlane offset
        /// from this one as determined by their LCA positions.  Mathematically, if 
        ///     r0 is this->Get(this->CurrentPlaneIndex)->OffsetDistance, then
        /// isOffsetPlanes(Other) is true iff:
        ///     0.9999f &lt;= r0 / r1 &lt;= 1.0001f and r0 * r1 &gt;= zero
        ///</summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsOffsetPlanes(Autodesk.Pelvotor.Api.ClipPlaneSet other)
        {
            // RuntimeChecks on this runs before other is examined, so any failure about this set
            // shows up before an ArgumentNullException for other.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);

            // A null other throws ArgumentNullException and a disposed one throws
            // ArgumentException; neither reaches the native comparison.
            if(null == other)
            {
                throw new System.ArgumentNullException("other", "Argument 'other' is null");
            }

            if(other != null && other.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'other' has been Disposed", "other");
            }

            bool result;
            // The pointer of other is read only after validation. KeepAlive(other) after the call
            // keeps that wrapper alive for as long as native uses the pointer.
            LcOaClipPlaneSet* local_other = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(other)));

            result = LcOaClipPlaneSet_IsOffsetPlanes(nativePtr, local_other);
            System.GC.KeepAlive(other);
            System.GC.KeepAlive(this);

            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool IsEnabled()
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            bool result;
            result = LcOaClipPlaneSet_IsEnabled(nativePtr);
            System.GC.KeepAlive(this);

            return result;
        }

        private unsafe void SetEnabled([MarshalAs(UnmanagedType.U1)] bool b)
        {
            // Mutating call, so RuntimeChecks gets false; the flag goes to native unchanged.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            LcOaClipPlaneSet_SetEnabled(nativePtr, b);
            System.GC.KeepAlive(b);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Gets or sets if the ClipPlaneSet should be enabled.  Enabled defaults true.
        ///</summary>
        public bool Enabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return IsEnabled();
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                SetEnabled(value);
            }
        }

        /// <summary>
        /// The returned box wraps the native box pointer as eEXTERNAL, with this set as its source.
        /// </summary>
        private unsafe BoundingBox3D GetBox()
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);


            return BoundingBox3D.InternalCreator((IntPtr)LcOaClipPlaneSet_GetBox(nativePtr), global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
        }

        private unsafe void SetBox(Autodesk.Pelvotor.Api.BoundingBox3D box)
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);

            // Null is rejected with ArgumentNullException and a disposed box with
            // ArgumentException. Both happen before any native call, so an invalid argument leaves
            // the set unchanged.
            if(null == box)
            {
                throw new System.ArgumentNullException("box", "Argument 'box' is null");
            }

            if(box != null && box.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'box' has been Disposed", "box");
            }

            // Only the box's handle is passed; LcOaClipPlaneSet_SetBox works from the native box,
            // not from the managed wrapper.
            LcLBox3f* toLCBox = ((LcLBox3f*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(box)));
            LcOaClipPlaneSet_SetBox(nativePtr, toLCBox);
            System.GC.KeepAlive(box);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Gets or sets the bounding box describing the tranform of each plane.  Effectively equivalent to moving each plane in the set individually for Api::ClipPlaneSet::eBOX mode.
        /// Box defaults to unit length box centered at 0.
        ///</summary>
        public BoundingBox3D Box
        {
            get
            {
                return GetBox();
            }
            set
            {
                SetBox(value);
            }
        }

        /// <summary>
        /// Gets the current LC box and rotation of this object.
        ///</summary>
        public unsafe void GetOrientedBox(Autodesk.Pelvotor.Api.BoundingBox3D box, Autodesk.Pelvotor.Api.Rotation3D rotation)
        {
            // Unlike the setters, either argument may be null and is then passed as a null
            // pointer. Only wrappers that are already disposed are rejected.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);

            if(box != null && box.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'box' has been Disposed", "box");
            }

            if(rotation != null && rotation.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'rotation' has been Disposed", "rotation");
            }

            // The pointer starts as null and is read only for a non-null wrapper, so a missing box
            // reaches native as null instead of throwing.
            LcLBox3f* local_box = null;
            if(box != null)
            {
                local_box = ((LcLBox3f*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(box)));
            }

            LcLRotation3f* local_rotation = null;
            if(rotation != null)
            {
                local_rotation = ((LcLRotation3f*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(rotation)));
            }

            // The results go into the box and rotation the caller supplied, through their native
            // handles; nothing is returned.
            LcOaClipPlaneSet_GetOrientedBox(nativePtr, local_box, local_rotation);
            System.GC.KeepAlive(box);
            System.GC.KeepAlive(rotation);
            System.GC.KeepAlive(this);
        }

        private unsafe Autodesk.Pelvotor.Api.BoundingBox3D GetRange()
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);


            // Wrapped as eEXTERNAL with this set as its source, the same as the Box getter.
            return BoundingBox3D.InternalCreator((IntPtr)LcOaClipPlaneSet_GetRange(nativePtr), global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
        }

        private unsafe void SetRange(Autodesk.Pelvotor.Api.BoundingBox3D range)
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);

            // Same order as SetBox: a null range throws first, then a disposed one, and both
            // happen before the native setter runs.
            if(null == range)
            {
                throw new System.ArgumentNullException("range", "Argument 'range' is null");
            }

            if(range != null && range.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'range' has been Disposed", "range");
            }

            // The range's native box pointer is handed to LcOaClipPlaneSet_SetRange.
            LcLBox3f* toLCRange = ((LcLBox3f*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(range)));
            LcOaClipPlaneSet_SetRange(nativePtr, toLCRange);
            System.GC.KeepAlive(range);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Gets or sets the bounding box around a clip set.  Items completely outside of this box are always clipped, and will not be drawn.  Note that this does not effect the bounding box of the clip plane set, even if bounding box is infinite.
        /// The default value is the Infinite3D() box.
        ///</summary>
        public BoundingBox3D Range
        {
            get
            {
                return GetRange();
            }
            set
            {
                SetRange(value);
            }
        }

        /// <summary>
        /// Determines if the point is touching any of the contained positive half-spaces defined by this ClipPlaneSet
        ///</summary>
        /// <param name="point">the point in question</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Clips(Autodesk.Pelvotor.Api.Point3D point)
        {
            // Read-style call, so RuntimeChecks gets true even though a point argument is
            // involved.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);

            // A null point throws ArgumentNullException and a disposed point throws
            // ArgumentException, both before the native test.
            if(null == point)
            {
                throw new System.ArgumentNullException("point", "Argument 'point' is null");
            }

            if(point != null && point.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'point' has been Disposed", "point");
            }

            bool result;
            // The point goes to native as its raw pointer; KeepAlive(point) after the call keeps
            // it alive until the result is back.
            LcLPos3f* local_point = ((LcLPos3f*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(point)));

            result = LcOaClipPlaneSet_Clips(nativePtr, local_point);
            System.GC.KeepAlive(point);
            System.GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Sets the transformation matrix at a given index.
        /// Throws an Lca::InvalidOperation if not within the range of the currently active ClipPlaneSet::Mode.
        ///</summary>
        /// <param name="index">
        /// If the mode is eBOX, use LcOaClipPlaneSet::eBOX.  Set the transform of this box in terms of world coordinates.
        /// If the mode is sequence, use LcOaClipPlaneSet::eGLOBAL_PLANE for the Global Seqeuence Transform, and use the zero based plane index other wise.
        /// Setting LcOaClipPlane::eLOCAL_PLANE currently does nothing.
        /// Attempting to set the transform beyond the list size, or in LcOaClipPlaneSet::eSINGLE mode, will result in an InvalidOperation.
        /// See Also: LcOaClipPlaneSet::GCT_GLOBAL_PLANE and LcOaClipPlaneSet::GCT_BOX nad LcOaClipPlaneSet::GCT_LOCAL
        ///</param>
        /// <param name="trans">the incoming transofrm</param>
        public unsafe void SetTransform(Int32 index, Autodesk.Pelvotor.Api.Transform3D trans)
        {
            // No managed check ties index to Mode or Size; index goes straight to native, so any
            // rejection comes from the native call.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);

            // trans is required. A null or disposed transform throws before the native call, so
            // the stored transform is untouched.
            if(null == trans)
            {
                throw new System.ArgumentNullException("trans", "Argument 'trans' is null");
            }

            if(trans != null && trans.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'trans' has been Disposed", "trans");
            }

            // The transform is passed as its native pointer, and KeepAlive(trans) after the call
            // keeps its wrapper alive while native uses it.
            LcLTransform3f* trans_internal_data = ((LcLTransform3f*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(trans)));
            LcOaClipPlaneSet_SetTransform(nativePtr, index, trans_internal_data);
            System.GC.KeepAlive(index);
            System.GC.KeepAlive(trans);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Transforms (Post multiplies) the set with the provided transform.  This functions the same as multiplying the output of GetTransform with the provided transform and calling
        /// SetTransform with the same index.  Call this method repeatedly to accumulate transforms.
        ///</summary>
        /// <param name="trans">the transform to apply to the plane set</param>
        public unsafe void Transform(Autodesk.Pelvotor.Api.Transform3D trans)
        {
            // Unlike SetTransform, no index is taken; the native set decides which transform the
            // argument is applied to.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);

            if(null == trans)
            {
                throw new System.ArgumentNullException("trans", "Argument 'trans' is null");
            }

            if(trans != null && trans.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'trans' has been Disposed", "trans");
            }

            // The native pointer of trans is read only after both argument checks have passed.
            LcLTransform3f* local_trans = ((LcLTransform3f*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(trans)));

            LcOaClipPlaneSet_Transform(nativePtr, local_trans);
            System.GC.KeepAlive(trans);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Gets current box transform
        /// </summary>
        public Transform3D BoxTransform
        {
            get
            {
                return GetBoxTransform();
            }
        }

        /// <summary>
        /// Translates transform at a given index by a given offset.
        ///</summary>
        public unsafe void Translate(Int32 index, Autodesk.Pelvotor.Api.Vector3D offset)
        {
            // index and offset are forwarded in that order. Only offset is validated in managed
            // code; index is passed unchecked.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);

            if(null == offset)
            {
                throw new System.ArgumentNullException("offset", "Argument 'offset' is null");
            }

            if(offset != null && offset.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'offset' has been Disposed", "offset");
            }

            // The offset vector's native pointer is what LcOaClipPlaneSet_Translate receives.
            LcLVec3f* in_delta = ((LcLVec3f*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(offset)));

            LcOaClipPlaneSet_Translate(nativePtr, index, in_delta);
            System.GC.KeepAlive(index);
            System.GC.KeepAlive(offset);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Sets the oriented box of a clip set.  Subsequent calls to GetGCT( Api::ClipPlaneSet::eBOX ) will return an identity if this is called after a call to FitToBox
        ///</summary>
        /// <param name="box">
        /// The box. It can have negative sizes.
        /// Negatie box sizes require client code to negate the corresponding components of the transform to produce the same result without calling this method.
        /// This functionality is provided for compatibility reasons and should be avoided.
        /// </param>
        /// <param name="rotation">the rotation</param>
        public unsafe void SetOrientedBox(Autodesk.Pelvotor.Api.BoundingBox3D box, Autodesk.Pelvotor.Api.Rotation3D rotation)
        {
            // Both box and rotation are required here, unlike in GetOrientedBox. They are checked
            // in order: box null, box disposed, rotation null, rotation disposed. The first
            // failure throws before any native call.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);

            if(null == box)
            {
                throw new System.ArgumentNullException("box", "Argument 'box' is null");
            }

            if(box != null && box.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'box' has been Disposed", "box");
            }

            if(null == rotation)
            {
                throw new System.ArgumentNullException("rotation", "Argument 'rotation' is null");
            }

            if(rotation != null && rotation.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'rotation' has been Disposed", "rotation");
            }

            // The native pointers are read only after all four checks pass, so a partly invalid
            // call never reaches LcOaClipPlaneSet_SetOrientedBox.
            LcLBox3f* local_box = ((LcLBox3f*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(box)));
            LcLRotation3f* local_rotation = ((LcLRotation3f*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(rotation)));

            LcOaClipPlaneSet_SetOrientedBox(nativePtr, local_box, local_rotation);
            System.GC.KeepAlive(box);
            System.GC.KeepAlive(rotation);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Sets the tranform of the box relative to the current local dimensions.
        ///</summary>
        public unsafe void FitToBox(Autodesk.Pelvotor.Api.BoundingBox3D boundingBox)
        {
            // Mutating call, so RuntimeChecks gets false before boundingBox is examined.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);

            // A null boundingBox throws ArgumentNullException and a disposed one throws
            // ArgumentException; both happen before the native fit.
            if(null == boundingBox)
            {
                throw new System.ArgumentNullException("boundingBox", "Argument 'boundingBox' is null");
            }

            if(boundingBox != null && boundingBox.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'boundingBox' has been Disposed", "boundingBox");
            }

            // The box's native pointer is handed to LcOaClipPlaneSet_FitToBox.
            LcLBox3f* boundBox = ((LcLBox3f*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(boundingBox)));

            LcOaClipPlaneSet_FitToBox(nativePtr, boundBox);
            System.GC.KeepAlive(boundingBox);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Copy all the properties from another as to get a clone.  For self consistency.
        ///</summary>
        /// <param name="other">the clip plane to copy from</param>
        public unsafe void CopyFrom(Autodesk.Pelvotor.Api.ClipPlaneSet other)
        {
            // Mutating call, so RuntimeChecks on this gets false, and it runs before other is
            // checked.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            LcOaClipPlaneSet* nativePtr = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);

            // A null or disposed other throws before the native copy, so this set stays as it was.
            // Passing this set as other is not rejected in managed code.
            if(null == other)
            {
                throw new System.ArgumentNullException("other", "Argument 'other' is null");
            }

            if(other != null && other.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'other' has been Disposed", "other");
            }

            // The source pointer is read after validation; KeepAlive(other) after the call keeps
            // the source wrapper alive for the whole native copy.
            LcOaClipPlaneSet* local_other = ((LcOaClipPlaneSet*)(global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(other)));

            LcOaClipPlaneSet_CopyFrom(nativePtr, local_other);
            System.GC.KeepAlive(other);
            System.GC.KeepAlive(this);
        }
        #endregion
    }
}

/*
 * Wraps a native LcTlTask so managed code can read and change a task's identifiers, dates, flags
 * and tree state. Every public method first runs NativeHandleImpl.RuntimeChecks: the getters use
 * the form that allows read access, and the setters and node operations use the one-argument form.
 * GetNativePtr then pulls the raw pointer out of the base class, and values cross the boundary
 * with small conversions: nonzero integers become true, native times become UTC DateTime values
 * through Windows file time, and optional LcOpState arguments become raw pointers or null.
 * InternalWR supplies the native weak reference object the base class asks for.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTlTask
        : NativeHandle
    {
        /// <summary>
        /// Allocates a native LcUAnonWeakReference and points it at a target found at a fixed byte
        /// offset from this task's native pointer; the caller gets that raw pointer, or null when
        /// allocation fails.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe override void* InternalWR()
        {
            global::LcUAnonWeakReference* wrappedObject = (global::LcUAnonWeakReference*)global::Module1.@new(4U);
            bool constructed = false;
            try
            {
                if (wrappedObject != null)
                {
                    global::LcTlTask* nativeThis = this.GetNativePtr();
                    // A null native task gives a null target instead of offsetting a null pointer.
                    global::LcUWeakReferenceTarget* target = nativeThis == null ? null : (global::LcUWeakReferenceTarget*)((byte*)nativeThis + 8);
                    global::Module1.np((global::LcUBaseWeakReference*)wrappedObject, target);
                    // constructed is set before returning because the finally block still runs
                    // after the return value is taken; only a throw from the call above leaves it
                    // false and makes the finally free the allocation.
                    constructed = true;
                    return wrappedObject;
                }
                // Allocation failed, so there is nothing to free and null is passed back.
                constructed = true;
                return null;
            }
            finally
            {
                if (!constructed)
                {
                    global::Module1.delete((void*)wrappedObject);
                }
            }
        }

        #region LcTlTask Boilerplate Constructor and Factory required to be a NativeHandle
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTlTask(NativeHandleInit init)
            : base(init)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            LcTlTask wrappedObject = new LcTlTask(reserved);
            NativeHandleImpl.GetOwnership(wrappedObject);
            return wrappedObject;
        }
        #endregion //LcTlTask Boilerplate Constructor and Factory required to be a NativeHandle

        #region Wrapper Specific Members
        public override bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Wraps an existing native task with the ownership and parent the caller gives; a null
        /// pointer gives a null wrapper, and the new modifier hides the base class's static member
        /// of the same name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static new LcTlTask InternalCreator(IntPtr handleIn, sbyte* handleName, sbyte* wrapperNameNS, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcTlTask* handle = (global::LcTlTask*)handleIn.ToPointer();
            if (handle == null)
            {
                return null;
            }
            string handleNameReplaced = new String(global::Module1.no((void*)handle, ((sbyte*)handleName) + 2U, wrapperNameNS)).Replace("::", ".");
            string wrapperNameReplaced = new String(wrapperNameNS).Replace("::", ".");
            NativeHandleInit init = new NativeHandleInit(handle, ownership, parent);
            NativeHandle obj = InternalFactory(init);
            if (obj == null)
            {
                obj = InternalFactory(init);
            }
            return (LcTlTask)obj;
        }

        /// <summary>
        /// Reads the handle back from the base class with no check of its own, which is why every
        /// public method here calls RuntimeChecks before it.
        /// </summary>
        internal unsafe global::LcTlTask* GetNativePtr()
        {
            return (global::LcTlTask*)((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
        }

        public unsafe String Guid()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            return new String(global::Module1.kv(this.GetNativePtr()));
        }

        public unsafe DateTime ActualStart()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            // The native time is read as a Windows file time, counted in 100-nanosecond ticks from
            // the file-time epoch, and comes back with DateTimeKind.Utc; a value of 10,000,000 is
            // one second after that epoch, and a negative value makes FromFileTimeUtc throw
            // ArgumentOutOfRangeException.
            return DateTime.FromFileTimeUtc((Int64)global::Module1.oe(global::Module1.kw(this.GetNativePtr())));
        }

        public unsafe DateTime ActualEnd()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            return DateTime.FromFileTimeUtc((Int64)global::Module1.oe(global::Module1.kx(this.GetNativePtr())));
        }

        public unsafe DateTime PlannedStart()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            return DateTime.FromFileTimeUtc((Int64)global::Module1.oe(global::Module1.ky(this.GetNativePtr())));
        }

        public unsafe DateTime PlannedEnd()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            return DateTime.FromFileTimeUtc((Int64)global::Module1.oe(global::Module1.kz(this.GetNativePtr())));
        }

        public unsafe Int32 OutlineLevel()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            return global::Module1.la(this.GetNativePtr());
        }

        public unsafe Int32 UniqueID()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            return global::Module1.lb(this.GetNativePtr());
        }

        public unsafe Int32 ParentUniqueID()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            return global::Module1.lc(this.GetNativePtr());
        }

        public unsafe Int32 LinkIndex()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            return global::Module1.ld(this.GetNativePtr());
        }

        public unsafe Boolean IsLinkBroken()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            // Any nonzero native value counts as true, so 1 and 2 both give true and only 0 gives
            // false.
            Boolean @__ret = (global::Module1.le(this.GetNativePtr()) != 0);
            return (@__ret);
        }

        public unsafe Boolean IsEnabled()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            Boolean @__ret = (global::Module1.lf(this.GetNativePtr()) != 0);
            return (@__ret);
        }

        public unsafe LcTlTaskETaskStatus CalcStatus()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            // The enum cast does not check the value, so a native number with no named
            // LcTlTaskETaskStatus member passes through unchanged.
            return (LcTlTaskETaskStatus)global::Module1.oq(this.GetNativePtr());
        }

        public unsafe Int32 TaskTypeIndex()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            return global::Module1.lg(this.GetNativePtr());
        }

        public unsafe Boolean ChildrenShown()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            Boolean @__ret = (global::Module1.lh(this.GetNativePtr()) != 0);
            return (@__ret);
        }

        public unsafe Boolean Selected()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            Boolean @__ret = (global::Module1.li(this.GetNativePtr()) != 0);
            return (@__ret);
        }

        /// <summary>
        /// pState may be null and is then passed on as a null pointer; a disposed pState throws
        /// ArgumentException before any native call, while a disposed task is caught earlier by
        /// RuntimeChecks. CollapseNode, SelectNode and DeselectNode follow the same steps with
        /// their own native calls.
        /// </summary>
        public unsafe void ExpandNode(LcOpState pState)
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::LcTlTask* @__nativeThis = this.GetNativePtr();

            /* Null handle checking of input variables */
            if (pState != null && pState.IsDisposed)
                throw new ArgumentException("Argument 'pState' has been Disposed", "pState");

            global::LcOpState* @__marshalled_pState = default(global::LcOpState*);
            if (pState != null)
            {
                @__marshalled_pState = (global::LcOpState*)((IntPtr)NativeHandleImpl.GetHandle(pState)).ToPointer();
            }

            global::Module1.ou(@__nativeThis, @__marshalled_pState);
            // Keeps this wrapper reachable until the native call has returned, so it cannot be
            // collected while the raw pointer taken from it is still in use.
            GC.KeepAlive(this);
        }

        public unsafe void CollapseNode(LcOpState pState)
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::LcTlTask* @__nativeThis = this.GetNativePtr();

            /* Null handle checking of input variables */
            if (pState != null && pState.IsDisposed)
                throw new ArgumentException("Argument 'pState' has been Disposed", "pState");

            global::LcOpState* @__marshalled_pState = default(global::LcOpState*);
            if (pState != null)
            {
                @__marshalled_pState = (global::LcOpState*)((IntPtr)NativeHandleImpl.GetHandle(pState)).ToPointer();
            }

            global::Module1.ov(@__nativeThis, @__marshalled_pState);
            GC.KeepAlive(this);
        }

        public unsafe void SelectNode(LcOpState pState)
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::LcTlTask* @__nativeThis = this.GetNativePtr();

            /* Null handle checking of input variables */
            if (pState != null && pState.IsDisposed)
                throw new ArgumentException("Argument 'pState' has been Disposed", "pState");

            global::LcOpState* @__marshalled_pState = default(global::LcOpState*);
            if (pState != null)
            {
                @__marshalled_pState = (global::LcOpState*)((IntPtr)NativeHandleImpl.GetHandle(pState)).ToPointer();
            }

            global::Module1.ow(@__nativeThis, @__marshalled_pState);
            GC.KeepAlive(this);
        }

        public unsafe void DeselectNode(LcOpState pState)
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::LcTlTask* @__nativeThis = this.GetNativePtr();

            /* Null handle checking of input variables */
            if (pState != null && pState.IsDisposed)
                throw new ArgumentException("Argument 'pState' has been Disposed", "pState");

            global::LcOpState* @__marshalled_pState = default(global::LcOpState*);
            if (pState != null)
            {
                @__marshalled_pState = (global::LcOpState*)((IntPtr)NativeHandleImpl.GetHandle(pState)).ToPointer();
            }

            global::Module1.ox(@__nativeThis, @__marshalled_pState);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// BuildKey and BuildParentKey hand back the native 64-bit values unchanged.
        /// </summary>
        public unsafe UInt64 BuildKey()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            return global::Module1.lj(this.GetNativePtr());
        }

        public unsafe UInt64 BuildParentKey()
        {
            NativeHandleImpl.RuntimeChecks(this, /*allowRead*/true);
            return global::Module1.lk(this.GetNativePtr());
        }

        public unsafe void SetEnabled(Boolean enabled)
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::Module1.lm(this.GetNativePtr(), enabled);
            GC.KeepAlive(this);
        }

        public unsafe void SetTaskActualStart(DateTime time)
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::LcTlTask* @__nativeThis = this.GetNativePtr();
            // ToFileTimeUtc converts a Local time to UTC first and treats Unspecified and Utc
            // values as UTC already; a time before the file-time epoch throws
            // ArgumentOutOfRangeException before the native setter runs. The other three date
            // setters convert the same way.
            Int64 @__indirect_time = global::Module1.of(time.ToFileTimeUtc());
            global::Module1.ln(@__nativeThis, @__indirect_time);
            GC.KeepAlive(this);
        }

        public unsafe void SetTaskActualEnd(DateTime time)
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::LcTlTask* @__nativeThis = this.GetNativePtr();
            Int64 @__indirect_time = global::Module1.of(time.ToFileTimeUtc());
            global::Module1.lo(@__nativeThis, @__indirect_time);
            GC.KeepAlive(this);
        }

        public unsafe void SetTaskPlannedStart(DateTime time)
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::LcTlTask* @__nativeThis = this.GetNativePtr();
            Int64 @__indirect_time = global::Module1.of(time.ToFileTimeUtc());
            global::Module1.lp(@__nativeThis, @__indirect_time);
            GC.KeepAlive(this);
        }

        public unsafe void SetTaskPlannedEnd(DateTime time)
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::LcTlTask* @__nativeThis = this.GetNativePtr();
            Int64 @__indirect_time = global::Module1.of(time.ToFileTimeUtc());
            global::Module1.lq(@__nativeThis, @__indirect_time);
            GC.KeepAlive(this);
        }

        public unsafe void SetTaskTypeIndex(Int32 index)
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::Module1.lr(this.GetNativePtr(), index);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The id goes to native code as given; the managed side checks neither its range nor
        /// whether another task already uses it.
        /// </summary>
        public unsafe void SetUniqueID(Int32 id)
        {
            NativeHandleImpl.RuntimeChecks(this);
            global::Module1.ls(this.GetNativePtr(), id);
            GC.KeepAlive(this);
        }
        #endregion //LcTlTask Wrapper Specific Members
    } // class LcTlTask

}  // Autodesk.Navisworks.Api.Interop

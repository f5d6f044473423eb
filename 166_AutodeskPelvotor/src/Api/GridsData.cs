/*
 * Wraps native grid element data and exposes its grid systems, active system and render mode as
 * properties over NativeHandle. Each accessor runs NativeHandleImpl.RuntimeChecks (true for reads,
 * false for writes), reads the native pointer, calls one NativeMethods function, and keeps the
 * wrapper alive until the call returns. The systems list and the active system are wrapped with
 * eEXTERNAL ownership and this object as parent, so the collection's cleanup frees nothing.
 * CreateCopy instead wraps a fresh native copy as eWRAPPER, which its InternalCleanup releases.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class GridsData : NativeHandle
    {
        /// <summary>
        /// Each read builds a new GridSystemCollection inside a new ReadOnlyCollection, which is a
        /// view over that live collection rather than a snapshot. If the native list pointer is
        /// null, GetSystems returns null and the ReadOnlyCollection constructor throws
        /// ArgumentNullException.
        /// </summary>
        public ReadOnlyCollection<GridSystem> Systems {
            get {
                return new ReadOnlyCollection<GridSystem>(GetSystems());
            }
        }


        /// <summary>
        /// Follows the same ownership-driven release as GridSystemCollection.InternalCleanup, using
        /// the grid element data release functions: queued or direct release with 1U for eWRAPPER
        /// and eREF_COUNTED, weak-reference cleanup for eWEAK_REFERENCE, then a zeroed handle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException("Internal error: !Api::GridsData should be supressed for eEXTERNAL");
            }
            unsafe
            {
                LcOpGridElementData* data = (LcOpGridElementData*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
                GC.KeepAlive(this); 
                if (null != data)
                {
                    NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                    if (NativeHandleOwnership.eWRAPPER == ownership || NativeHandleOwnership.eREF_COUNTED == ownership)
                    {
                        if (queue)
                        {
                            LcOpGridElementData* handle = (LcOpGridElementData*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
                            GC.KeepAlive(this); 
                            NativeMethods.QueueGridElementDataRelease(handle);
                        }
                        else
                        {
                            LcOpGridElementData* handle = (LcOpGridElementData*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
                            GC.KeepAlive(this); 
                            if (null != handle)
                            {
                                NativeMethods.ReleaseGridElementData(handle, 1U);
                            }
                        }
                    }
                    else
                    {
                        if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                        {
                            if (queue)
                            {
                                LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                                if (null != weakRef)
                                {
                                    NativeHandleImpl.SetWeakRef(this, 0L);
                                    NativeMethods.QueueWeakReferenceRelease(weakRef);
                                }
                            }
                            else
                            {
                                NativeHandleImpl.CleanupAnyWeakRef(this);
                            }
                        }
                    }
                }
                IntPtr cleared;
                cleared = (IntPtr)0;
                NativeHandleImpl.SetHandle(this, cleared);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Treats this data's native pointer as a weak-reference target and returns the newly
        /// created native weak reference handle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe override void* InternalWR()
        {
            LcUWeakReferenceHandle* weakRef = NativeMethods.CreateWeakReference((LcUWeakReferenceTarget*)GetNativePtr());
            GC.KeepAlive(this);
            return weakRef;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected GridsData(ref NativeHandleInit init) : base(ref init) { }
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            GridsData gridsData = new GridsData(ref reserved);
            NativeHandleImpl.GetOwnership(gridsData);
            return gridsData;
        }

        public override bool IsReadOnly
        {
            get { return InternalIsReadOnlyByOwnership(); }
        }


        /// <summary>
        /// A null native pointer yields null rather than a wrapper. Otherwise the given ownership
        /// and parent are stored in the init struct.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static GridsData InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            unsafe
            {
                LcOpGridElementData* data = (LcOpGridElementData*)handleIn.ToPointer();
    
                if (null == data)
                {
                    return null;
                }
    
                NativeHandleInit init;
                init.NativePtr = data;
                init.Ownership = ownership;
                init.Source = parent;
                GridsData gridsData = new GridsData(ref init);
                NativeHandleImpl.GetOwnership(gridsData);
                return gridsData;
            }
        }

        internal unsafe LcOpGridElementData* GetNativePtr()
        {
            LcOpGridElementData* pointer = (LcOpGridElementData*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return pointer;
        }

        /// <summary>
        /// The native copy is wrapped with eWRAPPER ownership, so its cleanup releases it through
        /// ReleaseGridElementData; this object is recorded only as its Source. If the copy pointer
        /// is null, InternalCreator returns null.
        /// </summary>
        public unsafe GridsData CreateCopy()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcOpGridElementData* data = (LcOpGridElementData*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
            LcOpGridElementData* copy = NativeMethods.CopyGridElementData(data);
            GridsData result = InternalCreator((IntPtr)copy, NativeHandleOwnership.eWRAPPER, this);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The active system is wrapped as eEXTERNAL with this data as parent, so the wrapper does
        /// not own the native system. A null native pointer gives a null result.
        /// </summary>
        private unsafe GridSystem GetActiveSystem()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcOpGridElementData* data = (LcOpGridElementData*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
            LcOpGridSystem* system = NativeMethods.GetGridActiveSystem(data);
            GridSystem activeSystem = GridSystem.InternalCreator((IntPtr)system, NativeHandleOwnership.eEXTERNAL, this);
            GC.KeepAlive(this);
            return activeSystem;
        }

        /// <summary>
        /// The disposed check runs before the null check, and both run before the native call. A
        /// null value therefore throws ArgumentNullException and never reaches SetGridActiveSystem.
        /// </summary>
        private unsafe void SetActiveSystem(GridSystem system)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOpGridElementData* data = (LcOpGridElementData*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
            if (null != system && system.IsDisposed)
            {
                throw new ArgumentException("Argument 'system' has been Disposed", "system");
            }
            if (null == system)
            {
                throw new ArgumentNullException("system", "Argument 'system' is null");
            }
            LcOpGridSystem* systemPtr = null;
            if (null != system)
            {
                systemPtr = (LcOpGridSystem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(system); GC.KeepAlive(system);
            }
            NativeMethods.SetGridActiveSystem(data, systemPtr);
            GC.KeepAlive(system);
            GC.KeepAlive(this);
        }

        public GridSystem ActiveSystem
        {
            get { return GetActiveSystem(); }
            set { SetActiveSystem(value); }
        }

        /// <summary>
        /// The native render mode is cast straight to GridsRenderMode, so the two enums must keep
        /// matching numeric values.
        /// </summary>
        private unsafe GridsRenderMode GetRenderMode()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcOpGridElementData* data = (LcOpGridElementData*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
            LcOpGridElementData.RenderMode mode = NativeMethods.GetGridRenderMode(data);
            GC.KeepAlive(this);
            return (GridsRenderMode)mode;
        }

        /// <summary>
        /// The reverse cast relies on the same numeric match between GridsRenderMode and the native
        /// render mode enum.
        /// </summary>
        private unsafe void SetRenderMode(GridsRenderMode render_mode)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOpGridElementData* data = (LcOpGridElementData*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
            NativeMethods.SetGridRenderMode(data, (LcOpGridElementData.RenderMode)render_mode);
            GC.KeepAlive(render_mode);
            GC.KeepAlive(this);
        }

        public GridsRenderMode RenderMode
        {
            get { return GetRenderMode(); }
            set { SetRenderMode(value); }
        }

        /// <summary>
        /// The native list belongs to the grid data, so it is wrapped as eEXTERNAL, and each call
        /// creates a new wrapper over the same pointer.
        /// </summary>
        internal unsafe GridSystemCollection GetSystems()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcOpGridElementData* data = (LcOpGridElementData*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
            LcOpGridSystemList* systems = NativeMethods.GetGridSystems(data);
            GridSystemCollection collection = GridSystemCollection.InternalCreator((IntPtr)systems, NativeHandleOwnership.eEXTERNAL, this);
            GC.KeepAlive(this);
            return collection;
        }

    }
}

/*
 * Wraps a native LcTlSimulationStatus object as a managed NativeHandle. Instances come from
 * InternalFactory, which builds the wrapper and then calls NativeHandleImpl.GetOwnership on it.
 * Every method that calls a Module1 function first runs NativeHandleImpl.RuntimeChecks, passing
 * true for reads and false for writes, and then hands over the pointer from GetNativePtr. Methods
 * that take a second SimulationStatus reject a null or disposed argument before they read its
 * handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public partial class SimulationStatus : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
        protected SimulationStatus(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            SimulationStatus native = new SimulationStatus(ref reserved);
            NativeHandleImpl.GetOwnership(native);
            return native;
        }

        /// <summary>
        /// Read-only state is not stored here; it comes from the base class's ownership-based check
        /// on each read.
        /// </summary>
        public override bool IsReadOnly
        {
            [return:MarshalAs(UnmanagedType.U1)]
            get
            {
                return InternalIsReadOnlyByOwnership();
            }
        }

        /// <summary>
        /// Reinterprets this wrapper's stored handle as the native type. It does no disposal or
        /// null check of its own, which is why every caller runs RuntimeChecks first.
        /// </summary>
        internal unsafe global::LcTlSimulationStatus* GetNativePtr()
        {
            return (global::LcTlSimulationStatus*)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        public unsafe SimulationStatus CreateCopy()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            // Passes this object's pointer to Module1.akk and wraps the returned pointer as a new
            // SimulationStatus whose ownership is GarbageCollected and whose parent is this
            // wrapper.
            return SimulationStatus.InternalCreator(((IntPtr)global::Module1.akk(this.GetNativePtr())), NativeHandleOwnership.GarbageCollected, (NativeHandle)this);
        }

        public unsafe void CopyFrom(SimulationStatus value)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:false);
            global::LcTlSimulationStatus* input0 = this.GetNativePtr();
            // This object's pointer is read before the argument is checked. A null argument raises
            // ArgumentNullException and a disposed one raises ArgumentException, and in both cases
            // nothing reaches Module1.akj.
            if ((NativeHandle)null == (NativeHandle)value)
            {
                throw new System.ArgumentNullException("value", "Argument 'value' is null");
            }
            if (value != null && value.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
            }
            global::LcTlSimulationStatus* h5 = ((global::LcTlSimulationStatus*)NativeHandleImpl.GetHandle(value).ToPointer());
            global::Module1.akj(input0, h5);
            // Both wrappers stay reachable until the native call has returned, because after
            // GetNativePtr only raw pointers refer to their objects.
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(value);
        }

        private unsafe SimulationAppearanceMode GetAppearanceMode()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            // The native value is converted through int, so managed and native modes match by
            // number and not by name.
            return (SimulationAppearanceMode)((int)global::Module1.aav(this.GetNativePtr()));
        }

        private unsafe void SetAppearanceMode(SimulationAppearanceMode mode)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:false);
            // The cast is unchecked, so a SimulationAppearanceMode value outside the defined
            // members passes through as its number.
            global::Module1.aaw(this.GetNativePtr(), (global::LcTlSimulationStatus.EAppearanceMode)mode);
            System.GC.KeepAlive(this);
        }

        public SimulationAppearanceMode AppearanceMode
        {
            get
            {
                return GetAppearanceMode();
            }
            set
            {
                SetAppearanceMode(value);
            }
        }

        private unsafe string GetSimulationAppearanceName()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            // The native text is copied into a new managed string, so the result does not depend
            // on native memory after the call returns.
            return new string(global::Module1.aax(this.GetNativePtr()));
        }

        public string SimulationAppearanceName
        {
            get
            {
                return GetSimulationAppearanceName();
            }
            set
            {
                SetSimulationAppearanceName(value);
            }
        }

        /// <summary>
        /// Test for equality of another SimulationStatus object with this simulation status
        /// </summary>
        /// <param name="other">The instance to test against</param>
        [return:MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsEqual(SimulationStatus other)
        {
            // The comparison is done by Module1.aaz and not by wrapper or pointer identity. other
            // must be non-null and not disposed, or an exception is thrown before any native call.
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            global::LcTlSimulationStatus* input0 = this.GetNativePtr();
            if ((NativeHandle)null == (NativeHandle)other)
            {
                throw new System.ArgumentNullException("other", "Argument 'other' is null");
            }
            if (other != null && other.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'other' has been Disposed", "other");
            }
            global::LcTlSimulationStatus* h5 = ((global::LcTlSimulationStatus*)NativeHandleImpl.GetHandle(other).ToPointer());
            bool result = global::Module1.aaz(input0, h5);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(other);
            return result;
        }

    }
}

/*
 * Wraps a single native property and exposes its name, its imperial and metric units, its unit
 * group and a selected flag, each as a read-only property computed on every access. Every getter
 * follows the same steps: RuntimeChecks on the wrapper, one NativeMethods call with the native
 * pointer, GC.KeepAlive, then a conversion into the managed Takeoff type. The static Initialise,
 * Terminate and IsInitialised calls forward to native code independently of any instance.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkProperty : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTkProperty(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcTkProperty property = new LcTkProperty(ref reserved);
            NativeHandleImpl.GetOwnership(property);
            return property;
        }

        public override bool IsReadOnly => false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcTkProperty InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcTkProperty* native = (global::LcTkProperty*)handleIn.ToPointer();
            if (native == null)
            {
                return null;
            }

            NativeHandleInit init = new NativeHandleInit(native, ownership, parent);
            return (LcTkProperty)InternalFactory(ref init);
        }

        internal unsafe global::LcTkProperty* GetNativePtr()
        {
            void* handle = NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return (global::LcTkProperty*)handle;
        }

        public static void Initialise()
        {
            global::NativeMethods.PropertyInitialise();
        }

        public static void Terminate()
        {
            global::NativeMethods.PropertyTerminate();
        }

        public static bool IsInitialised()
        {
            return global::NativeMethods.PropertyIsInitialised();
        }

        public string Name => GetName();

        private Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits GetImperialUnits()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                global::LcTkUnit.Units units = global::NativeMethods.PropertyGetImperialUnits(GetNativePtr());
                GC.KeepAlive(this);
                // A plain enum cast maps the native unit value to TakeoffUnits by its underlying
                // number. A native value of 5 becomes TakeoffUnits value 5 whether or not a member
                // with that number is defined, and no exception is raised for unknown values.
                return (Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits)units;
            }
        }

        public Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits ImperialUnits => GetImperialUnits();

        private Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits GetMetricUnits()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                global::LcTkUnit.Units units = global::NativeMethods.PropertyGetMetricUnits(GetNativePtr());
                GC.KeepAlive(this);
                return (Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits)units;
            }
        }

        /// <summary>
        /// Fetched by its own native call, independent of ImperialUnits; both go through the same
        /// unchecked enum conversion.
        /// </summary>
        public Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits MetricUnits => GetMetricUnits();

        private Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitGroup GetUnitsGroup()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                global::LcTkUnitGroup.UnitGroup group = global::NativeMethods.PropertyGetUnitsGroup(GetNativePtr());
                GC.KeepAlive(this);
                // The unit group goes through the same number-for-number enum cast as the units,
                // from the native UnitGroup type to TakeoffUnitGroup.
                return (Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitGroup)group;
            }
        }

        public Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitGroup UnitsGroup => GetUnitsGroup();

        private bool GetSelected()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                bool selected = global::NativeMethods.PropertyGetSelected(GetNativePtr());
                GC.KeepAlive(this);
                return selected;
            }
        }

        /// <summary>
        /// Queried from native code on each read, so a value captured earlier may not match a later
        /// read if the native flag changes.
        /// </summary>
        public bool Selected => GetSelected();
    }
}

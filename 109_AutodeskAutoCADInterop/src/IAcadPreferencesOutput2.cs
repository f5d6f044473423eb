/*
 * Declares a COM interface through which managed code reads and writes the output and plot
 * preference settings of a running AutoCAD instance, as thirteen properties carried over from
 * IAcadPreferencesOutput. No property has a managed body. Each call goes through the COM object
 * that the runtime wraps, either by vtable slot or by DispId through IDispatch. Strings cross as
 * BSTRs, and the Application getter returns an interface pointer. Because slots follow declaration
 * order, members must not be reordered, removed or inserted in the middle.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AutoCAD.Interop
{
    /// <summary>
    /// ComImport and the Guid let the runtime match this interface against the COM object's
    /// QueryInterface. The dual and dispatchable flags mean a member can be reached either by
    /// vtable slot or by its DispId.
    /// </summary>
    [ComImport]
    [Guid("D83F58C0-38EF-439A-8067-C4237A5ED51C")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IAcadPreferencesOutput2 : IAcadPreferencesOutput
    {
        /// <summary>
        /// Application is the only property here without a setter, so callers can read it but never
        /// assign it.
        /// </summary>
        [DispId(1610743808)]
        new IAcadApplication Application
        {
            // InternalCall marks an accessor whose body is supplied by the runtime's COM call path
            // rather than by managed code. The interface-pointer return arrives wrapped in a
            // runtime callable wrapper.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// The new modifier redeclares the base interface member so that it takes its vtable slot
        /// again in this interface, because the CLR does not lay out inherited members for COM
        /// interfaces. Dropping it would shift every later slot.
        /// </summary>
        [DispId(1610743809)]
        new string DefaultOutputDevice
        {
            // The BSTR returned by the COM side is copied into a managed string, and the marshaler
            // frees it.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            // The setter shares the getter's DispId, so late-bound callers tell the two apart only
            // by property-put versus property-get. [In] means the value flows one way only.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Enum properties carry no MarshalAs and cross as their underlying integer value.
        /// </summary>
        [DispId(1610743811)]
        new AcPrinterSpoolAlert PrinterSpoolAlert
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            [param: In]
            set;
        }

        /// <summary>
        /// A bool without MarshalAs on a COM interface is marshalled as VARIANT_BOOL by default.
        /// </summary>
        [DispId(1610743813)]
        new bool PrinterPaperSizeAlert
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743813)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743813)]
            [param: In]
            set;
        }

        [DispId(1610743815)]
        new bool PlotLegacy
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743815)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743815)]
            [param: In]
            set;
        }

        [DispId(1610743817)]
        new AcOleQuality OLEQuality
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743817)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743817)]
            [param: In]
            set;
        }

        [DispId(1610743819)]
        new bool UseLastPlotSettings
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            [param: In]
            set;
        }

        [DispId(1610743821)]
        new AcPlotPolicy PlotPolicy
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743821)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743821)]
            [param: In]
            set;
        }

        [DispId(1610743823)]
        new string DefaultPlotStyleTable
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743823)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743823)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1610743825)]
        new string DefaultPlotStyleForObjects
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743825)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743825)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1610743827)]
        new string DefaultPlotStyleForLayer
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743827)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743827)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1610809344)]
        new bool ContinuousPlotLog
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            [param: In]
            set;
        }

        [DispId(1610809346)]
        new bool AutomaticPlotLog
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809346)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809346)]
            [param: In]
            set;
        }

        [DispId(1610809348)]
        new string DefaultPlotToFilePath
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809348)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            // Any managed string set here, including an empty one, is converted to a new BSTR for
            // the duration of the call.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809348)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}

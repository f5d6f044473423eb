using System;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Interop
{
  
    /// <summary>
    /// Represents a specific scale and set of units within a unit group, e.g. feet and inches.
    /// </summary>
    /// <order>1</order>
    public class LcTkUnitGroup : Autodesk.Pelvotor.Api.NativeHandle
    {
    

        //*******************************************************************

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTkUnitGroup(ref Internal.ApiImplementation.NativeHandleInit init) : base( ref init)
        {
        }
        //*******************************************************************

        //*************************************************************************/


        /// <exclude />
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
        public static Api.NativeHandle InternalFactory
                (ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
          // The constructor only wraps the handle; ownership is claimed in the next step.
          LcTkUnitGroup o = new LcTkUnitGroup(ref reserved);
          // Ties the native handle's lifetime to this wrapper before it is returned.
          Internal.ApiImplementation.NativeHandleImpl.GetOwnership(o);
          return o;
        }


        /// <exclude />

        public override bool IsReadOnly
        {
            [return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Unit groups always report themselves as writable, whatever the ownership.
                return false;;
            }
        }

        //*************************************************************************

        //*************************************************************************

        /// <exclude />
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe Api.Interop.LcTkUnitGroup InternalCreator( System.IntPtr handleIn,Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent)
        {
            // The handle is reinterpreted with no type check, so callers must pass a pointer to
            // the matching native type.
            global::LcTkUnitGroup* lhsIn = (global::LcTkUnitGroup*)handleIn.ToPointer();
        
            // A null native pointer maps to a null wrapper, so callers must handle null rather
            // than an empty object.
            if (lhsIn==null)
            {
                return null;
            }
            // The ownership and parent passed in decide who releases the native object.
            Internal.ApiImplementation.NativeHandleInit reserved = new Internal.ApiImplementation.NativeHandleInit(lhsIn, ownership, parent);

            // This is a terminal class, simply call factory directly.
            return (Api.Interop.LcTkUnitGroup)InternalFactory(ref reserved );
        }

        internal unsafe global::LcTkUnitGroup* GetNativePtr() 
        {
            // Valid only while this wrapper is alive; see the KeepAlive that follows.
            void* __result0 = ((Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer());
            // Stops collection of the wrapper before the pointer has been returned.
            GC.KeepAlive(this);
            return (global::LcTkUnitGroup*)__result0;
        }

    }
}

namespace Autodesk.Pelvotor.Api.Interop
{

    /// <summary>
    /// A group of units that can relate to each other through some shared attribute, like length, or time.
    /// </summary>
    public class LcTkUnitSystem : Autodesk.Pelvotor.Api.NativeHandle
    {
   

        //*******************************************************************

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTkUnitSystem(ref Internal.ApiImplementation.NativeHandleInit init) : base( ref init)
        {
        }
        //*******************************************************************

        //*************************************************************************/


        /// <exclude />
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
        public static Api.NativeHandle InternalFactory
                (ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
          // Ownership is claimed directly after construction, in the same order as the other
          // wrappers.
          LcTkUnitSystem o = new LcTkUnitSystem(ref reserved);
          Internal.ApiImplementation.NativeHandleImpl.GetOwnership(o);
          return o;
        }


        /// <exclude />

        public override bool IsReadOnly
        {
            [return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Unit systems always report themselves as writable.
                return false;;
            }
        }

        //*************************************************************************

        //*************************************************************************

        /// <exclude />
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe Api.Interop.LcTkUnitSystem InternalCreator( System.IntPtr handleIn,Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent)
        {
            // The handle is reinterpreted with no type check; the caller must pass a native unit
            // system pointer.
            global::LcTkUnitSystem* lhsIn = (global::LcTkUnitSystem*)handleIn.ToPointer();
        
            // A null handle gives a null result instead of an empty wrapper.
            if (lhsIn==null)
            {
                return null;
            }
            // The ownership and parent passed in decide who releases the native object.
            Internal.ApiImplementation.NativeHandleInit reserved = new Internal.ApiImplementation.NativeHandleInit(lhsIn, ownership, parent);

            // This is a terminal class, simply call factory directly.
            return (Api.Interop.LcTkUnitSystem)InternalFactory(ref reserved );
        }

        internal unsafe global::LcTkUnitSystem* GetNativePtr() 
        {
            // Valid only while this wrapper is alive.
            void* __result0 = ((Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer());
            GC.KeepAlive(this);
            return (global::LcTkUnitSystem*)__result0;
        }

    }
}

namespace Autodesk.Pelvotor.Api.Interop
{

    /// <summary>
    /// Represents a defined type of measurement within Takeoff, these cannot be created, but can 
    /// be retrieved from functions in LcTkUnit
    /// </summary>
    /// <order>2</order>
    public class LcTkUnit : Autodesk.Pelvotor.Api.NativeHandle
    {

        //*******************************************************************
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTkUnit(ref Internal.ApiImplementation.NativeHandleInit init) : base( ref init)
        {
        }
      
        //*******************************************************************

        //*************************************************************************/


        /// <exclude />
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static Api.NativeHandle InternalFactory
                (ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            // Ownership is claimed directly after construction, as for the other wrappers.
            LcTkUnit o = new LcTkUnit(ref reserved);
            Internal.ApiImplementation.NativeHandleImpl.GetOwnership(o);
            return o;
        }


        /// <exclude />

        public override bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Units always report themselves as writable.
                return false; ;
            }
        }

        //*************************************************************************

        //*************************************************************************

        /// <exclude />
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe Api.Interop.LcTkUnit InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent)
        {
            // The handle is reinterpreted with no type check; the caller must pass a native unit
            // pointer.
            global::LcTkUnit* lhsIn = (global::LcTkUnit*)handleIn.ToPointer();

            // A null handle gives a null result instead of an empty wrapper.
            if (lhsIn == null)
            {
                return null;
            }
            Internal.ApiImplementation.NativeHandleInit reserved = new Internal.ApiImplementation.NativeHandleInit(lhsIn, ownership, parent);

            // This is a terminal class, simply call factory directly.
            return (Api.Interop.LcTkUnit)InternalFactory(ref reserved);
        }

        /// <summary>
        /// The pointer stays valid only while this wrapper is reachable.
        /// </summary>
        internal unsafe global::LcTkUnit* GetNativePtr()
        {
            void* __result0 = ((Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer());
            GC.KeepAlive(this);
            return (global::LcTkUnit*)__result0;
        }

        /// <summary>
        /// Sets the conversion factors used to convert between durations.
        /// </summary>
        /// <param name="day_to_hour">The day to hour conversion factor</param>
        /// <param name="week_to_day">The week to day conversion factor</param>
        /// <param name="month_to_week">The month to week factor</param>
        /// <param name="year_to_month">The year to month conversion factor</param>
        public static void SetTimeSettings(double day_to_hour, double week_to_day, double month_to_week, double year_to_month)
        {
            // Records the API entry before the global setting changes.
            Internal.ApiImplementation.ManagedServices.LogManagedApiEntry("Autodesk.Navisworks.Api.Interop.LcTkUnit.SetTimeSettings/2015");
            // The factors are passed through unchecked, so zero or negative values reach the
            // native settings as given. For example 8, 5, 4, 12 would give an 8 hour day and a 5
            // day week.
            global::Module1.cif(day_to_hour, week_to_day, month_to_week, year_to_month);
            // Value-type arguments need no lifetime extension; these calls have no effect on
            // correctness.
            GC.KeepAlive(day_to_hour);
            GC.KeepAlive(week_to_day);
            GC.KeepAlive(month_to_week);
            GC.KeepAlive(year_to_month);
        }

        /// <summary>
        /// Sets the Takeoff settings for the linear and angular format
        /// </summary>
        /// <param name="linear_format">The LcOaUnitLinearDisplayFormat to use</param>
        /// <param name="angular_format">The LcOaUnitAngularDisplayFormat to use</param>
        public static void SetDisplayFormat(LcOaUnitLinearDisplayFormat linear_format, LcOaUnitAngularDisplayFormat angular_format)
        {
            Internal.ApiImplementation.ManagedServices.LogManagedApiEntry("Autodesk.Navisworks.Api.Interop.LcTkUnit.SetDisplayFormat/2015");
            // Changes process-wide display settings, so every later Takeoff display uses these
            // formats.
            global::Module1.cie(linear_format, angular_format);
            GC.KeepAlive(linear_format);
            GC.KeepAlive(angular_format);
        }

        /// <summary>
        /// Gets the units group that is used for the given unit, this returns the factory unit group if no active setting has been entered.
        /// @see LCOAUNITSCHANGEDMESSAGE::BITS::GROUPS_CHANGED
        /// </summary>
        /// <param name="unit">The unit to check</param>
        /// <returns>The units group the unit belongs to</returns>
        public static Api.Takeoff.TakeoffUnitGroup GetUnitsGroup(Api.Takeoff.TakeoffUnits unit)
        {
            Internal.ApiImplementation.ManagedServices.LogManagedApiEntry("Autodesk.Navisworks.Api.Interop.LcTkUnit.GetUnitsGroup/2015");
            // The result depends on the active settings and falls back to the factory group when
            // none has been entered.
            global::LcTkUnitGroup.UnitGroup __result0 = global::Module1.chv((global::LcTkUnit.Units)unit);
            // Passing an enum value here has no effect on lifetime.
            GC.KeepAlive(unit);
            return (Api.Takeoff.TakeoffUnitGroup)__result0;
        }

        /// <summary>
        /// Gets the unit system that is used for the given unit, this returns the factory unit system if no active setting has been entered.
        /// @see LCOAUNITSCHANGEDMESSAGE::BITS::GROUPS_CHANGED
        /// </summary>
        /// <param name="unit">The unit to check</param>
        /// <returns>The units system the unit belongs to</returns>
        public static Api.Takeoff.TakeoffUnitSystem GetUnitSystem(Api.Takeoff.TakeoffUnits unit)
        {
            Internal.ApiImplementation.ManagedServices.LogManagedApiEntry("Autodesk.Navisworks.Api.Interop.LcTkUnit.GetUnitSystem/2015");
            // The result depends on the active settings and falls back to the factory system when
            // none has been entered.
            global::LcTkUnitSystem.UnitSystem __result0 = global::Module1.chu((global::LcTkUnit.Units)unit);
            GC.KeepAlive(unit);
            return (Api.Takeoff.TakeoffUnitSystem)__result0;
        }

        /// <summary>
        /// Gets the currency symbol the system is to use. This is simply to abstract away the system abstraction away from the symbol.
        /// It is possible to input your own symbol as a variable.
        /// </summary>
        /// <returns>A string containing the currency symbol</returns>
        public static unsafe string GetCurrencySymbol()
        {
            Internal.ApiImplementation.ManagedServices.LogManagedApiEntry("Autodesk.Navisworks.Api.Interop.LcTkUnit.GetCurrencySymbol/2015");
            // The native symbol is copied into a new managed string on every call.
            return new System.String(global::Module1.chs());
        }

        /// <summary>
        /// Identifies if the supplied group has the supplied unit
        /// </summary>
        /// <param name="units_group">The group to test</param>
        /// <param name="units">The member of the group that we want to test</param>
        /// <returns>true if the group contains the unit</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool IsBelongToUnitsGroup(Api.Takeoff.TakeoffUnitGroup units_group, Api.Takeoff.TakeoffUnits units)
        {
            // No API entry is logged here, unlike the other static helpers.
            bool __result0 = global::Module1.chr((global::LcTkUnitGroup.UnitGroup)units_group, (global::LcTkUnit.Units)units);
            GC.KeepAlive(units_group);
            GC.KeepAlive(units);
            return __result0;
        }

        /// <summary>
        /// Converts Navisworks unit symbols into the Takeoff TakeoffUnits enumeration, useful for creating appropriate variables
        /// to translate data from Navisworks to Takeoff easier
        /// </summary>
        /// <param name="unit_group">The unit group to search for the correct atomic unit</param>
        /// <returns>The takeoff unit</returns>
        public static Api.Takeoff.TakeoffUnits ConvertNWUnitsToTakeoffUnits(
            Autodesk.Pelvotor.Api.Units linear_units, Api.Takeoff.TakeoffUnitGroup unit_group)
        {
            Internal.ApiImplementation.ManagedServices.LogManagedApiEntry("Autodesk.Navisworks.Api.Interop.LcTkUnit.ConvertNWUnitsToTakeoffUnits(Autodesk.Navisworks.Api.Units,Autodesk.Navisworks.Api.Takeoff.TakeoffUnitGroup)/2015");
            // The unit group narrows the search, so the same linear units can map to different
            // Takeoff units in different groups.
            global::LcTkUnit.Units __result0 = global::Module1.chq(linear_units, (global::LcTkUnitGroup.UnitGroup)unit_group);
            // Value-type arguments need no lifetime extension.
            GC.KeepAlive(linear_units);
            GC.KeepAlive(unit_group);
            return (Api.Takeoff.TakeoffUnits)__result0;
        }
    }
}

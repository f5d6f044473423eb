/*
 * Wraps native takeoff unit objects and column definitions in managed handle classes, and declares
 * fixed-size opaque layouts for several native C++ types. Every wrapper builds its instances the
 * same way. InternalCreator reinterprets an IntPtr as a typed native pointer and returns null when
 * it is null. Otherwise it packs the pointer, ownership and parent into a NativeHandleInit and
 * calls InternalFactory, which constructs the object and passes it through
 * NativeHandleImpl.GetOwnership. GetNativePtr later recovers that pointer from the base handle.
 * LcTkUnit adds static calls that forward unit settings and conversions to NativeMethods, and
 * TakeoffVariableDefinition runs RuntimeChecks before each native read of column-definition state.
 */
#define CODE_ANALYSIS
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using std;
namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Managed handle around a native LcTkUnitGroup pointer; it carries no state of its own beyond
  /// what NativeHandle stores.
  /// </summary>
  public class LcTkUnitGroup : NativeHandle
  {
    /// <summary>
    /// Protected so that outside code obtains instances only through InternalFactory or
    /// InternalCreator; the init struct is passed by ref straight to the base constructor.
    /// </summary>
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTkUnitGroup( ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      // Construction and the GetOwnership call happen together here, so every handle this class
      // produces has gone through that call before any caller sees it.
      LcTkUnitGroup handle = new LcTkUnitGroup(ref reserved);
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle);
      return (NativeHandle) handle;
    }
    public override bool IsReadOnly
    {
      // MarshalAs U1 fixes the bool return to a single byte at the interop boundary.
      [return: MarshalAsAttribute(UnmanagedType.U1)] get
      {
        // Unlike TakeoffVariableDefinition, this wrapper reports writable whatever its ownership.
        return false;
      }
    }

    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
    public static LcTkUnitGroup InternalCreator(IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
    {
      unsafe
      {
        // The IntPtr is only reinterpreted as a typed pointer; the native object is neither copied
        // nor checked beyond the null test below.
        global::LcTkUnitGroup* nativePtr = (global::LcTkUnitGroup*) ((System.IntPtr) handleIn).ToPointer();
        // A null native pointer yields a null managed reference rather than a wrapper around
        // nothing, so callers must test the result.
        if (nativePtr == null)
          return (LcTkUnitGroup) null;
        // Ownership and parent travel inside init to the base constructor; they are not stored in
        // any field of this class.
        Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit((void*) nativePtr, ownership, parent);
        return (LcTkUnitGroup) LcTkUnitGroup.InternalFactory(ref init);
      }
    }
    internal unsafe global::LcTkUnitGroup* GetNativePtr()
    {
      // The pointer is read back from the base handle on each call rather than cached, so it
      // reflects whatever NativeHandleImpl currently holds for this object.
      return (global::LcTkUnitGroup*) ((System.IntPtr) Internal.ApiImplementation.NativeHandleImpl.GetHandle((NativeHandle) this)).ToPointer();
    }
  }
}
namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Same handle pattern as LcTkUnitGroup, for a native LcTkUnitSystem pointer.
  /// </summary>
  public class LcTkUnitSystem : NativeHandle
  {
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTkUnitSystem( ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      LcTkUnitSystem handle = new LcTkUnitSystem(ref reserved);
      // Every LcTkUnitSystem created by InternalFactory passes through GetOwnership here before it
      // is returned.
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle);
      return (NativeHandle) handle;
    }
    public override bool IsReadOnly
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)] get
      {
        // Always writable, independent of the ownership recorded at creation.
        return false;
      }
    }

    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
    public static LcTkUnitSystem InternalCreator(IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
    {
      unsafe
      {
        global::LcTkUnitSystem* nativePtr = (global::LcTkUnitSystem*) ((System.IntPtr) handleIn).ToPointer();
        // Null input gives a null result, not an exception.
        if (nativePtr == null)
          return (LcTkUnitSystem) null;
        Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit((void*) nativePtr, ownership, parent);
        return (LcTkUnitSystem) LcTkUnitSystem.InternalFactory(ref init);
      }
    }
    internal unsafe global::LcTkUnitSystem* GetNativePtr()
    {
      // Recovers the typed pointer from the base handle each time it is called.
      return (global::LcTkUnitSystem*) ((System.IntPtr) Internal.ApiImplementation.NativeHandleImpl.GetHandle((NativeHandle) this)).ToPointer();
    }
  }
}
namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Besides the handle plumbing, this class groups static unit helpers that need no instance and
  /// call NativeMethods directly.
  /// </summary>
  public class LcTkUnit : NativeHandle
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
    protected LcTkUnit( ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      // Construction and ownership registration stay paired, as in the other wrappers.
      LcTkUnit handle = new LcTkUnit(ref reserved);
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle);
      return (NativeHandle) handle;
    }
    public override bool IsReadOnly
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)] get
      {
        return false;
      }
    }

    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
    public static LcTkUnit InternalCreator(IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
    {
      unsafe
      {
        global::LcTkUnit* nativePtr = (global::LcTkUnit*) ((System.IntPtr) handleIn).ToPointer();
        // A null pointer short-circuits to a null LcTkUnit.
        if (nativePtr == null)
          return (LcTkUnit) null;
        Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit((void*) nativePtr, ownership, parent);
        return (LcTkUnit) LcTkUnit.InternalFactory(ref init);
      }
    }
    internal unsafe global::LcTkUnit* GetNativePtr()
    {
      return (global::LcTkUnit*) ((System.IntPtr) Internal.ApiImplementation.NativeHandleImpl.GetHandle((NativeHandle) this)).ToPointer();
    }

    /// <summary>
    /// Passes the four ratios to native code unchanged. There is no range check here, so zero or
    /// negative values arrive as given, and the call changes a native setting shared by later unit
    /// work rather than anything on an instance.
    /// </summary>
    public static void SetTimeSettings(double day_to_hour, double week_to_day, double month_to_week, double year_to_month)
    {
      unsafe
      {
        global::NativeMethods.UnitsSetTimeSettings(day_to_hour, week_to_day, month_to_week, year_to_month);
        GC.KeepAlive(day_to_hour);
        GC.KeepAlive(week_to_day);
        GC.KeepAlive(month_to_week);
        GC.KeepAlive(year_to_month);
      }
    }
    /// <summary>
    /// Forwards both enum values as they are to the native display-format setting; nothing is
    /// returned.
    /// </summary>
    public static void SetDisplayFormat(LcOaUnitLinearDisplayFormat linear_format, LcOaUnitAngularDisplayFormat angular_format)
    {
      unsafe
      {
        global::NativeMethods.UnitsSetDisplayFormat(linear_format, angular_format);
        GC.KeepAlive(linear_format);
        GC.KeepAlive(angular_format);
      }
    }
    public static TakeoffUnitGroup GetUnitsGroup(TakeoffUnits unit)
    {
      unsafe
      {
        // TakeoffUnits is cast numerically to the native Units enum, and the native group is cast
        // back to TakeoffUnitGroup, so the managed and native enums must keep identical numeric
        // values for this to be correct.
        global::LcTkUnitGroup.UnitGroup unsafe_retval = global::NativeMethods.UnitsGetUnitsGroup((global::LcTkUnit.Units) unit);
        GC.KeepAlive(unit);
        return (TakeoffUnitGroup) unsafe_retval;
      }
    }
    public static TakeoffUnitSystem GetUnitSystem(TakeoffUnits unit)
    {
      unsafe
      {
        // Same numeric-cast contract as GetUnitsGroup, with the result mapped onto
        // TakeoffUnitSystem.
        global::LcTkUnitSystem.UnitSystem unsafe_retval = global::NativeMethods.UnitsGetUnitSystem((global::LcTkUnit.Units) unit);
        GC.KeepAlive(unit);
        return (TakeoffUnitSystem) unsafe_retval;
      }
    }
    public static string GetCurrencySymbol()
    {
      unsafe
      {
        // Copies the native NUL-terminated text into a new managed string, so the result does not
        // depend on the native buffer afterwards.
        return new string(global::NativeMethods.UnitsGetCurrencySymbol());
      }
    }
    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public static bool IsBelongToUnitsGroup(TakeoffUnitGroup units_group, TakeoffUnits units)
    {
      unsafe
      {
        // Both enums are cast numerically to their native counterparts, and the answer comes
        // entirely from the native side.
        bool belongs = global::NativeMethods.UnitsIsBelongToUnitsGroup((global::LcTkUnitGroup.UnitGroup) units_group, (global::LcTkUnit.Units) units);
        GC.KeepAlive(units_group);
        GC.KeepAlive(units);
        return belongs;
      }
    }
    public static TakeoffUnits ConvertNWUnitsToTakeoffUnits(Autodesk.Pelvotor.Api.Units linear_units, TakeoffUnitGroup unit_group)
    {
      unsafe
      {
        // Maps a linear unit plus a target group to a takeoff unit natively, and the result is
        // cast back through the shared numeric values.
        global::LcTkUnit.Units takeoffUnits = global::NativeMethods.UnitsConvertNWUnitsToTakeoffUnits((Autodesk.Pelvotor.Api.Units) linear_units, (global::LcTkUnitGroup.UnitGroup) unit_group);
        GC.KeepAlive(linear_units);
        GC.KeepAlive(unit_group);
        return (TakeoffUnits) takeoffUnits;
      }
    }
  }
}
namespace Autodesk.Pelvotor.Api.Takeoff
{
  public partial class TakeoffVariableDefinition : NativeHandle
  {
    /// <summary>
    /// SuppressMessage is a conditional attribute kept in the assembly only because CODE_ANALYSIS
    /// is defined at the top. This getter returns the same constant for every instance.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public Enum UnitsDbValueType
    {
      get
      {
        return DbType.Int64;
      }
    }
    /// <summary>
    /// Unlike the constant sibling getters, this one derives its DbType from the native data type
    /// of the value column.
    /// </summary>
    public Enum ValueDbType
    {
      get
      {
        string typeName;
        // Starts at 0 and is overwritten through the ref overload of GetValueTableFieldName, which
        // reports the column's native data type.
        LcUSQLiteDataType dataType = (LcUSQLiteDataType) 0;
        this.GetValueTableFieldName(ref dataType);
        // If the native value is not a defined member of LcUSQLiteDataType, GetName returns null
        // and the Substring below throws.
        typeName = Enum.GetName(typeof (LcUSQLiteDataType), dataType);
        // Drops the first character of the member name; for a member named "eText" the result
        // would be "Text", which is then matched against DbType names.
        typeName = typeName.Substring(1, typeName.Length - 1);
        // TypeNameToDbType turns the trimmed name into the DbType that is boxed and returned as
        // Enum.
        return (Enum) Internal.ApiImplementation.Data.NavisworksConvert.TypeNameToDbType(typeName);
      }
    }
    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public Enum FormulaDbValueType
    {
      get
      {
        // Formula columns are always reported as strings, independent of the variable's own type.
        return DbType.String;
      }
    }
    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public Enum ErrorDbType
    {
      get
      {
        // Error columns share Int64 with the units column.
        return DbType.Int64;
      }
    }
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected TakeoffVariableDefinition( ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      TakeoffVariableDefinition handle = new TakeoffVariableDefinition(ref reserved);
      // Same construct-then-GetOwnership pairing as the unit wrappers.
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle);
      return (NativeHandle) handle;
    }
    public override bool IsReadOnly
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)] get
      {
        // Read-only status depends on the ownership recorded at creation, unlike the unit
        // wrappers, which always return false.
        return this.InternalIsReadOnlyByOwnership();
      }
    }
    /// <summary>
    /// The native object behind this class is an LcTkConfigColumnDef, so each getter below reads
    /// column-definition state.
    /// </summary>
    internal unsafe global::LcTkConfigColumnDef* GetNativePtr()
    {
      return (global::LcTkConfigColumnDef*) ((System.IntPtr) Internal.ApiImplementation.NativeHandleImpl.GetHandle((NativeHandle) this)).ToPointer();
    }
    private unsafe VariableType GetDataType()
    {
      // RuntimeChecks runs with true before each native read in this class, so a handle it rejects
      // never reaches GetNativePtr.
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // The native type code is cast numerically to VariableType, so the two enums must keep
      // matching values.
      return (VariableType) global::NativeMethods.ColumnDefGetType(this.GetNativePtr());
    }
    public VariableType VariableType
    {
      get
      {
        return this.GetDataType();
      }
    }
    private unsafe Purpose GetPurpose()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // Purpose is obtained by the same numeric cast from the native result.
      return (Purpose) global::NativeMethods.ColumnDefGetPurpose(this.GetNativePtr());
    }
    public Purpose Purpose
    {
      get
      {
        return this.GetPurpose();
      }
    }
    /// <summary>
    /// Reads the native units directly; FixedUnits does not consult HasFixedUnits, so callers
    /// decide whether the value applies.
    /// </summary>
    private unsafe TakeoffUnits GetUnits()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      return (TakeoffUnits) global::NativeMethods.ColumnDefGetUnits(this.GetNativePtr());
    }
    public TakeoffUnits FixedUnits
    {
      get
      {
        return this.GetUnits();
      }
    }
    private unsafe TakeoffUnitGroup GetUnitsGroup()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // Returns the native unit group through the shared numeric mapping of TakeoffUnitGroup.
      return (TakeoffUnitGroup) global::NativeMethods.ColumnDefGetUnitsGroup(this.GetNativePtr());
    }
    public TakeoffUnitGroup UnitsGroup
    {
      get
      {
        return this.GetUnitsGroup();
      }
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    private unsafe bool GetHasFixedUnits()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      return global::NativeMethods.ColumnDefGetHasFixedUnits(this.GetNativePtr());
    }
    public bool HasFixedUnits
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)] get
      {
        return this.GetHasFixedUnits();
      }
    }
    /// <summary>
    /// Delegates without a RuntimeChecks call of its own at this level.
    /// </summary>
    public string UnitsDbColumnName
    {
      get
      {
        return this.GetUnitsTableFieldName();
      }
    }
    /// <summary>
    /// Returns GetValue whatever HasFixedValue reports; check that flag to tell a fixed value apart
    /// from a default.
    /// </summary>
    public VariantData FixedValue
    {
      get
      {
        return this.GetValue();
      }
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    private unsafe bool GetHasFixedValue()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      return global::NativeMethods.ColumnDefGetHasFixedValue(this.GetNativePtr());
    }
    public bool HasFixedValue
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)] get
      {
        return this.GetHasFixedValue();
      }
    }
    private unsafe string GetValueTableFieldName()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // ColumnDefGetFieldName yields a native string object; StringCStr exposes its characters and
      // the new managed string copies them.
      return new string(global::NativeMethods.StringCStr(global::NativeMethods.ColumnDefGetFieldName(this.GetNativePtr())));
    }
    public string ValueDbColumnName
    {
      get
      {
        return this.GetValueTableFieldName();
      }
    }
    private unsafe string GetFormula()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // Same copy-out pattern as the field-name getters, applied to the formula text.
      return new string(global::NativeMethods.StringCStr(global::NativeMethods.ColumnDefGetFormula(this.GetNativePtr())));
    }
    public string FixedFormula
    {
      get
      {
        return this.GetFormula();
      }
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    private unsafe bool GetHasFixedFormula()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      return global::NativeMethods.ColumnDefGetHasFixedFormula(this.GetNativePtr());
    }
    public bool HasFixedFormula
    {
      [return: MarshalAsAttribute(UnmanagedType.U1)] get
      {
        return this.GetHasFixedFormula();
      }
    }
    private unsafe string GetFormulaTableFieldName()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // Name of the column that stores the formula, read through the same StringCStr copy.
      return new string(global::NativeMethods.StringCStr(global::NativeMethods.ColumnDefGetFormulaFieldName(this.GetNativePtr())));
    }
    public string FormulaDbColumnName
    {
      get
      {
        return this.GetFormulaTableFieldName();
      }
    }
    private unsafe string GetOriginalValueTableFieldName()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // Name of the column holding the original value, copied into a managed string.
      return new string(global::NativeMethods.StringCStr(global::NativeMethods.ColumnDefGetOriginalFieldName(this.GetNativePtr())));
    }
    public string OriginalValueDbColumnName
    {
      get
      {
        return this.GetOriginalValueTableFieldName();
      }
    }
    public string OriginalUnitsDbColumnName
    {
      get
      {
        return this.GetOriginalUnitsTableFieldName();
      }
    }
    private unsafe string GetErrorTableFieldName()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // The error column name comes from the native diagnostic field name.
      return new string(global::NativeMethods.StringCStr(global::NativeMethods.ColumnDefGetDiagnosticFieldName(this.GetNativePtr())));
    }
    public string ErrorDbColumnName
    {
      get
      {
        return this.GetErrorTableFieldName();
      }
    }
    private unsafe string GetPropertyStatusTableFieldName()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // The property-status column name is read from the native property field name.
      return new string(global::NativeMethods.StringCStr(global::NativeMethods.ColumnDefGetPropertyFieldName(this.GetNativePtr())));
    }
    public string PropertyStatusDbColumnName
    {
      get
      {
        return this.GetPropertyStatusTableFieldName();
      }
    }
    private unsafe string GetDisplayNameForFormulaUsage()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // Unlike its siblings, the native call returns character data directly, so no StringCStr
      // step is needed before copying.
      return new string(global::NativeMethods.ColumnDefGetTitleForFormulaUsage(this.GetNativePtr()));
    }
    public string DisplayNameForFormulaUsage
    {
      get
      {
        return this.GetDisplayNameForFormulaUsage();
      }
    }
    private unsafe string GetName()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // The name is read through DataObjectGetParam on the same column-definition pointer, and the
      // setter below sends changes through SetName.
      return new string(global::NativeMethods.StringCStr(global::NativeMethods.DataObjectGetParam(this.GetNativePtr())));
    }
    public string Name
    {
      get
      {
        return this.GetName();
      }
      set
      {
        this.SetName(value);
      }
    }
    public string DisplayName
    {
      get
      {
        return this.GetDisplayName();
      }
    }
  }
}
namespace std
{
  [StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
  internal struct _Iostream_error_category
  {
    private long cbw;
  }
}
/// <summary>
/// Opaque layout whose 5624-byte size must match the native object for pointers and embedding to
/// line up.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 5624), UnsafeValueType]
internal struct LcOpKernelViewerEx
{
  private long dab;
}
/// <summary>
/// Opaque 40-byte layout; the long field gives it 8-byte alignment.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
internal struct LcUPageFile
{
  private long bxc;
}
/// <summary>
/// Opaque layout that is exactly one 8-byte field wide.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct LcOglUpgradeContext
{
  private long cnr;
}
/// <summary>
/// Opaque 36-byte layout; its int field gives 4-byte alignment, unlike the long-aligned structs
/// above.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36), UnsafeValueType, NativeCppClass]
internal struct _s__RTTIBaseClassDescriptor2
{
  private int cap;
}

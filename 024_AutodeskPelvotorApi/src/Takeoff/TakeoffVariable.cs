/*
 * Wraps one native takeoff cell (an LcTkCell pointer held by the NativeHandle base) as a managed
 * variable whose value, formula, units and property status can be read and written. Each public
 * property forwards to a private accessor that runs NativeHandleImpl.RuntimeChecks, gets the raw
 * pointer from GetNativePtr, calls the matching TakeoffCellNative function and then calls
 * GC.KeepAlive on the wrapper. Most setters first ask a matching IsAbleTo capability query and
 * throw NotSupportedException when it is false, and the unit setters also check
 * IsOkToSetUnitForUnitsGroup. Wrappers reach callers through InternalCreator, which yields null
 * for a null pointer and otherwise builds the object through InternalFactory.
 */
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
namespace Autodesk.Pelvotor.Api.Takeoff {
	#region Takeoff namespace
	public partial class TakeoffVariable : NativeHandle
	{
		/// <summary>
		/// Converts the current Value to a double through AsFloat; a failed conversion throws
		/// NotSupportedException instead of returning 0.0.
		/// </summary>
		public double ValueToDouble()
		{
      double num = default(double);
      // this.Value builds a fresh VariantData wrapper on each read, so the value converted here is
      // the one current at this call.
      if (!TakeoffVariable.AsFloat(this.Value, ref num))
        throw new NotSupportedException();
      GC.KeepAlive((object) this);
      return num;
    }

		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
		[return: MarshalAs(UnmanagedType.U1)]
		public bool ValueToBool()
		{
      // Same pattern as ValueToDouble: a failed boolean conversion throws NotSupportedException
      // instead of returning false.
      bool flag = default(bool);
      if (!TakeoffVariable.AsBoolean(this.Value, ref flag))
        throw new NotSupportedException();
      GC.KeepAlive((object) this);
      return flag;
    }

		public string ValueToDisplayString()
		{
      // The out parameter is only returned when AsDisplayString reports success; otherwise the
      // method throws.
      string s;
      if (!TakeoffVariable.AsDisplayString((VariantData) this.Value, out s))
        throw new NotSupportedException();
      GC.KeepAlive((object) this);
      return s;
    }

		#region Internal and Protected
		/// <summary>
		/// Hidden from the editor and only reached through InternalFactory, which takes ownership
		/// after construction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected TakeoffVariable(ref NativeHandleInit init) : base(ref init) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			// The ownership step runs only after the instance exists, so every object made by this
			// factory has gone through GetOwnership before any caller sees it.
			var instance = new TakeoffVariable(ref reserved);
			NativeHandleImpl.GetOwnership(instance);
			return instance;
		}
		/// <summary>
		/// Read-only state follows from how this wrapper holds its native handle, as reported by
		/// InternalIsReadOnlyByOwnership.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.InternalIsReadOnlyByOwnership(); }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public unsafe static TakeoffVariable InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			// The IntPtr is reinterpreted as an LcTkCell pointer with no type check, so callers
			// must pass a handle that really points to a cell.
			LcTkCell* pHandle = (LcTkCell*)handleIn.ToPointer();
			// A null native pointer maps to a null wrapper, so properties built on this, such as
			// Definition, can return null.
			if (pHandle == (LcTkCell*)0)
				return null;
			var reserved = new NativeHandleInit(pHandle, ownership, parent);
			return (TakeoffVariable)InternalFactory(ref reserved);
		}

		internal unsafe LcTkCell* GetNativePtr()
    {
      // The handle is read through the base class and cast to the cell type; the returned raw
      // pointer does not keep this wrapper reachable, which is why every caller repeats
      // GC.KeepAlive(this) after its own native call.
      LcTkCell* nativePtr = (LcTkCell*) (void*) (IntPtr)NativeHandleImpl.GetHandle((NativeHandle) this);
      GC.KeepAlive((object) this);
      return nativePtr;
    }
		#endregion

		#region Original API wrapping
    private unsafe TakeoffVariableDefinition GetColumn()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // Each read creates a new TakeoffVariableDefinition wrapper with this variable as its parent
      // and Included ownership, so two reads yield two distinct objects around the same native
      // column.
      return TakeoffVariableDefinition.InternalCreator((IntPtr) (void*) TakeoffCellNative.GetColumn(this.GetNativePtr()), NativeHandleOwnership.Included, (NativeHandle) this);
    }

		public TakeoffVariableDefinition Definition
		{
      get
      {
        return this.GetColumn();
      }
    }

		/// <summary>
		/// Passes the native overridden flag through unchanged; the U1 marshaling attribute sits on
		/// both this helper and the IsOverridden getter.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetIsOverridden()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.GetIsOverridden(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		public bool IsOverridden
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.GetIsOverridden(); }
		}

		public unsafe void SetOriginalValue(VariantData value)
    {
      // Checks run in a fixed order: runtime checks, then null, then disposed, then
      // IsAbleToSetOriginalValue. A null or disposed argument is reported even when the operation
      // would not be supported.
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      LcTkCell* nativePtr = this.GetNativePtr();
      if ((NativeHandle) null == (NativeHandle) value)
        throw new ArgumentNullException(nameof (value), "Argument 'value' is null");
      if ((NativeHandle) null != (NativeHandle) value && ((NativeHandle) value).IsDisposed)
        throw new ArgumentException("Argument 'value' has been Disposed", nameof (value));
      // Only the raw pointer of value goes to native code, so value is kept alive below until
      // SetOriginalValue has returned.
      LcUData* valuePtr = (LcUData*) (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) value);
      if (!this.IsAbleToSetOriginalValue)
        throw new NotSupportedException("Not supported if '!IsAbleToSetOriginalValue'");
      TakeoffCellNative.SetOriginalValue(nativePtr, valuePtr);
      GC.KeepAlive((object) value);
      GC.KeepAlive((object) this);
    }

		private unsafe VariantData GetValue()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // Like Definition, each read wraps the native value in a new VariantData with this as parent
      // and Included ownership.
      return VariantData.InternalCreator((IntPtr) (void*) TakeoffCellNative.GetValue(this.GetNativePtr()), NativeHandleOwnership.Included, (NativeHandle) this);
    }

		private unsafe void SetValue(VariantData value)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      LcTkCell* nativePtr = this.GetNativePtr();
      if ((NativeHandle) null == (NativeHandle) value)
        throw new ArgumentNullException(nameof (value), "Argument 'value' is null");
      if ((NativeHandle) null != (NativeHandle) value && ((NativeHandle) value).IsDisposed)
        throw new ArgumentException("Argument 'value' has been Disposed", nameof (value));
      LcUData* valuePtr = (LcUData*) (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) value);
      if (!this.IsAbleToSetValue)
        throw new NotSupportedException("Not supported if '!IsAbleToSetValue'");
      TakeoffCellNative.SetValue(nativePtr, valuePtr);
      GC.KeepAlive((object) value);
      GC.KeepAlive((object) this);
    }

		public VariantData Value
		{
			get { return this.GetValue(); } 
			set { this.SetValue(value); }
		}

		/// <summary>
		/// Read-only counterpart of Value, with no setter.
		/// </summary>
		public VariantData ActiveValue
		{
			get { return this.GetActiveValue(); }
		}

		private unsafe string GetSelfFormula()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      LcTkCell* nativePtr = this.GetNativePtr();
      // Reading a formula is itself gated: when IsAbleToGetFormula is false the getter throws
      // instead of returning an empty string.
      if (!this.IsAbleToGetFormula)
        throw new NotSupportedException("Not supported if '!IsAbleToGetFormula'");
      // The string constructor copies the native characters, so the returned string stays valid
      // after the native buffer changes.
      string str = new string(TakeoffCellNative.GetSelfFormula(nativePtr));
      GC.KeepAlive((object) this);
      return str;
    }

		/// <summary>
		/// The getter reads this cell's own formula, while InheritedFormula and ActiveFormula
		/// expose the other two native formula queries.
		/// </summary>
		public string Formula
		{
      get
      {
        return this.GetSelfFormula();
      }
      set
      {
        this.SetSelfFormula(value);
      }
    }

		private unsafe string GetInheritFormula()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      LcTkCell* nativePtr = this.GetNativePtr();
      if (!this.IsAbleToGetFormula)
        throw new NotSupportedException("Not supported if '!IsAbleToGetFormula'");
      // Same gate and copy as GetSelfFormula, but reads the inherited formula from the native
      // cell.
      string str = new string(TakeoffCellNative.GetInheritFormula(nativePtr));
      GC.KeepAlive((object) this);
      return str;
    }

		public string InheritedFormula
		{
			get { return this.GetInheritFormula(); }
		}

		private unsafe string GetActiveFormula()
    {
      // Same capability gate and string copy as the other formula getters, but through the
      // active-formula native call.
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      LcTkCell* nativePtr = this.GetNativePtr();
      if (!this.IsAbleToGetFormula)
        throw new NotSupportedException("Not supported if '!IsAbleToGetFormula'");
      string str = new string(TakeoffCellNative.GetActiveFormula(nativePtr));
      GC.KeepAlive((object) this);
      return str;
    }

		public string ActiveFormula
		{
			get { return this.GetActiveFormula(); }
		}

		private unsafe TakeoffUnits GetSelfUnits()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      LcTkUnit.Units units = TakeoffCellNative.GetSelfUnits(this.GetNativePtr());
      GC.KeepAlive((object) this);
      // An explicit enum cast maps by underlying number, so this relies on TakeoffUnits and
      // LcTkUnit.Units giving each unit the same value; the reverse cast in the setters depends on
      // the same rule.
      return (TakeoffUnits) units;
    }

		private unsafe void SetSelfUnits(TakeoffUnits value)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      LcTkCell* nativePtr = this.GetNativePtr();
      // Two separate failures: NotSupportedException when units cannot be set at all, and
      // ArgumentException when this particular unit does not fit the cell's unit group.
      if (!this.IsAbleToSetUnits)
        throw new NotSupportedException("Not supported if '!IsAbleToSetUnits'");
      if (!this.IsOkToSetUnitForUnitsGroup(value))
        throw new ArgumentException("The unit can not be set according to the corresponding unit group.", nameof (value));
      TakeoffCellNative.SetSelfUnits(nativePtr, (LcTkUnit.Units) value);
      GC.KeepAlive((object) value);
      GC.KeepAlive((object) this);
    }

		public TakeoffUnits Units
		{
			get { return this.GetSelfUnits(); }
			set { this.SetSelfUnits(value); }
		}

		/// <summary>
		/// Clears this cell's own units. Only IsAbleToSetUnits is checked, because no unit value is
		/// supplied for the group check.
		/// </summary>
		public unsafe void SetUnitsToNull()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      LcTkCell* nativePtr = this.GetNativePtr();
      if (!this.IsAbleToSetUnits)
        throw new NotSupportedException("Not supported if '!IsAbleToSetUnits'");
      TakeoffCellNative.SetUnitsToNull(nativePtr);
      GC.KeepAlive((object) this);
    }

		/// <summary>
		/// Reads the original units, which are separate from the units behind Units;
		/// IsOriginalUnitsNull reports whether this field is null.
		/// </summary>
		private unsafe TakeoffUnits GetOriginalUnits()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      LcTkUnit.Units units = TakeoffCellNative.GetOriginalUnits(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return (TakeoffUnits) units;
    }

		private unsafe void SetOriginalUnits(TakeoffUnits value)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      LcTkCell* nativePtr = this.GetNativePtr();
      // Mirrors SetSelfUnits but is gated by IsAbleToSetOriginalUnits, and still checks the value
      // against the unit group.
      if (!this.IsAbleToSetOriginalUnits)
        throw new NotSupportedException("Not supported if '!IsAbleToSetOriginalUnits'");
      if (!this.IsOkToSetUnitForUnitsGroup(value))
        throw new ArgumentException("The unit can not be set according to the corresponding unit group.", nameof (value));
      TakeoffCellNative.SetOriginalUnits(nativePtr, (LcTkUnit.Units) value);
      GC.KeepAlive((object) value);
      GC.KeepAlive((object) this);
    }

		public TakeoffUnits OriginalUnits
		{
			get { return this.GetOriginalUnits(); }
			set { this.SetOriginalUnits(value); }
		}

		private unsafe ModelRefreshPropertyStatus GetPropertyStatus()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      LcTkCell* nativePtr = this.GetNativePtr();
      // Reading the property status is gated: when IsAbleToGetPropertyStatus is false the getter
      // throws.
      if (!this.IsAbleToGetPropertyStatus)
        throw new NotSupportedException("Not supported if '!IsAbleToGetPropertyStatus'");
      LcTkModelRefreshPropertyStatus.PropertyStatus propertyStatus = TakeoffCellNative.GetPropertyStatus(nativePtr);
      GC.KeepAlive((object) this);
      // The status enums are cast by number, so ModelRefreshPropertyStatus must keep the same
      // values as the native PropertyStatus enum.
      return (ModelRefreshPropertyStatus) propertyStatus;
    }

		private unsafe void SetPropertyStatus(ModelRefreshPropertyStatus value)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      LcTkCell* nativePtr = this.GetNativePtr();
      if (!this.IsAbleToSetPropertyStatus)
        throw new NotSupportedException("Not supported if '!IsAbleToSetPropertyStatus'");
      // Gated by IsAbleToSetPropertyStatus; the value is cast to the native enum by number.
      TakeoffCellNative.SetPropertyStatus(nativePtr, (LcTkModelRefreshPropertyStatus.PropertyStatus) value);
      GC.KeepAlive((object) value);
      GC.KeepAlive((object) this);
    }

		public ModelRefreshPropertyStatus PropertyStatus
		{
			get { return this.GetPropertyStatus(); }
			set { this.SetPropertyStatus(value); }
		}

		/// <summary>
		/// Units actually in effect for the cell, as the native side resolves them. Read-only, with
		/// no capability gate.
		/// </summary>
		private unsafe TakeoffUnits GetActiveUnits()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      LcTkUnit.Units units = TakeoffCellNative.GetActiveUnits(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return (TakeoffUnits) units;
    }

		public TakeoffUnits ActiveUnits
		{
			get { return this.GetActiveUnits(); }
		}

		private unsafe TakeoffUnitGroup GetUnitsGroup()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      LcTkUnitGroup.UnitGroup unitGroup = TakeoffCellNative.GetUnitsGroup(this.GetNativePtr());
      GC.KeepAlive((object) this);
      // The unit-group cast maps by number, as with the units enums.
      return (TakeoffUnitGroup) unitGroup;
    }

		public TakeoffUnitGroup UnitsGroup
		{
			get { return this.GetUnitsGroup(); }
		}

		/// <summary>
		/// The IsOkTo helpers below pass native capability answers straight through. The setters
		/// and formula getters above consult them through the public IsAbleTo properties before
		/// acting.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsOkToSetValue()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      bool flag = TakeoffCellNative.IsOkToSetValue(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		/// <summary>
		/// Checked by SetValue before writing; callers can query it first to avoid
		/// NotSupportedException.
		/// </summary>
		public bool IsAbleToSetValue
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsOkToSetValue(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsOkToSetFormula()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      bool flag = TakeoffCellNative.IsOkToSetFormula(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		/// <summary>
		/// Exposed for callers; none of the members shown here consult it before writing a formula.
		/// </summary>
		public bool IsAbleToSetFormula
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsOkToSetFormula(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsOkToGetFormula()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      bool flag = TakeoffCellNative.IsOkToGetFormula(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }
		
		/// <summary>
		/// Consulted by all three formula getters: Formula, InheritedFormula and ActiveFormula.
		/// </summary>
		public bool IsAbleToGetFormula
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsOkToGetFormula(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsOkToGetPropertyStatus()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.IsOkToGetPropertyStatus(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		/// <summary>
		/// Gate for the PropertyStatus getter.
		/// </summary>
		public bool IsAbleToGetPropertyStatus
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsOkToGetPropertyStatus(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsOkToSetPropertyStatus()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.IsOkToSetPropertyStatus(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		/// <summary>
		/// Gate for the PropertyStatus setter.
		/// </summary>
		public bool IsAbleToSetPropertyStatus
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsOkToSetPropertyStatus(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsOkToSetUnit()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      bool flag = TakeoffCellNative.IsOkToSetUnit(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		/// <summary>
		/// Gate for both Units assignment and SetUnitsToNull.
		/// </summary>
		public bool IsAbleToSetUnits
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsOkToSetUnit(); }
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsOkToSetOriginalValue()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      bool flag = TakeoffCellNative.IsOkToSetOriginalValue(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		/// <summary>
		/// Gate for SetOriginalValue.
		/// </summary>
		public bool IsAbleToSetOriginalValue
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsOkToSetOriginalValue(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsOkToSetOriginalUnits()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      bool flag = TakeoffCellNative.IsOkToSetOriginalUnits(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		/// <summary>
		/// Gate for OriginalUnits assignment.
		/// </summary>
		public bool IsAbleToSetOriginalUnits
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsOkToSetOriginalUnits(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsSelfUnitNULL()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.IsSelfUnitNull(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		/// <summary>
		/// Tells whether this cell has no units of its own, a state SetUnitsToNull produces.
		/// </summary>
		public bool IsUnitsNull
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.IsSelfUnitNULL(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsOriginalUnitNULL()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.IsOriginalUnitNull(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		/// <summary>
		/// Same query as IsUnitsNull, but for the original units.
		/// </summary>
		public bool IsOriginalUnitsNull
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.IsOriginalUnitNULL(); }
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsSelfFormulaNULL()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.IsSelfFormulaNull(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		/// <summary>
		/// Native null check for this cell's own formula, separate from reading the formula text.
		/// </summary>
		public bool IsFormulaNull
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.IsSelfFormulaNULL(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsInheritedFormulaNULL()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.IsInheritedFormulaNull(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		/// <summary>
		/// Native null check for the inherited formula, separate from reading InheritedFormula.
		/// </summary>
		public bool IsInheritedFormulaNull
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.IsInheritedFormulaNULL(); }
		}

    /// <summary>
    /// A null column is accepted and passed to native code as a null pointer; only a non-null
    /// column that has been disposed is rejected.
    /// </summary>
    internal unsafe void SetColumn(TakeoffVariableDefinition column)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      LcTkCell* nativePtr = this.GetNativePtr();
      if ((NativeHandle) null != (NativeHandle) column && ((NativeHandle) column).IsDisposed)
        throw new ArgumentException("Argument 'column' has been Disposed", nameof (column));
      // Starts as a null pointer and is replaced by the column's handle only when a column was
      // given.
      LcTkConfigColumnDef* columnPtr = (LcTkConfigColumnDef*) 0;
      if ((NativeHandle) column != (NativeHandle) null)
        columnPtr = (LcTkConfigColumnDef*) (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) column);
      TakeoffCellNative.SetColumn(nativePtr, columnPtr);
      GC.KeepAlive((object) column);
      GC.KeepAlive((object) this);
    }

		internal string CellName
		{
			get { return this.GetCellName(); }
      set { this.SetCellName(value); }
		}

		private unsafe string GetCellName()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // Two native steps: GetCellName returns a native name object and GetStringChars extracts its
      // characters, which are then copied into a managed string.
      string str = new string(TakeoffCellNative.GetStringChars(TakeoffCellNative.GetCellName(this.GetNativePtr())));
      GC.KeepAlive((object) this);
      return str;
    }

		/// <summary>
		/// Internal read of the original value; SetOriginalValue is the public way to write it.
		/// </summary>
		internal VariantData InternalOriginalValue
		{
			get { return this.GetOriginalValue(); }
		}

		private unsafe VariantData GetOriginalValue()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      // Each read builds a new VariantData wrapper with this variable as parent and Included
      // ownership, as Value does.
      return VariantData.InternalCreator((IntPtr) (void*) TakeoffCellNative.GetOriginalValue(this.GetNativePtr()), NativeHandleOwnership.Included, (NativeHandle) this);
    }

		/// <summary>
		/// The Internal*Updated properties below each pass one native change flag through, for
		/// value, original value, unit, original unit, formula and property status.
		/// </summary>
		internal bool InternalIsValueUpdated
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsValueUpdated(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsValueUpdated()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.IsValueUpdated(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		internal bool InternalIsOriginalValueUpdated
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsOriginalValueUpdated(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsOriginalValueUpdated()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.IsOriginalValueUpdated(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		internal bool InternalIsUnitUpdated
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsUnitUpdated(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsUnitUpdated()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.IsUnitUpdated(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		internal bool InternalIsOriginalUnitUpdated
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsOriginalUnitUpdated(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsOriginalUnitUpdated()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.IsOriginalUnitUpdated(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		internal bool InternalIsFormulaUpdated
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsFormulaUpdated(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsFormulaUpdated()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.IsFormulaUpdated(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		internal bool InternalIsPropertyStatusUpdated
		{
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return this.IsPropertyStatusUpdated(); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsPropertyStatusUpdated()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
      bool flag = TakeoffCellNative.IsPropertyStatusUpdated(this.GetNativePtr());
      GC.KeepAlive((object) this);
      return flag;
    }

		/// <summary>
		/// Used by SetSelfUnits and SetOriginalUnits before writing: the native side decides
		/// whether this unit belongs to the cell's unit group.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool IsOkToSetUnitForUnitsGroup(TakeoffUnits value)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
      // The unit is cast to the native enum by number before the query, so it relies on the same
      // value match as the Units conversions.
      bool flag = TakeoffCellNative.IsOkToSetUnitForUnitsGroup(this.GetNativePtr(), (LcTkUnit.Units) value);
      GC.KeepAlive((object) value);
      GC.KeepAlive((object) this);
      return flag;
    }
		#endregion
	}
	#endregion
}

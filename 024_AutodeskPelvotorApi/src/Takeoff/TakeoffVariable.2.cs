/*
 * Wraps a native takeoff cell, held as an LcTkCell pointer, in a managed object that reads and
 * writes its value, formula, units and property status through calls on Module1. Instances come
 * from InternalCreator, which turns a null pointer into null and otherwise goes through
 * InternalFactory to the constructor and then to GetOwnership. Each accessor first runs
 * RuntimeChecks, then fetches the pointer, and where a capability property exists it checks that
 * before the native call. After the call the setters use GC.KeepAlive on the wrapper and the
 * argument. VariantData and TakeoffVariableDefinition objects handed out are created UnOwned with
 * this cell as their parent. The define keeps the SuppressMessage attributes below in the build,
 * since that attribute is conditional on CODE_ANALYSIS.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Takeoff
{
   public partial class TakeoffVariable : Autodesk.Pelvotor.Api.NativeHandle
   {
      /// <summary>
      /// Converts the current Value to a double through AsFloat. A false return from that
      /// conversion becomes a NotSupportedException rather than a default number, so callers must
      /// be ready for it when the value holds some other kind of data.
      /// </summary>
      public double ValueToDouble()
      {
         // The variable must be definitely assigned before it can be passed by ref, so the 0 is
         // only a placeholder that AsFloat overwrites on success.
         double returnValue = 0;
         // this.Value builds a fresh UnOwned VariantData over the native value on each read, so
         // each conversion sees the cell's current content.
         if (!TakeoffVariable.AsFloat(this.Value, ref returnValue))
         {
            throw new System.NotSupportedException();
         }
         return returnValue;
      }

      /// <summary>
      /// CA1720 is suppressed because the public name contains the type name Bool, and the return
      /// is marshalled as a one-byte boolean to match the native side.
      /// </summary>
      [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute(
          "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      public bool ValueToBool()
      {
         // The same pattern as ValueToDouble: false is only a placeholder for the ref argument,
         // and a failed AsBoolean conversion throws NotSupportedException instead of returning
         // false.
         bool returnValue = false;
         if (!TakeoffVariable.AsBoolean(this.Value, ref returnValue))
         {
            throw new System.NotSupportedException();
         }
         return returnValue;
      }

      /// <summary>
      /// Produces the display text of the current Value through AsDisplayString, throwing
      /// NotSupportedException when that conversion reports failure.
      /// </summary>
      public string ValueToDisplayString()
      {
         string returnValue;
         // Because returnValue is an out argument, it needs no initial value, unlike the ref
         // variables in the two methods above.
         if (!TakeoffVariable.AsDisplayString(this.Value, out returnValue))
         {
            throw new System.NotSupportedException();
         }

         return returnValue;
      }

      /// <summary>
      /// Hidden from IntelliSense and protected, so instances come through InternalFactory or
      /// InternalCreator. The init structure is passed by ref to the base, hence the CA1045
      /// suppression.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      [System.Diagnostics.CodeAnalysis.SuppressMessage(
          "Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      protected TakeoffVariable(
          ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
          : base(ref init)
      {
      }

      /// <summary>
      /// Used as the factory that creates this type from a NativeHandleInit. It returns the base
      /// NativeHandle type, so InternalCreator casts the result back to TakeoffVariable.
      /// </summary>
      [System.Diagnostics.CodeAnalysis.SuppressMessage(
          "Microsoft.Design",
          "CA1045:DoNotPassTypesByReference")]
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]

      public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(
          ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
      {
         // Construction uses the reserved init data as given, including the native pointer,
         // ownership mode and parent chosen by the caller.
         var wrapped = new TakeoffVariable(ref reserved);
         // GetOwnership is called right after construction and before the wrapper is handed out,
         // so nothing sees the object before its ownership has been set up.
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(wrapped);
         return wrapped;
      }

      /// <summary>
      /// Read-only state depends on how this wrapper owns its native handle, not on any capability
      /// flag of the cell, so a writable-looking cell can still report read-only.
      /// </summary>
      public override bool IsReadOnly
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.InternalIsReadOnlyByOwnership();
         }
      }

      /// <summary>
      /// Entry point that turns a raw native pointer into a wrapper. The ownership and parent
      /// arguments flow unchanged into the init structure, and the other accessors in this class
      /// pass UnOwned plus this as the parent for the objects they create.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public unsafe static Autodesk.Pelvotor.Api.Takeoff.TakeoffVariable InternalCreator(
          System.IntPtr handleIn,
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership,
          Autodesk.Pelvotor.Api.NativeHandle parent)
      {
         // A null handle yields null instead of an exception. For example, a native call that
         // returns no cell gives callers a null TakeoffVariable.
         global::LcTkCell* instance = (global::LcTkCell*)handleIn.ToPointer();
         if (null == instance)
         {
            return null;
         }

         // The init structure bundles the pointer, ownership mode and parent so that the
         // constructor, the base class and GetOwnership all see the same data.
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(
             instance, ownership, parent);

         // The as cast is needed because InternalFactory returns NativeHandle. Here it always
         // receives a TakeoffVariable, since this factory constructs only that type.
         return TakeoffVariable.InternalFactory(
             ref reserved) as TakeoffVariable;
      }

      /// <summary>
      /// Reads the handle stored by NativeHandleImpl and reinterprets it as an LcTkCell pointer. It
      /// does no checks itself, so every caller runs RuntimeChecks before calling it.
      /// </summary>
      internal unsafe global::LcTkCell* GetNativePtr()
      {
         return (global::LcTkCell*)((System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
      }

      /// <summary>
      /// Wraps the native column pointer returned for this cell as a TakeoffVariableDefinition. The
      /// definition is UnOwned with this cell as its parent, so this cell must stay alive while the
      /// definition is in use.
      /// </summary>
      unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition GetColumn()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         // Each call creates a new wrapper object, so two reads of Definition give two distinct
         // managed objects over the same native pointer.
         return Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition.InternalCreator((System.IntPtr)global::Module1.bmh(this.GetNativePtr()), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.UnOwned, this);
      }

      /// <summary>
      /// Public, read-only view of the cell's column. Changing the column goes through the internal
      /// SetColumn instead.
      /// </summary>
      public Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition Definition
      {
         get
         {
            return this.GetColumn();
         }
      }

      /// <summary>
      /// Returns the native override flag as a one-byte boolean, after running RuntimeChecks with
      /// true like the other plain getters.
      /// </summary>
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool GetIsOverridden()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         return global::Module1.bmg(this.GetNativePtr());
      }

      public bool IsOverridden
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.GetIsOverridden();
         }
      }

      /// <summary>
      /// Writes the original value, distinct from Value, which uses SetValue and its own capability
      /// check. Argument problems are reported before the capability check, so a null argument
      /// throws ArgumentNullException even on a cell whose original value cannot be set.
      /// </summary>
      public unsafe void SetOriginalValue(
          Autodesk.Pelvotor.Api.Takeoff.VariantData value)
      {
         // The pointer is fetched before the argument checks, but it is used only in the final
         // native call.
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         // A null value is rejected because the native call needs a real data handle, unlike
         // SetColumn, which accepts null.
         if (null == value)
         {
            throw new System.ArgumentNullException("value",
                "Argument 'value' is null");
         }

         if (null != value && value.IsDisposed)
         {
            throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
         }

         // The VariantData's own native handle is passed directly, so the value must stay alive
         // until the native call returns; that is why KeepAlive follows.
         global::LcUData* value_h = (global::LcUData*)((System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(value)).ToPointer();

         // The capability check runs only after both argument checks have passed, so with a null
         // value and a non-settable cell the caller gets ArgumentNullException, not
         // NotSupportedException.
         if (!this.IsAbleToSetOriginalValue)
         {
            throw new System.NotSupportedException(
                "Not supported if '!IsAbleToSetOriginalValue'");
         }

         // The native call receives raw pointers that the garbage collector does not track.
         global::Module1.bme(instance, value_h);

         // Both KeepAlive calls keep the wrappers reachable until after the native call, so their
         // handles are not released while native code is still using the pointers.
         System.GC.KeepAlive(value);

         System.GC.KeepAlive(this);
      }

      /// <summary>
      /// Backs the Value getter. The result is a new UnOwned VariantData parented to this cell on
      /// each read.
      /// </summary>
      unsafe Autodesk.Pelvotor.Api.Takeoff.VariantData GetValue()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         // Because the wrapper is UnOwned and points into this cell, it reflects native state and
         // relies on this cell staying alive.
         return Autodesk.Pelvotor.Api.Takeoff.VariantData.InternalCreator((System.IntPtr)global::Module1.bmd(this.GetNativePtr()), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.UnOwned, this);
      }

      /// <summary>
      /// Backs the Value setter with the same order of steps as SetOriginalValue: null check,
      /// disposed check, handle read, capability check, native call, then KeepAlive.
      /// </summary>
      unsafe void SetValue(Autodesk.Pelvotor.Api.Takeoff.VariantData value)
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         if (null == value)
         {
            throw new System.ArgumentNullException("value",
                "Argument 'value' is null");
         }

         if (null != value && value.IsDisposed)
         {
            throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
         }

         global::LcUData* value_h = (global::LcUData*)((System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(value)).ToPointer();

         // This check uses IsAbleToSetValue, which is a separate native predicate from the one
         // used for the original value, so a cell may allow one of these writes and refuse the
         // other.
         if (!this.IsAbleToSetValue)
         {
            throw new System.NotSupportedException(
                "Not supported if '!IsAbleToSetValue'");
         }

         // The native call takes the data handle itself, so the VariantData object stays with the
         // caller after the assignment.
         global::Module1.bmc(instance, value_h);

         System.GC.KeepAlive(value);

         System.GC.KeepAlive(this);
      }

      /// <summary>
      /// Every get returns a new wrapper and every set goes through the checks in SetValue, so
      /// value = value can still throw when IsAbleToSetValue is false.
      /// </summary>
      public Autodesk.Pelvotor.Api.Takeoff.VariantData Value
      {
         get
         {
            return this.GetValue();
         }
         set
         {
            this.SetValue(value);
         }
      }

      /// <summary>
      /// Read-only companion to Value. It is produced by GetActiveValue, which is separate from the
      /// getter behind Value.
      /// </summary>
      public Autodesk.Pelvotor.Api.Takeoff.VariantData ActiveValue
      {
         get
         {
            return this.GetActiveValue();
         }
      }

      /// <summary>
      /// Returns the formula stored on this cell itself. IsAbleToGetFormula is checked first, and a
      /// false result throws NotSupportedException instead of returning text.
      /// </summary>
      unsafe string GetSelfFormula()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         // All three formula getters share this one capability check, so one false result blocks
         // Formula, InheritedFormula and ActiveFormula alike.
         if (!this.IsAbleToGetFormula)
         {
            throw new System.NotSupportedException(
                "Not supported if '!IsAbleToGetFormula'");
         }

         // The native call returns a pointer to a null-terminated string, and the String
         // constructor copies it into a new managed string.
         return new System.String(global::Module1.bma(instance));
      }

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

      /// <summary>
      /// Returns the inherited formula through a different native call but the same
      /// IsAbleToGetFormula guard and string copy as GetSelfFormula.
      /// </summary>
      unsafe string GetInheritFormula()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         if (!this.IsAbleToGetFormula)
         {
            throw new System.NotSupportedException(
                "Not supported if '!IsAbleToGetFormula'");
         }

         // The text is copied straight away, so the returned string does not depend on the cell
         // after the call.
         return new System.String(global::Module1.bly(instance));
      }

      public string InheritedFormula
      {
         get
         {
            return this.GetInheritFormula();
         }
      }

      /// <summary>
      /// Returns the active formula. Unlike the two other formula getters, it passes false to
      /// RuntimeChecks.
      /// </summary>
      unsafe string GetActiveFormula()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         if (!this.IsAbleToGetFormula)
         {
            throw new System.NotSupportedException(
                "Not supported if '!IsAbleToGetFormula'");
         }

         // Copied into managed memory in the same way as the self and inherited formulas.
         return new System.String(global::Module1.blx(instance));
      }

      public string ActiveFormula
      {
         get
         {
            return this.GetActiveFormula();
         }
      }

      /// <summary>
      /// Reads this cell's own units. The native result is cast straight to TakeoffUnits, so the
      /// two enums must keep matching numeric values.
      /// </summary>
      unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits GetSelfUnits()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         // No capability check guards this read. IsUnitsNull is the separate way to ask whether
         // units are set at all.
         return (Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits)global::Module1.blw(instance);
      }

      /// <summary>
      /// Sets this cell's own units after two checks in order: the general IsAbleToSetUnits
      /// capability, then whether this particular unit fits the cell's unit group.
      /// </summary>
      unsafe void SetSelfUnits(Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits value)
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         if (!this.IsAbleToSetUnits)
         {
            throw new System.NotSupportedException(
                "Not supported if '!IsAbleToSetUnits'");
         }

         // The group check sends the candidate unit to native code, so a unit allowed on one cell
         // can be rejected with ArgumentException on another cell with a different UnitsGroup.
         if (!this.IsOkToSetUnitForUnitsGroup(value))
         {
            throw new System.ArgumentException(
                "The unit can not be set according to the corresponding unit group.",
                "value");
         }

         // The managed enum is cast to the native Units enum by number, so both enums must share
         // numeric values.
         global::Module1.blv(instance, (global::LcTkUnit.Units)value);

         System.GC.KeepAlive(value);

         System.GC.KeepAlive(this);
      }

      /// <summary>
      /// Both accessors go through the methods above. Writing fires both checks in SetSelfUnits,
      /// while reading never throws for capability reasons.
      /// </summary>
      public Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits Units
      {
         get
         {
            return this.GetSelfUnits();
         }
         set
         {
            this.SetSelfUnits(value);
         }
      }

      /// <summary>
      /// Clears this cell's own units. It needs only IsAbleToSetUnits, since there is no unit value
      /// to test against the unit group.
      /// </summary>
      public unsafe void SetUnitsToNull()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         if (!this.IsAbleToSetUnits)
         {
            throw new System.NotSupportedException(
                "Not supported if '!IsAbleToSetUnits'");
         }

         // Only the wrapper is kept alive afterwards, because no managed argument is passed to the
         // native call.
         global::Module1.blu(instance);

         System.GC.KeepAlive(this);
      }

      /// <summary>
      /// Reads the original units with the same direct enum cast as GetSelfUnits and no capability
      /// check.
      /// </summary>
      unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits GetOriginalUnits()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return (Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits)global::Module1.blt(instance);
      }

      /// <summary>
      /// Mirrors SetSelfUnits but guards with IsAbleToSetOriginalUnits, a capability separate from
      /// IsAbleToSetUnits.
      /// </summary>
      unsafe void SetOriginalUnits(Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits value)
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         if (!this.IsAbleToSetOriginalUnits)
         {
            throw new System.NotSupportedException(
                "Not supported if '!IsAbleToSetOriginalUnits'");
         }

         // The unit group check is the same one SetSelfUnits uses, so one unit group rule applies
         // to both the own units and the original units.
         if (!this.IsOkToSetUnitForUnitsGroup(value))
         {
            throw new System.ArgumentException(
                "The unit can not be set according to the corresponding unit group.",
                "value");
         }

         // The numeric cast to the native enum works as it does in SetSelfUnits.
         global::Module1.bls(instance, (global::LcTkUnit.Units)value);

         System.GC.KeepAlive(value);

         System.GC.KeepAlive(this);
      }

      public Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits OriginalUnits
      {
         get
         {
            return this.GetOriginalUnits();
         }
         set
         {
            this.SetOriginalUnits(value);
         }
      }

      /// <summary>
      /// Reading the property status is guarded by its own capability, unlike the unit getters, so
      /// callers should test IsAbleToGetPropertyStatus first to avoid NotSupportedException.
      /// </summary>
      unsafe Autodesk.Pelvotor.Api.Takeoff.ModelRefreshPropertyStatus GetPropertyStatus()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         if (!this.IsAbleToGetPropertyStatus)
         {
            throw new System.NotSupportedException(
                "Not supported if '!IsAbleToGetPropertyStatus'");
         }

         // The native status is cast directly to ModelRefreshPropertyStatus, so both enums must
         // share their numeric values.
         return (Autodesk.Pelvotor.Api.Takeoff.ModelRefreshPropertyStatus)global::Module1.blr(instance);
      }

      /// <summary>
      /// Writes the property status under IsAbleToSetPropertyStatus, converting to the native
      /// PropertyStatus enum by number.
      /// </summary>
      unsafe void SetPropertyStatus(
          Autodesk.Pelvotor.Api.Takeoff.ModelRefreshPropertyStatus value)
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         if (!this.IsAbleToSetPropertyStatus)
         {
            throw new System.NotSupportedException(
                "Not supported if '!IsAbleToSetPropertyStatus'");
         }

         // No further check is made on the value itself, so any ModelRefreshPropertyStatus number
         // is passed through to native code.
         global::Module1.blq(instance, (global::LcTkModelRefreshPropertyStatus.PropertyStatus)value);

         System.GC.KeepAlive(value);

         System.GC.KeepAlive(this);
      }

      public Autodesk.Pelvotor.Api.Takeoff.ModelRefreshPropertyStatus PropertyStatus
      {
         get
         {
            return this.GetPropertyStatus();
         }
         set
         {
            this.SetPropertyStatus(value);
         }
      }

      /// <summary>
      /// Reads the active units without any capability check. RuntimeChecks is called with false
      /// here, as it is for GetUnitsGroup.
      /// </summary>
      unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits GetActiveUnits()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         return (Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits)global::Module1.blp(instance);
      }

      public Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits ActiveUnits
      {
         get
         {
            return this.GetActiveUnits();
         }
      }

      /// <summary>
      /// The unit group read here is the one that IsOkToSetUnitForUnitsGroup tests candidate units
      /// against.
      /// </summary>
      unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitGroup GetUnitsGroup()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         return (Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitGroup)global::Module1.blo(instance);
      }

      public Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitGroup UnitsGroup
      {
         get
         {
            return this.GetUnitsGroup();
         }
      }

      /// <summary>
      /// Each IsOkTo method below forwards one native boolean predicate, and a matching public
      /// IsAbleTo property exposes it. The setters and getters above consult these properties
      /// before acting.
      /// </summary>
      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsOkToSetValue()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.bln(instance);
      }

      /// <summary>
      /// Checked by SetValue. Read it before assigning Value to avoid NotSupportedException.
      /// </summary>
      public bool IsAbleToSetValue
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.IsOkToSetValue();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsOkToSetFormula()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.blm(instance);
      }

      public bool IsAbleToSetFormula
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.IsOkToSetFormula();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsOkToGetFormula()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.bll(instance);
      }

      public bool IsAbleToGetFormula
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.IsOkToGetFormula();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsOkToGetPropertyStatus()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.blk(instance);
      }

      public bool IsAbleToGetPropertyStatus
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.IsOkToGetPropertyStatus();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsOkToSetPropertyStatus()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.blj(instance);
      }

      public bool IsAbleToSetPropertyStatus
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.IsOkToSetPropertyStatus();
         }
      }

      /// <summary>
      /// Backs IsAbleToSetUnits, which guards both SetSelfUnits and SetUnitsToNull.
      /// </summary>
      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsOkToSetUnit()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.bli(instance);
      }

      public bool IsAbleToSetUnits
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.IsOkToSetUnit();
         }
      }

      /// <summary>
      /// Backs IsAbleToSetOriginalValue, which guards SetOriginalValue; IsOkToSetOriginalUnits
      /// below backs the original-units setter.
      /// </summary>
      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsOkToSetOriginalValue()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.blh(instance);
      }

      public bool IsAbleToSetOriginalValue
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.IsOkToSetOriginalValue();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsOkToSetOriginalUnits()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.blg(instance);
      }

      public bool IsAbleToSetOriginalUnits
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.IsOkToSetOriginalUnits();
         }
      }

      /// <summary>
      /// The four null queries that follow read native flags for whether the own units, original
      /// units, own formula and inherited formula are unset. They do not go through the capability
      /// properties.
      /// </summary>
      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsSelfUnitNULL()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.beg(instance);
      }

      public bool IsUnitsNull
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.IsSelfUnitNULL();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsOriginalUnitNULL()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.beh(instance);
      }

      public bool IsOriginalUnitsNull
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.IsOriginalUnitNULL();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsSelfFormulaNULL()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.bei(instance);
      }

      public bool IsFormulaNull
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.IsSelfFormulaNULL();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsInheritedFormulaNULL()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.bej(instance);
      }

      public bool IsInheritedFormulaNull
      {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get
         {
            return this.IsInheritedFormulaNULL();
         }
      }

      /// <summary>
      /// Attaches a column definition to the cell. Unlike the value setters, null is allowed here:
      /// it is passed to native code as a null pointer, while a disposed column is rejected.
      /// </summary>
      internal unsafe void SetColumn(
          Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition column)
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         global::LcTkCell* instance = this.GetNativePtr();

         // The null test comes first, so a null column skips the disposed check instead of
         // throwing.
         if (null != column && column.IsDisposed)
         {
            throw new System.ArgumentException("Argument 'column' has been Disposed", "column");
         }

         // The pointer starts as null, so a null column goes down to native code as a null pointer
         // without needing a separate branch.
         global::LcTkConfigColumnDef* column_h = default(global::LcTkConfigColumnDef*);
         if (null != column)
         {
            column_h = (global::LcTkConfigColumnDef*)((System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(column)).ToPointer();
         }

         // No capability check guards this internal setter. Callers are responsible for using it
         // only when a column change is valid.
         global::Module1.ble(instance, column_h);

         System.GC.KeepAlive(column);

         System.GC.KeepAlive(this);
      }

      /// <summary>
      /// The name is read through two chained native calls, the first on the cell pointer and the
      /// second on its result, then copied into a managed string.
      /// </summary>
      unsafe string GetCellName() {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
         // If the intermediate native result is not valid, the second call receives it unchanged,
         // since nothing here checks it in between.
         return new System.String(global::Module1.bqx(global::Module1.bld(this.GetNativePtr())));
      }

      internal string CellName {
         get {
            return this.GetCellName();
         }
         set {
            this.SetCellName(value);
         }
      }

      /// <summary>
      /// Backs InternalOriginalValue. It builds a new UnOwned VariantData, parented to this cell,
      /// from the native original-value pointer on each read.
      /// </summary>
      unsafe Autodesk.Pelvotor.Api.Takeoff.VariantData GetOriginalValue()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
         return Autodesk.Pelvotor.Api.Takeoff.VariantData.InternalCreator((System.IntPtr)global::Module1.bek(this.GetNativePtr()), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.UnOwned, this);
      }

      /// <summary>
      /// Internal read access to the original value. The public way to write it is
      /// SetOriginalValue.
      /// </summary>
      internal Autodesk.Pelvotor.Api.Takeoff.VariantData InternalOriginalValue {
         get {
            return this.GetOriginalValue();
         }
      }

      /// <summary>
      /// Each Is...Updated method below returns one native flag for the matching part of the cell:
      /// value, original value, units, original units, formula or property status. Internal
      /// properties expose them, and none of them has a capability check.
      /// </summary>
      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsValueUpdated() {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.bel(instance);
      }

      internal bool InternalIsValueUpdated {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get {
            return this.IsValueUpdated();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsOriginalValueUpdated() {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.bem(instance);
      }

      internal bool InternalIsOriginalValueUpdated {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get {
            return this.IsOriginalValueUpdated();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsUnitUpdated() {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.ben(instance);
      }

      internal bool InternalIsUnitUpdated {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get {
            return this.IsUnitUpdated();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsOriginalUnitUpdated() {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.beo(instance);
      }

      internal bool InternalIsOriginalUnitUpdated {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get {
            return this.IsOriginalUnitUpdated();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsFormulaUpdated() {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.bep(instance);
      }

      internal bool InternalIsFormulaUpdated {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get {
            return this.IsFormulaUpdated();
         }
      }

      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      unsafe bool IsPropertyStatusUpdated() {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             true);

         global::LcTkCell* instance = this.GetNativePtr();

         return global::Module1.beq(instance);
      }

      internal bool InternalIsPropertyStatusUpdated {
         [return: System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)]
         get {
            return this.IsPropertyStatusUpdated();
         }
      }

      /// <summary>
      /// Tells whether a given unit fits this cell's unit group. It is shared by SetSelfUnits and
      /// SetOriginalUnits so that both reject the same units with ArgumentException.
      /// </summary>
      [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.U1)]
      internal unsafe bool IsOkToSetUnitForUnitsGroup(Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits value)
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,
             false);

         // The unit is converted to the native enum by number before the test, so a TakeoffUnits
         // value with no native match is passed through as it is.
         bool returnValue = global::Module1.bkx(this.GetNativePtr(), (global::LcTkUnit.Units)value);

         System.GC.KeepAlive(value);

         return returnValue;
      }
   }
}

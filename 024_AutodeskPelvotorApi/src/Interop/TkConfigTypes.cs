/*
 * Wraps native table definitions, formulas, table utilities and properties in managed NativeHandle
 * subclasses, forwarding each member to a Module1 function together with the wrapper's native
 * pointer. Every class is created the same way: InternalCreator turns a raw IntPtr into a
 * NativeHandleInit, InternalFactory builds the wrapper and passes it to
 * NativeHandleImpl.GetOwnership, and GetNativePtr later reads the pointer back through
 * NativeHandleImpl.GetHandle. Most instance members call NativeHandleImpl.RuntimeChecks before
 * they use the pointer. They also reject disposed argument wrappers, unwrap the rest to native
 * pointers, and call GC.KeepAlive so the wrappers stay reachable until the native call returns.
 * Child objects returned by the table definition are wrapped with ManagedView ownership and the
 * table definition as their parent.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Managed view of a native table definition. It exposes the table's names and enum identifiers,
  /// its column references and fixed columns, and its formula cache. It also passes variable
  /// collections to native code for a row or for the table as a whole.
  /// </summary>
  public class LcTkTableDef : NativeHandle
  {
    /// <summary>
    /// Casts this wrapper's native pointer to LcUWeakReferenceTarget* and returns whatever
    /// Module1.auz gives back for it. Unlike the public members, it calls no RuntimeChecks first.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void* InternalWR()
    {
      return (void*)global::Module1.auz((global::LcUWeakReferenceTarget*)GetNativePtr());
    }

    /// <summary>
    /// All state comes from the init record, which is passed on unchanged to NativeHandle.
    /// Construction is protected, so new wrappers are made through InternalFactory.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTkTableDef(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Builds the wrapper and registers it with GetOwnership before returning it typed as the base
    /// NativeHandle. InternalCreator casts it back to LcTkTableDef.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      LcTkTableDef native_object = new LcTkTableDef(ref reserved);
      // This registration is on the only path that creates wrappers, so every instance returned by
      // InternalCreator has been through GetOwnership.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(native_object);
      return native_object;
    }

    /// <summary>
    /// The table definition always reports itself as writable. The getter's bool is marshalled as a
    /// single byte (U1).
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Turns a native pointer received from Module1 into a managed wrapper. The caller chooses the
    /// ownership mode and the parent handle.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcTkTableDef InternalCreator(global::System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcTkTableDef* ptr = (global::LcTkTableDef*)handleIn.ToPointer();
      // A zero IntPtr gives null, so callers get null and never a wrapper around address zero.
      if (ptr == null) return null;

      // Bundles the pointer, the ownership mode and the parent into the record that the protected
      // constructor expects.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit((void*)ptr, ownership, parent);
      return (LcTkTableDef)InternalFactory(ref init);
    }

    /// <summary>
    /// Reads back the handle that the base class holds for this wrapper. Every native call in the
    /// class uses this to get its LcTkTableDef* argument.
    /// </summary>
    internal unsafe global::LcTkTableDef* GetNativePtr()
    {
      return (global::LcTkTableDef*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
    }

    private unsafe string GetTableName()
    {
      // The check runs before the pointer lookup and the native call. The read-only accessors in
      // this class pass true as its second argument.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // The pointer from beu goes through bqx. The String(char*) constructor then copies
      // characters up to the first null character, so the returned string no longer depends on
      // native memory.
      return new global::System.String(global::Module1.bqx(global::Module1.beu(GetNativePtr())));
    }

    public string TableName
    {
      get { return GetTableName(); }
    }

    /// <summary>
    /// Returns the int from bev unchanged. GetColumnRefName and GetColumnRef pass their index to
    /// native code as given, with no managed bounds check against this count.
    /// </summary>
    private unsafe int GetNumColumnRefs()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return global::Module1.bev(GetNativePtr());
    }

    public int ColumnRefNum
    {
      get { return GetNumColumnRefs(); }
    }

    /// <summary>
    /// Gets the pointer for the column reference at index from bjq, passes it through bqx, and
    /// copies the result into a managed string the same way as TableName.
    /// </summary>
    public unsafe string GetColumnRefName(int index)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      string tmp_return_value = new global::System.String(global::Module1.bqx(global::Module1.bjq(GetNativePtr(), index)));
      GC.KeepAlive(index);
      return tmp_return_value;
    }

    /// <summary>
    /// Wraps the pointer that bjp returns for index as a TakeoffVariableDefinition. It uses
    /// ManagedView ownership and this table as parent, so the child is tied to this wrapper.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition GetColumnRef(int index)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition tmp_return_value = Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition.InternalCreator((IntPtr)global::Module1.bjp(GetNativePtr(), index), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.ManagedView, this);
      GC.KeepAlive(index);
      return tmp_return_value;
    }

    /// <summary>
    /// Reads a second name through bjo, separate from TableName (which comes from beu). The two can
    /// differ, and callers choose which one they need.
    /// </summary>
    private unsafe string GetDatabaseTableName()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return new global::System.String(global::Module1.bqx(global::Module1.bjo(GetNativePtr())));
    }

    public string DatabaseTableName
    {
      get { return GetDatabaseTableName(); }
    }

    /// <summary>
    /// This count comes from bew, separate from ColumnRefNum (bev). Fixed columns and column
    /// references are indexed independently.
    /// </summary>
    private unsafe int GetNumFixedColumns()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return global::Module1.bew(GetNativePtr());
    }

    public int FixedColumnRefNum
    {
      get { return GetNumFixedColumns(); }
    }

    /// <summary>
    /// Same pattern as GetColumnRefName, but uses bjn and indexes the fixed columns.
    /// </summary>
    public unsafe string GetFixedColumnName(int index)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      string tmp_return_value = new global::System.String(global::Module1.bqx(global::Module1.bjn(GetNativePtr(), index)));
      GC.KeepAlive(index);
      return tmp_return_value;
    }

    /// <summary>
    /// Wraps the pointer from bjm as a TakeoffColumnDefinition, with ManagedView ownership and this
    /// table as parent.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffColumnDefinition GetFixedColumn(int index)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      Autodesk.Pelvotor.Api.Takeoff.TakeoffColumnDefinition tmp_return_value = Autodesk.Pelvotor.Api.Takeoff.TakeoffColumnDefinition.InternalCreator((IntPtr)global::Module1.bjm(GetNativePtr(), index), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.ManagedView, this);
      GC.KeepAlive(index);
      return tmp_return_value;
    }

    /// <summary>
    /// The only mutating member here. It passes false to RuntimeChecks, unlike the getters, and
    /// then calls bjl on the native table.
    /// </summary>
    public unsafe void Clear()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::Module1.bjl(GetNativePtr());
      // Keeps this wrapper reachable until bjl has returned, because only its raw pointer was
      // handed to native code.
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The int from bex is cast straight to LcTkTableEnum. A C# cast does not check that the value
    /// is a defined member.
    /// </summary>
    private unsafe LcTkTableEnum GetTableNameEnum()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return (LcTkTableEnum)(global::Module1.bex(GetNativePtr()));
    }

    public LcTkTableEnum TableEnum
    {
      get { return GetTableNameEnum(); }
    }

    /// <summary>
    /// Passes this table, RowId and the collection's native pointer to bjk. A null collection is
    /// passed as a null native pointer, and a disposed one throws ArgumentException before any
    /// native call.
    /// </summary>
    public unsafe void BuildVariableVector(long RowId, Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableCollection cell_vec)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcTkTableDef* native_this = GetNativePtr();
      // The disposal check comes before the handle is read, so a disposed collection never has its
      // pointer taken.
      if (cell_vec != null && cell_vec.IsDisposed) throw new System.ArgumentException("Argument 'cell_vec' has been Disposed", "cell_vec");
      global::LcTkCellVector* native_cell_vec = null;
      if (cell_vec != null) native_cell_vec = (global::LcTkCellVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_vec).ToPointer();
      global::Module1.bjk(native_this, RowId, native_cell_vec);
      // Only raw pointers reached bjk, so the KeepAlive calls below keep the collection and this
      // table alive until the native call ends.
      GC.KeepAlive(RowId);
      GC.KeepAlive(cell_vec);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Same sequence as BuildVariableVector, including the null and disposed handling, but calls
    /// bjj.
    /// </summary>
    public unsafe void BuildInputVariableVector(long RowId, Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableCollection cell_vec)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcTkTableDef* native_this = GetNativePtr();
      if (cell_vec != null && cell_vec.IsDisposed) throw new System.ArgumentException("Argument 'cell_vec' has been Disposed", "cell_vec");
      global::LcTkCellVector* native_cell_vec = null;
      if (cell_vec != null) native_cell_vec = (global::LcTkCellVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_vec).ToPointer();
      global::Module1.bjj(native_this, RowId, native_cell_vec);
      GC.KeepAlive(RowId);
      GC.KeepAlive(cell_vec);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Like the row-based methods but takes no row id. It passes only the table and collection
    /// pointers to bji.
    /// </summary>
    public unsafe void UpdateVariableVector(Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableCollection cell_vec)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcTkTableDef* native_this = GetNativePtr();
      if (cell_vec != null && cell_vec.IsDisposed) throw new System.ArgumentException("Argument 'cell_vec' has been Disposed", "cell_vec");
      global::LcTkCellVector* native_cell_vec = null;
      if (cell_vec != null) native_cell_vec = (global::LcTkCellVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_vec).ToPointer();
      global::Module1.bji(native_this, native_cell_vec);
      GC.KeepAlive(cell_vec);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Same argument handling as UpdateVariableVector. The table and collection pointers go to bjh.
    /// </summary>
    public unsafe void CreateDefaultInputVariables(Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableCollection cell_vec)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcTkTableDef* native_this = GetNativePtr();
      if (cell_vec != null && cell_vec.IsDisposed) throw new System.ArgumentException("Argument 'cell_vec' has been Disposed", "cell_vec");
      global::LcTkCellVector* native_cell_vec = null;
      if (cell_vec != null) native_cell_vec = (global::LcTkCellVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_vec).ToPointer();
      global::Module1.bjh(native_this, native_cell_vec);
      GC.KeepAlive(cell_vec);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Wraps the pointer from bjf as an LcTkFormulaCache with ManagedView ownership and this table
    /// as parent.
    /// </summary>
    public unsafe LcTkFormulaCache GetTableFormulaCache()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return LcTkFormulaCache.InternalCreator((IntPtr)global::Module1.bjf(GetNativePtr()), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.ManagedView, this);
    }

    /// <summary>
    /// Internal counterpart of TableEnum. It casts the int from bje to LcTkConfigTableEnum without
    /// checking that the value is defined.
    /// </summary>
    private unsafe LcTkConfigTableEnum GetConfigTableNameEnum()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return (LcTkConfigTableEnum)(global::Module1.bje(GetNativePtr()));
    }

    internal LcTkConfigTableEnum ConfigTableEnum
    {
      get { return GetConfigTableNameEnum(); }
    }

    /// <summary>
    /// Same as ConfigTableEnum, but reads bjd and casts to LcTkFixedTableEnum.
    /// </summary>
    private unsafe LcTkFixedTableEnum GetFixedTableNameEnum()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return (LcTkFixedTableEnum)(global::Module1.bjd(GetNativePtr()));
    }

    internal LcTkFixedTableEnum FixedTableEnum
    {
      get { return GetFixedTableNameEnum(); }
    }
  };

  /// <summary>
  /// Managed view of a native formula. It can check validity, evaluate into a VariantData with
  /// optional cell name and value vectors, and report error messages and codes for parsing storage
  /// and display strings.
  /// </summary>
  public class LcTkFormula : NativeHandle
  {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcTkFormula(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      LcTkFormula native_object = new LcTkFormula(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(native_object);
      return native_object;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcTkFormula InternalCreator(global::System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcTkFormula* ptr = (global::LcTkFormula*)handleIn.ToPointer();
      if (ptr == null) return null;

      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit((void*)ptr, ownership, parent);
      return (LcTkFormula)InternalFactory(ref init);
    }

    internal unsafe global::LcTkFormula* GetNativePtr()
    {
      return (global::LcTkFormula*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
    }

    /// <summary>
    /// bjb's result is returned directly. The bool is marshalled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsValid()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return global::Module1.bjb(GetNativePtr());
    }

    /// <summary>
    /// Calls biu with null for both cell vectors. Any nonzero return becomes true: for example, 0
    /// gives false, while 1 or -1 gives true. A null result is passed to biu as a null pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Evaluate(Autodesk.Pelvotor.Api.VariantData result)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTkFormula* native_this = GetNativePtr();
      if (result != null && result.IsDisposed) throw new System.ArgumentException("Argument 'result' has been Disposed", "result");
      global::LcUData* native_result = null;
      if (result != null) native_result = (global::LcUData*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(result).ToPointer();
      int tmp_return_value = global::Module1.biu(native_this, native_result, null, null);
      GC.KeepAlive(result);
      return tmp_return_value != 0;
    }

    /// <summary>
    /// Passes the cell name vector to biu and null in place of the value vector. A null
    /// cell_name_vec is also passed as null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Evaluate(Autodesk.Pelvotor.Api.VariantData result, LcUConstWCharPtrVector cell_name_vec)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTkFormula* native_this = GetNativePtr();
      if (result != null && result.IsDisposed) throw new System.ArgumentException("Argument 'result' has been Disposed", "result");
      // The arguments are checked in order: result, then each vector. The first disposed one
      // throws, naming that parameter, and no native code runs.
      if (cell_name_vec != null && cell_name_vec.IsDisposed) throw new System.ArgumentException("Argument 'cell_name_vec' has been Disposed", "cell_name_vec");
      global::LcUData* native_result = null;
      if (result != null) native_result = (global::LcUData*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(result).ToPointer();
      global::LcUConstWCharPtrVector* native_cell_name_vec = null;
      if (cell_name_vec != null) native_cell_name_vec = (global::LcUConstWCharPtrVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_name_vec).ToPointer();
      int tmp_return_value = global::Module1.biu(native_this, native_result, native_cell_name_vec, null);
      GC.KeepAlive(result);
      GC.KeepAlive(cell_name_vec);
      return tmp_return_value != 0;
    }

    /// <summary>
    /// The full form of Evaluate. All three wrapper arguments are unwrapped, and each may be null,
    /// in which case a null pointer is passed to biu.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Evaluate(Autodesk.Pelvotor.Api.VariantData result, LcUConstWCharPtrVector cell_name_vec, LcUConstWCharPtrVector cell_value_vec)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTkFormula* native_this = GetNativePtr();
      if (result != null && result.IsDisposed) throw new System.ArgumentException("Argument 'result' has been Disposed", "result");
      if (cell_name_vec != null && cell_name_vec.IsDisposed) throw new System.ArgumentException("Argument 'cell_name_vec' has been Disposed", "cell_name_vec");
      if (cell_value_vec != null && cell_value_vec.IsDisposed) throw new System.ArgumentException("Argument 'cell_value_vec' has been Disposed", "cell_value_vec");
      global::LcUData* native_result = null;
      if (result != null) native_result = (global::LcUData*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(result).ToPointer();
      global::LcUConstWCharPtrVector* native_cell_name_vec = null;
      if (cell_name_vec != null) native_cell_name_vec = (global::LcUConstWCharPtrVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_name_vec).ToPointer();
      global::LcUConstWCharPtrVector* native_cell_value_vec = null;
      if (cell_value_vec != null) native_cell_value_vec = (global::LcUConstWCharPtrVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_value_vec).ToPointer();
      // Same native entry point as the shorter overloads. They differ only in which pointers they
      // leave null.
      int tmp_return_value = global::Module1.biu(native_this, native_result, native_cell_name_vec, native_cell_value_vec);
      GC.KeepAlive(result);
      GC.KeepAlive(cell_name_vec);
      GC.KeepAlive(cell_value_vec);
      return tmp_return_value != 0;
    }

    /// <summary>
    /// Copies the message from bey into a managed string. This method and the three that follow
    /// pass false to RuntimeChecks.
    /// </summary>
    public unsafe string GetParseStorageStringErrorMessage()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      return new global::System.String(global::Module1.bey(GetNativePtr()));
    }

    /// <summary>
    /// Casts bez's int to LcTkFormulaErrorCode without checking that it is defined. It pairs with
    /// the message from bey.
    /// </summary>
    public unsafe LcTkFormulaErrorCode GetParseStorageStringErrorCode()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      return (LcTkFormulaErrorCode)(global::Module1.bez(GetNativePtr()));
    }

    /// <summary>
    /// Display-string counterpart of the storage message. It reads bfa.
    /// </summary>
    public unsafe string GetParseDisplayStringErrorMessage()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      return new global::System.String(global::Module1.bfa(GetNativePtr()));
    }

    /// <summary>
    /// Display-string error code from bfb, paired with the message above.
    /// </summary>
    public unsafe LcTkFormulaErrorCode GetParseDisplayStringErrorCode()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      return (LcTkFormulaErrorCode)(global::Module1.bfb(GetNativePtr()));
    }

  };

  /// <summary>
  /// Handle wrapper whose useful members are static helpers that work on table enums.
  /// </summary>
  public class LcTkTableUtility : NativeHandle
  {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcTkTableUtility(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      LcTkTableUtility native_object = new LcTkTableUtility(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(native_object);
      return native_object;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcTkTableUtility InternalCreator(global::System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcTkTableUtility* ptr = (global::LcTkTableUtility*)handleIn.ToPointer();
      if (ptr == null) return null;

      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit((void*)ptr, ownership, parent);
      return (LcTkTableUtility)InternalFactory(ref init);
    }

    internal unsafe global::LcTkTableUtility* GetNativePtr()
    {
      return (global::LcTkTableUtility*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
    }

    /// <summary>
    /// Casts each managed LcTkTableEnum to the native LcTkTableName. The cast keeps the numeric
    /// value, so each member maps to the native member with the same number. bir's character
    /// pointer is copied into a managed string.
    /// </summary>
    public static unsafe string GetReferenceColumnName(LcTkTableEnum parent_table, LcTkTableEnum child_table)
    {
      string tmp_return_value = new global::System.String(global::Module1.bir((global::LcTkTableEnumeration.LcTkTableName)parent_table, (global::LcTkTableEnumeration.LcTkTableName)child_table));
      GC.KeepAlive(parent_table);
      GC.KeepAlive(child_table);
      return tmp_return_value;
    }

    /// <summary>
    /// Sends the table enum to biq and casts the returned value back to LcTkTableEnum, with the
    /// same numeric mapping in both directions.
    /// </summary>
    public static LcTkTableEnum GetFormulaInheritanceParentTableNameEnum(LcTkTableEnum table_enum)
    {
      LcTkTableEnum tmp_return_value = (LcTkTableEnum)(global::Module1.biq((global::LcTkTableEnumeration.LcTkTableName)table_enum));
      GC.KeepAlive(table_enum);
      return tmp_return_value;
    }
  };

  public partial class LcTkProperty : NativeHandle
  {
    /// <summary>
    /// All state comes from the init record passed on to NativeHandle. Instances are made through
    /// InternalFactory.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTkProperty(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Builds the wrapper and registers it with GetOwnership. InternalCreator casts the result back
    /// to LcTkProperty.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      LcTkProperty native_object = new LcTkProperty(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(native_object);
      return native_object;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// A zero IntPtr returns null. Otherwise the pointer, ownership and parent go into a
    /// NativeHandleInit for InternalFactory.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcTkProperty InternalCreator(global::System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcTkProperty* ptr = (global::LcTkProperty*)handleIn.ToPointer();
      if (ptr == null) return null;

      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit((void*)ptr, ownership, parent);
      return (LcTkProperty)InternalFactory(ref init);
    }

    /// <summary>
    /// Reads back this wrapper's native LcTkProperty* for the accessors below.
    /// </summary>
    internal unsafe global::LcTkProperty* GetNativePtr()
    {
      return (global::LcTkProperty*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
    }

    /// <summary>
    /// Static call to bim that needs no instance or handle. IsInitialised reports the matching
    /// state.
    /// </summary>
    public static void Initialise()
    {
      global::Module1.bim();
    }

    /// <summary>
    /// Static call to bil, the counterpart of Initialise.
    /// </summary>
    public static void Terminate()
    {
      global::Module1.bil();
    }

    /// <summary>
    /// bik's int is turned into a bool: zero gives false and any other value gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      return global::Module1.bik() != 0;
    }

    public string Name
    {
      get { return GetName(); }
    }

    /// <summary>
    /// Casts bfd's int to TakeoffUnits. MetricUnits reads a separate native value (bfe), so one
    /// property carries both unit systems.
    /// </summary>
    private unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits GetImperialUnits()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return (Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits)(global::Module1.bfd(GetNativePtr()));
    }

    public Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits ImperialUnits
    {
      get { return GetImperialUnits(); }
    }

    private unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits GetMetricUnits()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return (Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits)(global::Module1.bfe(GetNativePtr()));
    }

    public Autodesk.Pelvotor.Api.Takeoff.TakeoffUnits MetricUnits
    {
      get { return GetMetricUnits(); }
    }

    /// <summary>
    /// Casts bff's int to TakeoffUnitGroup without checking that the value is defined.
    /// </summary>
    private unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitGroup GetUnitsGroup()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return (Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitGroup)(global::Module1.bff(GetNativePtr()));
    }

    public Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitGroup UnitsGroup
    {
      get { return GetUnitsGroup(); }
    }

    /// <summary>
    /// bfg's result is returned as a bool marshalled as one byte. The public Selected getter
    /// repeats that marshalling.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetSelected()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return global::Module1.bfg(GetNativePtr());
    }

    public bool Selected
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return GetSelected(); }
    }

  }
}

/*
 * Wraps a native table definition and exposes its names, column references, fixed columns, table
 * enumerations and formula cache. It also runs operations that fill or update a collection of
 * takeoff variables. Every member follows the same sequence: NativeHandleImpl.RuntimeChecks, then
 * GetNativePtr for the raw pointer, one or two Module1 calls, and finally GC.KeepAlive so the
 * wrapper outlives the native call. The public properties are thin views over private getters and
 * go back to native code on every read, since nothing is kept in managed fields. The child objects
 * returned by GetColumnRef, GetFixedColumn and GetTableFormulaCache are created with ItemIsOwned
 * ownership and this table as parent.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop{
public class LcTkTableDef : NativeHandle
{

    [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void* InternalWR()
        {
          // Supplies the weak-reference handle the base class asks for: this table's own pointer
          // is cast to LcUWeakReferenceTarget* and passed to Module1.bhv.
          global::LcUWeakReferenceHandle* ret = Module1.bhv((global::LcUWeakReferenceTarget*)GetNativePtr());
          GC.KeepAlive(this);
          return ret;
        }
        #region Private Properties


        /// <summary>
        /// This constructor can only be reached from this class and its subclasses; InternalFactory
        /// is the public path that constructs the wrapper and then calls GetOwnership.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTkTableDef(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init)
        {
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle  InternalFactory(ref  Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcTkTableDef newC = new LcTkTableDef(ref  reserved);
            // GetOwnership runs on the fully built instance, after the base constructor has taken
            // the init data.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(newC);
            return newC;
        }

        #endregion



    #region Public Properties


    /// <summary>
    /// Always false for this type; the getter's bool is marshalled as a single byte.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return false;
      }
    }


    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcTkTableDef InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent) {
      void * pUnsafe = handleIn.ToPointer();
      // A zero handle yields null, so a caller cannot get a wrapper around no native object.
      if (pUnsafe == null) {
        return null;
      }
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(pUnsafe, ownership, parent);
      return (LcTkTableDef)LcTkTableDef.InternalFactory(ref init);
    }



    internal unsafe global::LcTkTableDef* GetNativePtr()
    {
      void* ret = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      // KeepAlive keeps the wrapper reachable while its handle is read, because only a raw pointer
      // is returned.
      GC.KeepAlive(this);
      return (global::LcTkTableDef*)ret;
    }



    private unsafe String GetTableName()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // Two native steps are chained: the result of Module1.bwk is passed to Module1.cim, and the
      // String constructor copies that pointer's characters up to the null terminator.
      String ret = new String(Module1.cim(Module1.bwk(GetNativePtr())));
      GC.KeepAlive(this);
      return ret;
    }
    /// <summary>
    /// Each read goes through GetTableName and native code; the value is not cached.
    /// </summary>
    public  String TableName
    {
      get
      {
        return GetTableName();
      }
    }


    private unsafe int GetNumColumnRefs()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // The count comes straight from Module1.bwl, and each ColumnRefNum read repeats this call.
      int ret = Module1.bwl(GetNativePtr());
      GC.KeepAlive(this);
      return ret;
    }
    public  int ColumnRefNum
    {
      get
      {
        return GetNumColumnRefs();
      }
    }


    public unsafe String GetColumnRefName(int index) {
      // No range check is made on index in managed code; the int goes to Module1.cbj unchanged.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      String ret = new String(Module1.cim(Module1.cbj(GetNativePtr(), index)));
      GC.KeepAlive(index);
      GC.KeepAlive(this);
      return ret;
    }

    
    public unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition GetColumnRef(int index) {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // The pointer from Module1.cbi is wrapped with ItemIsOwned ownership and this table as
      // parent, which ties the returned definition to this table wrapper.
      Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition ret = Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition.InternalCreator((IntPtr)Module1.cbi(GetNativePtr(), index), (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.ItemIsOwned, this);
      GC.KeepAlive(index);
      GC.KeepAlive(this);
      return ret;
    }


    private unsafe String GetDatabaseTableName() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // This uses the same two-step string read as TableName, starting from Module1.cbh.
      String ret = new String(Module1.cim(Module1.cbh(GetNativePtr())));
      GC.KeepAlive(this);
      return ret;
    }
    public  String DatabaseTableName
    {
      get
      {
        return GetDatabaseTableName();
      }
    }


    private unsafe int GetNumFixedColumns() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // The fixed-column count comes from Module1.bwm and is kept separate from the
      // column-reference count.
      int ret = Module1.bwm(GetNativePtr());
      GC.KeepAlive(this);
      return ret;
    }
    public  int FixedColumnRefNum
    {
      get
      {
        return GetNumFixedColumns();
      }
    }


    public unsafe String GetFixedColumnName(int index) {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // As with GetColumnRefName, index reaches Module1.cbg without a managed range check.
      String ret = new String(Module1.cim(Module1.cbg(GetNativePtr(), index)));
      GC.KeepAlive(index);
      GC.KeepAlive(this);
      return ret;
    }

    
    public unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffColumnDefinition GetFixedColumn(int index) {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // The fixed column is wrapped with ItemIsOwned ownership and this table as parent, the same
      // way as GetColumnRef.
      Autodesk.Pelvotor.Api.Takeoff.TakeoffColumnDefinition ret = Autodesk.Pelvotor.Api.Takeoff.TakeoffColumnDefinition.InternalCreator((IntPtr)Module1.cbf(GetNativePtr(), index), (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.ItemIsOwned, this);
      GC.KeepAlive(index);
      GC.KeepAlive(this);
      return ret;
    }


    public unsafe void Clear() {
      // Clear passes false to RuntimeChecks, unlike the getters and vector methods in this class,
      // which pass true.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      Module1.cbe(GetNativePtr());
      GC.KeepAlive(this);
    }




    private unsafe LcTkTableEnum GetTableNameEnum() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // The native integer is cast to LcTkTableEnum without validation, so an undefined value
      // still passes through as its number.
      LcTkTableEnum ret = (LcTkTableEnum)Module1.bwn(GetNativePtr());
      GC.KeepAlive(this);
      return ret;
    }
    public LcTkTableEnum TableEnum
    {
      get
      {
        return GetTableNameEnum();
      }
    }



    /// <summary>
    /// RowId and cell_vec's native handle, cast to LcTkCellVector*, go to Module1.cbd; the method
    /// returns nothing, so any result is left in cell_vec's native data.
    /// </summary>
    public unsafe void BuildVariableVector(long RowId, Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableCollection cell_vec) {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcTkTableDef * _this = GetNativePtr();
      // A null cell_vec is let through and becomes a null pointer, but a disposed one throws
      // before native code runs.
      if ((cell_vec != null) && cell_vec.IsDisposed) {
        throw new System.ArgumentException("Argument 'cell_vec' has been Disposed", "cell_vec");
      }
      global::LcTkCellVector * nativeCell_vec = cell_vec == null ? (global::LcTkCellVector*)0 : (global::LcTkCellVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_vec).ToPointer();
      Module1.cbd(_this, RowId, nativeCell_vec);
      GC.KeepAlive(RowId);
      GC.KeepAlive(cell_vec);
      GC.KeepAlive(this);
    }


    /// <summary>
    /// This has the same shape as BuildVariableVector, including the null and disposed handling,
    /// but calls Module1.cbc.
    /// </summary>
    public unsafe void BuildInputVariableVector(long RowId, Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableCollection cell_vec) {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcTkTableDef * _this = GetNativePtr();
      if ((cell_vec != null) && cell_vec.IsDisposed) {
        throw new System.ArgumentException("Argument 'cell_vec' has been Disposed", "cell_vec");
      }
      global::LcTkCellVector * nativeCell_vec = cell_vec == null ? (global::LcTkCellVector*)0 : (global::LcTkCellVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_vec).ToPointer();
      Module1.cbc(_this, RowId, nativeCell_vec);
      GC.KeepAlive(RowId);
      GC.KeepAlive(cell_vec);
      GC.KeepAlive(this);
    }


    /// <summary>
    /// No row id is involved here; only the cell vector pointer is passed, to Module1.cbb.
    /// </summary>
    public unsafe void UpdateVariableVector(Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableCollection cell_vec) {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcTkTableDef * _this = GetNativePtr();
      if ((cell_vec != null) && cell_vec.IsDisposed) {
        throw new System.ArgumentException("Argument 'cell_vec' has been Disposed", "cell_vec");
      }
      global::LcTkCellVector * nativeCell_vec = cell_vec == null ? (global::LcTkCellVector*)0 : (global::LcTkCellVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_vec).ToPointer();
      Module1.cbb(_this, nativeCell_vec);
      GC.KeepAlive(cell_vec);
      GC.KeepAlive(this);
    }


    /// <summary>
    /// Only the cell vector pointer is passed here as well, to Module1.cba, with the same null and
    /// disposed rules.
    /// </summary>
    public unsafe void CreateDefaultInputVariables(Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableCollection cell_vec) {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcTkTableDef * _this = GetNativePtr();
      if ((cell_vec != null) && cell_vec.IsDisposed) {
        throw new System.ArgumentException("Argument 'cell_vec' has been Disposed", "cell_vec");
      }
      global::LcTkCellVector * nativeCell_vec = cell_vec == null ? (global::LcTkCellVector*)0 : (global::LcTkCellVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(cell_vec).ToPointer();
      Module1.cba(_this, nativeCell_vec);
      GC.KeepAlive(cell_vec);
      GC.KeepAlive(this);
    }

    
    public unsafe LcTkFormulaCache GetTableFormulaCache() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // The pointer from Module1.cay is wrapped with ItemIsOwned ownership and this table as
      // parent, and each call builds a new wrapper.
      LcTkFormulaCache ret = LcTkFormulaCache.InternalCreator((IntPtr)Module1.cay(GetNativePtr()), (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.ItemIsOwned, this);
      GC.KeepAlive(this);
      return ret;
    }



    private unsafe LcTkConfigTableEnum GetConfigTableNameEnum() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // Internal-only view: the native integer is cast to LcTkConfigTableEnum without a range
      // check.
      LcTkConfigTableEnum ret = (LcTkConfigTableEnum)Module1.cax(GetNativePtr());
      GC.KeepAlive(this);
      return ret;
    }
    internal LcTkConfigTableEnum ConfigTableEnum
    {
      get
      {
        return GetConfigTableNameEnum();
      }
    }



    private unsafe LcTkFixedTableEnum GetFixedTableNameEnum() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // This is the same unchecked enum cast, to LcTkFixedTableEnum from Module1.caw, and it is
      // exposed only internally.
      LcTkFixedTableEnum ret = (LcTkFixedTableEnum)Module1.caw(GetNativePtr());
      GC.KeepAlive(this);
      return ret;
    }
    internal LcTkFixedTableEnum FixedTableEnum
    {
      get
      {
        return GetFixedTableNameEnum();
      }
    }


  #endregion

}




}

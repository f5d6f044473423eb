/*
 * Wraps a native configuration manager pointer so that managed code can query and edit its tables,
 * columns, database state, unit system, comments and map rules. Static members need no wrapper:
 * IsValid, TerminateState and Release call Module1 entry points directly, and Instance wraps the
 * pointer returned by Module1.bcg as a borrowed handle. Every public instance method follows one
 * pattern: it calls NativeHandleImpl.RuntimeChecks, reads the native pointer through GetNativePtr,
 * calls a Module1 entry point, and then calls GC.KeepAlive so the wrapper stays reachable until
 * that call returns. Objects handed back, such as table definitions, the database connection,
 * project settings and sheet ids, wrap borrowed native pointers and name this manager as their
 * parent.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Class which manages the configurator file
    /// </summary>
    public class LcTkConfigManager : NativeHandle
    {
        /// <summary>
        /// Casts the native pointer to a weak-reference target, passes it to Module1.aub, and
        /// returns that result as an untyped pointer to fit the override's signature.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override unsafe void* InternalWR()
        {
            global::LcUWeakReferenceHandle* result = global::Module1.aub((global::LcUWeakReferenceTarget*)GetNativePtr());
            // Keeps this wrapper reachable until aub returns, because only its raw pointer was
            // passed and the garbage collector would otherwise be free to treat the wrapper as
            // dead during the native call.
            System.GC.KeepAlive(this);
            return (void*)result;
        }

        /// <summary>
        /// Passes the init record by reference straight to NativeHandle. Within this class, new
        /// instances are created only through InternalFactory.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTkConfigManager(ref NativeHandleInit init) : base(ref init) { }

        /// <summary>
        /// Builds the wrapper from the init record and calls NativeHandleImpl.GetOwnership on it.
        /// It returns the wrapper typed as the NativeHandle base, and InternalCreator casts it
        /// back.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var proc = new LcTkConfigManager(ref reserved);
            NativeHandleImpl.GetOwnership(proc);
            return proc;
        }

        /// <summary>
        /// Determines whether the instance is read-only or can be modified.
        /// </summary>
        public override Boolean IsReadOnly
        {
            // The U1 marshal attribute matches the other Boolean members of this class. The value
            // is the constant false for every instance.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Turns a raw pointer, an ownership mode and a parent into a typed wrapper. A zero pointer
        /// gives null instead of a wrapper, so Instance can return null when Module1.bcg yields no
        /// object.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe LcTkConfigManager InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // The IntPtr is reinterpreted as the native manager type with no check other than the
            // zero test below.
            global::LcTkConfigManager* handle = (global::LcTkConfigManager*)handleIn.ToPointer();
            if (handle == (void*)0)
            {
                return null;
            }
            // Ownership and parent travel in the init record. GetInstance passes Borrowed with no
            // parent, while the sub-object getters further down pass this manager as the parent.
            var reserved = new NativeHandleInit(handle, ownership, parent);
            return ((LcTkConfigManager)(InternalFactory(ref reserved)));
        }

        /// <summary>
        /// Reads the handle that NativeHandleImpl stores for this wrapper and reinterprets it.
        /// Every instance call fetches it again instead of caching it in a field.
        /// </summary>
        internal unsafe global::LcTkConfigManager* GetNativePtr()
        {
            global::LcTkConfigManager* result = (global::LcTkConfigManager*)(NativeHandleImpl.GetHandle(this).ToPointer());
            return result;
        }

        // Force unsigned char to bool conversion
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static Boolean IsValid()
        {
            // Static and needs no wrapper, so it can run before Instance has been read. The native
            // Boolean is returned unchanged.
            Boolean result = global::Module1.brv();
            return result;
        }

        /// <summary>
        /// Static and takes no arguments. No state in this class records that it ran, so a wrapper
        /// obtained earlier from Instance carries no mark of it.
        /// </summary>
        public static void TerminateState()
        {
            global::Module1.brt();
        }

        /// <summary>
        /// Wraps the pointer from Module1.bcg as Borrowed with no parent. Each read of Instance
        /// runs this again and goes through InternalFactory's new, so two reads give two distinct
        /// wrapper objects and reference equality between them does not hold.
        /// </summary>
        private static unsafe LcTkConfigManager GetInstance()
        {
            LcTkConfigManager result = InternalCreator(new IntPtr((global::LcTkConfigManager*)(global::Module1.bcg())), NativeHandleOwnership.Borrowed, null);
            return result;
        }

        public static LcTkConfigManager Instance
        {
            get { return GetInstance(); }
        }

        /// <summary>
        /// Another static, argument-free call into Module1. Like TerminateState, it leaves existing
        /// wrappers untouched.
        /// </summary>
        public static void Release()
        {
            global::Module1.brs();
        }

        // Force unsigned char to bool conversion
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe Boolean DisableReferenceConstraints()
        {
            // The second RuntimeChecks argument differs between methods here. The count,
            // definition and lookup getters pass true, while this method and most others pass
            // false, so keep each value as it stands when editing a method.
            NativeHandleImpl.RuntimeChecks(this, false);
            Boolean result = global::Module1.brq(GetNativePtr());
            // As in every method below, KeepAlive follows the native call so the wrapper that owns
            // the pointer stays reachable until brq has returned.
            System.GC.KeepAlive(this);
            return result;
        }

        // Force unsigned char to bool conversion
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe Boolean IsDatabaseLoaded()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Passes a null connection pointer to Module1.brp. The overload below reaches the same
            // entry point with a wrapped connection's pointer instead.
            Boolean result = global::Module1.brp(GetNativePtr(), null);
            System.GC.KeepAlive(this);
            return result;
        }

        // Force unsigned char to bool conversion
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe Boolean IsDatabaseLoaded(LcUSQLiteConnection connection)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* this_ = GetNativePtr();
            // A disposed connection is rejected with ArgumentException before any native call. A
            // null connection is allowed and becomes a null native pointer, which makes
            // IsDatabaseLoaded(null) send brp the same arguments as the parameterless overload.
            if ((connection != null) && connection.IsDisposed)
                throw new System.ArgumentException("Argument 'connection' has been Disposed", "connection");
            global::LcUSQLiteConnection* connection_native = null;
            if (connection != null)
                connection_native = (global::LcUSQLiteConnection*)(NativeHandleImpl.GetHandle(connection).ToPointer());
            Boolean result = global::Module1.brp(this_, connection_native);
            // Both the connection and this wrapper stay reachable until brp returns, because only
            // their raw pointers crossed to native code.
            System.GC.KeepAlive(connection);
            System.GC.KeepAlive(this);
            return result;
        }

        // Force unsigned char to bool conversion
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe Boolean IsDatabaseSetUp()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Returns the Boolean from Module1.bro unchanged.
            Boolean result = global::Module1.bro(GetNativePtr());
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe void OnDatabaseUnLoaded()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Only forwards to Module1.brn and reports nothing back to the caller.
            global::Module1.brn(GetNativePtr());
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Private, and exposed through the ConfigTableNum property. Each read of that property
        /// calls native code again, with no caching.
        /// </summary>
        private unsafe int GetNumConfigTables()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            int result = global::Module1.brm(GetNativePtr());
            System.GC.KeepAlive(this);
            return result;
        }

        public int ConfigTableNum
        {
            get { return GetNumConfigTables(); }
        }

        /// <summary>
        /// Unlike the config-table count, the fixed-table count is a public method rather than a
        /// property.
        /// </summary>
        public unsafe int GetNumFixedTables()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            int result = global::Module1.brl(GetNativePtr());
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe LcTkTableDef GetConfigTableDef(LcTkConfigTableEnum table_enum)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The managed enum is cast to uint and then to the native ConfigTableName, so only its
            // numeric value crosses. A managed member with value 3 reaches native code as 3, which
            // means the two enums have to keep matching numbers.
            global::LcTkTableDef* result = global::Module1.bri(GetNativePtr(), (global::LcTkUtility.ConfigTableName)((uint)table_enum));
            System.GC.KeepAlive(table_enum);
            // The definition is wrapped with Borrowed ownership and this manager as its parent, so
            // it is tied to a native object that the manager holds.
            LcTkTableDef result2 = LcTkTableDef.InternalCreator(new IntPtr((global::LcTkTableDef*)result), NativeHandleOwnership.Borrowed, this);
            System.GC.KeepAlive(this);
            return result2;
        }

        public unsafe LcTkTableDef GetConfigTableDef(int index)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // Selects the definition by integer position through the same Module1.bri entry point
            // as the enum overload. The managed side does no range check on index.
            global::LcTkTableDef* result = global::Module1.bri(GetNativePtr(), (Int32)index);
            System.GC.KeepAlive(index);
            LcTkTableDef result2 = LcTkTableDef.InternalCreator(new IntPtr((global::LcTkTableDef*)result), NativeHandleOwnership.Borrowed, this);
            System.GC.KeepAlive(this);
            return result2;
        }

        public unsafe LcTkTableDef GetTableDef(LcTkTableEnum table_enum)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // Uses a different native enum, LcTkTableName, and a different entry point, brk.
            // LcTkTableEnum values are therefore not interchangeable with LcTkConfigTableEnum
            // values, even where their numbers coincide.
            global::LcTkTableDef* result = global::Module1.brk(GetNativePtr(), (global::LcTkTableEnumeration.LcTkTableName)((uint)table_enum));
            System.GC.KeepAlive(table_enum);
            LcTkTableDef result2 = LcTkTableDef.InternalCreator(new IntPtr((global::LcTkTableDef*)result), NativeHandleOwnership.Borrowed, this);
            System.GC.KeepAlive(this);
            return result2;
        }

        public unsafe LcTkTableDef GetFixedTableDef(LcTkFixedTableEnum table_enum)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // Fixed tables use their own native enum, FixedTableName, and the entry point brj,
            // with the same uint cast as the other lookups.
            global::LcTkTableDef* result = global::Module1.brj(GetNativePtr(), (global::LcTkUtility.FixedTableName)((uint)table_enum));
            System.GC.KeepAlive(table_enum);
            LcTkTableDef result2 = LcTkTableDef.InternalCreator(new IntPtr((global::LcTkTableDef*)result), NativeHandleOwnership.Borrowed, this);
            System.GC.KeepAlive(this);
            return result2;
        }

        public unsafe int GetNumGlobalColumns()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The count that goes with GetGlobalColumnDef. That method forwards its index without
            // any managed range check.
            int result = global::Module1.brh(GetNativePtr());
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition GetGlobalColumnDef(int index)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTkConfigColumnDef* result = global::Module1.brg(GetNativePtr(), (Int32)index);
            System.GC.KeepAlive(index);
            // The native column definition is wrapped as a TakeoffVariableDefinition with Borrowed
            // ownership and this manager as its parent.
            Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition result2 = Autodesk.Pelvotor.Api.Takeoff.TakeoffVariableDefinition.InternalCreator(new IntPtr((global::LcTkConfigColumnDef*)result), NativeHandleOwnership.Borrowed, this);
            System.GC.KeepAlive(this);
            return result2;
        }

        private unsafe LcUSQLiteConnection GetDatabaseConnection()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // Each read of DatabaseConnection builds a new borrowed wrapper around the pointer
            // from brf. The result is the same type that IsDatabaseLoaded(connection) accepts.
            LcUSQLiteConnection result = LcUSQLiteConnection.InternalCreator(new IntPtr((global::LcUSQLiteConnection*)global::Module1.brf(GetNativePtr())), NativeHandleOwnership.Borrowed, this);
            System.GC.KeepAlive(this);
            return result;
        }

        public LcUSQLiteConnection DatabaseConnection
        {
            get { return GetDatabaseConnection(); }
        }

        private unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitSystem GetUnitsSystem()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTkUnitSystem.UnitSystem result = global::Module1.bre(GetNativePtr());
            System.GC.KeepAlive(this);
            // The native UnitSystem value is cast through uint into TakeoffUnitSystem, so both
            // enums need the same numbers. SetUnitsSystem makes the reverse cast.
            return (Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitSystem)((uint)result);
        }

        private unsafe void SetUnitsSystem(Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitSystem units_system)
        {
            // The setter passes false to RuntimeChecks, while the matching getter passes true.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.brd(GetNativePtr(), (global::LcTkUnitSystem.UnitSystem)((uint)units_system));
            System.GC.KeepAlive(units_system);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public Autodesk.Pelvotor.Api.Takeoff.TakeoffUnitSystem UnitsSystem
        {
            get { return GetUnitsSystem(); }
            set { SetUnitsSystem(value); }
        }

        private unsafe Autodesk.Pelvotor.Api.Takeoff.ConfigurationFileType GetConfigFileType()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTkConfigFileEnumeration.LcTkConfigureFileType result = global::Module1.brc(GetNativePtr());
            System.GC.KeepAlive(this);
            // Same numeric cast as the unit system: the native LcTkConfigureFileType value becomes
            // a ConfigurationFileType with the same number.
            return (Autodesk.Pelvotor.Api.Takeoff.ConfigurationFileType)((uint)result);
        }

        private unsafe void SetConfigFileType(Autodesk.Pelvotor.Api.Takeoff.ConfigurationFileType config_file_type)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // The value crosses as its number. The setter passes false to RuntimeChecks where the
            // getter passes true.
            global::Module1.brb(GetNativePtr(), (global::LcTkConfigFileEnumeration.LcTkConfigureFileType)((uint)config_file_type));
            System.GC.KeepAlive(config_file_type);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public Autodesk.Pelvotor.Api.Takeoff.ConfigurationFileType ConfigFileType
        {
            get { return GetConfigFileType(); }
            set { SetConfigFileType(value); }
        }

        public unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffProjectSettings GetProjectSettings()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Wraps the native project settings with Borrowed ownership and this manager as
            // parent. Unlike the table getters, it passes false to RuntimeChecks.
            Autodesk.Pelvotor.Api.Takeoff.TakeoffProjectSettings result = Autodesk.Pelvotor.Api.Takeoff.TakeoffProjectSettings.InternalCreator(new IntPtr((global::LcOpProjectSettings*)global::Module1.bhq(GetNativePtr())), NativeHandleOwnership.Borrowed, this);
            System.GC.KeepAlive(this);
            return result;
        }

        // Force unsigned char to bool conversion
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe Boolean IsMarkupTableExist()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // Returns the Boolean from Module1.bra unchanged, after RuntimeChecks with true.
            Boolean result = global::Module1.bra(GetNativePtr());
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe Autodesk.Pelvotor.Api.Takeoff.TakeoffSheetIds GetSheetId()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Wraps the native sheet-id object the same way GetProjectSettings wraps its result:
            // borrowed, parented to this manager, with RuntimeChecks given false.
            Autodesk.Pelvotor.Api.Takeoff.TakeoffSheetIds result = Autodesk.Pelvotor.Api.Takeoff.TakeoffSheetIds.InternalCreator(new IntPtr((global::LcTkSheetId*)global::Module1.bhr(GetNativePtr())), NativeHandleOwnership.Borrowed, this);
            System.GC.KeepAlive(this);
            return result;
        }

        // Force unsigned char to bool conversion
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe Boolean LoadTemplateConfigFile()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Passes null as the second argument to bqy. No overload in this class lets a caller
            // supply that argument.
            Boolean result = global::Module1.bqy(GetNativePtr(), null);
            System.GC.KeepAlive(this);
            return result;
        }

        // Force unsigned char to bool conversion
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe Boolean CreateSchema()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Passes null as the second argument to bqw and returns the native Boolean unchanged.
            Boolean result = global::Module1.bqw(GetNativePtr(), null);
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe void RemoveSchema()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Calls bqv and returns nothing, unlike CreateSchema, which reports a Boolean.
            global::Module1.bqv(GetNativePtr());
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe string GetCurrencySymbol()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The string constructor copies the native null-terminated text into a managed string,
            // so the result stays valid whatever later happens to the native buffer.
            string result = new string(global::Module1.bqq(GetNativePtr()));
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe void FastUpdateObjectModelRefreshStatusColumn(Int64 rowId, Autodesk.Pelvotor.Api.Takeoff.ModelRefreshStatus status)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // rowId passes unchanged, and status crosses as its numeric value through the uint
            // cast.
            global::Module1.bqo(GetNativePtr(), (System.Int64)rowId, (global::LcTkModelRefreshStatus.Status)((uint)status));
            System.GC.KeepAlive(rowId);
            System.GC.KeepAlive(status);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe void FastCleanObjectModelRefreshStatus()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Calls bqn with only the manager pointer and returns nothing.
            global::Module1.bqn(GetNativePtr());
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe void RefreshCurrentCommentEntity()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Calls bch with only the manager pointer and reports nothing back.
            global::Module1.bch(GetNativePtr());
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe void ChangeCurrentCommentEntity(LcTkConfigTableEnum table, Int64 id)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Passes -1 in the index slot, so ChangeCurrentCommentEntity(t, 42) reaches bcf as (t,
            // 42, -1). The overload below puts a caller-chosen index in that slot instead.
            global::Module1.bcf(GetNativePtr(), (global::LcTkUtility.ConfigTableName)((uint)table), (System.Int64)id, (Int32)(-1));
            System.GC.KeepAlive(table);
            System.GC.KeepAlive(id);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe void ChangeCurrentCommentEntity(LcTkConfigTableEnum table, Int64 id, int index)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Forwards index unchanged, with no managed range check, to the same bcf entry point
            // used by the two-argument overload.
            global::Module1.bcf(GetNativePtr(), (global::LcTkUtility.ConfigTableName)((uint)table), (System.Int64)id, (Int32)index);
            System.GC.KeepAlive(table);
            System.GC.KeepAlive(id);
            System.GC.KeepAlive(index);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe void GetCommentList(LcTkConfigTableEnum table, Int64 id, Autodesk.Pelvotor.Api.CommentCollection list)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* this_ = GetNativePtr();
            // The caller creates and supplies the collection. A disposed one is rejected with
            // ArgumentException before any native call, while null is forwarded to bql as a null
            // pointer.
            if ((list != null) && list.IsDisposed)
                throw new System.ArgumentException("Argument 'list' has been Disposed", "list");
            global::LcOpCommentList* list_native = null;
            if (list != null)
                list_native = (global::LcOpCommentList*)(NativeHandleImpl.GetHandle(list).ToPointer());
            global::Module1.bql(this_, (global::LcTkUtility.ConfigTableName)((uint)table), (System.Int64)id, list_native);
            System.GC.KeepAlive(table);
            System.GC.KeepAlive(id);
            // The collection is kept reachable until bql returns, because native code received
            // only its raw pointer.
            System.GC.KeepAlive(list);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe void UpdateCommentList(LcTkConfigTableEnum table, Int64 id, Autodesk.Pelvotor.Api.CommentCollection list)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* this_ = GetNativePtr();
            // Uses the same disposal and null handling as GetCommentList and differs only in
            // calling bqk.
            if ((list != null) && list.IsDisposed)
                throw new System.ArgumentException("Argument 'list' has been Disposed", "list");
            global::LcOpCommentList* list_native = null;
            if (list != null)
                list_native = (global::LcOpCommentList*)(NativeHandleImpl.GetHandle(list).ToPointer());
            global::Module1.bqk(this_, (global::LcTkUtility.ConfigTableName)((uint)table), (System.Int64)id, list_native);
            System.GC.KeepAlive(table);
            System.GC.KeepAlive(id);
            System.GC.KeepAlive(list);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe void RaiseSelectionEvent(LcTkConfigTableEnum table, Int64 id, int index)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Forwards table, id and index unchanged. Unlike ChangeCurrentCommentEntity, there is
            // no overload that supplies a -1 index.
            global::Module1.bqj(GetNativePtr(), (global::LcTkUtility.ConfigTableName)((uint)table), (System.Int64)id, (Int32)index);
            System.GC.KeepAlive(table);
            System.GC.KeepAlive(id);
            System.GC.KeepAlive(index);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe LcTkSelectRowEvent GetSelectRowEvent()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // The native result is passed through void* before wrapping, and the wrapper is
            // borrowed and parented to this manager.
            LcTkSelectRowEvent result = LcTkSelectRowEvent.InternalCreator(new IntPtr((void*)global::Module1.bhs(GetNativePtr())), NativeHandleOwnership.Borrowed, this);
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe void InsertItemMapRules(Int64 item_id, LcTkMapRuleDic map_rules)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* this_ = GetNativePtr();
            // The per-item map-rule methods share one rule: a disposed dictionary throws
            // ArgumentException before any native call, and a null dictionary becomes a null
            // native pointer.
            if ((map_rules != null) && map_rules.IsDisposed)
                throw new System.ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
            global::LcTkMapRuleDic* map_rules_native = null;
            if (map_rules != null)
                map_rules_native = (global::LcTkMapRuleDic*)(NativeHandleImpl.GetHandle(map_rules).ToPointer());
            global::Module1.bqh(this_, (System.Int64)item_id, map_rules_native);
            System.GC.KeepAlive(item_id);
            System.GC.KeepAlive(map_rules);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe void UpdateItemMapRules(Int64 item_id, LcTkMapRuleDic map_rules)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* this_ = GetNativePtr();
            if ((map_rules != null) && map_rules.IsDisposed)
                throw new System.ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
            global::LcTkMapRuleDic* map_rules_native = null;
            if (map_rules != null)
                map_rules_native = (global::LcTkMapRuleDic*)(NativeHandleImpl.GetHandle(map_rules).ToPointer());
            // Same checks as InsertItemMapRules, but the entry point is bqg.
            global::Module1.bqg(this_, (System.Int64)item_id, map_rules_native);
            System.GC.KeepAlive(item_id);
            System.GC.KeepAlive(map_rules);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        // Force unsigned char to bool conversion
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe Boolean GetItemMapRules(Int64 item_id, LcTkMapRuleDic map_rules)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* this_ = GetNativePtr();
            if ((map_rules != null) && map_rules.IsDisposed)
                throw new System.ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
            global::LcTkMapRuleDic* map_rules_native = null;
            if (map_rules != null)
                map_rules_native = (global::LcTkMapRuleDic*)(NativeHandleImpl.GetHandle(map_rules).ToPointer());
            // Unlike Insert and Update, this returns the native Boolean from bqf. The
            // caller-supplied dictionary is passed by pointer.
            Boolean result = global::Module1.bqf(this_, (System.Int64)item_id, map_rules_native);
            System.GC.KeepAlive(item_id);
            System.GC.KeepAlive(map_rules);
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe void DeleteItemMapRules(Int64 item_id)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Needs only the item id, so it has no dictionary to check for disposal.
            global::Module1.bqe(GetNativePtr(), (System.Int64)item_id);
            System.GC.KeepAlive(item_id);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        // Force unsigned char to bool conversion
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe Boolean GlobalMapRuleExist(Int64 map_id)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // Looks up by map id instead of a dictionary and passes true to RuntimeChecks, unlike
            // the other map-rule methods.
            Boolean result = global::Module1.bqd(GetNativePtr(), (System.Int64)map_id);
            System.GC.KeepAlive(map_id);
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe void InsertGlobalMapRules(LcTkMapRuleDic map_rules)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* this_ = GetNativePtr();
            // The global map-rule methods drop the item id but keep the same disposal and null
            // handling for the dictionary.
            if ((map_rules != null) && map_rules.IsDisposed)
                throw new System.ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
            global::LcTkMapRuleDic* map_rules_native = null;
            if (map_rules != null)
                map_rules_native = (global::LcTkMapRuleDic*)(NativeHandleImpl.GetHandle(map_rules).ToPointer());
            global::Module1.bqc(this_, map_rules_native);
            System.GC.KeepAlive(map_rules);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        public unsafe void UpdateGlobalMapRules(LcTkMapRuleDic map_rules)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* this_ = GetNativePtr();
            if ((map_rules != null) && map_rules.IsDisposed)
                throw new System.ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
            global::LcTkMapRuleDic* map_rules_native = null;
            if (map_rules != null)
                map_rules_native = (global::LcTkMapRuleDic*)(NativeHandleImpl.GetHandle(map_rules).ToPointer());
            // Same checks as InsertGlobalMapRules, but the entry point is bqb.
            global::Module1.bqb(this_, map_rules_native);
            System.GC.KeepAlive(map_rules);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }

        // Force unsigned char to bool conversion
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe Boolean GetGlobalMapRules(LcTkMapRuleDic map_rules)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* this_ = GetNativePtr();
            if ((map_rules != null) && map_rules.IsDisposed)
                throw new System.ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
            global::LcTkMapRuleDic* map_rules_native = null;
            if (map_rules != null)
                map_rules_native = (global::LcTkMapRuleDic*)(NativeHandleImpl.GetHandle(map_rules).ToPointer());
            // Returns the native Boolean from bqa, with the dictionary passed as a raw pointer.
            Boolean result = global::Module1.bqa(this_, map_rules_native);
            System.GC.KeepAlive(map_rules);
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe void DeleteGlobalMapRules()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Calls bpz with only the manager pointer, the global counterpart of
            // DeleteItemMapRules.
            global::Module1.bpz(GetNativePtr());
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
        }
    }
}

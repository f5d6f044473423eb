/*
 * Wraps a native configuration manager object in a managed class so callers can reach its table
 * definitions, global column definitions, database connection, unit and file-type settings,
 * comment lists, selection events and mapping rules. Each instance method first runs
 * NativeHandleImpl.RuntimeChecks and then takes the raw pointer from GetNativePtr. It casts
 * managed arguments and enums to their native counterparts and calls the matching native function.
 * Native objects that come back are wrapped through their own InternalCreator with this manager as
 * parent. Non-null wrapper arguments are rejected if already disposed and are held with
 * GC.KeepAlive until the native call returns.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Diagnostics.CodeAnalysis;


namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// The class declares no fields of its own, so all state is reached through the native pointer
    /// held by the NativeHandle base and read back with NativeHandleImpl.GetHandle.
    /// </summary>
    public class LcTkConfigManager : NativeHandle
    {
    	#region Constructor
    
    
        /// <summary>
        /// The constructor only forwards init to the base; outside code builds instances through
        /// InternalFactory or InternalCreator, which add the ownership step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTkConfigManager(ref NativeHandleInit init)
        	: base(ref init)
        {
        }
        #endregion
        
        #region Equality
    
    	/// <summary>
    	/// Hides the base static factory with "new" so that construction yields this concrete type;
    	/// NativeHandleImpl.GetOwnership is applied to the wrapper before anyone else can see it.
    	/// </summary>
    	[EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcTkConfigManager ih = new LcTkConfigManager(ref reserved);
            NativeHandleImpl.GetOwnership(ih);
            return ih;
        }
        #endregion
        
        #region NativeHandleImpl Overrides
    
    	/// <summary>
    	/// The getter returns false unconditionally, whatever state the native object is in.
    	/// </summary>
    	public override bool IsReadOnly
        {
    		get
    		{
    			return false;
    		}
    	} 
    	
        /// <summary>
        /// Turns a raw IntPtr into a wrapper; the ownership and parent values are passed through
        /// unchanged to NativeHandleInit.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe new LcTkConfigManager InternalCreator(
        	IntPtr handleIn,
        	NativeHandleOwnership ownership,
        	NativeHandle parent)
        {
            global::LcTkConfigManager* p = (global::LcTkConfigManager*)(handleIn.ToPointer());
            // A null native pointer yields a null result instead of a wrapper around nothing, so
            // callers of the wrapping methods below must be ready for null.
            if(p == null)
            {
            	return null;
            }
            NativeHandleInit props = new NativeHandleInit(
            	p,
            	ownership,
            	parent);
            // InternalFactory always constructs a LcTkConfigManager, so this "as" cast cannot fail
            // here.
            LcTkConfigManager ih = LcTkConfigManager.InternalFactory(ref props) as LcTkConfigManager;
            return ih;
        }
        /// <summary>
        /// The pointer is read again from NativeHandleImpl on every call rather than cached, so
        /// each method sees whatever handle the wrapper holds at that moment.
        /// </summary>
        internal unsafe global::LcTkConfigManager* GetNativePtr()
        {
        	return (global::LcTkConfigManager*)(void*)NativeHandleImpl.GetHandle(this);
        }
        #endregion
        
        #region NativeHandle Overrides
        
    	/// <summary>
    	/// Reinterprets the manager pointer as a weak-reference target pointer and returns whatever
    	/// LcGetWeakReference gives back for it.
    	/// </summary>
    	[EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe override void* InternalWR()
        {
            return LcUWeakReferenceTarget.LcGetWeakReference((global::LcUWeakReferenceTarget*)(GetNativePtr()));
        }




        #endregion
        
        #region NativeHandleImpl Overrides
        #region Static Functions
        /// <summary>
        /// MarshalAs U1 marshals the bool as a single byte; the other bool-returning members below
        /// carry the same attribute.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsValid()
        {
            bool ret = global::LcTkConfigManager.LcIsValid();
            return ret;
        }
        /// <summary>
        /// TerminateState and Release are static and only forward to native functions, so they need
        /// no wrapper and skip RuntimeChecks.
        /// </summary>
        public static void TerminateState()
        {
            global::LcTkConfigManager.LcTerminateState();
        }
        private static unsafe LcTkConfigManager GetInstance()
        {
            // Wraps the native singleton pointer with CPlusPlus ownership and no parent; a null
            // pointer makes the result null, as in InternalCreator.
            return InternalCreator((IntPtr)global::LcTkConfigManager.LcGetInstance(), NativeHandleOwnership.CPlusPlus, null);

        }
        /// <summary>
        /// Every read calls GetInstance and, through InternalFactory, allocates a new managed
        /// wrapper. Two reads therefore return distinct objects around the same native pointer,
        /// unless that pointer is null and both reads return null.
        /// </summary>
        public static LcTkConfigManager Instance
        {
            get
            {
                return LcTkConfigManager.GetInstance();
            }

        }
        public static void Release()
        {
            global::LcTkConfigManager.LcRelease();
        }
        #endregion

        #region Member Functions
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool DisableReferenceConstraints()
        {
            // RuntimeChecks runs before any native call. Its second argument is true for some
            // members below and false for others, exactly as each call shows.
            NativeHandleImpl.RuntimeChecks(this, false);
            bool ret = global::LcTkConfigManager.LcDisableReferenceConstraints((global::LcTkConfigManager*)GetNativePtr());
            return ret;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsDatabaseLoaded()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // This overload passes a null connection pointer to the native call; the overload
            // below lets the caller supply one.
            bool ret = global::LcTkConfigManager.LcIsDatabaseLoaded((global::LcTkConfigManager*)GetNativePtr(),null);
            return ret;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsDatabaseLoaded(LcUSQLiteConnection connection)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* p = GetNativePtr();
            // Only a connection that is non-null and already disposed is rejected, with an
            // ArgumentException; a null connection is allowed and becomes a null native pointer.
            if (connection != null && connection.IsDisposed)
            {
                throw new ArgumentException("Argument 'connection' has been Disposed", "connection");
            }
            bool ret = global::LcTkConfigManager.LcIsDatabaseLoaded(p,connection==null?null:(global::LcUSQLiteConnection*)(void*)NativeHandleImpl.GetHandle(connection));
            // Keeps the connection wrapper reachable until the native call has returned, so the
            // garbage collector cannot collect it while its raw handle is in use.
            GC.KeepAlive(connection);
            return ret;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsDatabaseSetUp()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            bool ret = global::LcTkConfigManager.LcIsDatabaseSetUp((global::LcTkConfigManager*)GetNativePtr());
            return ret;
        }
        public unsafe void OnDatabaseUnLoaded()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager.LcOnDatabaseUnLoaded((global::LcTkConfigManager*)GetNativePtr());
            // GC.KeepAlive(this) keeps the manager wrapper reachable until after the native call
            // that used its pointer, because the wrapper is not otherwise referenced once the
            // pointer has been taken.
            GC.KeepAlive(this);
        }
        private unsafe int GetNumConfigTables()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            int ret = global::LcTkConfigManager.LcGetNumConfigTables((global::LcTkConfigManager*)GetNativePtr());
            return ret;
        }
        /// <summary>
        /// Each read goes back to the native object; nothing is cached, so the count reflects its
        /// state at the time of the read.
        /// </summary>
        public int ConfigTableNum
        {
            get
            {
                return GetNumConfigTables();
            }
        }
        public unsafe int GetNumFixedTables()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            int ret = global::LcTkConfigManager.LcGetNumFixedTables((global::LcTkConfigManager*)GetNativePtr());
            return ret;
        }
        public unsafe LcTkTableDef GetConfigTableDef(LcTkConfigTableEnum table_enum)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The managed enum is cast to the native enum by numeric value only, so the two enums
            // must keep matching numbering for the right table to come back.
            global::LcTkTableDef* ret = global::LcTkConfigManager.LcGetConfigTableDef((global::LcTkConfigManager*)GetNativePtr(),(global::LcTkUtility.ConfigTableName)table_enum);
            return LcTkTableDef.InternalCreator((IntPtr)ret, NativeHandleOwnership.CPlusPlus, this);
        }
        /// <summary>
        /// The index is passed straight through with no range check on the managed side; handling
        /// an out-of-range index is left to the native call.
        /// </summary>
        public unsafe LcTkTableDef GetConfigTableDef(int index)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTkTableDef* ret = global::LcTkConfigManager.LcGetConfigTableDef((global::LcTkConfigManager*)GetNativePtr(),index);
            // Returned definitions are wrapped with CPlusPlus ownership and this manager as
            // parent, like every other object-returning member here.
            return LcTkTableDef.InternalCreator((IntPtr)ret, NativeHandleOwnership.CPlusPlus, this);
        }
        public unsafe LcTkTableDef GetTableDef(LcTkTableEnum table_enum)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTkTableDef* ret = global::LcTkConfigManager.LcGetTableDef((global::LcTkConfigManager*)GetNativePtr(),(global::LcTkTableEnumeration.LcTkTableName)table_enum);
            return LcTkTableDef.InternalCreator((IntPtr)ret, NativeHandleOwnership.CPlusPlus, this);
        }
        /// <summary>
        /// Same pattern as GetConfigTableDef, but the cast goes to the native fixed-table enum and
        /// a different native lookup is called.
        /// </summary>
        public unsafe LcTkTableDef GetFixedTableDef(LcTkFixedTableEnum table_enum)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTkTableDef* ret = global::LcTkConfigManager.LcGetFixedTableDef((global::LcTkConfigManager*)GetNativePtr(),(global::LcTkUtility.FixedTableName)table_enum);
            return LcTkTableDef.InternalCreator((IntPtr)ret, NativeHandleOwnership.CPlusPlus, this);
        }
        public unsafe int GetNumGlobalColumns()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            int ret = global::LcTkConfigManager.LcGetNumGlobalColumns((global::LcTkConfigManager*)GetNativePtr());
            return ret;
        }
        /// <summary>
        /// The native column definition pointer is wrapped as a TakeoffVariableDefinition rather
        /// than a table definition; the index, like the table index above, is not range-checked
        /// here.
        /// </summary>
        public unsafe TakeoffVariableDefinition GetGlobalColumnDef(int index)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTkConfigColumnDef* ret = global::LcTkConfigManager.LcGetGlobalColumnDef((global::LcTkConfigManager*)GetNativePtr(),index);
            return TakeoffVariableDefinition.InternalCreator((IntPtr)ret, NativeHandleOwnership.CPlusPlus, this);
        }
        private unsafe LcUSQLiteConnection GetDatabaseConnection()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcUSQLiteConnection* ret = global::LcTkConfigManager.LcGetDatabaseConnection((global::LcTkConfigManager*)GetNativePtr());
            return LcUSQLiteConnection.InternalCreator((IntPtr)ret, NativeHandleOwnership.CPlusPlus, this);
        }
        /// <summary>
        /// Each read builds a new LcUSQLiteConnection wrapper parented to this manager. That
        /// wrapper type is the same one IsDatabaseLoaded(LcUSQLiteConnection) accepts.
        /// </summary>
        public LcUSQLiteConnection DatabaseConnection
        {
            get
            {
                return GetDatabaseConnection();
            }
        }
        private unsafe TakeoffUnitSystem GetUnitsSystem()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTkUnitSystem.UnitSystem ret = global::LcTkConfigManager.LcGetUnitsSystem((global::LcTkConfigManager*)GetNativePtr());
            // The native unit-system value is cast to TakeoffUnitSystem by number, with no check
            // that the value is a defined member.
            return (TakeoffUnitSystem)ret;
        }
        private unsafe void SetUnitsSystem(TakeoffUnitSystem units_system)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager.LcSetUnitsSystem((global::LcTkConfigManager*)GetNativePtr(),(global::LcTkUnitSystem.UnitSystem)units_system);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Get and set both go straight to the native object, so a value just set is read back from
        /// native state, not from a managed field.
        /// </summary>
        public TakeoffUnitSystem UnitsSystem
        {
            get
            {
                return GetUnitsSystem();
            }
            set
            {
                SetUnitsSystem(value);
            }
        }
        private unsafe ConfigurationFileType GetConfigFileType()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcTkConfigFileEnumeration.LcTkConfigureFileType ret = global::LcTkConfigManager.LcGetConfigFileType((global::LcTkConfigManager*)GetNativePtr());
            // As with the unit system, the native file-type value is converted to
            // ConfigurationFileType by numeric cast alone.
            return (ConfigurationFileType)ret;
        }
        private unsafe void SetConfigFileType(ConfigurationFileType config_file_type)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager.LcSetConfigFileType((global::LcTkConfigManager*)GetNativePtr(),(global::LcTkConfigFileEnumeration.LcTkConfigureFileType)config_file_type);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Property pair over GetConfigFileType and SetConfigFileType; assigning it changes the
        /// native object immediately.
        /// </summary>
        public ConfigurationFileType ConfigFileType
        {
            get
            {
                return GetConfigFileType();
            }
            set
            {
                SetConfigFileType(value);
            }
        }
        public unsafe TakeoffProjectSettings GetProjectSettings()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkProjectSettings* ret = global::LcTkConfigManager.LcGetProjectSettings((global::LcTkConfigManager*)GetNativePtr());
            // The project settings wrapper is created per call with this manager as parent; a null
            // native result gives null.
            return TakeoffProjectSettings.InternalCreator((IntPtr)ret, NativeHandleOwnership.CPlusPlus, this);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsMarkupTableExist()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            bool ret = global::LcTkConfigManager.LcIsMarkupTableExist((global::LcTkConfigManager*)GetNativePtr());
            return ret;
        }
        public unsafe TakeoffSheetIds GetSheetId()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkSheetIds* ret = global::LcTkConfigManager.LcGetSheetId((global::LcTkConfigManager*)GetNativePtr());
            // Wraps the native sheet-id object the same way, as a new TakeoffSheetIds wrapper on
            // each call.
            return TakeoffSheetIds.InternalCreator((IntPtr)ret, NativeHandleOwnership.CPlusPlus, this);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool LoadTemplateConfigFile()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // The second native argument is always null from this overload; the bool result from
            // the native call is returned unchanged.
            bool ret = global::LcTkConfigManager.LcLoadTemplateConfigFile((global::LcTkConfigManager*)GetNativePtr(),null);
            return ret;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CreateSchema()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // CreateSchema also passes null as its second native argument and reports only the
            // native bool result; RemoveSchema below returns nothing.
            bool ret = global::LcTkConfigManager.LcCreateSchema((global::LcTkConfigManager*)GetNativePtr(),null);
            return ret;
        }
        public unsafe void RemoveSchema()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager.LcRemoveSchema((global::LcTkConfigManager*)GetNativePtr());
            GC.KeepAlive(this);
        }
        public unsafe string GetCurrencySymbol()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // new string(char*) copies characters up to the first null terminator into a managed
            // string, so the result does not depend on the native buffer afterwards.
            string ret = new string(global::LcTkConfigManager.LcGetCurrencySymbol((global::LcTkConfigManager*)GetNativePtr()));
            return ret;
        }
        /// <summary>
        /// Forwards the row id unchanged and converts the status to the native enum by numeric
        /// cast.
        /// </summary>
        public unsafe void FastUpdateObjectModelRefreshStatusColumn(long rowId, ModelRefreshStatus status)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager.LcFastUpdateObjectModelRefreshStatusColumn((global::LcTkConfigManager*)GetNativePtr(),rowId,(global::LcTkModelRefreshStatus.Status)status);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Takes no arguments beyond the manager pointer; any reset it performs is done entirely on
        /// the native side.
        /// </summary>
        public unsafe void FastCleanObjectModelRefreshStatus()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager.LcFastCleanObjectModelRefreshStatus((global::LcTkConfigManager*)GetNativePtr());
            GC.KeepAlive(this);
        }
        public unsafe void RefreshCurrentCommentEntity()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager.LcRefreshCurrentCommentEntity((global::LcTkConfigManager*)GetNativePtr());
            GC.KeepAlive(this);
        }
        /// <summary>
        /// This overload supplies -1 as the native index argument; the three-argument overload
        /// forwards the caller's index instead.
        /// </summary>
        public unsafe void ChangeCurrentCommentEntity(LcTkConfigTableEnum table, long id)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager.LcChangeCurrentCommentEntity((global::LcTkConfigManager*)GetNativePtr(),(global::LcTkUtility.ConfigTableName)table,id,(int)-1);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// The table enum, id and index are forwarded as given, with no range checks on the managed
        /// side.
        /// </summary>
        public unsafe void ChangeCurrentCommentEntity(LcTkConfigTableEnum table, long id, int index)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager.LcChangeCurrentCommentEntity((global::LcTkConfigManager*)GetNativePtr(),(global::LcTkUtility.ConfigTableName)table,id,index);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// The list is handed to the native call as a pointer, so whatever happens to it happens in
        /// place on the caller's CommentCollection; a null list becomes a null pointer.
        /// </summary>
        public unsafe void GetCommentList(LcTkConfigTableEnum table, long id, CommentCollection list)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* p = GetNativePtr();
            if (list != null && list.IsDisposed)
            {
                throw new ArgumentException("Argument 'list' has been Disposed", "list");
            }
            global::LcTkConfigManager.LcGetCommentList(p,(global::LcTkUtility.ConfigTableName)table,id,list==null?null:(global::LcOpCommentList*)(void*)NativeHandleImpl.GetHandle(list));
            // Both the list and this wrapper are kept alive until the native call finishes,
            // because only their raw pointers were passed.
            GC.KeepAlive(list);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Same checks and keep-alive handling as GetCommentList, but it calls the native update
        /// function with the caller's list.
        /// </summary>
        public unsafe void UpdateCommentList(LcTkConfigTableEnum table, long id, CommentCollection list)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* p = GetNativePtr();
            if (list != null && list.IsDisposed)
            {
                throw new ArgumentException("Argument 'list' has been Disposed", "list");
            }
            global::LcTkConfigManager.LcUpdateCommentList(p,(global::LcTkUtility.ConfigTableName)table,id,list==null?null:(global::LcOpCommentList*)(void*)NativeHandleImpl.GetHandle(list));
            GC.KeepAlive(list);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Takes the same table, id and index triple as ChangeCurrentCommentEntity and forwards it
        /// to the native selection-event call.
        /// </summary>
        public unsafe void RaiseSelectionEvent(LcTkConfigTableEnum table, long id, int index)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager.LcRaiseSelectionEvent((global::LcTkConfigManager*)GetNativePtr(),(global::LcTkUtility.ConfigTableName)table,id,index);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Each call wraps the native select-row event pointer in a new LcTkSelectRowEvent parented
        /// to this manager.
        /// </summary>
        public unsafe LcTkSelectRowEvent GetSelectRowEvent()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkSelectRowEvent* ret = global::LcTkConfigManager.LcGetSelectRowEvent((global::LcTkConfigManager*)GetNativePtr());
            return LcTkSelectRowEvent.InternalCreator((IntPtr)ret, NativeHandleOwnership.CPlusPlus, this);
        }
        /// <summary>
        /// The item-scoped rule members (Insert, Update, Get, Delete) are keyed by item_id; the
        /// global ones further down take no key.
        /// </summary>
        public unsafe void InsertItemMapRules(long item_id, LcTkMapRuleDic map_rules)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* p = GetNativePtr();
            // A non-null dictionary that has been disposed is rejected before its handle is read,
            // since a disposed wrapper cannot supply a usable pointer.
            if (map_rules != null && map_rules.IsDisposed)
            {
                throw new ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
            }
            global::LcTkConfigManager.LcInsertItemMapRules(p,item_id,map_rules==null?null:(global::LcTkMapRuleDic*)(void*)NativeHandleImpl.GetHandle(map_rules));
            GC.KeepAlive(map_rules);
            GC.KeepAlive(this);
        }
        public unsafe void UpdateItemMapRules(long item_id, LcTkMapRuleDic map_rules)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* p = GetNativePtr();
            if (map_rules != null && map_rules.IsDisposed)
            {
                throw new ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
            }
            global::LcTkConfigManager.LcUpdateItemMapRules(p,item_id,map_rules==null?null:(global::LcTkMapRuleDic*)(void*)NativeHandleImpl.GetHandle(map_rules));
            GC.KeepAlive(map_rules);
            GC.KeepAlive(this);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetItemMapRules(long item_id, LcTkMapRuleDic map_rules)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* p = GetNativePtr();
            if (map_rules != null && map_rules.IsDisposed)
            {
                throw new ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
            }
            // The dictionary is passed by pointer to the native call, and the bool from that call
            // is returned unchanged.
            bool ret = global::LcTkConfigManager.LcGetItemMapRules(p,item_id,map_rules==null?null:(global::LcTkMapRuleDic*)(void*)NativeHandleImpl.GetHandle(map_rules));
            GC.KeepAlive(map_rules);
            return ret;
        }
        /// <summary>
        /// Deletes by item_id alone, so no dictionary wrapper needs checking or keeping alive.
        /// </summary>
        public unsafe void DeleteItemMapRules(long item_id)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager.LcDeleteItemMapRules((global::LcTkConfigManager*)GetNativePtr(),item_id);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Looks up a single rule by map_id, unlike the global members below that operate on a
        /// whole dictionary.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GlobalMapRuleExist(long map_id)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            bool ret = global::LcTkConfigManager.LcGlobalMapRuleExist((global::LcTkConfigManager*)GetNativePtr(),map_id);
            return ret;
        }
        /// <summary>
        /// Global counterpart of InsertItemMapRules: it has the same disposed check and keep-alive
        /// handling but passes no item id.
        /// </summary>
        public unsafe void InsertGlobalMapRules(LcTkMapRuleDic map_rules)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* p = GetNativePtr();
            if (map_rules != null && map_rules.IsDisposed)
            {
                throw new ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
            }
            global::LcTkConfigManager.LcInsertGlobalMapRules(p,map_rules==null?null:(global::LcTkMapRuleDic*)(void*)NativeHandleImpl.GetHandle(map_rules));
            GC.KeepAlive(map_rules);
            GC.KeepAlive(this);
        }
        public unsafe void UpdateGlobalMapRules(LcTkMapRuleDic map_rules)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* p = GetNativePtr();
            if (map_rules != null && map_rules.IsDisposed)
            {
                throw new ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
            }
            global::LcTkConfigManager.LcUpdateGlobalMapRules(p,map_rules==null?null:(global::LcTkMapRuleDic*)(void*)NativeHandleImpl.GetHandle(map_rules));
            GC.KeepAlive(map_rules);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Global counterpart of GetItemMapRules; the native call receives the caller's dictionary
        /// pointer and its bool result is returned as is.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetGlobalMapRules(LcTkMapRuleDic map_rules)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager* p = GetNativePtr();
            if (map_rules != null && map_rules.IsDisposed)
            {
                throw new ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
            }
            bool ret = global::LcTkConfigManager.LcGetGlobalMapRules(p,map_rules==null?null:(global::LcTkMapRuleDic*)(void*)NativeHandleImpl.GetHandle(map_rules));
            GC.KeepAlive(map_rules);
            return ret;
        }
        /// <summary>
        /// Takes only the manager pointer, so the call acts on the whole global rule set on the
        /// native side.
        /// </summary>
        public unsafe void DeleteGlobalMapRules()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcTkConfigManager.LcDeleteGlobalMapRules((global::LcTkConfigManager*)GetNativePtr());
            GC.KeepAlive(this);
        }
        #endregion
        #endregion
    }
}

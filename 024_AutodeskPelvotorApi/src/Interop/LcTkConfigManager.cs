/*
 * Exposes a native LcTkConfigManager object to managed callers as a NativeHandle wrapper, with
 * each member forwarding to one Module1 function. Instances come from InternalCreator, which turns
 * a null pointer into null and otherwise builds the wrapper through InternalFactory. The static
 * Instance property repeats that on every read. Instance methods follow one order: RuntimeChecks
 * on this wrapper, fetch the native pointer, validate and unwrap any wrapper arguments, make the
 * native call, then GC.KeepAlive. Objects handed back, such as table definitions, events or
 * project settings, are wrapped as owned with this manager as their parent.
 */
using System;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <exclude/>
	public unsafe class LcTkConfigManager : NativeHandle
	{
		/// <exclude/>
		[System.ComponentModel.EditorBrowsableAttribute( System.ComponentModel.EditorBrowsableState.Never )]
		protected override unsafe void* InternalWR()
		{
			// Casts the native pointer to LcUWeakReferenceTarget* and returns what Module1.bhv
			// gives for it. Keeping this alive afterwards stops the wrapper from being collected
			// while the raw pointer is still in use.
			void* __retVal = ( void* )( global::Module1.bhv((( global::LcUWeakReferenceTarget* )this.GetNativePtr() )));
			GC.KeepAlive( this );
			return __retVal;
		}

		/// <summary>For ApiImplementation internal use only</summary>
		[System.ComponentModel.EditorBrowsableAttribute( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
		protected LcTkConfigManager( ref NativeHandleInit init ) : base( ref init ) {}

		/// <summary>For internal use only</summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
		[System.ComponentModel.EditorBrowsableAttribute( System.ComponentModel.EditorBrowsableState.Never )]
		public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
		{
			LcTkConfigManager ret = new LcTkConfigManager( ref reserved );
			// The new wrapper goes through NativeHandleImpl.GetOwnership before it is returned, so
			// no caller receives one that has skipped that step.
			NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		/// <exclude/>
		public override bool IsReadOnly
		{
			[return: MarshalAs( UnmanagedType.U1 )] get
			{
				// The wrapper never reports itself read-only; this getter always returns false
				// whatever the native state.
				bool __result = false;
				return __result;
			}
		}

		/// <exclude/>
		[System.ComponentModel.EditorBrowsableAttribute( System.ComponentModel.EditorBrowsableState.Never )]
		public static unsafe  LcTkConfigManager InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent )
		{
			global::LcTkConfigManager* handle = (global::LcTkConfigManager*)handleIn.ToPointer();
			// A null native pointer yields a null wrapper rather than an object around an empty
			// handle, so results of the lookup methods below can be null.
			if (handle == null)
			{
				return null;
			}
			else
			{
				// The ownership flag and parent pass straight into NativeHandleInit. The methods
				// below pass Owned with this manager as parent, while GetInstance passes Owned
				// with no parent.
				NativeHandleInit init = new NativeHandleInit( handle, ownership, parent );
				return (LcTkConfigManager)InternalFactory( ref init );
			}
		}

		internal unsafe global::LcTkConfigManager* GetNativePtr()
		{
			// Reads the raw handle from NativeHandleImpl and reinterprets it as the native type
			// without checking it. The public instance methods run RuntimeChecks before calling
			// this.
			void* __result = ( void* )( ( System.IntPtr )NativeHandleImpl.GetHandle(this));
			GC.KeepAlive( this );
			return (( global::LcTkConfigManager* )__result );
		}

		/// <exclude/>
		[return: MarshalAs( UnmanagedType.U1 )]
		public static bool IsValid()
		{
			// Static: returns the result of Module1.cfx without needing any wrapper instance.
			bool __result = ( bool )( ( bool )global::Module1.cfx());
			return __result;
		}

		/// <exclude/>
		public static void TerminateState()
		{
			// Static call to Module1.cfv; it needs no wrapper instance.
			global::Module1.cfv();
		}

		private static unsafe LcTkConfigManager GetInstance()
		{
			// A new managed wrapper is built on each call even if Module1.bqj returns the same
			// pointer, so two reads of Instance can give distinct objects. A null pointer makes
			// Instance null.
			LcTkConfigManager __retVal = ( LcTkConfigManager )( LcTkConfigManager.InternalCreator( (IntPtr)( void* )( global::Module1.bqj()), NativeHandleOwnership.Owned, null ));
			return __retVal;
		}

		/// <exclude/>
		public static LcTkConfigManager Instance
		{
			get
			{
				// Delegates to GetInstance, so every read repeats the native call and the wrapper
				// creation.
				return GetInstance();
			}
		}

		/// <exclude/>
		public static void Release()
		{
			// Static call to Module1.cfu; it needs no wrapper instance.
			global::Module1.cfu();
		}

		/// <exclude/>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool DisableReferenceConstraints()
		{
			// Every public instance method starts with RuntimeChecks on this wrapper. The flag is
			// true in the counting, table-definition, connection, unit, file-type, markup,
			// currency and GlobalMapRuleExist members, and false in the rest, including this one.
			NativeHandleImpl.RuntimeChecks(this, false);
			bool __result = ( bool )( ( bool )global::Module1.cfs((( global::LcTkConfigManager* )this.GetNativePtr() )));
			GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool IsDatabaseLoaded()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Passes a null connection pointer, so this overload matches calling the other
			// overload with a null connection.
			bool __result = ( bool )( ( bool )global::Module1.cfr((( global::LcTkConfigManager* )this.GetNativePtr() ), (( global::LcUSQLiteConnection* )null )));
			GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool IsDatabaseLoaded( LcUSQLiteConnection connection )
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcTkConfigManager* _this = this.GetNativePtr();
			// A disposed connection is rejected with ArgumentException before any native call. A
			// null connection is allowed and goes through as a null pointer.
			if (connection != null && connection.IsDisposed)
			{
				throw new ArgumentException("Argument 'connection' has been Disposed", "connection");
			}
			global::LcUSQLiteConnection* _connection = null;
			if ((object)connection != null)
			{
				// Unwraps the managed connection to its raw handle; this is reached only for a
				// non-null argument.
				_connection = (global::LcUSQLiteConnection*)((System.IntPtr)NativeHandleImpl.GetHandle(connection));
			}
			bool __result = ( bool )( ( bool )global::Module1.cfr((( global::LcTkConfigManager* )_this ), (( global::LcUSQLiteConnection* )_connection )));
			// Both the connection and this wrapper are kept alive past the native call, so neither
			// can be collected while its pointer is in use.
			GC.KeepAlive( connection );
			GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool IsDatabaseSetUp()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			bool __result = ( bool )( ( bool )global::Module1.cfq((( global::LcTkConfigManager* )this.GetNativePtr() )));
			GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		public unsafe void OnDatabaseUnLoaded()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// No result comes back; the call just hands this manager's pointer to Module1.cfp.
			global::Module1.cfp((( global::LcTkConfigManager* )this.GetNativePtr() ));
			GC.KeepAlive( this );
		}

		private unsafe int GetNumConfigTables()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// The native count is cast to int and returned unchanged; ConfigTableNum is its only
			// public route.
			int __result = ( int )( (int)global::Module1.cfo((( global::LcTkConfigManager* )this.GetNativePtr() )));	GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		public int ConfigTableNum
		{
			get
			{
				// Read-only property over the private GetNumConfigTables.
				return GetNumConfigTables();
			}
		}

		/// <exclude/>
		public unsafe int GetNumFixedTables()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			int __result = ( int )( (int)global::Module1.cfn((( global::LcTkConfigManager* )this.GetNativePtr() )));	GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		public unsafe LcTkTableDef GetConfigTableDef(LcTkConfigTableEnum table_enum)
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// The managed enum value is cast straight to LcTkUtility.ConfigTableName, so both
			// enums must share numeric values. A null native result becomes a null LcTkTableDef.
			LcTkTableDef __retVal = ( LcTkTableDef )( LcTkTableDef.InternalCreator( (IntPtr)( void* )( global::Module1.cfk((( global::LcTkConfigManager* )this.GetNativePtr() ), (( global::LcTkUtility.ConfigTableName )table_enum ))), NativeHandleOwnership.Owned, this ));
			GC.KeepAlive( table_enum );
			return __retVal;
		}

		/// <exclude/>
		public unsafe LcTkTableDef GetConfigTableDef( int index )
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// Uses the same Module1.cfk entry as the enum overload but passes the raw int index;
			// the managed side makes no range check.
			LcTkTableDef __retVal = ( LcTkTableDef )( LcTkTableDef.InternalCreator( (IntPtr)( void* )( global::Module1.cfk((( global::LcTkConfigManager* )this.GetNativePtr() ), index )), NativeHandleOwnership.Owned, this ));
			GC.KeepAlive( index );
			return __retVal;
		}

		/// <exclude/>
		public unsafe LcTkTableDef GetTableDef(LcTkTableEnum table_enum)
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// Unlike the config-table lookups, this goes through Module1.cfm with the value cast
			// to LcTkTableEnumeration.LcTkTableName.
			LcTkTableDef __retVal = ( LcTkTableDef )( LcTkTableDef.InternalCreator( (IntPtr)( void* )( global::Module1.cfm((( global::LcTkConfigManager* )this.GetNativePtr() ), (( global::LcTkTableEnumeration.LcTkTableName )table_enum ))), NativeHandleOwnership.Owned, this ));
			GC.KeepAlive( table_enum );
			return __retVal;
		}

		/// <exclude/>
		public unsafe LcTkTableDef GetFixedTableDef(LcTkFixedTableEnum table_enum)
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// Fixed tables go through Module1.cfl, with the enum cast to
			// LcTkUtility.FixedTableName.
			LcTkTableDef __retVal = ( LcTkTableDef )( LcTkTableDef.InternalCreator( (IntPtr)( void* )( global::Module1.cfl((( global::LcTkConfigManager* )this.GetNativePtr() ), (( global::LcTkUtility.FixedTableName )table_enum ))), NativeHandleOwnership.Owned, this ));
			GC.KeepAlive( table_enum );
			return __retVal;
		}

		/// <exclude/>
		public unsafe int GetNumGlobalColumns()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// This count pairs with GetGlobalColumnDef, but neither method checks an index against
			// it on the managed side.
			int __result = ( int )( (int)global::Module1.cfj((( global::LcTkConfigManager* )this.GetNativePtr() )));	GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		public unsafe TakeoffVariableDefinition GetGlobalColumnDef( int index )
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// The returned definition is owned and parented to this manager; a null native result
			// yields null.
			TakeoffVariableDefinition __retVal = ( TakeoffVariableDefinition )( TakeoffVariableDefinition.InternalCreator( (IntPtr)( void* )( global::Module1.cfi((( global::LcTkConfigManager* )this.GetNativePtr() ), index )), NativeHandleOwnership.Owned, this ));
			GC.KeepAlive( index );
			return __retVal;
		}

		private unsafe LcUSQLiteConnection GetDatabaseConnection()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// Each read of DatabaseConnection wraps the native connection afresh as an owned child
			// of this manager.
			LcUSQLiteConnection __retVal = ( LcUSQLiteConnection )( LcUSQLiteConnection.InternalCreator( (IntPtr)( void* )( global::Module1.cfh((( global::LcTkConfigManager* )this.GetNativePtr() ))), NativeHandleOwnership.Owned, this ));
			return __retVal;
		}

		/// <exclude/>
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
			// The native enum is cast to TakeoffUnitSystem by numeric value, so the two enums must
			// keep matching values.
			global::LcTkUnitSystem.UnitSystem __result = ( global::LcTkUnitSystem.UnitSystem )( ( global::LcTkUnitSystem.UnitSystem )global::Module1.cfg((( global::LcTkConfigManager* )this.GetNativePtr() )));
			GC.KeepAlive( this );
			return (( TakeoffUnitSystem )__result );
		}

		private unsafe void SetUnitsSystem(TakeoffUnitSystem units_system)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Setter path for UnitsSystem; the value is cast the other way, to
			// LcTkUnitSystem.UnitSystem, by the same numeric rule.
			global::Module1.cff((( global::LcTkConfigManager* )this.GetNativePtr() ), (( global::LcTkUnitSystem.UnitSystem )units_system ));
			GC.KeepAlive( units_system );
			GC.KeepAlive( this );
		}

		/// <exclude/>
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
			// Same numeric cast rule as the units system, here from LcTkConfigureFileType to
			// ConfigurationFileType.
			global::LcTkConfigFileEnumeration.LcTkConfigureFileType __result = ( global::LcTkConfigFileEnumeration.LcTkConfigureFileType )( ( global::LcTkConfigFileEnumeration.LcTkConfigureFileType )global::Module1.cfe((( global::LcTkConfigManager* )this.GetNativePtr() )));
			GC.KeepAlive( this );
			return (( ConfigurationFileType )__result );
		}

		private unsafe void SetConfigFileType(ConfigurationFileType config_file_type)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Setter path for ConfigFileType, casting the managed value back to
			// LcTkConfigureFileType.
			global::Module1.cfd((( global::LcTkConfigManager* )this.GetNativePtr() ), (( global::LcTkConfigFileEnumeration.LcTkConfigureFileType )config_file_type ));
			GC.KeepAlive( config_file_type );
			GC.KeepAlive( this );
		}

		/// <exclude/>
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

		/// <exclude/>
		public unsafe TakeoffProjectSettings GetProjectSettings()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Wraps the result of Module1.bvt as owned by and parented to this manager; a null
			// pointer gives null.
			TakeoffProjectSettings __retVal = ( TakeoffProjectSettings )( TakeoffProjectSettings.InternalCreator( (IntPtr)( void* )( global::Module1.bvt((( global::LcTkConfigManager* )this.GetNativePtr() ))), NativeHandleOwnership.Owned, this ));
			return __retVal;
		}

		/// <exclude/>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool IsMarkupTableExist()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// Returns the bool from Module1.cfc for this manager.
			bool __result = ( bool )( ( bool )global::Module1.cfc((( global::LcTkConfigManager* )this.GetNativePtr() )));	GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		public unsafe TakeoffSheetIds GetSheetId()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Same wrapping rule as GetProjectSettings, applied to the pointer from Module1.bvu.
			TakeoffSheetIds __retVal = ( TakeoffSheetIds )( TakeoffSheetIds.InternalCreator( (IntPtr)( void* )( global::Module1.bvu((( global::LcTkConfigManager* )this.GetNativePtr() ))), NativeHandleOwnership.Owned, this ));
			return __retVal;
		}

		/// <exclude/>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool LoadTemplateConfigFile()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// No event handler is supplied: a null LcUGenericDataEventHandler pointer is passed,
			// and the native bool is returned as is.
			bool __result = ( bool )( ( bool )global::Module1.cfa((( global::LcTkConfigManager* )this.GetNativePtr() ), (( global::LcUGenericDataEventHandler* )null )));
			GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool CreateSchema()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Like LoadTemplateConfigFile, passes a null event handler, here to Module1.cey.
			bool __result = ( bool )( ( bool )global::Module1.cey((( global::LcTkConfigManager* )this.GetNativePtr() ), (( global::LcUGenericDataEventHandler* )null )));
			GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		public unsafe void RemoveSchema()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Calls Module1.cex with only this manager and returns nothing.
			global::Module1.cex((( global::LcTkConfigManager* )this.GetNativePtr() ));
			GC.KeepAlive( this );
		}

		/// <exclude/>
		public unsafe string GetCurrencySymbol()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// new string(char*) copies characters up to the first null character, so the returned
			// managed string no longer refers to the native buffer.
			string __retVal = new string( global::Module1.ces((( global::LcTkConfigManager* )this.GetNativePtr() )));	GC.KeepAlive( this );
			return __retVal;
		}

		/// <exclude/>
		public unsafe void FastUpdateObjectModelRefreshStatusColumn(long rowId, ModelRefreshStatus status)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// rowId goes through unchanged; status is cast to LcTkModelRefreshStatus.Status by
			// numeric value.
			global::Module1.ceq((( global::LcTkConfigManager* )this.GetNativePtr() ), rowId, (( global::LcTkModelRefreshStatus.Status )status ));
			GC.KeepAlive( rowId );
			GC.KeepAlive( status );
			GC.KeepAlive( this );
		}

		/// <exclude/>
		public unsafe void FastCleanObjectModelRefreshStatus()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Takes no arguments beyond this manager; compare the per-row update above.
			global::Module1.cep((( global::LcTkConfigManager* )this.GetNativePtr() ));
			GC.KeepAlive( this );
		}

		/// <exclude/>
		public unsafe void RefreshCurrentCommentEntity()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Hands only this manager's pointer to Module1.bqk.
			global::Module1.bqk((( global::LcTkConfigManager* )this.GetNativePtr() ));	GC.KeepAlive( this );
		}

		/// <exclude/>
		public unsafe void ChangeCurrentCommentEntity( LcTkConfigTableEnum table, long id)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// This overload supplies -1 as the index, so it behaves like the three-argument
			// overload called with index -1.
			global::Module1.bqi((( global::LcTkConfigManager* )this.GetNativePtr() ), (( global::LcTkUtility.ConfigTableName )table ), id, (int)( -1 ));
			GC.KeepAlive( table );
			GC.KeepAlive( id );
			GC.KeepAlive( this );
		}

		/// <exclude/>
		public unsafe void ChangeCurrentCommentEntity( LcTkConfigTableEnum table, long id, int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Passes the caller's index unchanged to the same Module1.bqi entry.
			global::Module1.bqi((( global::LcTkConfigManager* )this.GetNativePtr() ), (( global::LcTkUtility.ConfigTableName )table ), id, index);
			GC.KeepAlive( table );
			GC.KeepAlive( id );
			GC.KeepAlive( index );
			GC.KeepAlive( this );
		}

		/// <exclude/>
		public unsafe void GetCommentList( LcTkConfigTableEnum table, long id, CommentCollection list)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcTkConfigManager* _this = this.GetNativePtr();
			// A disposed list throws ArgumentException; a null list is passed on as a null
			// LcOpCommentList pointer.
			if (list != null && list.IsDisposed)
			{
				throw new ArgumentException("Argument 'list' has been Disposed", "list");
			}
			global::LcOpCommentList* _list = null;
			if ((object)list != null)
			{
				_list = (global::LcOpCommentList*)((System.IntPtr)NativeHandleImpl.GetHandle(list));
			}
			// The caller's list reaches Module1.cen as its raw handle, along with the cast table
			// value and the id.
			global::Module1.cen((( global::LcTkConfigManager* )_this ), (( global::LcTkUtility.ConfigTableName )table ), id, (( global::LcOpCommentList* )_list ));
			GC.KeepAlive( table );
			GC.KeepAlive( id );
			GC.KeepAlive( list );
			GC.KeepAlive( this );
		}

		/// <exclude/>
		public unsafe void UpdateCommentList( LcTkConfigTableEnum table, long id, CommentCollection list)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcTkConfigManager* _this = this.GetNativePtr();
			if (list != null && list.IsDisposed)
			{
				throw new ArgumentException("Argument 'list' has been Disposed", "list");
			}
			global::LcOpCommentList* _list = null;
			if ((object)list != null)
			{
				_list = (global::LcOpCommentList*)((System.IntPtr)NativeHandleImpl.GetHandle(list));
			}
			// Same argument handling as GetCommentList, but the call goes to Module1.cem.
			global::Module1.cem((( global::LcTkConfigManager* )_this ), (( global::LcTkUtility.ConfigTableName )table ), id, (( global::LcOpCommentList* )_list ));
			GC.KeepAlive( table );
			GC.KeepAlive( id );
			GC.KeepAlive( list );
			GC.KeepAlive( this );
		}

		/// <exclude/>
		public unsafe void RaiseSelectionEvent(LcTkConfigTableEnum table, long id, int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// table is cast to LcTkUtility.ConfigTableName; id and index pass unchanged to
			// Module1.cel.
			global::Module1.cel((( global::LcTkConfigManager* )this.GetNativePtr() ), (( global::LcTkUtility.ConfigTableName )table ), id, index);
			GC.KeepAlive( table );
			GC.KeepAlive( id );
			GC.KeepAlive( index );
			GC.KeepAlive( this );
		}

		/// <exclude/>
		public unsafe LcTkSelectRowEvent GetSelectRowEvent()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Wraps the event from Module1.bvv as an owned child of this manager; a null pointer
			// yields null.
			LcTkSelectRowEvent __retVal = ( LcTkSelectRowEvent )( LcTkSelectRowEvent.InternalCreator( (IntPtr)( void* )( global::Module1.bvv((( global::LcTkConfigManager* )this.GetNativePtr() ))), NativeHandleOwnership.Owned, this ));
			return __retVal;
		}

		/// <exclude/>
		public unsafe void InsertItemMapRules(long item_id, LcTkMapRuleDic map_rules)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcTkConfigManager* _this = this.GetNativePtr();
			// Each map-rule method below checks map_rules the same way: a disposed object throws
			// ArgumentException and null passes as a null LcTkMapRuleDic pointer.
			if (map_rules != null && map_rules.IsDisposed)
			{
				throw new ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
			}
			global::LcTkMapRuleDic* _map_rules = null;
			if ((object)map_rules != null)
			{
				_map_rules = (global::LcTkMapRuleDic*)((System.IntPtr)NativeHandleImpl.GetHandle(map_rules));
			}
			// item_id and the unwrapped rules go to Module1.cej.
			global::Module1.cej((( global::LcTkConfigManager* )_this ), item_id, (( global::LcTkMapRuleDic* )_map_rules ));
			GC.KeepAlive( item_id );
			GC.KeepAlive( map_rules );
			GC.KeepAlive( this );
		}

		/// <exclude/>
		public unsafe void UpdateItemMapRules(long item_id, LcTkMapRuleDic map_rules)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcTkConfigManager* _this = this.GetNativePtr();
			if (map_rules != null && map_rules.IsDisposed)
			{
				throw new ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
			}
			global::LcTkMapRuleDic* _map_rules = null;
			if ((object)map_rules != null)
			{
				_map_rules = (global::LcTkMapRuleDic*)((System.IntPtr)NativeHandleImpl.GetHandle(map_rules));
			}
			// Same as InsertItemMapRules except that the call goes to Module1.cei.
			global::Module1.cei((( global::LcTkConfigManager* )_this ), item_id, (( global::LcTkMapRuleDic* )_map_rules ));
			GC.KeepAlive( item_id );
			GC.KeepAlive( map_rules );
			GC.KeepAlive( this );
		}

		/// <exclude/>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool GetItemMapRules(long item_id, LcTkMapRuleDic map_rules)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcTkConfigManager* _this = this.GetNativePtr();
			if (map_rules != null && map_rules.IsDisposed)
			{
				throw new ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
			}
			global::LcTkMapRuleDic* _map_rules = null;
			if ((object)map_rules != null)
			{
				_map_rules = (global::LcTkMapRuleDic*)((System.IntPtr)NativeHandleImpl.GetHandle(map_rules));
			}
			// Returns the bool from Module1.ceh for item_id together with the caller-supplied
			// map_rules handle.
			bool __result = ( bool )( ( bool )global::Module1.ceh((( global::LcTkConfigManager* )_this ), item_id, (( global::LcTkMapRuleDic* )_map_rules )));
			GC.KeepAlive( item_id );
			GC.KeepAlive( map_rules );
			GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		public unsafe void DeleteItemMapRules(long item_id)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Takes only the item id; no rule object is involved.
			global::Module1.ceg((( global::LcTkConfigManager* )this.GetNativePtr() ), item_id);
			GC.KeepAlive( item_id );
			GC.KeepAlive( this );
		}

		/// <exclude/>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool GlobalMapRuleExist(long map_id)
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// Keyed by map_id rather than item_id, and run with the RuntimeChecks flag true,
			// unlike the other map-rule methods.
			bool __result = ( bool )( ( bool )global::Module1.cef((( global::LcTkConfigManager* )this.GetNativePtr() ), map_id));
			GC.KeepAlive( map_id );
			GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		public unsafe void InsertGlobalMapRules(LcTkMapRuleDic map_rules)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcTkConfigManager* _this = this.GetNativePtr();
			if (map_rules != null && map_rules.IsDisposed)
			{
				throw new ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
			}
			global::LcTkMapRuleDic* _map_rules = null;
			if ((object)map_rules != null)
			{
				_map_rules = (global::LcTkMapRuleDic*)((System.IntPtr)NativeHandleImpl.GetHandle(map_rules));
			}
			// Global rules carry no item id; only this manager and map_rules reach Module1.cee.
			global::Module1.cee((( global::LcTkConfigManager* )_this ), (( global::LcTkMapRuleDic* )_map_rules ));
			GC.KeepAlive( map_rules );
			GC.KeepAlive( this );
		}

		/// <exclude/>
		public unsafe void UpdateGlobalMapRules(LcTkMapRuleDic map_rules)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcTkConfigManager* _this = this.GetNativePtr();
			if (map_rules != null && map_rules.IsDisposed)
			{
				throw new ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
			}
			global::LcTkMapRuleDic* _map_rules = null;
			if ((object)map_rules != null)
			{
				_map_rules = (global::LcTkMapRuleDic*)((System.IntPtr)NativeHandleImpl.GetHandle(map_rules));
			}
			// Same as InsertGlobalMapRules except that the call goes to Module1.ced.
			global::Module1.ced((( global::LcTkConfigManager* )_this ), (( global::LcTkMapRuleDic* )_map_rules ));
			GC.KeepAlive( map_rules );
			GC.KeepAlive( this );
		}

		/// <exclude/>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool GetGlobalMapRules(LcTkMapRuleDic map_rules)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcTkConfigManager* _this = this.GetNativePtr();
			if (map_rules != null && map_rules.IsDisposed)
			{
				throw new ArgumentException("Argument 'map_rules' has been Disposed", "map_rules");
			}
			global::LcTkMapRuleDic* _map_rules = null;
			if ((object)map_rules != null)
			{
				_map_rules = (global::LcTkMapRuleDic*)((System.IntPtr)NativeHandleImpl.GetHandle(map_rules));
			}
			// Returns the bool from Module1.cec with the caller-supplied map_rules handle.
			bool __result = ( bool )( ( bool )global::Module1.cec((( global::LcTkConfigManager* )_this ), (( global::LcTkMapRuleDic* )_map_rules )));
			GC.KeepAlive( map_rules );
			GC.KeepAlive( this );
			return __result;
		}

		/// <exclude/>
		public unsafe void DeleteGlobalMapRules()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Takes no arguments beyond this manager, unlike DeleteItemMapRules, which needs an
			// item id.
			global::Module1.ceb((( global::LcTkConfigManager* )this.GetNativePtr() ));
			GC.KeepAlive( this );
		}
	}
}

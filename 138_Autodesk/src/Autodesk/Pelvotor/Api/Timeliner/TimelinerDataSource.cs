using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop.ComApi;

namespace Autodesk.Pelvotor.Api.Timeliner
{
  /// <summary>
  /// Represents a data source.
  /// </summary>
  /// <remarks>
  /// <para>
  /// A data source item contains:
  /// <list type="bullet">
  /// <item>
  /// <description>Identification and GUID so the data source provider can identify a data source that belongs to it.</description>
  /// </item>
  /// <item>
  /// <description>Data source fields which are variables that contain field names.</description>
  /// </item>
  /// <item>
  /// <description>Data source link information which describe the database source and how to access the data source. This information is defined by the data source provider.</description>
  /// </item>
  /// <item>
  /// <description>Last synchronization time stamp.</description>
  /// </item>
  /// </list>
  /// </para>
  /// <para>
  /// Data source items are one of several kinds of saved item in a
  /// <see cref="SavedItemCollection"/>.
  /// </para>
  /// <para>
  /// See <see cref="Autodesk.Navisworks.Api.Timeliner"/> for a full overview of the Timeliner API <see href="../../../dotnet_api_and_customization/Timeliner.html">more</see>
  /// </para>
  /// </remarks>
  public partial class TimelinerDataSource : SavedItem
  {
    #region Constructors and Static Factories

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected TimelinerDataSource(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The wrapper takes ownership of the native handle it was built from, so the native object's
      // lifetime now follows this managed instance.
      var ret = new TimelinerDataSource(ref reserved);
      NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    #endregion

    #region Properties

    /// <summary>
    /// <para>
    /// Checks whether or not the saved item is read-only.
    /// </para>
    /// <para>
    /// Read-only or partially-listed selection sets ?rarely used, are applicable to a select few listings only, and are not supported
    /// unless expressly mentioned. For all others this property returns <c>true</c> if the object is either constant (eg
    /// client-supplied) or can only be changed using a command.
    /// </para>
    /// </summary>
    public override bool IsReadOnly
    {
      // The getter returns a native one-byte boolean, so the marshalling must be U1 rather than
      // the default four-byte BOOL.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return InternalIsReadOnlyByOwnership(); }
    }

    /// <summary>
    /// This casts the raw handle to the native item type. The pointer is only valid while this
    /// wrapper is alive and not disposed.
    /// </summary>
    internal unsafe LcTlDataSourceItem *GetNativePtr()
    {
      // GetHandle yields an integer-sized handle, so it goes through IntPtr and void* before it
      // can become a typed pointer.
      var ret = (LcTlDataSourceItem*)(void*)(IntPtr) NativeHandleImpl.GetHandle(this);
      // KeepAlive stops the collector from finalizing this wrapper, and so freeing the native
      // item, before the pointer has been produced.
      GC.KeepAlive(this); return ret;
    }

    #endregion

#region Data Source Item Properties
    private unsafe String GetDataSourceProviderId() 
    { 
      // The second argument is true here and in the other getters, and false in setters and edit
      // calls. This suggests the check distinguishes read access from write access.
      NativeHandleImpl.RuntimeChecks(this, true);
      // The native call returns a character pointer, and the String constructor copies it into
      // managed memory before this wrapper can be released.
      String _ret_val_ = new String( Module1.yi( GetNativePtr() ) ); 
      // KeepAlive placed after the native call keeps the item alive for the whole call, not just
      // until GetNativePtr returns.
      GC.KeepAlive( this );
      return _ret_val_; 
    }

    ///<summary>
    /// This is the string that identifies the data source provider.
    /// </summary>
    public String DataSourceProviderId 
    { 
      // The getter always reads through to the native item, so each access sees the current native
      // value rather than a cached copy.
      get { return GetDataSourceProviderId(); } 
      set { SetDataSourceProviderId(value); } 
    }

    private unsafe String GetDataSourceProviderName() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      String _ret_val_ = new String( Module1.yk( GetNativePtr() ) ); 
      GC.KeepAlive( this );
      return _ret_val_; 
    }

    ///<summary>
    /// The name of the data source provider.
    /// </summary>
    public String DataSourceProviderName 
    { 
      get { return GetDataSourceProviderName(); } 
      set { SetDataSourceProviderName(value); } 
    }

    /// <summary>
    /// The version is a double rather than a string, so a provider can compare versions
    /// numerically.
    /// </summary>
    private unsafe Double GetDataSourceProviderVersion() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      Double _ret_val_ = Module1.ym( GetNativePtr() ); 
      GC.KeepAlive( this );
      return _ret_val_; 
    }

    private unsafe void SetDataSourceProviderVersion(Double val) 
    { 
      // A write check runs before the setter changes the native item. A read-only item is expected
      // to be rejected here, before anything is modified.
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.yn( GetNativePtr(),val );
      // Keeping val alive has no effect for a value type. Keeping this alive is what protects the
      // native pointer.
      GC.KeepAlive( val ); GC.KeepAlive( this );
    }

    ///<summary>
    /// A Number identifying the version of the Data Source Provider plug-in that was used to add the Data Source Item.
    /// </summary>
    public Double DataSourceProviderVersion 
    { 
      get { return GetDataSourceProviderVersion(); } 
      set { SetDataSourceProviderVersion(value); } 
    }

    private unsafe String GetProjectIdentifier() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      String _ret_val_ = new String( Module1.yo( GetNativePtr() ) ); 
      GC.KeepAlive( this );
      return _ret_val_; 
    }

    ///<summary>
    /// The identifier of the project this data source is linked to.
    /// </summary>
    public String ProjectIdentifier 
    { 
      get { return GetProjectIdentifier(); } 
      set { SetProjectIdentifier(value); } 
    }

#endregion

#region Task Types

    /// <summary>
    /// Returns or modifies the field in the data source that is designated as containing the task types
    /// of tasks in the data source. This field is determined during the configuration of the data source
    /// and does not change between syncs.
    /// In the user interface, this is the "Task Type" field that is specified in the Field Chose button
    /// for the Task tab on the Data Source Settings dialog
    /// </summary>
    public TimelinerDataSourceField TaskTypeField 
    { 
      get { return GetTaskTypeField(); }
      set { SetTaskTypeField(value); }
    }

#endregion

#region Task Details

    /// <summary>
    /// Returns or modifies the field in the data source that is to be used to uniquely identify tasks,
    /// used to ensure that tasks are not duplicated or missed between data source syncs.
    /// This field is determined during the configuration of the data source and does not change between
    /// syncs.
    /// In the user interface, this is the "Task Id Field" that is specified in the Field Chose
    /// button for the Task tab on the Data Source Settings dialog
    /// </summary>
    public TimelinerDataSourceField TaskSynchronizationIdField 
    { 
      get { return GetTaskSynchronizationIdField(); }
      set { SetTaskSynchronizationIdField(value); }
    }

    /// <summary>
    /// Returns or modifies the field in the data source that is specified as the field containing the
    /// planned start date of tasks in the data source.This field is determined during the configuration
    /// of the data source and does not change between syncs.
    /// In the user interface, this is the "Start Date" field that is specified in the Field Chose
    /// button for the Task tab on the Data Source Settings dialog
    /// </summary>
    public TimelinerDataSourceField TaskPlannedStartField 
    { 
      get { return GetTaskPlannedStartField(); }
      set { SetTaskPlannedStartField(value); }
    }

    /// <summary>
    /// Returns or modifies the field in the data source that is specified as the field containing the
    /// planned end date of tasks in the data source.This field is determined during the configuration
    /// of the data source and does not change between syncs.
    /// In the user interface, this is the "End Date" field that is specified in the Field Chose button
    /// for the Task tab on the Data Source Settings dialog
    /// </summary>
    public TimelinerDataSourceField TaskPlannedEndField 
    { 
      get { return GetTaskPlannedEndField(); }
      set { SetTaskPlannedEndField(value); }
    }

    /// <summary>
    /// Returns or modifies the field in the data source that is specified as the field containing the
    /// actual start date of tasks in the data source.This field is determined during the configuration of
    /// the data source and does not change between syncs.
    /// In the user interface, this is the "Actual Start Date" field that is specified in the Field
    /// Chose button for the Task tab on the Data Source Settings dialog
    /// </summary>
    public TimelinerDataSourceField TaskActualStartField 
    { 
      get { return GetTaskActualStartField(); }
      set { SetTaskActualStartField(value); }
    }

    /// <summary>
    /// Returns or modifies the field in the data source that is specified as the field containing the
    /// actual end date of tasks in the data source.This field is determined during the configuration of
    /// the data source and does not change between syncs.
    /// In the user interface, this is the "Actual End Date" field that is specified in the Field Chose
    /// button for the Task tab on the Data Source Settings dialog
    /// </summary>
    public TimelinerDataSourceField TaskActualEndField 
    { 
      get { return GetTaskActualEndField(); }
      set { SetTaskActualEndField(value); }
    }

    /// <summary>
    /// Returns or modifies the field in the data source that is specified as the field containing the
    /// material costs of tasks in the data source.This field is determined during the configuration of
    /// the data source and does not change between syncs.
    /// </summary>
    public TimelinerDataSourceField TaskMaterialCostField 
    { 
      get { return GetTaskMaterialCostField(); }
      set { SetTaskMaterialCostField(value); }
    }

    /// <summary>
    /// Returns or modifies the field in the data source that is specified as the field containing the
    /// labor costs of tasks in the data source.This field is determined during the configuration of
    /// the data source and does not change between syncs.
    /// </summary>
    public TimelinerDataSourceField TaskLaborCostField 
    { 
      get { return GetTaskLaborCostField(); }
      set { SetTaskLaborCostField(value); }
    }

    /// <summary>
    /// Returns or modifies the field in the data source that is specified as the field containing the
    /// equipment costs of tasks in the data source.This field is determined during the configuration
    /// of the data source and does not change between syncs.
    /// </summary>
    public TimelinerDataSourceField TaskEquipmentCostField 
    { 
      get { return GetTaskEquipmentCostField(); }
      set { SetTaskEquipmentCostField(value); }
    }

    /// <summary>
    /// Returns or modifies the field in the data source that is specified as the field containing the
    /// subcontractor costs of tasks in the data source.This field is determined during the
    /// configuration of the data source and does not change between syncs.
    /// </summary>
    public TimelinerDataSourceField TaskSubcontractorCostField 
    { 
      get { return GetTaskSubcontractorCostField(); }
      set { SetTaskSubcontractorCostField(value); }
    }

#endregion

#region Link Details
    /// <summary>
    /// The native sync time is kept in an interop form and converted to .NET ticks before the
    /// DateTime is built.
    /// </summary>
    private unsafe DateTime GetSyncTime()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      DateTime _ret_val_;
      var _interop_ret_val_ = Module1.zk( GetNativePtr() );
      // The result is always marked as UTC, whatever the local time zone is.
      _ret_val_ = new DateTime( Module1.ahf(_interop_ret_val_), DateTimeKind.Utc );
      GC.KeepAlive( this ); 
      return _ret_val_;
    }

    /// <summary>
    /// The incoming DateTime is first reduced to ticks through MarshalToDateTimeTicks, then
    /// converted back into the native time representation.
    /// </summary>
    private unsafe void SetSyncTime(DateTime val)
    {
      // This is a write access, so the setter fails on items that are not modifiable before any
      // conversion is done.
      NativeHandleImpl.RuntimeChecks( this, false );
      LcTlDataSourceItem* _interop_this_ = GetNativePtr();
      // The conversion runs before the native setter is called. If it throws, the stored sync time
      // is left unchanged.
      long _interop_val = Module1.ahe( NativeHandleImpl.MarshalToDateTimeTicks( val ) );
      Module1.zl( _interop_this_, _interop_val );
      GC.KeepAlive( val ); GC.KeepAlive( this ); 
    }

    /// <summary>
    /// Returns or modifies a DateTime that records the time at which the syncs on the object completed
    /// in UTC time. This may be used to determine when the sync, and hence the animation, are up to date.
    /// </summary>
    public DateTime LastSyncTime 
    { 
      get { return GetSyncTime(); }
      set { SetSyncTime(value); }
    }

    /// <summary>
    /// Sets one of the 10 user fields. Generally, each user field will contain a value read from the
    /// corresponding field in the data source.
    /// This allows the Data Source Provider to retrieve values from other fields in the data source,
    /// and use those values to modify the behaviour of tasks.
    /// <param name="index">
    /// The zero-based index of the field. Valid index values are 0 to 9, representing the 10 available
    /// user fields.
    /// </param>
    /// <param name="value">
    /// The <see cref="TimelinerDataSourceField"/> used.
    /// </param>
    /// </summary>
    public unsafe void SetUserFieldByIndex(Int32 index, TimelinerDataSourceField value)
    {
      // The write check runs first. On a read-only source, a null or out-of-range argument is
      // reported as a read-only failure, not as an argument error.
      NativeHandleImpl.RuntimeChecks( this, false );
      LcTlDataSourceItem* _interop_this_ = GetNativePtr();
      // The cast to NativeHandle means the null test uses that type's equality. A null field is
      // rejected here with ArgumentNullException.
      if ( null == ( (NativeHandle) value ) )
      { throw new ArgumentNullException("value", @"Argument 'value' is null"); }
      // A disposed field still has a managed reference but no usable native handle, so it must be
      // rejected before GetHandle is called.
      if ( (Object) value != null && value.IsDisposed )
      { throw new ArgumentException("Argument 'value' has been Disposed", "value"); }
      var tempvalue = NativeHandleImpl.GetHandle(value);
      LcTlField* _interop_value = (LcTlField*)(void*)(IntPtr) tempvalue;
      // The index is validated natively only after the field checks, so a bad field is reported
      // ahead of a bad index. The accepted range is 0 to 9.
      if ( Module1.xj( index ) )
      { throw new ArgumentOutOfRangeException("index", @"index not in the range 0 to 9"); }
      // The native item is given a pointer to the field. Keeping value alive afterwards stops its
      // handle from being freed during the call.
      Module1.agy( _interop_this_,index,_interop_value );
      GC.KeepAlive( index ); GC.KeepAlive( value ); GC.KeepAlive( this ); 
    }

    /// <summary>
    /// Gets one of the 10 user fields of the <see cref="TimelinerDataSource"/>. 
    /// Generally, each user field will contain a value read from the corresponding 
    /// field in the actual data source.
    /// <remarks>
    /// This allows the Data Source Provider to retrieve values from other fields in the data source, and
    /// use those values to modify the behaviour of tasks.
    /// </remarks>
    /// </summary>
    /// <param name="index">
    /// The zero-based index of the field in the range of 0 to 9, inclusive.
    /// </param>
    /// <returns>
    /// The <see cref="TimelinerDataSourceField"/> at the specified index of the <see cref="TimelinerDataSource"/>
    /// </returns>
    public unsafe TimelinerDataSourceField GetUserFieldByIndex(Int32 index)
    {
      // This is a read access, so the getter also works on read-only data sources.
      NativeHandleImpl.RuntimeChecks( this, true );
      LcTlDataSourceItem* _interop_this_ = GetNativePtr();
      if ( Module1.xj( index ) )
      { throw new ArgumentOutOfRangeException("index", @"index not in the range 0 to 9"); }
      var _interop_ret_val_ = Module1.agx( _interop_this_,index );
      GC.KeepAlive( index ); 
      // The returned field is created with collection ownership and this source as its parent, so
      // it does not own the native field. Disposing it does not free the field.
      return TimelinerDataSourceField.InternalCreator((IntPtr) (void*) _interop_ret_val_, NativeHandleOwnership.kCollection, this);
    }

#endregion

#region Mapping Data Source To Project
    /// <summary>
    /// The collection also borrows native memory owned by this source. Every access returns a new
    /// wrapper over the same native list.
    /// </summary>
    private unsafe TimelinerDataSourceFieldCollection GetAvailableFields() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      return TimelinerDataSourceFieldCollection.InternalCreator((IntPtr) (void*) Module1.zm( GetNativePtr() ) , NativeHandleOwnership.kCollection, this);; 
    }

    /// <summary>
    /// Returns a collection of the available data source field names, which may be presented to the user for configure the semantics of tasks.
    /// </summary>
    public TimelinerDataSourceFieldCollection AvailableFields 
    { 
      get { return GetAvailableFields(); } 
    }

    #endregion

#region Csv Data Source

    private unsafe Int32 GetCsvNumRows() 
    { 
      // This is a read access, so the getter also works on read-only data sources.
      NativeHandleImpl.RuntimeChecks(this, true);
      Int32 _ret_val_ = Module1.zn( GetNativePtr() ); 
      GC.KeepAlive( this );
      return _ret_val_; 
    }

    /// <summary>
    /// The value is passed to native code without any check here. Zero or negative counts are
    /// accepted or rejected only by the native side.
    /// </summary>
    private unsafe void SetCsvNumRows(Int32 rowCount) 
    { 
      NativeHandleImpl.RuntimeChecks(this, false);
      Module1.zo( GetNativePtr(),rowCount );
      GC.KeepAlive( rowCount ); GC.KeepAlive( this );
    }

    /// <summary>
    /// For Csv data sources, this defines the last row that contains task data.
    /// Due to the variability with csv files, The user needs to define the last row that should be used,
    /// so that blank or legend lines at the end of the file may be ignored.
    /// </summary>
    public Int32 CsvNumberOfRows 
    { 
      get { return GetCsvNumRows(); } 
      set { SetCsvNumRows(value); } 
    }

    /// <summary>
    /// The return value is a one-byte native boolean, so it needs U1 marshalling.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe Boolean GetCsvUseRow1AsHeader() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      Boolean _ret_val_ = Module1.zp( GetNativePtr() ); 
      GC.KeepAlive( this );
      return _ret_val_; 
    }

    /// <summary>
    /// For Csv data sources, this defines if the first line of the file is intended to be used as the
    /// column headers for the columns.
    /// </summary>
    public Boolean CsvUseRow1AsHeader 
    { 
      // The attribute is repeated on the property accessor because marshalling metadata is not
      // inherited from the private getter.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return GetCsvUseRow1AsHeader(); } 
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe Boolean GetCsvUseUserDateTimeFormat() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      Boolean _ret_val_ = Module1.zq( GetNativePtr() ); 
      GC.KeepAlive( this );
      return _ret_val_; 
    }

    /// <summary>
    /// For Csv data sources, this defines whether the format of dates and time given in the file is to be
    /// overridden with a user defined format.
    /// </summary>
    public Boolean CsvUseUserDateTimeFormat 
    { 
      [return: MarshalAs(UnmanagedType.U1)]
      get { return GetCsvUseUserDateTimeFormat(); } 
    }

    /// <summary>
    /// This header name is fixed and read-only. The CSV reader uses it to find the task name
    /// column, even in files without a header row.
    /// </summary>
    private unsafe String GetCsvInternalTaskName() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      String _ret_val_ = new String( Module1.zr( GetNativePtr() ) ); 
      GC.KeepAlive( this );
      return _ret_val_; 
    }

    /// <summary>
    /// For Csv data sources, this defines the fixed column header name used to identify the column that
    /// contains task name data. This header must be defined, even if the file does not include any column
    /// headers.
    /// </summary>
    public String CsvInternalTaskName 
    { 
      get { return GetCsvInternalTaskName(); } 
    }

    private unsafe String GetCsvInternalDisplayId() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      String _ret_val_ = new String( Module1.zs( GetNativePtr() ) ); 
      GC.KeepAlive( this );
      return _ret_val_; 
    }

    /// <summary>
    /// For Csv data sources, this defines the fixed column header name used to identify the column that
    /// contains the display id of the task. This header must be defined, even if the file does not include any
    /// column headers.
    /// </summary>
    public String CsvInternalDisplayId 
    { 
      get { return GetCsvInternalDisplayId(); } 
    }

    /// <summary>
    /// This format only takes effect when CsvUseUserDateTimeFormat is true. Otherwise the computer
    /// default format is used.
    /// </summary>
    private unsafe String GetCsvUserDateTimeFormat() 
    { 
      NativeHandleImpl.RuntimeChecks(this, true);
      String _ret_val_ = new String( Module1.zt( GetNativePtr() ) ); 
      GC.KeepAlive( this );
      return _ret_val_; 
    }

    /// <summary>
    /// For Csv data sources, this defines the user selected format to use to decode Date/Time strings
    /// within the file.  Only if <see cref="CsvUseUserDateTimeFormat"/> is true, is this format used
    /// instead of the computer default format.
    /// </summary>
    public String CsvUserDateTimeFormat 
    { 
      get { return GetCsvUserDateTimeFormat(); } 
    }

#endregion

#region Internals
    /// <summary>
    /// The base class uses this number to tell saved item kinds apart. 60 marks a data source, and
    /// it must not clash with other types such as the task type's 62.
    /// </summary>
    new internal static Int32 GetSavedItemType()
    {
      return 60;
    }

#endregion
  }
}

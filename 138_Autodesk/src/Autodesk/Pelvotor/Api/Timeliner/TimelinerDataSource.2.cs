/*
 * Exposes a native timeliner data source saved item: provider identity, project identifier, ten
 * task attributes each mapped to a TimelinerDataSourceField, indexed user fields, the last sync
 * time, the available field list and a set of CSV options. Reads run RuntimeChecks with true and
 * writes with false before the native pointer is taken. Strings from native code are copied into
 * new managed strings. Field and collection results are wrapped with NotOwnedMutable ownership and
 * this item as parent. The sync time crosses as a tick count converted by LcTimeMethods in each
 * direction, and several CSV properties have getters only.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
  public partial class TimelinerDataSource : SavedItem
  {
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected TimelinerDataSource( ref NativeHandleInit init )
      : base( ref init ) { }

    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      TimelinerDataSource wrapper = new TimelinerDataSource( ref reserved );
      NativeHandleImpl.GetOwnership( wrapper );
      return wrapper;
    }

    //==========================================================================
    // Standard Properties.
    //==========================================================================
    public override bool IsReadOnly
    {
      // Read-only state follows the ownership of the handle, as in the other saved-item wrappers.
      [return: MarshalAs( UnmanagedType.U1 )]
      get { return InternalIsReadOnlyByOwnership(); }
    }

    internal unsafe LcTlDataSourceItem* GetNativePtr()
    {
      // Reinterprets the stored handle as the native data source item; the native calls below all
      // start from this pointer.
      return (LcTlDataSourceItem*)NativeHandleImpl.GetHandle( this );
    }

    //==========================================================================
    // DataSourceProviderId property.
    //==========================================================================
    private unsafe string GetDataSourceProviderId()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      // new String over the native character pointer copies the text up to its terminating null,
      // so the managed result does not depend on the native buffer afterwards; a null pointer
      // gives an empty string.
      return new String( LcTimelinerDataSourceItemMethods.GetDataSourceProviderId1( GetNativePtr() ) );
    }

    public string DataSourceProviderId
    {
      get { return GetDataSourceProviderId(); }
      set { SetDataSourceProviderId( value ); }
    }

    //==========================================================================
    // DataSourceProviderName property.
    //==========================================================================
    private unsafe string GetDataSourceProviderName()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      // The provider name is copied the same way as the provider id.
      return new String( LcTimelinerDataSourceItemMethods.GetDataSourceProviderName1( GetNativePtr() ) );
    }

    public string DataSourceProviderName
    {
      get { return GetDataSourceProviderName(); }
      set { SetDataSourceProviderName( value ); }
    }

    //==========================================================================
    // DataSourceProviderVersion property.
    //==========================================================================
    private unsafe double GetDataSourceProviderVersion()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      // The version is a plain double, passed through unchanged in both directions.
      return LcTimelinerDataSourceItemMethods.GetDataSourceProviderVersion1( GetNativePtr() );
    }

    private unsafe void SetDataSourceProviderVersion( double val )
    {
      NativeHandleImpl.RuntimeChecks( this, false );
      // As in the other setters, the write check has already run before the pointer is taken here.
      LcTimelinerDataSourceItemMethods.SetDataSourceProviderVersion1( GetNativePtr(), val );
      GC.KeepAlive( val );
      GC.KeepAlive( this );
    }

    public double DataSourceProviderVersion
    {
      get { return GetDataSourceProviderVersion(); }
      set { SetDataSourceProviderVersion( value ); }
    }

    //==========================================================================
    // ProjectIdentifier property.
    //==========================================================================
    private unsafe string GetProjectIdentifier()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      // Copied into a managed string the same way as the provider id and name.
      return new String( LcTimelinerDataSourceItemMethods.GetProjectIdentifier1( GetNativePtr() ) );
    }

    public string ProjectIdentifier
    {
      get { return GetProjectIdentifier(); }
      set { SetProjectIdentifier( value ); }
    }

    //==========================================================================
    // TaskTypeField property.
    //==========================================================================
    public TimelinerDataSourceField TaskTypeField
    {
      // This property and the nine after it each pair a task attribute with a
      // TimelinerDataSourceField through a private Get/Set pair named after the property.
      get { return GetTaskTypeField(); }
      set { SetTaskTypeField( value ); }
    }

    //==========================================================================
    // TaskSynchronizationId property.
    //==========================================================================
    public TimelinerDataSourceField TaskSynchronizationIdField
    {
      get { return GetTaskSynchronizationIdField(); }
      set { SetTaskSynchronizationIdField( value ); }
    }

    //==========================================================================
    // TaskPlannedStart property.
    //==========================================================================
    public TimelinerDataSourceField TaskPlannedStartField
    {
      get { return GetTaskPlannedStartField(); }
      set { SetTaskPlannedStartField( value ); }
    }

    //==========================================================================
    // TaskPlannedEnd property.
    //==========================================================================
    public TimelinerDataSourceField TaskPlannedEndField
    {
      get { return GetTaskPlannedEndField(); }
      set { SetTaskPlannedEndField( value ); }
    }

    //==========================================================================
    // TaskActualStart property.
    //==========================================================================
    public TimelinerDataSourceField TaskActualStartField
    {
      get { return GetTaskActualStartField(); }
      set { SetTaskActualStartField( value ); }
    }

    //==========================================================================
    // TaskActualEnd property.
    //==========================================================================
    public TimelinerDataSourceField TaskActualEndField
    {
      get { return GetTaskActualEndField(); }
      set { SetTaskActualEndField( value ); }
    }

    //==========================================================================
    // TaskMaterialCost property.
    //==========================================================================
    public TimelinerDataSourceField TaskMaterialCostField
    {
      get { return GetTaskMaterialCostField(); }
      set { SetTaskMaterialCostField( value ); }
    }

    //==========================================================================
    // TaskLaborCost property.
    //==========================================================================
    public TimelinerDataSourceField TaskLaborCostField
    {
      get { return GetTaskLaborCostField(); }
      set { SetTaskLaborCostField( value ); }
    }

    //==========================================================================
    // TaskEquipmentCost property.
    //==========================================================================
    public TimelinerDataSourceField TaskEquipmentCostField
    {
      get { return GetTaskEquipmentCostField(); }
      set { SetTaskEquipmentCostField( value ); }
    }

    //==========================================================================
    // TaskSubcontractorCost property.
    //==========================================================================
    public TimelinerDataSourceField TaskSubcontractorCostField
    {
      get { return GetTaskSubcontractorCostField(); }
      set { SetTaskSubcontractorCostField( value ); }
    }

    //==========================================================================
    // SyncTime property.
    //==========================================================================
    private unsafe DateTime GetSyncTime()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      DateTime returnValue;
      // The native getter returns a long tick value, which MarshalTicksToManaged converts before
      // it is used as DateTime ticks.
      long returnValueInTicks = LcTimelinerDataSourceItemMethods.GetSyncTime1( GetNativePtr() );

      // The kind is always set to Utc, whatever kind the value had when it was set.
      returnValue = new DateTime( LcTimeMethods.MarshalTicksToManaged( returnValueInTicks ), DateTimeKind.Utc );
      return returnValue;
    }

    private unsafe void SetSyncTime( DateTime val )
    {
      // Write check first, as for the other setters.
      NativeHandleImpl.RuntimeChecks( this, false );

      LcTlDataSourceItem* arg0 = GetNativePtr();
      // Reverse of the getter: NativeHandleImpl.MarshalToDateTimeTicks first reduces the DateTime
      // to ticks, then MarshalTicksToNative converts them to the native tick form.
      long ticksVal = LcTimeMethods.MarshalTicksToNative( NativeHandleImpl.MarshalToDateTimeTicks( val ) );
      LcTimelinerDataSourceItemMethods.SetSyncTime1( arg0, ticksVal );
      GC.KeepAlive( val );
      GC.KeepAlive( this );
    }

    /// <summary>
    /// The public name LastSyncTime maps onto the SyncTime accessors.
    /// </summary>
    public DateTime LastSyncTime
    {
      get { return GetSyncTime(); }
      set { SetSyncTime( value ); }
    }

    //==========================================================================
    // SetUserFieldByIndex method.
    //==========================================================================
    public unsafe void SetUserFieldByIndex( int index, TimelinerDataSourceField value )
    {
      // The checks run in this order: write check, null value, disposed value, then index; a call
      // with both a null value and a bad index therefore throws ArgumentNullException.
      NativeHandleImpl.RuntimeChecks( this, false );

      LcTlDataSourceItem* arg0 = GetNativePtr();

      if ( null == (NativeHandle)value )
      {
        throw new ArgumentNullException( "value", "Argument 'value' is null" );
      }
      if ( (object)value != null && value.IsDisposed )
      {
        throw new ArgumentException( "Argument 'value' has been Disposed", "value" );
      }

      LcTlField* arg2 = (LcTlField*)NativeHandleImpl.GetHandle( value );

      // The int index is cast to UInt32 in an unchecked context before the native validity test,
      // so -1 arrives as 4294967295; the message names 0 to 9, but the bound applied is whatever
      // IsUserFieldIndexValid accepts.
      if ( !LcTimelinerDataSourceItemMethods.IsUserFieldIndexValid( (UInt32)index ) )
      {
        throw new ArgumentOutOfRangeException( "index", "index not in the range 0 to 9" );
      }

      // The native item receives the field's raw pointer; the KeepAlive calls keep the wrappers
      // reachable until this call has returned.
      LcTimelinerDataSourceItemMethods.SetUserFieldByIndex11( arg0, (UInt32)index, arg2 );
      GC.KeepAlive( index );
      GC.KeepAlive( value );
      GC.KeepAlive( this );
    }

    //==========================================================================
    // GetUserFieldByIndex method.
    //==========================================================================
    public unsafe TimelinerDataSourceField GetUserFieldByIndex( int index )
    {
      // Only a read check runs here, since the field is fetched and not changed by this call.
      NativeHandleImpl.RuntimeChecks( this, true );

      LcTlDataSourceItem* arg0 = GetNativePtr();

      // The index goes through the same unsigned conversion and native test as in the setter.
      if ( !LcTimelinerDataSourceItemMethods.IsUserFieldIndexValid( (UInt32)index ) )
      {
        throw new ArgumentOutOfRangeException( "index", "index not in the range 0 to 9" );
      }

      LcTlField* returnValue = LcTimelinerDataSourceItemMethods.GetUserFieldByIndex1( arg0, (UInt32)index );
      // this stays reachable without a KeepAlive because it is passed to InternalCreator on the
      // next line.
      GC.KeepAlive( index );
      return TimelinerDataSourceField.InternalCreator( (IntPtr)returnValue, NativeHandleOwnership.NotOwnedMutable, this );
    }

    //==========================================================================
    // AvailableFields property.
    //==========================================================================
    private unsafe TimelinerDataSourceFieldCollection GetAvailableFields()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      // Get-only; each read asks native code again and wraps the pointer it returns, parented to
      // this item.
      return TimelinerDataSourceFieldCollection.InternalCreator( (IntPtr)LcTimelinerDataSourceItemMethods.GetAvailableFields1( GetNativePtr() ), NativeHandleOwnership.NotOwnedMutable, this );
    }

    public TimelinerDataSourceFieldCollection AvailableFields
    {
      get { return GetAvailableFields(); }
    }

    //==========================================================================
    // CsvNumberOfRows property.
    //==========================================================================
    private unsafe int GetCsvNumRows()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      // The native count is unsigned, and the cast to int runs unchecked by default, so a count
      // above int.MaxValue, such as 3000000000, would read as -1294967296.
      return (int)LcTimelinerDataSourceItemMethods.GetCsvNumberOfRows1( GetNativePtr() );
    }

    private unsafe void SetCsvNumRows( int num )
    {
      NativeHandleImpl.RuntimeChecks( this, false );
      // Likewise a negative num is cast to UInt32 unchecked, so -1 reaches native code as
      // 4294967295; no range check runs on the managed side.
      LcTimelinerDataSourceItemMethods.SetCsvNumberOfRows1( GetNativePtr(), (UInt32)num );
      GC.KeepAlive( num );
      GC.KeepAlive( this );
    }

    public int CsvNumberOfRows
    {
      get { return GetCsvNumRows(); }
      set { SetCsvNumRows( value ); }
    }

    //==========================================================================
    // CsvUseRow1AsHeader property.
    //==========================================================================
    [return: MarshalAs( UnmanagedType.U1 )]
    private unsafe bool GetCsvUseRow1AsHeader()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      // Reads the native CsvUseRow0AsHeader1 flag.
      return LcTimelinerDataSourceItemMethods.CsvUseRow0AsHeader1( GetNativePtr() );
    }

    /// <summary>
    /// Get-only, like the other CSV options below; of the CSV properties, only the row count has a
    /// setter.
    /// </summary>
    public bool CsvUseRow1AsHeader
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get { return GetCsvUseRow1AsHeader(); }
    }

    //==========================================================================
    // CsvUseUserDateTimeFormat property.
    //==========================================================================
    [return: MarshalAs( UnmanagedType.U1 )]
    private unsafe bool GetCsvUseUserDateTimeFormat()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      return LcTimelinerDataSourceItemMethods.CsvUseUserDateTimeFormat1( GetNativePtr() );
    }

    public bool CsvUseUserDateTimeFormat
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get { return GetCsvUseUserDateTimeFormat(); }
    }

    //==========================================================================
    // CsvInternalTaskName property.
    //==========================================================================
    private unsafe string GetCsvInternalTaskName()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      // Copied into a managed string like the provider strings; the internal task name and display
      // id have no setters.
      return new String( LcTimelinerDataSourceItemMethods.CsvInternalTaskName1( GetNativePtr() ) );
    }

    public string CsvInternalTaskName
    {
      get { return GetCsvInternalTaskName(); }
    }

    //==========================================================================
    // CsvInternalDisplayId property.
    //==========================================================================
    private unsafe string GetCsvInternalDisplayId()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      return new String( LcTimelinerDataSourceItemMethods.CsvInternalDisplayId1( GetNativePtr() ) );
    }

    public string CsvInternalDisplayId
    {
      get { return GetCsvInternalDisplayId(); }
    }

    //==========================================================================
    // CsvUserDateTimeFormat property.
    //==========================================================================
    private unsafe string GetCsvUserDateTimeFormat()
    {
      NativeHandleImpl.RuntimeChecks( this, true );
      // The format is returned as text; nothing here parses or checks it.
      return new String( LcTimelinerDataSourceItemMethods.CsvUserDateTimeFormatString1( GetNativePtr() ) );
    }

    public string CsvUserDateTimeFormat
    {
      get { return GetCsvUserDateTimeFormat(); }
    }

    //==========================================================================
    // Static queries.
    //==========================================================================
    internal static new int GetSavedItemType()
    {
      // Hides SavedItem's GetSavedItemType with the type code the native method class reports for
      // data source items.
      return LcTimelinerDataSourceItemMethods.GetSavedItemType1();
    }
  }
}

/*
 * Writes a data source's provider and project strings, and reads or sets the field behind each
 * task column, all on the native data source item. The three string setters share SetString, which
 * checks the wrapper, rejects null, pins the text for the native setter and keeps the wrapper
 * alive until the call returns. The ten column accessors share GetTaskField and SetTaskField and
 * differ only in the column index they pass.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
  /// <summary>
  /// The members of TimelinerDataSource that no file held: the setters of its provider and project
  /// strings, and the fields it maps to the task columns, each a slot of the native item.
  /// </summary>
  public partial class TimelinerDataSource
  {
    /// <summary>
    /// Has the signature of the native string setters, so SetString can call any of the three.
    /// </summary>
    private unsafe delegate void StringSetter(LcTlDataSourceItem* item, char* value);

    private unsafe void SetString(StringSetter setter, string value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (null == value)
      {
        throw new ArgumentNullException("value", "Argument 'value' is null");
      }
      // The text is pinned only while the setter runs.
      fixed (char* text = value)
      {
        setter(GetNativePtr(), text);
      }
      // Without this, the wrapper could be finalized, and its native item possibly released, while
      // the setter still uses the pointer.
      GC.KeepAlive(this);
    }

    private unsafe void SetDataSourceProviderId(string value) { SetString(NativeMethods.DataSourceSetProviderId, value); }
    private unsafe void SetDataSourceProviderName(string value) { SetString(NativeMethods.DataSourceSetProviderName, value); }
    private unsafe void SetProjectIdentifier(string value) { SetString(NativeMethods.DataSourceSetProjectIdentifier, value); }

    /// <summary>
    /// The field mapped to a task column; the undefined field where none is.
    /// </summary>
    private unsafe TimelinerDataSourceField GetTaskField(int column)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var field = NativeMethods.DataSourceGetTaskField(GetNativePtr(), column);
      GC.KeepAlive(this);
      // The wrapper is created with kCollection ownership and this data source as its parent, so
      // it stands for a slot inside the native item rather than a field of its own.
      return TimelinerDataSourceField.InternalCreator((IntPtr)field, NativeHandleOwnership.kCollection, this);
    }

    private unsafe void SetTaskField(int column, TimelinerDataSourceField value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (null == (NativeHandle)value)
      {
        throw new ArgumentNullException("value", "Argument 'value' is null");
      }
      // A disposed wrapper is turned away before its handle is read, because its native pointer
      // may no longer be valid.
      if (value.IsDisposed)
      {
        throw new ArgumentException("Argument 'value' has been Disposed", "value");
      }
      // The field wrapper's handle goes to native code as the field pointer, and both wrappers are
      // then kept alive past the call.
      NativeMethods.DataSourceSetTaskField(GetNativePtr(), column, (LcTlField*)NativeHandleImpl.GetHandle(value).ToPointer());
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Column indices: task type 0, synchronization id 1, planned start 2 and end 3, actual start 4
    /// and end 5, then material, labor, equipment and subcontractor cost 6 to 9.
    /// </summary>
    private TimelinerDataSourceField GetTaskTypeField() { return GetTaskField(0); }
    private void SetTaskTypeField(TimelinerDataSourceField value) { SetTaskField(0, value); }

    private TimelinerDataSourceField GetTaskSynchronizationIdField() { return GetTaskField(1); }
    private void SetTaskSynchronizationIdField(TimelinerDataSourceField value) { SetTaskField(1, value); }

    private TimelinerDataSourceField GetTaskPlannedStartField() { return GetTaskField(2); }
    private void SetTaskPlannedStartField(TimelinerDataSourceField value) { SetTaskField(2, value); }

    private TimelinerDataSourceField GetTaskPlannedEndField() { return GetTaskField(3); }
    private void SetTaskPlannedEndField(TimelinerDataSourceField value) { SetTaskField(3, value); }

    private TimelinerDataSourceField GetTaskActualStartField() { return GetTaskField(4); }
    private void SetTaskActualStartField(TimelinerDataSourceField value) { SetTaskField(4, value); }

    private TimelinerDataSourceField GetTaskActualEndField() { return GetTaskField(5); }
    private void SetTaskActualEndField(TimelinerDataSourceField value) { SetTaskField(5, value); }

    private TimelinerDataSourceField GetTaskMaterialCostField() { return GetTaskField(6); }
    private void SetTaskMaterialCostField(TimelinerDataSourceField value) { SetTaskField(6, value); }

    private TimelinerDataSourceField GetTaskLaborCostField() { return GetTaskField(7); }
    private void SetTaskLaborCostField(TimelinerDataSourceField value) { SetTaskField(7, value); }

    private TimelinerDataSourceField GetTaskEquipmentCostField() { return GetTaskField(8); }
    private void SetTaskEquipmentCostField(TimelinerDataSourceField value) { SetTaskField(8, value); }

    private TimelinerDataSourceField GetTaskSubcontractorCostField() { return GetTaskField(9); }
    private void SetTaskSubcontractorCostField(TimelinerDataSourceField value) { SetTaskField(9, value); }

  }
}

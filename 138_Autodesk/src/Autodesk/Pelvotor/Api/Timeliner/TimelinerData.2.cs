using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
  /// <summary>Represents the overall Timeliner data structure. It contains collections of tasks, data sources, simulation task types and simulation appearances, along with timeliner settings. </summary>
  public  class TimelinerData : NativeHandle
  {
    /// <summary> Top level saved items of tasks hierarchy </summary>
    public SavedItemCollection Tasks
    {
      get
      {
        // The cast assumes the tasks root is a GroupItem; any other root type would throw
        // InvalidCastException.
        return ((GroupItem)TasksRoot).Children;
      }
    }

    /// <summary> Top level saved items of data sources hierarchy </summary>
    public SavedItemCollection DataSources
    {
      get
      {
        // Same cast rule as Tasks: the root must be a GroupItem or this throws.
        return ((GroupItem)DataSourcesRoot).Children;
      }
    }

    /// <summary> Top level saved items of simulation task types hierarchy </summary>
    public SavedItemCollection SimulationTaskTypes
    {
      get
      {
        // Each call fetches a fresh root wrapper before reading its children.
        return ((GroupItem)SimulationTaskTypesRoot).Children;
      }
    }

    /// <summary> Top level saved items of simulation appearances hierarchy </summary>
    public SavedItemCollection SimulationAppearances
    {
      get
      {
        // The root is looked up again on every access, so the returned collection follows the
        // current native data.
        return ((GroupItem)SimulationAppearancesRoot).Children;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void* InternalWR()
    {
      // The weak-reference handle lets the wrapper layer find out when the native object behind
      // this wrapper has gone away.
      LcUWeakReferenceHandle* result = this.GetNativePtr()->GetWeakReferenceHandle();
      // Keeps this wrapper alive until the native call has returned.
      GC.KeepAlive(this);
      return result;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected TimelinerData(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      NativeHandle r = new TimelinerData(ref reserved);
      NativeHandleImpl.GetOwnership(r);
      return r;
    }

    /// <summary> Indicate whether the api-object is read-only. </summary>
    public override bool IsReadOnly
    {
      get
      {
        return InternalIsReadOnlyByOwnership();
      }
    }

    /// <summary>
    /// Returns null for a null native pointer, so callers must handle a missing object rather than
    /// get an empty wrapper.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe TimelinerData InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcTlTimelinerData* ptr = (LcTlTimelinerData*)handleIn.ToPointer();
      if (ptr == null)
      {
        return null;
      }
      // Begin native creator function.
      NativeHandleInit init = new NativeHandleInit(ptr, ownership, parent);
      NativeHandle wrapper = TimelinerData.InternalFactory(ref init);
      // End native creator function.
      return ((TimelinerData)wrapper);
    }

    internal unsafe LcTlTimelinerData* GetNativePtr()
    {
      return (LcTlTimelinerData*)NativeHandleImpl.GetHandle(this).ToPointer();
    }

    /// <summary> Creates a deep copy of this instance. </summary>
    /// <returns> A new TimelinerData instance that is a deep copy of this one. </returns>
    public unsafe TimelinerData CreateCopy()
    {
      // Begin wrapper function for 'LcTlTimelinerData.CreateCopy'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlTimelinerData.CreateCopy.newTimelinerData'.

      LcTlTimelinerData* newTimelinerData = this.GetNativePtr()->CreateCopy();
      // The copy is Managed-owned, unlike the roots, so this wrapper is responsible for the new
      // native object.
      TimelinerData marshalledResult = InternalCreator((IntPtr)newTimelinerData, NativeHandleOwnership.Managed, this);

      // End result marshalling.
      GC.KeepAlive(this);
      // End wrapper function.
      return marshalledResult;
    }

    private unsafe FolderItem GetDataSourcesRoot()
    {
      // Begin wrapper function for 'LcTlTimelinerData.GetDataSourcesRoot'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlTimelinerData.GetDataSourcesRoot.'.
      LcTlFolderItem* result = this.GetNativePtr()->GetDataSourcesRoot();
      // Roots are one-sided children of this object; they must not outlive this TimelinerData,
      // which still owns them.
      FolderItem marshalledResult = FolderItem.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, this);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    /// <summary>Top level saved item of data sources hierarchy </summary>
    public FolderItem DataSourcesRoot
    {
      get
      {
        return GetDataSourcesRoot();
      }
    }

    private unsafe FolderItem GetTasksRoot()
    {
      // Begin wrapper function for 'LcTlTimelinerData.GetTasksRoot'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlTimelinerData.GetTasksRoot.'.
      LcTlFolderItem* result = this.GetNativePtr()->GetTasksRoot();
      FolderItem marshalledResult = FolderItem.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, this);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    /// <summary>Top level saved item of task hierarchy </summary>
    public FolderItem TasksRoot
    {
      get
      {
        return GetTasksRoot();
      }
    }

    private unsafe FolderItem GetSimulationTaskTypesRoot()
    {
      // Begin wrapper function for 'LcTlTimelinerData.GetSimulationTaskTypesRoot'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlTimelinerData.GetSimulationTaskTypesRoot.'.
      LcTlFolderItem* result = this.GetNativePtr()->GetSimulationTaskTypesRoot();
      FolderItem marshalledResult = FolderItem.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, this);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    /// <summary>Top level saved item of simulation task types hierarchy </summary>
    public FolderItem SimulationTaskTypesRoot
    {
      get
      {
        return GetSimulationTaskTypesRoot();
      }
    }

    private unsafe FolderItem GetSimulationAppearancesRoot()
    {
      // Begin wrapper function for 'LcTlTimelinerData.GetSimulationAppearancesRoot'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlTimelinerData.GetSimulationAppearancesRoot.'.
      LcTlFolderItem* result = this.GetNativePtr()->GetSimulationAppearancesRoot();
      FolderItem marshalledResult = FolderItem.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, this);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    /// <summary>Top level saved item of simulation appearance hierarchy </summary>
    public FolderItem SimulationAppearancesRoot
    {
      get
      {
        return GetSimulationAppearancesRoot();
      }
    }

    private unsafe TimelinerSettings GetSettings()
    {
      // Begin wrapper function for 'LcTlTimelinerData.GetSettings'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlTimelinerData.GetSettings.'.
      LcTlTimelinerSettings* result = this.GetNativePtr()->GetSettings();
      // Settings are borrowed, one-sided, so changes made through them act on this data's own
      // native settings.
      TimelinerSettings marshalledResult = TimelinerSettings.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, this);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    /// <summary> The timeliner settings object </summary>
    public TimelinerSettings Settings
    {
      get
      {
        return GetSettings();
      }
    }
  }
}

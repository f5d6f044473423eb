using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Timeliner;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Wrapper for the native timeliner element, which holds the four saved-item hierarchies and the
  /// settings.
  /// </summary>
  public  class LcTlTimelinerElement : LcOpSavedItemsElement
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTlTimelinerElement(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      NativeHandle r = new LcTlTimelinerElement(ref reserved);
      NativeHandleImpl.GetOwnership(r);
      return r;
    }

    /// <summary> Indicate whether the api-object is read-only. </summary>
    public override bool IsReadOnly
    {
      get
      {
        // Always writable at the wrapper level; any restriction is left to the native element.
        return false;
      }
    }

    internal unsafe global::LcTlTimelinerElement* GetNativePtr()
    {
      return (global::LcTlTimelinerElement*)NativeHandleImpl.GetHandle(this).ToPointer();
    }

    public unsafe void ClearHierarchy()
    {
      // Begin wrapper function for 'LcTlTimelinerElement.ClearHierarchy'.
      NativeHandleImpl.RuntimeChecks(this, false);
      // Write-mode checks above keep this from running through a handle that is not writable.
      this.GetNativePtr()->ClearHierarchy();
      // Begin memory management.
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    public unsafe FolderItem GetDataSourcesRoot()
    {
      // Begin wrapper function for 'LcTlTimelinerElement.GetDataSourcesRoot'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlTimelinerElement.GetDataSourcesRoot.'.
      LcTlFolderItem* result = this.GetNativePtr()->GetDataSourcesRoot();
      FolderItem marshalledResult = FolderItem.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, this);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe FolderItem GetTasksRoot()
    {
      // Begin wrapper function for 'LcTlTimelinerElement.GetTasksRoot'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlTimelinerElement.GetTasksRoot.'.
      LcTlFolderItem* result = this.GetNativePtr()->GetTasksRoot();
      FolderItem marshalledResult = FolderItem.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, this);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe FolderItem GetSimulationTaskTypesRoot()
    {
      // Begin wrapper function for 'LcTlTimelinerElement.GetSimulationTaskTypesRoot'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlTimelinerElement.GetSimulationTaskTypesRoot.'.
      LcTlFolderItem* result = this.GetNativePtr()->GetSimulationTaskTypesRoot();
      FolderItem marshalledResult = FolderItem.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, this);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe FolderItem GetSimulationAppearancesRoot()
    {
      // Begin wrapper function for 'LcTlTimelinerElement.GetSimulationAppearancesRoot'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlTimelinerElement.GetSimulationAppearancesRoot.'.
      LcTlFolderItem* result = this.GetNativePtr()->GetSimulationAppearancesRoot();
      FolderItem marshalledResult = FolderItem.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, this);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe TimelinerSettings GetSettings()
    {
      // Begin wrapper function for 'LcTlTimelinerElement.GetSettings'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlTimelinerElement.GetSettings.'.
      LcTlTimelinerSettings* result = this.GetNativePtr()->GetSettings();
      TimelinerSettings marshalledResult = TimelinerSettings.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, this);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    /// <summary>
    /// Constant scale factor for cost values; for example a stored 2.5 multiplied by 1000 gives
    /// 2500.
    /// </summary>
    public static double GetCostMultiplier()
    {
      double marshalledResult = 1000d;
      return marshalledResult;
    }

    public static unsafe LcOpElement Create()
    {
      // Begin wrapper function for 'LcTlTimelinerElement.Create'.
      // Begin result marshalling 'LcTlTimelinerElement.Create.'.

      global::LcOpElement* result = global::LcTlTimelinerElement.Create();
      // Static creation has no managed parent, so the result is one-sided with a null parent.
      LcOpElement marshalledResult = LcOpElement.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, null);

      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public static unsafe LcOpElementClass GetClass()
    {
      // Begin wrapper function for 'LcTlTimelinerElement.GetClass'.
      // Begin result marshalling 'LcTlTimelinerElement.GetClass.'.

      global::LcOpElementClass* result = global::LcTlTimelinerElement.GetClass();
      LcOpElementClass marshalledResult = LcOpElementClass.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, null);

      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public static unsafe string GetElementClassName()
    {
      // Begin result marshalling 'LcTlTimelinerElement.kElementClassName.'.
      NativeHandleImpl.Utf8Ptr utf8__nativePtr_result = new NativeHandleImpl.Utf8Ptr(global::LcTlTimelinerElement.kElementClassName);
      // The class name is read as ASCII through a UTF-8 pointer, so non-ASCII bytes would not be
      // kept.
      string marshalledResult = NativeHandleImpl.MarshalFromAscii(utf8__nativePtr_result.AsByte);
      // End result marshalling.
      return marshalledResult;
    }

    public static unsafe string GetClassUserName()
    {
      // Begin result marshalling 'LcTlTimelinerElement.kUserInterfaceName.'.
      char* result = global::LcTlTimelinerElement.kUserInterfaceName;
      // The user-facing name is a wide-character string and is copied directly into a managed
      // string.
      string marshalledResult = new string(result);
      // End result marshalling.
      return marshalledResult;
    }

    /// <summary>
    /// The hierarchy indices 0 to 3 give a fixed order of appearance, task type, data source and
    /// task; they must match the native layout.
    /// </summary>
    internal static int AppearanceHierarchyIndex()
    {
      return 0;
    }

    internal static int TaskTypesHierarchyIndex()
    {
      return 1;
    }

    internal static int DataSourceHierarchyIndex()
    {
      return 2;
    }

    internal static int TaskHierarchyIndex()
    {
      return 3;
    }
  }
}

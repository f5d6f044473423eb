using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ConstrainedExecution;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <include file='doc/LcTlTimelinerElement.xmlh' path='class//class[@name="LcTlTimelinerElement"]/*'/>
  public class LcTlTimelinerElement : LcOpSavedItemsElement
  {
    #region ComVisibleConstructors
    /// <summary>
    /// Constructor called by the static native to managed wrapper generator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTlTimelinerElement(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// Internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // Wraps a native element handle handed in by the wrapper generator and takes ownership of it
      // before returning, so the managed object controls the native lifetime from here on.
      LcTlTimelinerElement o;
      o = new LcTlTimelinerElement(ref reserved);
      NativeHandleImpl.GetOwnership(o);
      return o;
    }
    #endregion


    /// <summary>
    /// Get whether the object is read-only.
    /// </summary>
    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Reinterprets the stored handle as a pointer to the native element; valid only while this
    /// object is alive, so callers keep it alive across the native call.
    /// </summary>
    internal unsafe LIb.LcTlTimelinerElement* GetNativePtr()
    {
      return (LIb.LcTlTimelinerElement*)NativeHandleImpl.GetHandle(this).ToPointer();
    }

    public unsafe void ClearHierarchy()
    {
      // The false flag is passed for calls that change native state; the getters below pass true.
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlTimelinerElement.ajp(GetNativePtr());
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }
    /// <summary>
    /// The returned folder wrapper receives this element as its owner, which keeps the element
    /// reachable while the folder is in use.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.FolderItem GetDataSourcesRoot()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
// ManagedToNativeKind.BodyCall
      return Autodesk.Pelvotor.Api.FolderItem.InternalCreator((IntPtr)LIb.LcTlTimelinerElement.aep(GetNativePtr()), NativeHandleOwnership.Exclusive, this);
// ManagedToNativeKind.BodyEnd
    }
    public unsafe Autodesk.Pelvotor.Api.FolderItem GetTasksRoot()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
// ManagedToNativeKind.BodyCall
      return Autodesk.Pelvotor.Api.FolderItem.InternalCreator((IntPtr)LIb.LcTlTimelinerElement.aeq(GetNativePtr()), NativeHandleOwnership.Exclusive, this);
// ManagedToNativeKind.BodyEnd
    }
    public unsafe Autodesk.Pelvotor.Api.FolderItem GetSimulationTaskTypesRoot()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
// ManagedToNativeKind.BodyCall
      return Autodesk.Pelvotor.Api.FolderItem.InternalCreator((IntPtr)LIb.LcTlTimelinerElement.aer(GetNativePtr()), NativeHandleOwnership.Exclusive, this);
// ManagedToNativeKind.BodyEnd
    }
    public unsafe Autodesk.Pelvotor.Api.FolderItem GetSimulationAppearancesRoot()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
// ManagedToNativeKind.BodyCall
      return Autodesk.Pelvotor.Api.FolderItem.InternalCreator((IntPtr)LIb.LcTlTimelinerElement.aes(GetNativePtr()), NativeHandleOwnership.Exclusive, this);
// ManagedToNativeKind.BodyEnd
    }
    /// <summary>
    /// Gets the simulation settings
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.Timeliner.TimelinerSettings GetSettings()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
// ManagedToNativeKind.BodyCall
      return Autodesk.Pelvotor.Api.Timeliner.TimelinerSettings.InternalCreator((IntPtr)LIb.LcTlTimelinerElement.aet(GetNativePtr()), NativeHandleOwnership.Exclusive, this);
// ManagedToNativeKind.BodyEnd
    }
    /// <summary>
    /// Gets the multiplier between internal representation of cost and project file representation.
    /// <para>e.g. multiply this by the value retruned from LcTlTaskItem::GetCost to show the value being used in the .nwf file</para>
    /// </summary>
    public static double GetCostMultiplier()
    {
      // Fixed scale between the stored cost and the project file value; for example a task cost of
      // 2.5 is written as 2500.
      return 1000.0;
    }
    /// <summary>
    /// Creates the instance.
    /// </summary>
    public static unsafe LcOpElement Create()
    {
// ManagedToNativeKind.BodyCall
      return LcOpElement.InternalCreator((IntPtr)LIb.LcTlTimelinerElement.aip(), NativeHandleOwnership.Exclusive, null);
// ManagedToNativeKind.BodyEnd
    }
    /// <summary>
    /// Gets the class description of this object.
    /// </summary>
    public static unsafe LcOpElementClass GetClass()
    {
// ManagedToNativeKind.BodyCall
      return LcOpElementClass.InternalCreator((IntPtr)LIb.LcTlTimelinerElement.alh(), NativeHandleOwnership.Exclusive, null);
// ManagedToNativeKind.BodyEnd
    }
    /// <summary>
    /// The native class name comes back as a single-byte string and is converted with the ASCII
    /// marshaller, so characters outside ASCII are not expected here.
    /// </summary>
    public static unsafe string GetElementClassName()
    {
// ManagedToNativeKind.BodyCall
      return NativeHandleImpl.MarshalFromAscii(LIb.LcTlTimelinerElement.xr(LIb.LcTlTimelinerElement.aeu()));
// ManagedToNativeKind.BodyEnd
    }
    /// <summary>
    /// The user-facing name is copied into a managed string from a native character pointer inside
    /// an unsafe block, so the managed copy outlives the native buffer.
    /// </summary>
    public static string GetClassUserName()
    {
// ManagedToNativeKind.BodyCall
      string s; unsafe { s = new string(LIb.LcTlTimelinerElement.xs(LIb.LcTlTimelinerElement.aev())); }
      return s;
// ManagedToNativeKind.BodyEnd
    }
    /// <summary>
    /// The four hierarchy indices run 0 to 3: appearances, task types, data sources, tasks. Code
    /// that indexes hierarchies by these values depends on the order, so keep them distinct and
    /// unchanged.
    /// </summary>
    internal static Int32 AppearanceHierarchyIndex()
    {
      return 0;
    }
    internal static Int32 TaskTypesHierarchyIndex()
    {
      return 1;
    }
    internal static Int32 DataSourceHierarchyIndex()
    {
      return 2;
    }
    internal static Int32 TaskHierarchyIndex()
    {
      return 3;
    }
  }
}

/*
 * Exposes a native timeliner element to managed code. Each instance call first runs
 * NativeHandleImpl.RuntimeChecks, then fetches the typed pointer through GetNativePtr and calls
 * the native method. Any native object it returns is wrapped with Mixed ownership and this element
 * as parent. Static calls work the same way but pass no parent. The four root getters and
 * GetSettings all follow that shape, and ClearHierarchy is the only mutating call. The small
 * static helpers return fixed constants, one of which is an index for each hierarchy.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public class LcTlTimelinerElement : LcOpSavedItemsElement
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTlTimelinerElement(ref NativeHandleInit init) : base(ref init)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcTlTimelinerElement wrapper = new LcTlTimelinerElement(ref reserved);
      NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override bool IsReadOnly
    {
      get
      {
        // Always false: the element never reports itself as read-only, whatever its ownership.
        byte res = 0; return  res != 0;
      }
    }

    internal unsafe global::LcTlTimelinerElement* GetNativePtr()
    {
      void* res = (void*)NativeHandleImpl.GetHandle(this); System.GC.KeepAlive(this);  global::LcTlTimelinerElement* res2 = (global::LcTlTimelinerElement*)res;
      return res2;
    }
    
    public unsafe  void ClearHierarchy()
    {
      // Passes false to RuntimeChecks, as the other mutating calls in these files do, while the
      // getters pass true. KeepAlive runs after the native call so that the element outlives it.
      NativeHandleImpl.RuntimeChecks(this, false);  global::LcTlTimelinerElement* _this = GetNativePtr();  _this->ClearHierarchy();  System.GC.KeepAlive(this);
    }
    
    public unsafe  Autodesk.Pelvotor.Api.FolderItem GetDataSourcesRoot()
    {
      // The returned folder is wrapped with Mixed ownership and this element recorded as its
      // parent. The native result goes to InternalCreator without any check here.
      NativeHandleImpl.RuntimeChecks(this, true);  global::LcTlTimelinerElement* _this = GetNativePtr();  LcTlFolderItem* res = _this->GetDataSourcesRoot(); Autodesk.Pelvotor.Api.FolderItem res2 = Autodesk.Pelvotor.Api.FolderItem.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, this);
      return  res2;
    }
    
    public unsafe  Autodesk.Pelvotor.Api.FolderItem GetTasksRoot()
    {
      NativeHandleImpl.RuntimeChecks(this, true);  global::LcTlTimelinerElement* _this = GetNativePtr();  LcTlFolderItem* res = _this->GetTasksRoot(); Autodesk.Pelvotor.Api.FolderItem res2 = Autodesk.Pelvotor.Api.FolderItem.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, this);
      return  res2;
    }
    
    public unsafe  Autodesk.Pelvotor.Api.FolderItem GetSimulationTaskTypesRoot()
    {
      NativeHandleImpl.RuntimeChecks(this, true);  global::LcTlTimelinerElement* _this = GetNativePtr();  LcTlFolderItem* res = _this->GetSimulationTaskTypesRoot(); Autodesk.Pelvotor.Api.FolderItem res2 = Autodesk.Pelvotor.Api.FolderItem.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, this);
      return  res2;
    }
    
    public unsafe  Autodesk.Pelvotor.Api.FolderItem GetSimulationAppearancesRoot()
    {
      NativeHandleImpl.RuntimeChecks(this, true);  global::LcTlTimelinerElement* _this = GetNativePtr();  LcTlFolderItem* res = _this->GetSimulationAppearancesRoot(); Autodesk.Pelvotor.Api.FolderItem res2 = Autodesk.Pelvotor.Api.FolderItem.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, this);
      return  res2;
    }
    
    public unsafe  Autodesk.Pelvotor.Api.Timeliner.TimelinerSettings GetSettings()
    {
      NativeHandleImpl.RuntimeChecks(this, true);  global::LcTlTimelinerElement* _this = GetNativePtr();  LcTlTimelinerSettings* res = _this->GetSettings(); Autodesk.Pelvotor.Api.Timeliner.TimelinerSettings res2 = Autodesk.Pelvotor.Api.Timeliner.TimelinerSettings.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, this);
      return  res2;
    }
    
    public static  double GetCostMultiplier()
    {
      // Returns the fixed value 1000 without any native call.
      return  1000d;
    }
    
    public static unsafe  LcOpElement Create()
    {
      // Static factory: the new native element is wrapped through LcOpElement.InternalCreator with
      // a null parent, since there is no instance to attach it to.
      global::LcOpElement* res = global::LcTlTimelinerElement.Create(); LcOpElement res2 = LcOpElement.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, null);
      return  res2;
    }
    
    public static unsafe  LcOpElementClass GetClass()
    {
      global::LcOpElementClass* res = global::LcTlTimelinerElement.GetClass(); LcOpElementClass res2 = LcOpElementClass.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, null);
      return  res2;
    }
    
    public static unsafe  string GetElementClassName()
    {
      // The native name is a narrow char string, decoded through MarshalFromAscii.
      sbyte* res = global::LcTlTimelinerElement.GetElementClassName(); string res2 = NativeHandleImpl.MarshalFromAscii(res);
      return  res2;
    }
    
    public static unsafe  string GetClassUserName()
    {
      // Unlike GetElementClassName, the user name comes back as a wide char pointer. The
      // string(char*) constructor copies it up to the first null character.
      string res = new string(global::LcTlTimelinerElement.GetClassUserName());
      return  res;
    }
    
    internal static  int AppearanceHierarchyIndex()
    {
      // Fixed hierarchy indices: appearances 0, task types 1, data sources 2, tasks 3. Each is a
      // plain constant with no native lookup.
      return  0;
    }
    
    internal static  int TaskTypesHierarchyIndex()
    {
      return  1;
    }
    
    internal static  int DataSourceHierarchyIndex()
    {
      return  2;
    }
    
    internal static  int TaskHierarchyIndex()
    {
      return  3;
    }
  }
}

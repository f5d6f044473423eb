/*
 * Wraps native timeliner data and exposes its four folder roots, its settings and the children of
 * each root. Every root getter follows one path: RuntimeChecks, GetNativePtr, a native call, then
 * FolderItem.InternalCreator with Mixed ownership and this object as parent. The collection
 * properties build on those roots. CreateCopy wraps a native copy with Copy ownership. Instances
 * are built through InternalCreator, which returns null for a null pointer, or through
 * InternalFactory.
 */
namespace Autodesk.Pelvotor.Api.Timeliner
{
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public class TimelinerData : NativeHandle
  {
    public SavedItemCollection Tasks
    {
      // Each read fetches TasksRoot afresh and casts it to GroupItem to reach its Children. The
      // cast throws InvalidCastException if that wrapper is not a GroupItem.
      get { SavedItemCollection res = ((GroupItem)TasksRoot).Children; System.GC.KeepAlive(this); return res; }
    }

    public SavedItemCollection DataSources
    {
      // DataSources, SimulationTaskTypes and SimulationAppearances repeat the Tasks pattern on
      // their own roots.
      get { SavedItemCollection res = ((GroupItem)DataSourcesRoot).Children; System.GC.KeepAlive(this); return res; }
    }

    public SavedItemCollection SimulationTaskTypes
    {
      get { SavedItemCollection res = ((GroupItem)SimulationTaskTypesRoot).Children; System.GC.KeepAlive(this); return res; }
    }

    public SavedItemCollection SimulationAppearances
    {
      get { SavedItemCollection res = ((GroupItem)SimulationAppearancesRoot).Children; System.GC.KeepAlive(this); return res; }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override unsafe void* InternalWR()
    {
      // Reinterprets the native pointer as a weak-reference target and returns the weak-reference
      // handle that target supplies, as an untyped pointer.
      LcUWeakReferenceHandle* res = ((LcUWeakReferenceTarget*)this.GetNativePtr())->GetWeakReference(); System.GC.KeepAlive(this);  void* res2 = (void*)res;
      return res2;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected TimelinerData(ref NativeHandleInit init) : base(ref init)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      TimelinerData wrapper = new TimelinerData(ref reserved);
      NativeHandleImpl.GetOwnership(wrapper);
      // The factory constructs the wrapper and then hands it to GetOwnership. InternalCreator
      // reaches the constructor only through this path.
      return wrapper;
    }

    public override bool IsReadOnly
    {
      get
      {
        return InternalIsReadOnlyByOwnership();
      }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe TimelinerData InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A null native pointer yields a null wrapper. Otherwise the pointer, ownership and parent
      // are packed into a NativeHandleInit, passed through InternalFactory, and the result is cast
      // back to TimelinerData.
      LcTlTimelinerData* handle = (LcTlTimelinerData*)handleIn.ToPointer(); if( handle == null) { return null; }  NativeHandleInit init = new NativeHandleInit(handle, ownership, parent);  TimelinerData inst = (TimelinerData)InternalFactory(ref init);
      return  inst;
    }
    
    internal unsafe LcTlTimelinerData* GetNativePtr()
    {
      // KeepAlive keeps this wrapper reachable until its handle has been read.
      void* res = (void*)NativeHandleImpl.GetHandle(this); System.GC.KeepAlive(this);  LcTlTimelinerData* res2 = (LcTlTimelinerData*)res;
      return res2;
    }
    
    public unsafe  TimelinerData CreateCopy()
    {
      // The native copy is wrapped with Copy ownership, unlike the Mixed ownership of the roots,
      // and this object is still passed as its parent.
      NativeHandleImpl.RuntimeChecks(this, true);  LcTlTimelinerData* _this = GetNativePtr();  LcTlTimelinerData* _ret = _this->CreateCopy(); TimelinerData res = InternalCreator(new System.IntPtr(_ret), NativeHandleOwnership.Copy, this);
      return  res;
    }
    
    private unsafe  FolderItem GetDataSourcesRoot()
    {
      // The root is fetched from native code on every call, and the wrapper gets Mixed ownership
      // with this data object as its parent.
      NativeHandleImpl.RuntimeChecks(this, true);  LcTlTimelinerData* _this = GetNativePtr();  LcTlFolderItem* res = _this->GetDataSourcesRoot(); FolderItem res2 = FolderItem.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, this);
      return  res2;
    }
  
    public  FolderItem DataSourcesRoot
    {
      get
      {
        return  GetDataSourcesRoot();
      }
    }
  
    private unsafe  FolderItem GetTasksRoot()
    {
      NativeHandleImpl.RuntimeChecks(this, true);  LcTlTimelinerData* _this = GetNativePtr();  LcTlFolderItem* res = _this->GetTasksRoot(); FolderItem res2 = FolderItem.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, this);
      return  res2;
    }
  
    public  FolderItem TasksRoot
    {
      get
      {
        return  GetTasksRoot();
      }
    }
  
    private unsafe  FolderItem GetSimulationTaskTypesRoot()
    {
      NativeHandleImpl.RuntimeChecks(this, true);  LcTlTimelinerData* _this = GetNativePtr();  LcTlFolderItem* res = _this->GetSimulationTaskTypesRoot(); FolderItem res2 = FolderItem.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, this);
      return  res2;
    }
  
    public  FolderItem SimulationTaskTypesRoot
    {
      get
      {
        return  GetSimulationTaskTypesRoot();
      }
    }
  
    private unsafe  FolderItem GetSimulationAppearancesRoot()
    {
      NativeHandleImpl.RuntimeChecks(this, true);  LcTlTimelinerData* _this = GetNativePtr();  LcTlFolderItem* res = _this->GetSimulationAppearancesRoot(); FolderItem res2 = FolderItem.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, this);
      return  res2;
    }
  
    public  FolderItem SimulationAppearancesRoot
    {
      get
      {
        return  GetSimulationAppearancesRoot();
      }
    }
  
    private unsafe  TimelinerSettings GetSettings()
    {
      // Settings use the same Mixed-ownership wrapping as the roots.
      NativeHandleImpl.RuntimeChecks(this, true);  LcTlTimelinerData* _this = GetNativePtr();  LcTlTimelinerSettings* res = _this->GetSettings(); TimelinerSettings res2 = TimelinerSettings.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, this);
      return  res2;
    }
  
    public  TimelinerSettings Settings
    {
      get
      {
        return  GetSettings();
      }
    }
  }
}

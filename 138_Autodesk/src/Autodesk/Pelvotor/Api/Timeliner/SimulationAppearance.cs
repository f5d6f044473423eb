/*
 * Presents a native simulation appearance item as a saved item with two settable values, Color and
 * Transparency. Each public property forwards to a private getter or setter. That method checks
 * the handle, fetches the native pointer and calls straight into native code. Read-only state
 * comes from the handle's ownership, and GetSavedItemType returns a fixed type code.
 */
namespace Autodesk.Pelvotor.Api.Timeliner
{
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public class SimulationAppearance : SavedItem
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected SimulationAppearance(ref NativeHandleInit init) : base(ref init)
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      SimulationAppearance wrapper = new SimulationAppearance(ref reserved);
      NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override bool IsReadOnly
    {
      get
      {
        // Read-only state is derived from how the handle is owned rather than being fixed.
        return InternalIsReadOnlyByOwnership();
      }
    }

    internal unsafe LcTlSimulationAppearanceItem* GetNativePtr()
    {
      void* res = (void*)NativeHandleImpl.GetHandle(this); System.GC.KeepAlive(this);  LcTlSimulationAppearanceItem* res2 = (LcTlSimulationAppearanceItem*)res;
      return res2;
    }
    
    private unsafe  Color GetColor()
    {
      // The returned color is wrapped with Mixed ownership and this appearance as its parent.
      NativeHandleImpl.RuntimeChecks(this, true);  LcTlSimulationAppearanceItem* _this = GetNativePtr();  LcLColor3f* res = _this->GetColor(); Color res2 = Autodesk.Pelvotor.Api.Color.InternalCreator(new System.IntPtr(res), NativeHandleOwnership.Mixed, this);
      return  res2;
    }
    
    private unsafe  void SetColor( Color color)
    {
      // Rejects a null color with ArgumentNullException and a disposed one with ArgumentException,
      // both before its handle is read. KeepAlive on the color keeps its native object valid until
      // the native setter has returned.
      NativeHandleImpl.RuntimeChecks(this, false);  LcTlSimulationAppearanceItem* _this = GetNativePtr();  if ( null == color) { throw new System.ArgumentNullException("color", "Argument 'color' is null"); }  if( (object)color != null && color.IsDisposed) { throw new System.ArgumentException("Argument 'color' has been Disposed", "color"); }  LcLColor3f* color_def = (LcLColor3f*)NativeHandleImpl.GetHandle(color); _this->SetColor(color_def); System.GC.KeepAlive(color);  System.GC.KeepAlive(this);
    }
    
    public  Color Color
    {
      get
      {
        return  GetColor();
      }
      set
      {
        SetColor(value);
      }
    }
    
    private unsafe  double GetTransparency()
    {
      NativeHandleImpl.RuntimeChecks(this, true);  LcTlSimulationAppearanceItem* _this = GetNativePtr();  double res = _this->GetTransparency();  System.GC.KeepAlive(this);
      return  res;
    }
    
    private unsafe  void SetTransparency( double transparency)
    {
      // The value goes to native code unchanged; no range is enforced on this side.
      NativeHandleImpl.RuntimeChecks(this, false);  LcTlSimulationAppearanceItem* _this = GetNativePtr();  _this->SetTransparency(transparency);  System.GC.KeepAlive(transparency);  System.GC.KeepAlive(this);
    }
    
    public  double Transparency
    {
      get
      {
        return  GetTransparency();
      }
      set
      {
        SetTransparency(value);
      }
    }
    
    internal static int GetSavedItemType()
    {
      // Fixed type code for this kind of saved item, returned without any native call.
      return  63;
    }
  }
}

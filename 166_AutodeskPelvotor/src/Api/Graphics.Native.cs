namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The generated members of Graphics that no file holds, over the host's graphics.
  /// </summary>
  public partial class Graphics
  {
    private unsafe int GetWindowWidth()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      int rc = GetNativePtr()->GetWindowWidth();
      System.GC.KeepAlive(this);
      return rc;
    }

    private unsafe int GetWindowHeight()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      int rc = GetNativePtr()->GetWindowHeight();
      System.GC.KeepAlive(this);
      return rc;
    }
  }
}

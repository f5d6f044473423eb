using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The member of TextFontMetrics that no file held: the factory its InternalCreator builds through.
  /// </summary>
  public partial class TextFontMetrics
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var metrics = new TextFontMetrics(ref reserved);
      NativeHandleImpl.GetOwnership(metrics);
      return metrics;
    }
  }
}

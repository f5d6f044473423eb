namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The scheduling programs the older timeliner's data-source providers link to, as the host's
  /// provider table numbers them (the native LcTlDataSourceProviderV8::Provider); no file names a member.
  /// </summary>
  public enum LcTlDataSourceProviderV8Provider
  {
  }
}

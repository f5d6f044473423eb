/*
 * Fetches the ISettings service from the active application for static callers, and throws
 * NotSupportedException if there is no active application or no registered service.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Services;

namespace Autodesk.Map.IM.Display.Settings
{
  /// <summary>
  /// Passing true makes every reference to this class a compile-time error rather than a warning.
  /// </summary>
  [System.Obsolete("No longer supported; the settings class is no longer a singleton. It is a service instead, use Application.Services.GetService<ISettings>().", true)]
  public static class SettingsFactory
  {
    [System.Obsolete("No longer supported; the settings class is no longer a singleton. It is a service instead, use Application.Services.GetService<ISettings>().", true)]
    public static ISettings Instance
    {
      get
      {
        Application curApp = Application.Active;
        if (curApp == null)
            throw new System.NotSupportedException("No active application found in obsolete call.");

        ISettings s = curApp.Services.GetService<ISettings>();
        if (s == null)
          throw new System.NotSupportedException("No ISettings service found in obsolete call.");
        return s;
      }
    }
  }
}

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Settings;

#pragma warning disable 1591

namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
  /// <summary>
  /// Summary description for ElectricNASettings.
  /// </summary>
  [SettingsThemaName("Autodesk.Map.IM.Modules.ElectricNA")]
  public class ElectricNASettings : Electric.Common.Forms.ElectricSettings
  {
    /// <summary>
    /// Constructur for Database based settings
    /// </summary>
    public ElectricNASettings(Autodesk.Map.IM.Settings.Database settings)
      : base(settings)
    { }

    /// <summary>
    /// Extra constructer for file based settings
    /// </summary>
    public ElectricNASettings()
      : base()
    {
    }

    /// <summary>
    /// Same string as the SettingsThemaName attribute on this class; the two have to stay in sync.
    /// </summary>
    internal const string SettingsThema = "Autodesk.Map.IM.Modules.ElectricNA";

    /// <summary>
    /// Returns the settings instance that SaveRestoreSettings keeps for this connection and
    /// dependency.
    /// </summary>
    public static ElectricNASettings GetInstance(TBConnection connection, Dependency dependency)
    {
      return SaveRestoreSettings.GetInstance<ElectricNASettings>(connection, dependency);
    }

  }
}

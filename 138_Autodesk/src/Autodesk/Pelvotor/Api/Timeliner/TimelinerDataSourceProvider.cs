using System;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Api.Timeliner
{
  /// <summary>
  /// A plug-in that feeds the timeliner from a scheduling program: a data source names its provider
  /// by the plug-in's id, and the provider says whether it can be used and whether a data source's
  /// settings are good.
  /// </summary>
  public abstract class TimelinerDataSourceProvider : CustomPlugin
  {
    /// <summary>
    /// The record of the provider plug-in that the data source names, or null when none is loaded.
    /// </summary>
    public static CustomPluginRecord FindDataSourceProvider(TimelinerDataSource dataSource)
    {
      if (dataSource == null)
      {
        throw new ArgumentNullException("dataSource");
      }
      return Application.Plugins.FindPlugin(dataSource.DataSourceProviderId) as CustomPluginRecord;
    }

    /// <summary>
    /// Whether the scheduling program or server behind the provider can be reached.
    /// </summary>
    public abstract bool IsAvailable { get; }

    /// <summary>
    /// Checks a data source's settings, answering with what to tell the user.
    /// </summary>
    public abstract TimelinerValidateSettingsResult TryValidateSettings(TimelinerDataSource dataSource);
  }

  /// <summary>
  /// A provider's answer on a data source's settings: whether they are good, and the message, caption,
  /// details and blocking flag to show when they are not.
  /// </summary>
  public class TimelinerValidateSettingsResult
  {
    public TimelinerValidateSettingsResult(bool success, string displayMessage, string displayCaption, string displayDetails, bool isBlocking)
    {
      Success = success;
      DisplayMessage = displayMessage;
      DisplayCaption = displayCaption;
      DisplayDetails = displayDetails;
      IsBlocking = isBlocking;
    }

    public bool Success { get; private set; }

    public string DisplayMessage { get; private set; }

    public string DisplayCaption { get; private set; }

    public string DisplayDetails { get; private set; }

    public bool IsBlocking { get; private set; }
  }
}

namespace Autodesk.Pelvotor.Internal.ApiUnsupported
{
}

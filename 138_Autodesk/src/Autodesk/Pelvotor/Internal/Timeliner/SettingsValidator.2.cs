/*
 * Decides whether a Timeliner data source's settings pass validation. If the data source's plugin
 * record is enabled and its plugin loads as an available TimelinerDataSourceProvider, the
 * provider's result is copied into the ref outputs. In every other case the outputs are cleared
 * and validation succeeds.
 */
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Autodesk.Pelvotor.Internal.Timeliner
{
  public class SettingsValidator : LcTlValidator
  {
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Validate(TimelinerDataSource dataSource, ref string message, ref string caption, ref string details, ref bool blocking)
    {
      Autodesk.Pelvotor.Api.Plugins.CustomPluginRecord record = TimelinerDataSourceProvider.FindDataSourceProvider(dataSource);
      // A disabled record, a plugin that does not load, a plugin that is not a
      // TimelinerDataSourceProvider, or an unavailable provider all fall through to the default
      // result.
      if (record.IsEnabled)
      {
        Autodesk.Pelvotor.Api.Timeliner.TimelinerDataSourceProvider provider = record.TryLoadPlugin() as Autodesk.Pelvotor.Api.Timeliner.TimelinerDataSourceProvider;
        if (provider != null && provider.IsAvailable)
        {
          Autodesk.Pelvotor.Api.Timeliner.TimelinerValidateSettingsResult res = provider.TryValidateSettings(dataSource);
          message = res.DisplayMessage;
          caption = res.DisplayCaption;
          details = res.DisplayDetails;
          // For example, a result with IsBlocking true and Success false sets blocking to true and
          // makes Validate return false.
          blocking = res.IsBlocking;
          return res.Success;
        }
      }

      // Default: all three texts are empty, the result is non-blocking, and it succeeds, so a data
      // source with no usable provider is never blocked.
      message = "";
      caption = "";
      details = "";
      blocking = false;
      return true;
    }
  }
}

/*
 * Validates a Timeliner data source's settings by asking the plugin that provides that source, and
 * reports the outcome through the ref parameters.
 */
namespace Autodesk.Pelvotor.Internal.Timeliner
{
   using System.Diagnostics.CodeAnalysis;
   using System.Windows.Forms;

   using Autodesk.Pelvotor.Api.Interop;
   using Autodesk.Pelvotor.Internal.ApiImplementation;
   using Autodesk.Pelvotor.Internal.ApiUnsupported;

   using Autodesk.Pelvotor.Api.Timeliner;
   using Autodesk.Pelvotor.Api.Plugins;

   public class SettingsValidator : LcTlValidator
   {
      public override bool Validate(TimelinerDataSource dataSource, ref string message, ref string caption, ref string details, ref bool blocking)
      {
         CustomPluginRecord plugin = TimelinerDataSourceProvider.FindDataSourceProvider(dataSource);
         // Validation runs only when the plugin is enabled, loads as a
         // TimelinerDataSourceProvider, and reports IsAvailable; any other case falls through to
         // the default result.
         if (plugin.IsEnabled)
         {
            TimelinerDataSourceProvider provider = plugin.TryLoadPlugin() as TimelinerDataSourceProvider;
            if (provider != null && provider.IsAvailable)
            {
               TimelinerValidateSettingsResult res = provider.TryValidateSettings(dataSource);

               // The provider's result fills all four ref values, and its Success becomes the
               // return value.
               message = res.DisplayMessage;
               caption = res.DisplayCaption;
               details = res.DisplayDetails;
               blocking = res.IsBlocking;

               return res.Success;
            }
         }

         // Fallback: empty texts, non-blocking, and true, so a disabled, unloadable or unavailable
         // provider never fails validation.
         message = string.Empty;
         caption = string.Empty;
         details = string.Empty;
         blocking = false;
         return true;
      }
   }
}

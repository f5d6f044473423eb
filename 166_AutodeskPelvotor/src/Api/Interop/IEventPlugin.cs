/*
 * Plugin contract that receives a locale and prefix at setup, plus application start and shutdown
 * notifications.
 */
namespace Autodesk.Pelvotor.Api.Interop;
#pragma warning disable

public interface IEventPlugin : IPlugin
{
  void Initialise(string locale, string prefix);
  void AppInitialised();
  void AppTerminating();
}

/*
 * Plugin record whose LoadPlugin casts the base result with as, returning null for a plugin that
 * isn't a HomeScreenExtensionPlugin.
 */
namespace Autodesk.Pelvotor.Api.Plugins;

public sealed class HomeScreenExtensionPluginRecord : PluginRecord
{
  public HomeScreenExtensionPlugin LoadPlugin()
  {
    return base.LoadPlugin() as HomeScreenExtensionPlugin;
  }

  internal sealed override void ProcessCustomAttribute(object attribute)
  {
    base.ProcessCustomAttribute(attribute);
  }

  /// <summary>
  /// dir and type are swapped to match the base constructor's parameter order.
  /// </summary>
  internal HomeScreenExtensionPluginRecord(PluginAttribute att, string dir, System.Type type)
    : base(att, type, dir)
  {
  }
}

/*
 * Plugin record that narrows the base loading results to ClashResultActionPlugin with as-casts, so
 * a plugin of another type yields null rather than an exception. Attribute processing is passed to
 * the base unchanged.
 */
namespace Autodesk.Pelvotor.Api.Plugins;

public sealed class ClashResultActionPluginRecord : PluginRecord
{
  public ClashResultActionPlugin LoadPlugin() => base.LoadPlugin() as ClashResultActionPlugin;

  public ClashResultActionPlugin TryLoadPlugin() => base.TryLoadPlugin() as ClashResultActionPlugin;

  public ClashResultActionPlugin LoadedPlugin => base.LoadedPlugin as ClashResultActionPlugin;

  internal sealed override void ProcessCustomAttribute(object attribute)
  {
    base.ProcessCustomAttribute(attribute);
  }

  /// <summary>
  /// dir and type arrive in the opposite order to the base constructor's parameters and are swapped
  /// here.
  /// </summary>
  internal ClashResultActionPluginRecord(PluginAttribute att, string dir, System.Type type)
    : base(att, type, dir)
  {
  }
}

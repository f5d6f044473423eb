namespace Autodesk.Pelvotor.Api.Interop;

/// <summary>
/// A legacy plugin made by a plugin factory; the plugin kinds (test, event, command layout) extend it.
/// </summary>
public interface IPlugin
{
}

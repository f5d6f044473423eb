namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// A plug-in component the program lists by its kind.
    /// </summary>
    public interface ITakeoffPluginComponent
    {
        string Name { get; }

        TakeoffPluginComponentType PluginType { get; }
    }
}

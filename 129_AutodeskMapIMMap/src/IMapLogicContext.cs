namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// The context a <see cref="MapLogic"/> is created and drawn in (the application that hosts the map);
    /// an <see cref="IMapLogicProvider"/> decides by it whether it works with the context.
    /// </summary>
    public interface IMapLogicContext
    {
    }
}

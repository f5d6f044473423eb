using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Provides a procedure to instantiate a MapLogic implementor. Use RegisterMapLogicProvider and UnregisterMapLogicProvider to manage instances.
    /// </summary>
    public interface IMapLogicProvider
    {
        /// <summary>
        /// Queries whether or not this provider knows how to construct a MapLogic instance for the given context.
        /// </summary>
        /// <param name="context">The context a map logic instance may be constructed for.</param>
        /// <returns>true if a MapLogic instance can be constructed using the given context; otherwise, false.</returns>
        bool WorksWith(IMapLogicContext context);

        /// <summary>
        /// Creates a MapLogic instance for the given context and associates it with a specific TBConnection.
        /// </summary>
        /// <param name="context">The context under which to construct a MapLogic instance.</param>
        /// <param name="conn">The TBConnection instance to associate the MapLogic object with.</param>
        /// <returns>An instance of MapLogic constructed according to the given connection and context information.</returns>
        MapLogic Create(IMapLogicContext context, TBConnection conn);
    }
}

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Services
{
    /// <summary>An interface for a service that maintains a <see cref="ServiceRegistry"/>.<br/>See Also <see cref="IService"/>.</summary>
    public interface IRegistryService : IService
    {
        ///<summary>Returns a reference to the active <see cref="ServiceRegistry"/>.</summary>
        /// <returns>A reference to the active <see cref="ServiceRegistry"/>.</returns>
        ServiceRegistry Active { get; }
    }
}//namespace

/*
 * Base types for wastewater plug-ins: plug-ins implement a registration method marked PlugInInit,
 * and a registry subclass loads all plug-ins of type WastewaterPlugIn at most once.
 */
using Autodesk.Map.IM.TbpReader;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater
{
    [PublicAPI]
    public abstract class WastewaterPlugIn
    {
        [PlugInInit, UsedImplicitly]
        protected abstract void RegisterWastewaterTypes();
    }

    [PublicAPI]
    public abstract class WastewaterPlugInRegistry
    {
        protected static readonly object plugInLoadLock = new object();
        static bool plugInsLoaded;

        protected WastewaterPlugInRegistry()
        {
        }

        /// <summary>
        /// The unlocked check skips the lock after loading. The flag is set before loading starts,
        /// so a load that throws is not retried.
        /// </summary>
        protected void LoadWastewaterPlugIns()
        {
            if (plugInsLoaded)
            {
                return;
            }

            lock (plugInLoadLock)
            {
                if (plugInsLoaded)
                {
                    return;
                }

                plugInsLoaded = true;
                PlugInSupport.EnsurePlugInsLoaded(PlugInType.WastewaterPlugIn);
            }
        }
    }
}

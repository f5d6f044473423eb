/*
 * Picks a MapLogic implementation for a context from a process-wide list of registered providers
 * and registers it with the connection. Providers are asked in registration order, and the first
 * whose WorksWith accepts the context creates the instance. A NullMapLogic is used when none
 * accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using log4net;

namespace Autodesk.Map.IM.Map
{
    public sealed class MapLogicService
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Order matters: when several providers accept the same context, the earliest registered
        /// one wins.
        /// </summary>
        private readonly List<IMapLogicProvider> providerList = new List<IMapLogicProvider>();

        #region Singleton pattern

        private static readonly MapLogicService instance = new MapLogicService();

        private MapLogicService()
        { }

        public static MapLogicService GetInstance()
        {
            return instance;
        }

        #endregion Singleton pattern

        /// <summary>
        /// Creates the maplogic taylored for the specified context.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public MapLogic CreateMapLogic(IMapLogicContext context, TBConnection conn)
        {
            // The connection is checked before any provider is asked; a null context is not
            // rejected and is passed on to WorksWith as is.
            if (conn == null)
            {
                throw new ArgumentNullException("conn");
            }
            MapLogic ml = null;
            foreach (IMapLogicProvider p in providerList)
            {
                if (p.WorksWith(context))
                {
                    ml = p.Create(context, conn);
                    break;
                }
            }
            // Also reached when the accepting provider's Create returns null, since the loop has
            // already stopped.
            if (ml == null)
            {
                logger.DebugFormat("No map logic provider is registered which works with the context '{0}'. A null implementation is returned.", context != null ? context.ToString() : "Null reference");
                ml = new NullMapLogic();
            }
            // Both provider-made and null implementations are registered with the connection.
            conn.RegisterMapLogic(ml);
            return ml;
        }

        /// <summary>
        /// Registers a new provider.
        /// If the provider is already registered it stays in its unique position.
        /// </summary>
        /// <param name="provider"></param>
        public void RegisterProvider(IMapLogicProvider provider)
        {
            // Re-registering does not move a provider to the end, so its first registration fixes
            // its priority.
            if (!providerList.Contains(provider))
            {
                providerList.Add(provider);
            }
        }

        /// <summary>
        /// Removes an existing provider.
        /// </summary>
        /// <param name="provider"></param>
        public void DeRegisterProvider(IMapLogicProvider provider)
        {
            // Removing a provider that was never registered does nothing.
            providerList.Remove(provider);
        }
    }
}

/*
 * Event data holding the refreshed resource types: one type after a fetch, an empty array when the
 * whole cache is cleared.
 */
using System;

namespace Autodesk.Map.IM.Display.Web
{
    public class ResourceListRefreshedEventArgs :EventArgs
    {
        /// <summary>
        /// refreshed resources's type
        /// </summary>
        public string[] ResourceTypes { get; private set; }

        public ResourceListRefreshedEventArgs(string[] resourceTypes)
        {
            ResourceTypes = resourceTypes;
        }
    }
}

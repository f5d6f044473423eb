/*
 * Event data listing zones, built from a whole list kept by reference or from one zone wrapped in
 * a new list.
 */
namespace Autodesk.Takeoff.Common.Events
{
    using Autodesk.Takeoff.Common.Interfaces;
    using System;
    using System.Collections.Generic;

    public class ZoneEventArgs : EventArgs
    {
        private IList<IZone> mZones;

        public ZoneEventArgs(IList<IZone> zones)
        {
            this.mZones = zones;
        }

        public ZoneEventArgs(IZone zone)
        {
            if (this.mZones == null)
            {
                this.mZones = new List<IZone>();
            }
            // A null zone is still added, giving a one-element list that holds null.
            this.mZones.Add(zone);
        }

        public IList<IZone> Zones
        {
            get
            {
                return this.mZones;
            }
        }
    }
}

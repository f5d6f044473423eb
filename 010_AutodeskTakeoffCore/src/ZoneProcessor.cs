/*
 * Keeps an in-memory list of zones, each identified by an href plus either a name or a markup id.
 * It answers lookups, name-conflict checks and default-name requests over that list. It also
 * resolves the entity database ids stored on zones into takeoff objects through the active
 * project's entity processor. Removal by href and name, or by href and markup id, first finds the
 * zone with the matching GetZone, then removes it by reference.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Diagnostics;

namespace Autodesk.Takeoff.Core
{
    public class ZoneProcessor : IZoneProcessor
    {
        #region Private Fields

        private const string mNamePrefix = @"Zone_";

        private ITakeoffInstance mTakeoffInstance;

        /// <summary>
        /// Insertion order is kept, so lookups return the earliest-added match.
        /// </summary>
        private List<IZone> mZoneList = new List<IZone>();

        #endregion Private Fields

        #region Public Constructors

        public ZoneProcessor(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
        }

        #endregion Public Constructors

        #region IZoneProcessor Members

        public void AddZone(IZone zone)
        {
            if (zone == null)
            {
                return;
            }

            // Null and zones already in the list (by Equals) are ignored, so the list holds no
            // duplicates.
            if (!mZoneList.Contains(zone))
            {
                mZoneList.Add(zone);
            }
            
        }

        public void RemoveZone(IZone zone)
        {
            if (mZoneList.Contains(zone))
            {
                mZoneList.Remove(zone);
            }
        }

        public void RemoveZone(string href, string name)
        {
            IZone zone = GetZone(href, name);
            if (zone != null)
            {
                RemoveZone(zone);
            }
        }

        public void RemoveZone(string href, int markupId)
        {
            IZone zone = GetZone(href, markupId);
            if (zone != null)
            {
                RemoveZone(zone);
            }
        }

        /// <summary>
        /// A null or empty href or name counts as a conflict, so it is never offered as a free
        /// name.
        /// </summary>
        public bool IsNameConflict(string href, string name)
        {
            if (string.IsNullOrEmpty(href) || string.IsNullOrEmpty(name))
            {
                return true;
            }

            foreach (IZone zone in mZoneList)
            {
                if (string.Equals(href, zone.Href) && string.Equals(name, zone.Name))
                {
                    return true;
                }
            }

            return false;
        }

        public string GetDefaultZoneName(string href)
        {
            // Tries Zone_0, Zone_1, and so on, and returns the first name unused on this href. If
            // Zone_0 and Zone_1 exist on "a", GetDefaultZoneName("a") returns "Zone_2".
            for (int i = 0; i < int.MaxValue; i++)
            {
                string name = mNamePrefix + i.ToString();
                if (!IsNameConflict(href, name))
                {
                    return name;
                }
            }

            return string.Empty;
        }

        public ICollection<ITakeoffObject> GetEntities()
        {
            return GetEntities(mZoneList);
        }

        public ICollection<ITakeoffObject> GetEntities(string href)
        {
            ICollection<IZone> zoneCollection = GetZones(href);

            return GetEntities(zoneCollection);   
        }

        /// <summary>
        /// Ids are resolved in EntityDBIds order without removing repeats. Ids that resolve to null
        /// or to a non-ITakeoffObject are skipped. The call requires an active project.
        /// </summary>
        public ICollection<ITakeoffObject> GetEntities(IZone zone)
        {
            IList<ITakeoffObject> entities = new List<ITakeoffObject>();

            var processor = mTakeoffInstance.ActiveProject.EntityProcessor;
            foreach (int nodeId in zone.EntityDBIds)
            {
                var entity = processor.GetTakeoffEntity(nodeId);
                var obj = entity as ITakeoffObject;
                if (obj != null)
                {
                    entities.Add(obj);
                }
            }

            return entities;
        }

        public IZone GetZone(string href, string name)
        {
            foreach (IZone zone in mZoneList)
            {
                if (string.Equals(href, zone.Href) && string.Equals(name, zone.Name))
                {
                    return zone;
                }
            }

            return null;
        }

        public IZone GetZone(string href, int markupId)
        {
            foreach (IZone zone in mZoneList)
            {
                if (string.Equals(href, zone.Href) && (markupId == zone.MarkupID))
                {
                    return zone;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the internal list itself, so a caller's changes alter the processor's state.
        /// </summary>
        public ICollection<IZone> GetZones()
        {
            return mZoneList;
        }

        public ICollection<IZone> GetZones(string href)
        {
            IList<IZone> zoneList = new List<IZone>();
            foreach (IZone zone in mZoneList)
            {
                if (string.Equals(href, zone.Href))
                {
                    zoneList.Add(zone);
                }
            }

            return zoneList;
        }

        public ICollection<ITakeoffObject> GetEntities(IEnumerable<IZone> zones)
        {
            var processor = mTakeoffInstance.ActiveProject.EntityProcessor;
            List<ITakeoffObject> entities = new List<ITakeoffObject>();
            // Ids are merged across zones in first-seen order. Zones sharing id 7 yield its object
            // once. Contains on a list makes this linear per id.
            IList<int> nodeIds = new List<int>();
            foreach (var zone in zones)
            {
                foreach (var nodeId in zone.EntityDBIds)
                {
                    if (!nodeIds.Contains(nodeId))
                    {
                        nodeIds.Add(nodeId);
                    }
                }
            }

            foreach (var nodeId in nodeIds)
            {
                var entity = processor.GetTakeoffEntity(nodeId);
                var obj = entity as ITakeoffObject;
                if (obj != null)
                {
                    entities.Add(obj);
                }
            }
            return entities;
        }

        public void RemoveZones(string href)
        {
            // GetZones returns a separate list, so removing from mZoneList while looping over it
            // is allowed here.
            ICollection<IZone> zones = GetZones(href);

            foreach (IZone zone in zones)
            {
                mZoneList.Remove(zone);
            }
        }

        public void RemoveAll()
        {
            mZoneList.Clear();
        }

        #endregion IZoneProcessor Members
    }
}

using System.Collections.Generic;

using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// The processor which caches the information relating to artificial zone.
    /// </summary>
    public interface IZoneProcessor
    {
        /// <summary>
        /// Add a zone object.
        /// </summary>
        /// <param name="zone"></param>
        /// <remarks>Always add a zone to the cache to improve efficiency.</remarks>
        void AddZone(IZone zone);

        /// <summary>
        /// Remove the zone.
        /// </summary>
        /// <param name="zone"></param>
        /// <remarks>Must remove the zone from the cache.</remarks>
        void RemoveZone(IZone zone);

        /// <summary>
        /// Returns whether there is name conflict with existing zone with the given name under a certain section.
        /// </summary>
        /// <param name="href">The section on which the AA's are defined</param>
        /// <param name="name">Name of the Alternate Area's that are currently defined.
        /// This method will return true if any AA with Equals name is found.
        /// </param>
        bool IsNameConflict(string href, string name);

        /// <summary>
        /// Gets the default zone name for a certain section.
        /// </summary>
        /// <param name="href"></param>
        /// <returns>
        /// The first available name by combining "area_" and frequently increasing index.
        /// </returns>
        string GetDefaultZoneName(string href);

        /// <summary>
        /// Deletes all the zone related information, including the hard copy in Markup. 
        /// </summary>
        /// <param name="href">The section from which zone is removed</param>
        /// <param name="name">The given name of the alternate area</param>
        /// <remarks>Only old style alternate area can be deleted. Zone logic is not affected.</remarks>
        void RemoveZone(string href, string name);

        /// <summary>
        /// Deletes all the zone related information, including the Markup
        /// </summary>
        /// <param name="href">The section from which zone is removed</param>
        /// <param name="markupId">Markup id of the zone to be removed</param>
        void RemoveZone(string href, int markupId);

        /// <summary>
        /// Returns all the entities that are covered by at least one zone
        /// </summary>
        /// <remarks>
        /// Only TAKEOFF objects will be checked. So the zone which doesn’t cover any takeoff object will not be included.
        /// Each entity will appear only once.
        /// For instance, two zones covering the same window won’t lead to a measurement of double window area.
        /// </remarks>
        ICollection<ITakeoffObject> GetEntities();

        /// <summary>
        /// Returns all the entities that covered by the specified zone in the specified section.
        /// </summary>
        /// <param name="href"></param>
        /// <returns></returns>
        ICollection<ITakeoffObject> GetEntities(string href);

        /// <summary>
        /// Returns all the entities that are covered by the specified zone
        /// </summary>
        /// <param name="zone"></param>
        /// <returns></returns>
        ICollection<ITakeoffObject> GetEntities(IZone zone);

        /// <summary>
        /// Gets the entities.
        /// </summary>
        /// <param name="zones">The zones</param>
        /// <returns></returns>
        ICollection<ITakeoffObject> GetEntities(IEnumerable<IZone> zones);

        /// <summary>
        /// Gets the zone with the specified name.
        /// </summary>
        /// <param name="href">The href.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        IZone GetZone(string href, string name);

        /// <summary>
        /// Gets the zone with the specified markup id.
        /// </summary>
        /// <param name="href">The href.</param>
        /// <param name="markupId">The markup id.</param>
        /// <returns></returns>
        IZone GetZone(string href, int markupId);

        /// <summary>
        /// Overloads return every cached zone, or only those defined on the given section href.
        /// </summary>
        ICollection<IZone> GetZones();
        ICollection<IZone> GetZones(string href);

        /// <summary>
        /// Clears all zones of one section from the cache; RemoveAll empties the whole cache.
        /// </summary>
        void RemoveZones(string href);

        void RemoveAll();
    }
}

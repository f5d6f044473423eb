using System.Collections.Generic;

using Autodesk.Takeoff.Common.Data;
using System.Drawing;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// The common interface of ZA, artificial zone.
    /// </summary>
    /// <remarks>
    /// For artificial zone, the Markup is not a hub-relationship markup.
    /// Instead, it corresponds to the specific zone object.
    /// Simply said, in takeoff, the zone is not a business domain class.
    /// It represents a logical concept, which is only partially depicted in database.
    /// 
    /// Considering the ALTERNATE_AREA_DEFINITION is an optional part, human interaction is supported.
    /// In other words, other than to achieve this through calling interface "IEntityGenerator.RemoveAA",
    /// ZA can also be deleted in Navigator property window.
    /// This brings out a problem. If we don't process those 2 cases differently,
    /// the objects relating to the removed ZA will not be consistent with popped up warning message.
    /// Therefore, a local caches for ZA and IMarkupObject is used in ZoneProcessor,
    /// which implement all the tasks regarding the artificial zone.
    /// </remarks>
    public interface IZone : IADRMarkup
    {
        /// <summary>
        /// Zone names must be unique within a section; see IZoneProcessor.IsNameConflict.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The Ids of meaningful entities.
        /// </summary>
        /// <remarks>
        /// Not like database, the entity list here only contains those entities which
        /// are related to any of TAKEOFF object.
        /// </remarks>
        IEnumerable<int> EntityDBIds { get; }

        Color Color { get; set; }
        ITakeoffHatch Hatch { get; set; }
        Markup Markup { get; set; }

        /// <summary>
        /// Replaces the cached entity id set; it holds only ids of entities related to takeoff
        /// objects.
        /// </summary>
        void UpdateEntitiesId(IEnumerable<int> entities);
    }
}

using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Graphic;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// API wrapper for a table of the Conductor-Category.
    /// </summary>
    public interface IConductor : ILineStringLogicalTopologyFeatureItem, IElectricFeature, IMixedTopologyFeatureItem
    {
        /// <summary>
        /// Parent segments.
        /// </summary>
        ICollection<ISegment> ParentSegments { get; }

        /// <summary>
        /// Gets the ducts conductors associated to the conductor.
        /// </summary>
        /// <returns>The ducts conductors.</returns>
        [NotNull]
        FeatureItemCollection<DuctConductor> GetDuctConductors();

        /// <summary>
        /// Gets the segment conductors associated to the conductor.
        /// </summary>
        /// <returns>The segment conductors.</returns>
        [NotNull]
        FeatureItemCollection<SegmentConductor> GetSegmentConductors();

        /// <summary>
        /// Gets all <see cref="PoleConductor">pole conductors</see> that are using this conductor.
        /// </summary>
        /// <returns>A collection of all related pole conductors.</returns>
        /// <remarks>A conductor may have more then one pole conductor, if it spans multiple poles,
        /// or if it is connected to two different cross sections of the same pole.</remarks>
        [NotNull]
        FeatureItemCollection<PoleConductor> GetPoleConductors();

        /// <summary>
        /// Gets all <see cref="TowerConductor">tower conductors</see> that are using this conductor.
        /// </summary>
        /// <returns>A collection of all related tower conductors.</returns>
        /// <remarks>A conductor may have more then one tower conductor, if it spans multiple towers,
        /// or if it is connected to two different cross sections of the same tower.</remarks>
        [NotNull]
        FeatureItemCollection<TowerConductor> GetTowerConductors();

        /// <summary>
        /// Gets the free crossection conductors associated to the conductor.
        /// </summary>
        /// <returns>The crossection conductors.</returns>
        [NotNull]
        GeometryFeatureItemCollection<CrossSectionConductor> GetCrossSectionConductors();

        /// <summary>
        /// API wrapper for the geometry column of the Conductor-Table.
        /// </summary>
        LineString Geometry { get; set; }

        /// <summary>
        /// Append another <see cref="LineString"/> to the current one.
        /// </summary>
        /// <param name="otherLineString">The other <see cref="LineString"/>.</param>
        void AppendLineString([NotNull] LineString otherLineString);

        /// <summary>
        /// Gets a value indicating whether the conductor is a standalone conductor or whether it is inside a duct.
        /// </summary>
        /// <returns>true, if the conductor is a standalone conductor; false or ducted conductor.</returns>
        bool IsStandaloneConductor();

        /// <summary>
        /// Gets the number of ducts assigned to the conductor.
        /// </summary>
        /// <returns>The number of ducts assigned.</returns>
        public int GetDuctsCount();

        /// <summary>
        ///  Move conductor to other segments (unglue from old segments, update of topology).
        /// </summary>
        /// <param name="segments">The new segments for the conductor.</param>
        public void MoveTo([NotNull] IList<ISegment> segments);

        /// <summary>
        ///  Move conductor to other segments (unglue from
        /// old segments, update of topology), param contains segments already correctly sorted.
        /// </summary>
        /// <param name="segments">The new segments for the conductor.</param>
        public void MoveTo([NotNull] LineStringFeatureItemCollection<ISegment> segments);

        /// <summary>
        /// Gets the connected segments ordered by the conductor geometry.
        /// </summary>
        /// <returns>All connected segments ordered by the conductor geometry.</returns>
        [NotNull]
        LineStringFeatureItemCollection<ISegment> GetSegments(bool onlyImmediateSegments);

        /// <summary>
        /// Gets the connected segments optionally(if <see cref="sort"/> is true) ordered by the conductor geometry.
        /// </summary>
        /// <param name="sort">Is sorting required or not.</param>
        /// <param name="onlyImmediateSegments">if true, search segments only connected to the  conductor, not also connected to ducts of the conductor</param>
        /// <returns>All connected segments, optionally(if <see cref="sort"/> is true) ordered by the conductor geometry.</returns>
        [NotNull]
        LineStringFeatureItemCollection<ISegment> GetSegments(bool sort, bool onlyImmediateSegments);

        /// <summary>
        /// Gets the connected ducts ordered by the conductor geometry.
        /// </summary>
        /// <returns>All connected ducts ordered by the conductor geometry.</returns>
        [NotNull]
        LineStringFeatureItemCollection<IDuct> GetDucts(bool onlyImmediateDucts);

        /// <summary>
        /// Gets the connected ducts optionally(if <see cref="sort"/> is true) ordered by the conductor geometry.
        /// </summary>
        /// <param name="sort">Is sorting required or not.</param>
        /// <param name="onlyImmediateDucts">if true, search only ducts which were added directly to the conductor. Don't search in added ducts.</param>
        /// <returns>All connected ducts, optionally(if <see cref="sort"/> is true) ordered by the conductor geometry.</returns>
        [NotNull]
        LineStringFeatureItemCollection<IDuct> GetDucts(bool sort, bool onlyImmediateDucts);

        /// <summary>
        /// Moves the conductor to the given ducts.
        /// </summary>
        /// <param name="ducts">The target ducts.</param>
        public void MoveTo([NotNull] ICollection<IDuct> ducts);

        /// <summary>
        /// Gets all connected devices.
        /// </summary>
        /// <returns>All connected devices.</returns>
        [NotNull]
        GeometryFeatureItemCollection<IDevice> GetConnectedDevices();

        /// <summary>
        /// Returns the fibers of the conductor.
        /// </summary>
        /// <returns>The fiber collection.</returns>
        [NotNull]
        FeatureItemCollection<IFiber> GetFibers();

        /// <summary>
        /// Gets all associated ducts.
        /// </summary>
        /// <returns>The collection of ducts.</returns>
        [NotNull]
        GeometryFeatureItemCollection<IDuct> GetDucts();

        /// <summary>
        /// Joins two conductors.
        /// </summary>
        /// <param name="otherConductors">The conductors which should be joined with <c>this</c> conductor.</param>
        /// <param name="newConductor">The new conductor that represents the joined conductor.</param>
        /// <returns>true, on success; false otherwise</returns>
        public bool Join(IEnumerable<IConductor> otherConductors, out IConductor newConductor);

        /// <summary>
        /// Appends other line strings to the geometry of this conductor.
        /// </summary>
        /// <param name="featureItems">The other feature items.</param>
        void AppendGeometry(IEnumerable<ILineStringFeatureItem> featureItems);
    }
}

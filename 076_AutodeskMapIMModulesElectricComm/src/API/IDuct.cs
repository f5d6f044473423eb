using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Graphic;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Doc.Templates;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// API wrapper for a table of the Duct-Category.
    /// </summary>
    public interface IDuct : ILineStringFeatureItem
    {
        /// <summary>
        /// Gets the template of the duct.
        /// </summary>
        Template Template { get; }

        /// <summary>
        /// Gets the outer <see cref="DuctDuct">DuctDucts</see> associated to the duct.
        /// </summary>
        /// <returns>The outer DuctDucts.</returns>
        [NotNull]
        FeatureItemCollection<DuctDuct> GetOuterDuctDucts();

        /// <summary>
        /// Gets the segment ducts associated to the duct.
        /// </summary>
        /// <returns>The segment ducts.</returns>
        [NotNull]
        FeatureItemCollection<SegmentDuct> GetSegmentDucts();

        /// <summary>
        /// Gets the duct ducts associated to the duct.
        /// </summary>
        /// <returns>The duct ducts.</returns>
        [NotNull]
        FeatureItemCollection<DuctDuct> GetDuctDucts();

        /// <summary>
        /// Gets the ducts conductors associated to the duct.
        /// </summary>
        /// <returns>The ducts conductors.</returns>
        [NotNull]
        FeatureItemCollection<DuctConductor> GetDuctConductors();

        /// <summary>
        /// Gets the crossection ducts associated to the duct.
        /// </summary>
        /// <returns>The crossection ducts.</returns>
        [NotNull]
        GeometryFeatureItemCollection<CrossSectionDuct> GetCrossSectionDucts();

        /// <summary>
        /// Gets the current snappoint indizes of the duct which are not used by a duct.
        /// </summary>
        /// <param name="onlyEmptyOnes">if true, only snappoint with no link elements will be returned.</param>
        /// <returns>Snappoints having free connection points.</returns>
        [NotNull]
        long[] GetUnassignedSnappoint(bool onlyEmptyOnes);

        /// <summary>
        /// Gets the segments associated to the duct.
        /// </summary>
        /// <param name="sort">True, if the segments should be sorted; false otherwise.</param>
        /// <returns>The segments.</returns>
        [NotNull]
        LineStringFeatureItemCollection<ISegment> GetSegments(bool sort);

        /// <summary>
        /// Gets the segments associated to the duct.
        /// </summary>
        /// <param name="sort">True, if the segments should be sorted; false otherwise.</param>
        /// <returns>The segments.</returns>
        [NotNull]
        LineStringFeatureItemCollection<ISegment> GetSegments(bool sort, bool onlyImmediateSegments);

        /// <summary>
        /// Gets the FID of the backing template object.
        /// </summary>
        public long? TemplateFID { get; }

        /// <summary>
        /// Adds a <see cref="IDuct">duct</see>.
        /// </summary>
        /// <param name="duct">The duct that should be added.</param>
        void AddDuct([NotNull] IDuct duct);

        /// <summary>
        /// Adds a <see cref="IConductor">conductor</see>.
        /// </summary>
        /// <param name="conductor">The conductor that should be added.</param>
        void AddConductor([NotNull] IConductor conductor);

        /// <summary>
        /// Adds a <see cref="IConductor">conductor</see>.
        /// </summary>
        /// <param name="conductor">The conductor that should be added.</param>
        /// <param name="isStandAloneConductor">True, if the conductor is not a direct child of the duct,
        /// i.e. some part of the conductor is an inheritance.</param>
        void AddConductor([NotNull] IConductor conductor, bool isStandAloneConductor);

        /// <summary>
        /// Adds a standalone <see cref="IConductor">conductor</see> that will not get a conductor
        /// geometry adjusted to its duct, because its LinkRuleLevel is defined as FeatureNotStoredInRuleSet.
        /// </summary>
        /// <param name="conductor">The conductor that should be added.</param>
        void AddConductorWithoutGeometry([NotNull] IConductor conductor);

        /// <summary>
        /// Append a <see cref="LineString"/> to the current one.
        /// </summary>
        /// <param name="otherLineString">The <see cref="LineString"/> that should be appended.</param>
        void AppendLineString([NotNull] LineString otherLineString);

        /// <summary>
        /// Gets the count of the segment ducts.
        /// </summary>
        /// <returns>The segment ducts count.</returns>
        long GetSegmentDuctsCount();

        /// <summary>
        /// Gets the count of the outer duct ducts.
        /// </summary>
        /// <returns>The outer duct ducts count.</returns>
        long GetOuterDuctDuctsCount();

        /// <summary>
        /// Gets the count of the conductors.
        /// </summary>
        /// <param name="onlyImmediateConductors">True, if only the conductors of the duct should be retrieved;
        /// false, if the conductors of the succeed ducts should also be retrieved.</param>
        /// <returns>The conductors count.</returns>
        long GetConductorsCount(bool onlyImmediateConductors);

        /// <summary>
        /// Gets the inner ducts.
        /// </summary>
        /// <param name="onlyImmediateDucts">True, if only the ducts of the duct should be retrieved;
        /// false, if the ducts of the succeed ducts should also be retrieved.</param>
        /// <returns>The inner ducts.</returns>
        [NotNull]
        FeatureItemCollection<IDuct> GetInnerDucts(bool onlyImmediateDucts);

        /// <summary>
        /// Gets the <see cref="SegmentDuct">segment-duct connection</see> for the given
        /// <see cref="ISegment">segment features item</see>.
        /// </summary>
        /// <param name="segment">The segment feature item for which the connection should be returned.</param>
        /// <param name="onlyImmediate">
        /// We assume segmentXduct to be attached to ducts and duct duct to be connected
        /// to these segmentXduct instances thus forming a tree of segment ducts and sub ducts.
        /// This parameter allows to indicate that one only wants to search for immediate children thus restricting the
        /// search to the root node.
        /// </param>
        /// <returns>The constructed SegmentDuct or null if no connection was found.</returns>
        [CanBeNull]
        SegmentDuct GetSegmentDuct([NotNull] ISegment segment, bool onlyImmediate);

        /// <summary>
        /// Gets the conductors.
        /// </summary>
        /// <returns>The conductors.</returns>
        [NotNull]
        FeatureItemCollection<IConductor> GetConductors();

        /// <summary>
        /// Test if duct has assigned conductors.
        /// </summary>
        /// <returns>True if duct has assigned conductors.</returns>
        bool HasConductors();

        /// <summary>
        /// Gets the conductors.
        /// </summary>
        /// <param name="onlyImmediateConductors">True, if only the conductors of the duct should be retrieved;
        /// false, if the conductors of the succeed ducts should also be retrieved.</param>
        /// <returns>The conductors.</returns>
        [NotNull]
        FeatureItemCollection<IConductor> GetConductors(bool onlyImmediateConductors);


        /// <summary>
        /// Gets the outer ducts of this duct.
        /// </summary>
        /// <param name="onlyImmediateDucts">True, if only the outer ducts of the duct should be retrieved;
        /// false, if the outer ducts of the succeed outer ducts should also be retrieved.</param>
        /// <returns>The outer ducts.</returns>
        [NotNull]
        ICollection<IDuct> GetOuterDucts(bool onlyImmediateDucts);

        /// <summary>
        /// Moves the duct to the given segments.
        /// </summary>
        /// <param name="segments">The target segments.</param>
        void MoveTo([NotNull] IEnumerable<ISegment> segments);

        /// <summary>
        /// Moves the duct to the given ducts.
        /// </summary>
        /// <param name="ducts">The target ducts.</param>
        void MoveTo([NotNull] IEnumerable<IDuct> ducts);

        /// <summary>
        /// Returns true if this duct has an assigned duct area.
        /// </summary>
        /// <returns>True if this duct has an assigned duct area.</returns>
        public bool HasDuctArea();

        /// <summary>
        /// Determines whether the duct is a standalone duct or whether it is inside another duct.
        /// </summary>
        /// <returns>True if the duct is a standalone duct.</returns>
        public bool IsStandaloneDuct();

        /// <summary>
        /// Joins two ducts.
        /// </summary>
        /// <param name="otherDucts">The ducts which should be joined with <c>this</c> duct.</param>
        /// <param name="newDuct">The new duct that represents the joined duct.</param>
        /// <returns>true, on success; false otherwise</returns>
        public bool Join(IEnumerable<IDuct> otherDucts, out IDuct newDuct);

        /// <summary>
        /// Validates this duct.
        /// </summary>
        /// <param name="errorMsg">An error message, if the duct is not compatible.</param>
        /// <returns>True, if the duct is compatible; false otherwise.</returns>
        bool IsValid(out string errorMsg);

        /// <summary>
        /// Checks if the duct is compatible with the given duct template.
        /// The duct template of the duct will not be checked.
        /// </summary>
        /// <param name="ductTemplate">The duct template with which the duct should be compared to.</param>
        /// <param name="errorMsg">An error message, if the duct is not compatible.</param>
        /// <returns>True, if the duct is compatible; false otherwise.</returns>
        bool IsCompatibleWithTemplate(Template ductTemplate, out string errorMsg);

    }
}

using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// The selection of a user in a workflow
    /// </summary>
    public class Selection
    {
        /// <summary>
        /// Creates a new selection
        /// </summary>
        /// <param name="selectionType"></param>
        public Selection(SelectionType selectionType)
        {
            // The type is fixed at construction, because the setter is private.
            this.SelectionType = selectionType;
        }

        /// <summary>
        /// The selection type of the user
        /// </summary>
        public SelectionType SelectionType { get; private set; }
    }

    /// <summary>
    /// The selection of a user in the Underground context
    /// </summary>
    internal class UndergroundSelection : Selection
    {
        /// <summary>
        /// Read-only, so a selection keeps the segment it was made on.
        /// </summary>
        private readonly Electric.Common.API.ISegment segment;

        /// <summary>
        /// Creates a new selection
        /// </summary>
        /// <param name="segment">The selected <see cref="ISegment"/></param>
        /// <param name="selectionType">One of the values of <see cref="SelectionType"/></param>
        public UndergroundSelection(Electric.Common.API.ISegment segment, SelectionType selectionType) : base(selectionType)
        {
            // The segment is the one the pick was made on, which for a duct pick is one of the
            // duct's segments and is used to find the duct's far end.
            this.segment = segment;
        }

        /// <summary>
        /// The selected <see cref="Electric.Common.API.ISegment"/>
        /// </summary>
        public Electric.Common.API.ISegment Segment
        {
            get { return segment; }
        }
    }

    /// <summary>
    /// The selection of a user which targets a <see cref="IDuct"/>
    /// </summary>
    internal class DuctSelection : UndergroundSelection
    {
        private readonly Electric.Common.API.IDuct duct;

        /// <summary>
        /// Creates a new <see cref="DuctSelection"/>
        /// </summary>
        /// <param name="segment">The selected <see cref="Electric.Common.API.ISegment"/></param>
        /// <param name="duct">The selected <see cref="IDuct"/></param>
        public DuctSelection(Electric.Common.API.ISegment segment, IDuct duct) : base(segment, SelectionType.Duct)
        {
            // A duct selection always reports SelectionType.Duct, while a snappoint selection
            // takes its type from the caller.
            this.duct = duct;
        }

        /// <summary>
        /// The selected <see cref="IDuct"/>
        /// </summary>
        public IDuct Duct
        {
            get { return duct; }
        }
    }

    /// <summary>
    /// The selection of a user which targets a <see cref="ISnappoint"/>
    /// </summary>
    internal class SnappointSelection : UndergroundSelection
    {
        private readonly long positionNumber;

        /// <summary>
        /// Creates a new <see cref="SnappointSelection"/>
        /// </summary>
        /// <param name="segment">The selected <see cref="Electric.Common.API.ISegment"/></param>
        /// <param name="positionNumber">The positionnumber of the selected snappoint</param>
        public SnappointSelection(Electric.Common.API.ISegment segment, long positionNumber, SelectionType selectionType) : base(segment, selectionType)
        {
            // The position identifies the snappoint within the segment's cross section and is
            // passed to AddConductor.
            this.positionNumber = positionNumber;
        }

        /// <summary>
        /// Returns the position number of the selected <see cref="ISnappoint"/>
        /// </summary>
        public long PositionNumber
        {
            get { return positionNumber; }
        }
    }
}

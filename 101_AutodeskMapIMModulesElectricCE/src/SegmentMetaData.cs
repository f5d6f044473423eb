using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
    /// <summary>
    /// Value type, so a copy read from a dictionary or list must be written back after changing
    /// ConductorCount or MaxOffsets.
    /// </summary>
    internal struct SegmentMetaData
    {
        int conductorCount;
        /// <summary>
        /// Gets or sets the ConductorCount
        /// </summary>
        public int ConductorCount
        {
            get { return conductorCount; }
            set { conductorCount = value; }
        }

        LeftRightOffset maxOffsets;
        /// <summary>
        /// Gets or sets the MaxOffsets
        /// </summary>
        public LeftRightOffset MaxOffsets
        {
            get { return maxOffsets; }
            set { maxOffsets = value; }
        }

        /// <summary>
        /// Constructor with parameter
        /// </summary>
        /// <param name="conductorCount">The conductorCount</param>
        public SegmentMetaData(int conductorCount)
        {
            this.conductorCount = conductorCount;
            // Offsets start from a fresh LeftRightOffset so every new segment begins with its own
            // default offsets.
            this.maxOffsets = new LeftRightOffset();
        }
    }
}

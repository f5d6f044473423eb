/*
 * Exception raised when a conductor is already connected to a segment. Its message names both
 * features, and it can be serialized with the standard .NET mechanism.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    [Serializable]
    public sealed class ConductorAlreadyInSegmentException : ConductorException
    {
        /// <summary>
        /// Used only by .NET deserialization to rebuild the exception from stored data.
        /// </summary>
        private ConductorAlreadyInSegmentException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// The resource format gets four values in this order: the conductor's feature class
        /// caption, the conductor FID, the segment's caption and the segment FID.
        /// </summary>
        public ConductorAlreadyInSegmentException([NotNull]IConductor conductor, [NotNull]ISegment segment)
            : base(string.Format(Resources.exception_01IsAlreadyConnectedToA23,conductor.FeatureClass.Caption,conductor.FID,segment.FeatureClass.Caption,segment.FID))
        { }

        public ConductorAlreadyInSegmentException(string message) : base(message)
        { }
    }
}

using System;
using Autodesk.Map.IM.Collections.Properties;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// Thrown when a priority range cannot give each item of a <see cref="PrioritizedCollection{T}"/> a priority of its own.
    /// </summary>
    [Serializable]
    public class PriorityRangeTooSmallException : IndustryModelException
    {
        /// <summary>
        /// Creates the exception for the range and the number of items that do not fit into it.
        /// </summary>
        public PriorityRangeTooSmallException(long minPriority, long maxPriority, int itemCount)
            : base(Resources.ExceptionTextPriorityRangeTooSmall, minPriority, maxPriority, itemCount)
        {
            MinPriority = minPriority;
            MaxPriority = maxPriority;
            ItemCount = itemCount;
        }

        /// <summary>The lower bound of the range.</summary>
        public long MinPriority { get; }

        /// <summary>The upper bound of the range.</summary>
        public long MaxPriority { get; }

        /// <summary>The number of items in the collection.</summary>
        public int ItemCount { get; }
    }
}

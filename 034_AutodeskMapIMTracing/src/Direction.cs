using System;

namespace Autodesk.Map.IM.Tracing
{
    //ReSharper disable RedundantNumericLiteralExplicitValue
    /// <summary>
    /// Restricts the traversal of <see cref="Data.ITopologyItem"/> in <see cref="ITracing"/> to a certain direction.
    /// </summary>
    [Flags]
    public enum Direction
    {
        /// <summary>
        /// Signifies traversals from start to end in the direction of the <see ref="ITopologyItem"/>. 
        /// Takes only effect in <see ref="IEdge"/> and is ignored in <see ref="INode"/> 
        /// (as they don't have a direction).
        /// </summary>
        Forward   = 0x01,
        /// <summary>
        /// Signifies traversals from start to end against the direction of the <see ref="ITopologyItem"/>. 
        /// Takes only effect in <see ref="IEdge"/> and is ignored in <see ref="INode"/> 
        /// (as they don't have a direction).
        /// </summary>
        Backward  = 0x02,
        /// <summary>
        /// Signifies traversals from start to end in both directions, with or against the direction 
        /// of the <see ref="ITopologyItem"/>.
        /// </summary>
        Both      = Forward | Backward
    }
    //ReSharper restore RedundantNumericLiteralExplicitValue
}

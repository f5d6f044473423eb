using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Defines the mask bits used during spatial queries provided by MapProject logic.
    /// </summary>
    [Flags]
    public enum SpatialMaskBits
    {
        /// <summary>
        /// No mask value.
        /// </summary>
        Empty               = 0x00,
        /// <summary>
        /// Feature Inside mask.
        /// </summary>
        Inside              = 0x01,
        /// <summary>
        /// Feature CoveredBy mask.
        /// </summary>
        CoveredBy           = 0x02,
        /// <summary>
        /// Feature Touch mask.
        /// </summary>
        Touch               = 0x04,
        /// <summary>
        /// Feature OverlapByDisjoint mask.
        /// </summary>
        OverlapByDisjoint   = 0x08,
        /// <summary>
        /// Any feature interact mask.
        /// </summary>
        AnyInteract         = 0x10,
        /// <summary>
        /// Feature OverlapByIntersect mask.
        /// </summary>
        OverlapByIntersect  = 0x20,
        /// <summary>
        /// Feature Equal mask.
        /// </summary>
        Equal               = 0x40,
        /// <summary>
        /// Feature Contains mask.
        /// </summary>
        Contains            = 0x80,
        /// <summary>
        /// Feature Covers mask.
        /// </summary>
        Covers              = 0x100,
        /// <summary>
        /// Feature On mask.
        /// </summary>
        On                  = 0x200,
        /// <summary>
        /// All of the allowed spatial mask value.
        /// </summary>
        All                 = 0x3FF,
    }
}

/*
 * Shared constants (three geometry attribute names and an internal dialog requery timeout) plus a
 * flags enum choosing which automatic editing steps to suppress.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Map;

#pragma warning disable 618

namespace Autodesk.Map.IM.Utilities
{
    public struct Constants
    {
        internal const int DialogRequeryTimeout = 200;

        public const String GeomFC_FidAttr = "FID_ATTR";
        public const String GeomFC_FCIdAttr = "F_CLASS_ID_ATTR";
        public const String GeomFC_UtilityInfo = "UTILITY_INFO";
    }

    /// <summary>
    /// Values combine bitwise: NoStartEndPointCreation is 1 + 2 + 4 = 7, so it always carries the
    /// NoAutoSplit bit.
    /// </summary>
    [Flags]
    public enum SuppressMode
    {
        None = 0,
        NoAutoSplit = 1,
        /// <summary>
        /// No start/end point creation (implies NoAutoSplit),
        /// </summary>
        NoStartEndPointCreation = NoAutoSplit + 2 + 4,
    }
}

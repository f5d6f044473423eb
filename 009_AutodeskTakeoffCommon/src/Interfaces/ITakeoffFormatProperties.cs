using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Format properties keyed by an int.
    /// </summary>
    public interface ITakeoffFormatProperties
    {
        /// <summary>
        /// The map returned for the format properties.
        /// </summary>
        IDictionary<int, string> FormatProperties
        {
            // Read-only; entries are changed through the dictionary itself.
            get;
        }
    }

    /// <summary>
    /// A single format property with a type code.
    /// </summary>
    public interface ITakeoffFormatProperty
    {
        /// <summary>
        /// 1 - Undefined
        /// 2 - Area Linear
        /// 3 - Volumetric
        /// </summary>
        int Type
        {
            // The allowed codes are listed above.
            get;
        }

        /// <summary>
        /// Returns the format properties
        /// </summary>
        string ParamStr
        {
            // Read-only.
            get;
        }
    }
}

using JetBrains.Annotations;
using System;
using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.Forms.UserControls.SpatialSettings;

/// <summary>
/// Event args for SRS selection change event of <see cref="SrsComboBox"/>.
/// </summary>
public class CoordinateSystemSelectedEventArgs : EventArgs
{
    /// <summary>
    /// Creates a new event object.
    /// </summary>
    /// <param name="coordinateSystem">The selected <see cref="CoordinateSystemDetails"/> (maybe <c>null</c>).</param>
    internal CoordinateSystemSelectedEventArgs([CanBeNull] CoordinateSystemDetails coordinateSystem)
    {
        // This is null when the "no SRS" entry is selected or when information is not loaded yet.
        CoordinateSystem = coordinateSystem;
    }

    /// <summary>
    /// Selected coordinate system description. Maybe <c>null</c>.
    /// </summary>
    [CanBeNull]
    public CoordinateSystemDetails CoordinateSystem { get; private set; }
}

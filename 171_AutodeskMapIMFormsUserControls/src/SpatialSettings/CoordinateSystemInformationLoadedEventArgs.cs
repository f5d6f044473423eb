using System;

namespace Autodesk.Map.IM.Forms.UserControls.SpatialSettings;

/// <summary>
/// Event data for the end of a load. It is raised once per completed worker, with false for both
/// cancellation and failure.
/// </summary>
public class CoordinateSystemInformationLoadedEventArgs : EventArgs
{
    /// <summary>
    /// Creates a new event object.
    /// </summary>
    internal CoordinateSystemInformationLoadedEventArgs(bool loaded)
    {
        Loaded = loaded;
    }

    /// <summary>
    /// Indicates that the loading of the information about spatial reference systems of a database was successful.
    /// </summary>
    public bool Loaded { get; private set; }
}

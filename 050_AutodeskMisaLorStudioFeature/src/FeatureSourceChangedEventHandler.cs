namespace Autodesk.MisaLor.Studio.Feature
{
    /// <summary>
    /// Handles a change of a <see cref="FeatureSource"/> or of one of its items; source is the
    /// object that changed it.
    /// </summary>
    public delegate void FeatureSourceChangedEventHandler(object source, FeatureSourceEventArgs arg);
}

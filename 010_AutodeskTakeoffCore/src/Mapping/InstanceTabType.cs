namespace Autodesk.Takeoff.Common.DB
{
    /// <summary>
    /// The tab of an object's drawing properties that the entity DB helper's GetObjectProperties reads,
    /// passed as its flag value (the report database asks for all tabs at once, 31); the item-type history
    /// reads the normal tab, where the drawing's style and type-name properties stand.
    /// </summary>
    public enum InstanceTabType
    {
        NormalTab = 1
    }
}

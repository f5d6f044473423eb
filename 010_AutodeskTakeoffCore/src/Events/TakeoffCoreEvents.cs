namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>
    /// Names of the takeoff core's events, as TakeoffEventManager registers them.
    /// </summary>
    public static class TakeoffCoreEvents
    {
        public const string EntitiesViewsAdded = "EntitiesViewsAdded";
        public const string EntitiesViewsDelete = "EntitiesViewsDelete";
        public const string CreateZone = "CreateZone";
        public const string DeleteZone = "DeleteZone";
    }
}

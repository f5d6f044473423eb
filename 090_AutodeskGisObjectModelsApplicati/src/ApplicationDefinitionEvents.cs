/*
 * Lists the kinds of change an application definition collection can report, and declares the
 * handler signatures for property-change and collection-change events, each taking the sender and
 * its event arguments.
 */
namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// How an application definition collection changed.
    /// </summary>
    public enum CollectionChangeType
    {
        Add,
        AddRange,
        Insert,
        InsertMultiple,
        Remove,
        RemoveMultiple,
        Clear,
        Replace,
        Move,
        MoveMultiple
    }

    public delegate void ApplicationDefinitionObjectPropertyChangeEventHandler(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e);

    public delegate void ApplicationDefinitionObjectCollectionChangeEventHandler(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e);
}

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    /// <summary>
    /// Handles an event about a tree statement.
    /// </summary>
    public delegate void StatementEventHandler(object sender, StatementEventArgs e);
}

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// A database object that depends on a table, with its kind.
    /// </summary>
    [System.Obsolete("No longer supported, not possible for all databases.", true)]
    public class TableDependency
    {
        public TableDependency(string name, DependencyType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }

        public DependencyType Type { get; private set; }
    }
}

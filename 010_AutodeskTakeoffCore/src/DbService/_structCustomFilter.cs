namespace Autodesk.Takeoff.DbService
{
    /// <summary>
    /// One row of the custom filter table.
    /// </summary>
    public struct _structCustomFilter
    {
        public string Words;
        public int Search;
        public int ObjectType;
        public string Mapping;
        public int DateModified;
        public int Filter;
        public int Position;
        public int SelectedIndex;
    }
}

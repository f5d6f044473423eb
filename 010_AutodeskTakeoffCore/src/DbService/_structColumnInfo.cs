namespace Autodesk.Takeoff.DbService
{
    /// <summary>
    /// One row of the tree-list columns table; Type tells which tree list the column is in.
    /// </summary>
    public struct _structColumnInfo
    {
        public int Type;
        public int Index;
        public string Name;
        public int EntityID;
        public int VisibleIndex;
        public int Width;
    }
}

namespace Autodesk.Map.IM.Data.Tools
{
    /// <summary>
    /// A column of an exported query: its name and data type.
    /// </summary>
    public class ColumnDescription
    {
        public string ColumnName { get; set; }

        public DataType DataType { get; set; }
    }
}

namespace Autodesk.Map.IM.Chart.Exception
{
    /// <summary>
    /// Thrown when the SQL statement of a chart is not valid or does not return the columns the chart type needs.
    /// </summary>
    public class InvalidSqlException : System.Exception
    {
        public InvalidSqlException(string message)
            : base(message)
        {
        }
    }
}

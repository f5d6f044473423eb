namespace Autodesk.Map.IM.Chart.Exception
{
    /// <summary>
    /// Thrown when the data a chart query returns cannot be drawn.
    /// </summary>
    public class InvalidChartDataException : System.Exception
    {
        public InvalidChartDataException(string message)
            : base(message)
        {
        }
    }
}

namespace Autodesk.Map.IM.Forms.Report.Scripting
{
  /// <summary>
  /// This scripting class is extended with members associated with the chart of the report.
  /// </summary> 
  public class ChartScripting : ScriptingBase
  {
    /// <summary>
    /// Scripts only read the chart through Chart; it is null until SetChart is assigned.
    /// </summary>
    private Autodesk.Map.IM.Chart.Chart mChart;
    private string mChartSql;

    public ChartScripting()
    {
      // Starts empty so ChartSql is never null before SetChartSql is assigned.
      this.mChartSql = "";
    }


    /// <summary>
    /// Chart object of the report.<para/>
    /// This object is used to set the source data (ADO.NET) of the chart.
    /// </summary>
    internal Autodesk.Map.IM.Chart.Chart SetChart
    {
      set
      {
        this.mChart = value;
      }
    }

    /// <summary>
    /// Chart object of the report.<para/>
    /// This object is used to set the source data (ADO.NET) of the chart.
    /// </summary>
    public Autodesk.Map.IM.Chart.Chart Chart
    {
      get
      {
        return this.mChart;
      }
    }


    /// <summary> 
    /// Sql address of the chart data adapter.<para/>
    /// Read only  
    /// </summary>
    public string ChartSql
    {
      get
      {
        return this.mChartSql;
      }
    }

    /// <summary>
    /// The setter is internal, so scripts see ChartSql as read only.
    /// </summary>
    internal string SetChartSql
    {
      set
      {
        this.mChartSql = value;
      }
    }
  }
}

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.DataModel;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data.Model
{
  /// <summary>
  /// Describes Structure Update for plot display models v4.
  /// Adds SQL Server specific plot display model functions.
  /// </summary>
  public class Version40002 : DocumentStructureUpdateVersionBase
  {
    /// <summary>
    /// Gets Structure Update Version from which this Version will be executed
    /// </summary>
    public override VersionNumber Version => new VersionNumber(4, 0, 2);

    /// <summary>
    /// Gets commentary for this Structure Update Step
    /// </summary>
    public override string Commentary => Properties.Resources.Version40002Description;

    /// <summary>
    /// Executes the embedded batch of plot display model functions. <br />
    /// For SQL Server only. Other database modules ignored.
    /// </summary>
    public override void UpdateStructure()
    {
      // The database type is compared as the literal "SQL Server" ignoring case; any other type
      // runs nothing.
      if (string.Equals("SQL Server", TBConnection.Identifier.DatabaseType, System.StringComparison.OrdinalIgnoreCase))
      {
        // The gzipped embedded script is split into batches at "go" separator lines before
        // executing.
        this.LoadAndExecuteManifestBatchSql("SqlServerPlotDisplayModelFunctions.sql.gz", "go");
      }
    }
  }
}

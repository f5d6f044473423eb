using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report.Scripting
{
  /// <summary>
  /// This scripting class contains members for each report except for chart header/footer and embedded reports.
  /// </summary> 
  public class Scripting : ScriptingBase
  {
    public Scripting()
    {
    }

    /// <summary>
    /// Reference to the wrapper class of the Editor Connection. 
    /// </summary>
    public ConnectionTools ConnectionTools
    {
      get
      {
        // Both properties go through the Report given by SetReport, so that must be set before
        // scripts run.
        return this.Report.ConnectionTools;
      }
    }

    /// <summary>
    /// The ADO .NET connection of the report. 
    /// </summary>
    public Connection Connection
    {
      get
      {
        return this.Report.Connection;
      }
    }
  }
}

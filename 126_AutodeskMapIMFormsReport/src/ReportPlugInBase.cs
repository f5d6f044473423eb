/*
 * Subclass of ScriptingBase that adds no members of its own.
 */
using Autodesk.Map.IM.Forms.Report.Scripting;

namespace Autodesk.Map.IM.Forms.Report
{

    public class ReportPlugInBase : ScriptingBase
    {
    }
}

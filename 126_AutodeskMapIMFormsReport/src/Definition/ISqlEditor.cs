/*
 * Describes an SQL editor: its query text, connection, report engine, report and validation
 * switch.
 */
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms.Report.Definition;

interface ISqlEditor
{
    string Sql { get; set; }

    Connection Connection { get; }

    ReportEngineBase ReportEngine { get; }

    Report Report { get; }

    bool IsValidationEnabled { get; }
}

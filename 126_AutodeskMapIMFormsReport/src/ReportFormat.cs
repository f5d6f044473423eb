/*
 * Names the two report output formats, PDF and HTML.
 */
namespace Autodesk.Map.IM.Forms.Report;


public enum ReportFormat
{
    Pdf,
    Html
}

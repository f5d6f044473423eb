/*
 * Chooses the report builder that matches a report's style, returning the matching
 * CrystalReportBuilder subclass.
 */
namespace Autodesk.Takeoff.Core.Reports.ReportBuilder
{
    public class ReportDocumentFactory
    {
        public static CrystalReportBuilder GetBuilder( Core.Reports.UI.TakeoffReportProperties reportProperty )
        {
            // A null property, or a style not matched below, returns null, so callers must handle
            // a null builder.
            if ( reportProperty != null )
            {
                // Both group styles, with or without objects, get a GroupReportBuilder, and both
                // material styles likewise share MaterialReportBuilder.
                if( reportProperty.ReportStyle == Core.Reports.UI.ReportStyle.Summary )
                {
                    return new SummaryReportBuilder(reportProperty);
                }
                else if( reportProperty.ReportStyle == Core.Reports.UI.ReportStyle.GroupItemsAndObjects ||
                        reportProperty.ReportStyle == Core.Reports.UI.ReportStyle.GroupItemsOnly)
                {
                    return new GroupReportBuilder(reportProperty);
                }
                else if( reportProperty.ReportStyle == Core.Reports.UI.ReportStyle.MaterialItemsAndObjects ||
                        reportProperty.ReportStyle == Core.Reports.UI.ReportStyle.MaterialItemsOnly )
                {
                    return new MaterialReportBuilder(reportProperty);
                }
                else if(reportProperty.ReportStyle == Core.Reports.UI.ReportStyle.Workbook)
                {
                    return new WorkbookReportBuilder(reportProperty);
                }
            }
            return null;
        }
    }
}

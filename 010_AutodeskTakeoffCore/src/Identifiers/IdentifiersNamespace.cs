// The namespace that SummaryReportBuilder imports. It uses none of its types, so it is only declared here.
namespace Autodesk.Takeoff.Core.Identifiers
{
}

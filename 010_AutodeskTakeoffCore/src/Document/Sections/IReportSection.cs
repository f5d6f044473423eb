namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    /// <summary>
    /// A section that shows a report (TakeoffReport); it adds nothing to ISection.
    /// </summary>
    public interface IReportSection : ISection
    {
    }
}

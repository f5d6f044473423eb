/*
 * A document section that adds only one thing to the base TakeoffSection: it reports
 * SectionType.Report. It is constructed with the event notifier the base section needs.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.Document.Sections
{
    class TakeoffReport : TakeoffSection, IReportSection
    {
        public TakeoffReport(IEventNotifier notifier)
            : base(notifier)
        {
        }

        /// <summary>
        /// Gets the type of section
        /// </summary>
        public override SectionType SectionType
        {
            get { return SectionType.Report; }
        }
    }
}

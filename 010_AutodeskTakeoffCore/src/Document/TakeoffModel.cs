/*
 * Document section of model type, adding nothing to TakeoffSection except reporting
 * SectionType.Model.
 */
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Parsers;

namespace Autodesk.Takeoff.Core.Document
{
    namespace Sections
    {
        #region TakeoffModel implementation
        internal class TakeoffModel : TakeoffSection
        {
            public TakeoffModel(IEventNotifier notifier)
                : base(notifier)
            {
            }

            /// <summary>
            /// A fixed value, so the section type never changes or raises an event.
            /// </summary>
            public override SectionType SectionType
            {
                get { return SectionType.Model; }
            }
        }
        #endregion
    }
}

using System;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// The core's auto takeoff: a drawing object picked with the search or single-click tool would
    /// be taken off with the objects like it, grouped as the user chose (kept in the settings). The
    /// drawing objects and their properties come from the drawing viewer, which reads none here, so
    /// nothing is found to take off.
    /// </summary>
    internal class AutoTakeoffProcessor : IAutoTakeoffProcessor
    {
        private readonly ITakeoffInstance mTakeoffInstance;

        public AutoTakeoffProcessor(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
        }

        public void StartSearchTakeoff(string sectionHref, string nodeID)
        {
        }

        public void StartSearchTakeoff()
        {
        }

        public void StartSingleClickTakeoff(string sectionHref, string nodeID)
        {
        }

        public void StartSingleClickTakeoff()
        {
        }

        public SingleClickAutoTakeoffOption GroupSingleClickObjectsBy
        {
            get
            {
                SingleClickAutoTakeoffOption option;
                return Enum.TryParse(mTakeoffInstance.TakeoffSettings.GroupSingleClickAutoObjectsBy, out option) ? option : SingleClickAutoTakeoffOption.GroupBySelection;
            }
            set { mTakeoffInstance.TakeoffSettings.GroupSingleClickAutoObjectsBy = value.ToString(); }
        }
    }
}

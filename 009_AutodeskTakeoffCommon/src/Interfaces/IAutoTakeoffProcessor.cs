/*
 * Starts search or single-click automatic takeoff, either for a given section Href and node ID or
 * with no arguments, and holds the single-click grouping option.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IAutoTakeoffProcessor
    {             
        void StartSearchTakeoff(string sectionHref, string nodeID);

        void StartSearchTakeoff();

        void StartSingleClickTakeoff(string sectionHref, string nodeID);

        void StartSingleClickTakeoff();

        SingleClickAutoTakeoffOption GroupSingleClickObjectsBy { get; set; }
    }
}

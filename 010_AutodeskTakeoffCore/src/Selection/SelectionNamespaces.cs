// The namespace that TakeoffSelectionProcessor imports. It uses none of its types, so it is only declared here.
namespace Autodesk.Takeoff.Common.Events.Markups
{
}

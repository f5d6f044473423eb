// The namespace that TakeoffTreeListColumn and DesignPropertyEditor import. They use none of its types,
// so it is only declared here.
namespace Autodesk.Takeoff.Utilities.Collection
{
}

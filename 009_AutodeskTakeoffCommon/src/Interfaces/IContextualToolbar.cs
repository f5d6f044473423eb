/*
 * Toolbar whose visibility and enabled state can be set.
 */
namespace Autodesk.Takeoff.Common.Interfaces

{
    public interface IContextualToolbar
    {
        bool Visible { get; set; }

        bool Enabled { get; set; }
    }
}

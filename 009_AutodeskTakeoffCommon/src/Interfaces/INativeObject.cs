/*
 * Native object identified by an integer ID and an Href.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface INativeObject
    {
        int ID { get; set; }
        string Href { get; set; }
    }
}

/*
 * Legend identified by an integer ID and an Href.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ILegend
    {
        int ID { get; set; }
        string Href { get; set; }
    }
}

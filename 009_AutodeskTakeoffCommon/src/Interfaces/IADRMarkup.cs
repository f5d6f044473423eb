/*
 * Markup identified by an integer ID and an Href string.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IADRMarkup
    {
        int MarkupID { get; set; }
        string Href { get; set; }
    }
}

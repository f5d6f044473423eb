/*
 * Data row for one step of a transformation path, with Yes/No text for its Inversed flag.
 */
namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    public class PathElement
    {
        public PathElement()
        {
        }
        public string Transform { get; set; }

        public string SourceDatum { get; set; }
        public string TargetDatum { get; set; }
        public bool Inversed { get; set; }
        public string InversedString { get { return this.Inversed ? "Yes" : "No"; } }
    }
}

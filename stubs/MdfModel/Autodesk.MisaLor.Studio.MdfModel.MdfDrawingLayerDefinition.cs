// Stands in for the map platform's MdfModel drawing layer definition: a layer over one sheet of a
// drawing source.
namespace Autodesk.MisaLor.Studio.MdfModel
{
    public partial class MdfDrawingLayerDefinition
    {
        public MdfDrawingLayerDefinition(string name, string sheet)
        {
            Name = name;
            Sheet = sheet;
        }

        public string Name { get; set; }

        /// <summary>The drawing source the layer shows.</summary>
        public string ResourceID { get; set; }

        public string Sheet { get; set; }
    }
}

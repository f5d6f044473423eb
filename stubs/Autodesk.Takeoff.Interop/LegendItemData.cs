// Stand-in for the drawing viewer's legend row (Autodesk.Takeoff.Interop's LegendItemData): what the
// takeoff program hands the viewer to draw one item in a sheet's legend.
namespace Autodesk.Takeoff.Interop
{
    public class LegendItemData
    {
        public LegendItemData(int id, int color, string name, string wbs, string quantity1, string quantity2,
                              string quantity1Unit, string quantity2Unit, string pattern, float rotation, float scale, int symbol)
        {
            Id = id;
            Name = name;
            Quantity1 = quantity1;
            Quantity1Unit = quantity1Unit;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Quantity1 { get; private set; }
        public string Quantity1Unit { get; private set; }
    }
}

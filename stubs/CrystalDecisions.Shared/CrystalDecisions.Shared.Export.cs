// Stand-in for the report engine's export formats (CrystalDecisions.Shared): the two file kinds the
// report viewer saves to.
namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        Text = 8,
        PortableDocFormat = 5
    }
}

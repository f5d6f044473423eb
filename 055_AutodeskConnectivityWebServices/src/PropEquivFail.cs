namespace Autodesk.Connectivity.WebServices
{
    // A property value that differs from the value mapped in the file's content source.
    public partial class PropEquivFail
    {
        public string Moniker { get; set; }

        public MapDir MapDirection { get; set; }

        public string DispName { get; set; }

        public DataType ValTyp { get; set; }

        public object Val { get; set; }
    }
}

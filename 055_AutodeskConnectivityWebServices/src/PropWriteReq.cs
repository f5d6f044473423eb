namespace Autodesk.Connectivity.WebServices
{
    // One property value to be written into a file's content.
    public partial class PropWriteReq
    {
        public string Moniker { get; set; }

        public object Val { get; set; }

        public bool CanCreate { get; set; }
    }
}

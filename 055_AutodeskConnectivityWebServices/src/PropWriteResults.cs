namespace Autodesk.Connectivity.WebServices
{
    // The property values to write into a file's content.
    public partial class PropWriteRequests
    {
        public PropWriteReq[] Requests { get; set; }
    }

    // The outcome of writing property values into a file's content: the provider's status and one
    // result per written property.
    public partial class PropWriteResults
    {
        public ProvStatus ProvStatus { get; set; }

        public PropWriteRes[] Results { get; set; }
    }

    // The outcome of writing one property.
    public partial class PropWriteRes
    {
        public string Moniker { get; set; }

        public PropWriteStatus Status { get; set; }

        public string Msg { get; set; }
    }
}

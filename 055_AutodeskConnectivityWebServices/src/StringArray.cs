namespace Autodesk.Connectivity.WebServices
{
    // A list of strings as one element of a request.
    public partial class StringArray
    {
        public string[] Items { get; set; }
    }
}

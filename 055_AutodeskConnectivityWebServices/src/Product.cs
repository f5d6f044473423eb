namespace Autodesk.Connectivity.WebServices
{
    // A product and a facility as the document server's information service reports them.
    public partial class Product
    {
        public string ProductName { get; set; }

        public string DisplayName { get; set; }

        public string ProductVersion { get; set; }
    }

    public partial class Facility
    {
        public string Name { get; set; }
    }
}

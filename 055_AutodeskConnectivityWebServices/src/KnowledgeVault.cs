namespace Autodesk.Connectivity.WebServices
{
    // A vault the server holds.
    public partial class KnowledgeVault
    {
        public string Name { get; set; }
    }
}

// Stands in for the document-server explorer host's item services (namespace
// Connectivity.Services.Item): the host's item revision, which item searches return and item
// shortcuts hold. It keeps the server's item it was made from.
namespace Connectivity.Services.Item
{
    public class ItemRevision
    {
        public ItemRevision(Autodesk.Connectivity.WebServices.Item item)
        {
            Item = item;
        }

        public Autodesk.Connectivity.WebServices.Item Item { get; private set; }
    }
}

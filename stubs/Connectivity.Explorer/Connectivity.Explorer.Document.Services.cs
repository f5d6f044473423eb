// Stands in for the document-server explorer host's search service contract (namespace
// Connectivity.Explorer.Document.Services), which 149's ISearchServiceExt extends. The host
// hands its search service in; no member of it is called.
namespace Connectivity.Explorer.Document.Services
{
    public interface ISearchService
    {
    }
}

// Stands in for the document-server explorer host's request layer (namespace
// Connectivity.Request.Foundation.Currency): the search condition and sort definition that the
// add-in's item search (149's ISearchServiceExt) takes. Plain types; no member is called.
namespace Connectivity.Request.Foundation.Currency
{
    /// <summary>One condition of a search.</summary>
    public class SearchCondition
    {
    }

    /// <summary>The property a search sorts its results by.</summary>
    public class PropertySortDefinition
    {
    }
}

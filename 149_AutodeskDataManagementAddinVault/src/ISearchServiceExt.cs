/*
 * Extends the document search service with searches that return item revisions, in either a paged
 * or an all-at-once form.
 */
using System.Collections.Generic;

using Connectivity.Explorer.Document.Services;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services.Item;

namespace Autodesk.DataManagement.Addin.Vault
{
    /// <summary>
    /// The ISearchServiceExt interface extends ISearchService
    /// with searches for items.
    /// </summary>
    public interface ISearchServiceExt : ISearchService
    {
        /// <summary>
        /// Returns one page of matches. The search resumes from startBookmark, and resultBookmark
        /// carries the position to pass to the next call.
        /// </summary>
        System.Collections.Generic.List<ItemRevision> SearchForItems(
            System.Collections.Generic.List<SearchCondition> searchConditions,
            System.Collections.Generic.List<PropertySortDefinition> sortConditions,
            string startBookmark,
            out string resultBookmark);

        /// <summary>
        /// Takes no bookmark parameters and returns every match in a single list.
        /// </summary>
        System.Collections.Generic.List<ItemRevision> SearchForAllItems(
            System.Collections.Generic.List<SearchCondition> searchConditions,
            System.Collections.Generic.List<PropertySortDefinition> sortConditions);

        /// <summary>
        /// Reports whether this implementation can perform the item searches above.
        /// </summary>
        bool ItemSearchSupported { get; }
    }
}

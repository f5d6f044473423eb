namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// A property value to write: the WCF custom-entity service takes arrays of them.
    /// </summary>
    public partial class PropInstParam
    {
    }

    /// <summary>
    /// The compression of a file part that the file store sends.
    /// </summary>
    public partial class CompressionHeader
    {
    }
}

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>A field of a content query.</summary>
    public partial class QueryField
    {
    }

    /// <summary>A category of server statistics.</summary>
    public partial class StatCategory
    {
    }

    /// <summary>How the server searches for duplicate entities.</summary>
    public partial class DuplicateSearchConfiguration
    {
    }

    /// <summary>The duplicate-search data of one entity.</summary>
    public partial class DupSearchMetaData
    {
    }

    /// <summary>Where the server's duplicate search stands.</summary>
    public partial class DuplicateSearchStatus
    {
    }

    public partial class DuplicateSearchQuery
    {
    }

    public partial class DuplicateSearchQueryResult
    {
    }

    public partial class DuplicateSearchOptions
    {
    }

    public partial class DuplicateSearchPageOptions
    {
    }

    /// <summary>A group of entities found to be duplicates of each other.</summary>
    public partial class DupSrchGrp
    {
    }
}

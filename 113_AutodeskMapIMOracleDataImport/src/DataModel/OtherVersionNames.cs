using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.OracleDataImport.DataModel
{
    /// <summary>
    /// Another version's names that the update plug-in uses, pointed at this version's.
    /// </summary>
    internal static class OtherVersionNames
    {
        extension(CategoryType)
        {
            // The import's tables are an extension of the industry model.
            internal static CategoryType Administration => CategoryType.Extension;
        }
    }
}

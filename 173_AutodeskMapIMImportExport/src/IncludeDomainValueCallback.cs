using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// Controls which domain values (of a given feature) are included in the xml export.
    /// </summary>
    /// <param name="exportedFeature">The <see cref="Data.Feature"/> which is currently exported.</param>
    /// <param name="domain">The <see cref="Data.Domain"/> against which a possible value gets exported.</param>
    /// <param name="domainEntry">The actual <see cref="Data.DomainEntry"/> selected for the feature attribute.</param>
    /// <returns><c>true</c> to export the domain value, <c>false</c> to discard it</returns>
    public delegate bool IncludeDomainValueCallback(Feature exportedFeature, Domain domain, DomainEntry domainEntry);
}

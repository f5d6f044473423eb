using Autodesk.Map.IM.Data;
namespace Autodesk.Map.IM.ImportExport
{
	/// <summary>
	/// Encapsulates methods that customize the behavior of features (as within
	/// <see cref="Data.Project"/>) export.
	/// </summary>
	public interface IExportCallbackHandler
	{
		/// <summary>
		/// Called when a child feature of a given feature is exported
		/// </summary>
		/// <param name="exportedParentFeature">The feature for which child features are getting exported</param>
		/// <param name="childFeature">The child feature which has the relation ship</param>
		/// <returns><c>true</c> to export the child feature, <c>false</c> to discard the child feature</returns>
		bool IncludeChildFeature(Feature exportedParentFeature, Feature childFeature);

		/// <summary>
		/// Called for any domain values of a feature
		/// </summary>
		/// <param name="exportedFeature">The feature for which the domain value gets exported</param>
		/// <param name="domain">The domain for which a domain value was found to be set</param>
		/// <param name="domainEntry">The actual domain entry for the attribute</param>
		/// <returns><c>true</c> to export the domain value, <c>false</c> to discard the domain value</returns>
		bool IncludeDomainValue(Feature exportedFeature, Domain domain, DomainEntry domainEntry);

		/// <summary>
		/// Called for a relation of a feature
		/// </summary>
		/// <param name="exportedFeature">The feature for which the related data get exported</param>
		/// <param name="relation">The relation found</param>
		/// <returns><c>true</c> to export the feature related data, <c>false</c> to discard it</returns>
		bool IncludeRelation(Feature exportedFeature, Relation relation);
	}
}

using Autodesk.Map.IM.Data;
namespace Autodesk.Map.IM.ImportExport
{
	/// <summary>
	/// Controls which children of a given feature should be included in the feature export
	/// </summary>
	/// <param name="exportedParentFeature">The <see cref="Data.Feature"/> which is currently exported</param>
	/// <param name="childFeature">A <see cref="Data.Feature"/> which is a child (related via PK/FK) of the
	/// exported feature.</param>
	/// <returns><c>true</c> to export the child feature, <c>false</c> to discard it</returns>
	public delegate bool IncludeChildFeatureCallback(Feature exportedParentFeature, Feature childFeature);
}

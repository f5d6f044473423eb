using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.ImportExport
{
	/// <summary>
	/// Callback to be called when the feature to be inserted is about to be committed
	/// </summary>
	/// <param name="forParentFeature">The parent feature for which the feature gets inserted</param>
	/// <param name="toBeInserted">The feature which is about to be inserted</param>
	/// <returns><c>true</c> to insert the feature, <c>false</c> to discard it</returns>
	public delegate bool FeatureInsertingCallback(Feature forParentFeature, Feature toBeInserted);
}

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.ImportExport
{
	/// <summary>
	/// Callback for checking and handling the "create new feature" cases during import.
	/// That is: callback to be called when there is already a feature for the given FDO_<feature class name> attribute
	/// or when the feature in the import contains FDO_CURRENTFID but the current document does not contain a feature
	/// for the specified class with this FID.
	/// </summary>
	/// <param name="xmlId">The XML ID of the feature which is to be recreated (as it is defined in the <see cref="RowNode"/>)</param>
	/// <param name="featureRow">The row from the import structure</param>
	/// <param name="featureClass">The <see cref="FeatureClass"/> instance for the feature class for which the specified feature should
	/// get created in the target document.</param>
	/// <param name="nextFid">The new FID for the feature to be created.</param>
	/// <returns><c>true</c> if ImportExport should create a new feature for the given feature row row, <c>false</c> to discard the row and continue</returns>
	public delegate bool FeatureCreatingCallback(long xmlId, RowNode featureRow, FeatureClass featureClass, out long? nextFid);
}

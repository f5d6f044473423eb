using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.ImportExport
{
	/// <summary>
	/// Controls which related data are included in the xml export
	/// </summary>
	/// <param name="exportedFeature">The <see cref="Data.Feature"/> which is currently exported.</param>
	/// <param name="relation">The <see cref="Data.Relation"/> which is possibly used to export related data.</param>
	/// <returns><c>true</c> to export the related data, <c>false</c> to discard it</returns>
	public delegate bool IncludeRelationCallback(Feature exportedFeature, Relation relation);
}

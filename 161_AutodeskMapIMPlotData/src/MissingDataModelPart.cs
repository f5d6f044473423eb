namespace Autodesk.Map.IM.Plot.Data {
	/// <summary>
	/// Indicated which data model part is missing.
	/// </summary>
	public enum MissingDataModelPart : long {
		/// <summary>
		/// The featureclass is missing.
		/// </summary>
		FeatureClass,
		
		/// <summary>
		/// The attribute is missing.
		/// </summary>
		Attribute,
	}
}

namespace Autodesk.Factory.FactoryApiCurrency.AssetLibrary
{
	/// <summary>
    /// A metric for the redundant structure that a representation type has.
    /// </summary>
    public enum LevelOfDetail
	{
        /// <summary>
        /// Full is 0, so it is the value of any LevelOfDetail that is never assigned.
        /// </summary>
        Full = 0,
        Simplified = 1,
        Custom = 2
	}
}

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// The names of the duct-area feature class that <see cref="Duct"/> reads. The duct area's feature item
    /// (<see cref="IDuctArea"/>) is the electric CE module's (101), which builds on this part.
    /// </summary>
    internal static class DuctArea
    {
        /// <summary>The duct-area feature class.</summary>
        public const string FEATURE_CLASS_NAME = "EL_DUCT_AREA";

        /// <summary>The attribute holding the FID of the duct an area belongs to.</summary>
        public const string ATTRIBUTE_FID_DUCT = "FID_DUCT";
    }
}

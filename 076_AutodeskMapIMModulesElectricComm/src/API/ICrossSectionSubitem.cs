using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// API wrapper for table of the CrossSection-Category and its descendants wrapped in one interface.
    /// </summary>
    public interface ICrossSectionSubitem : IGeometryFeatureItem
    {
        /// <summary>
        /// Gets the backing CrossSection object.
        /// </summary>
        /// <returns>The CrossSection object.</returns>
        [CanBeNull]
        CrossSection GetCrossSection();

        /// <summary>
        /// API wrapper for the "CrossSectionFID" column.
        /// </summary>
        long? CrossSectionFID { get; set; }
    }
}

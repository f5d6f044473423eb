using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// API wrapper for a Pole-Table.
    /// </summary>
    public interface IPole : IStructuralNode
    {
        /// <summary>
        /// Gets the cross sections of the pole.
        /// </summary>
        /// <returns>The cross sections.</returns>
        FeatureItemCollection<CrossSection> GetCrossSections();

        /// <summary>
        /// API wrapper for the "TemplateFID" column, i.e. the templates assigned to the structural node.
        /// </summary>
        long? TemplateFID { get; set; }

        /// <summary>
        /// The extended pole template.
        /// </summary>
        long? ExtendedTemplateFID { get; }

        /// <summary>
        /// API wrapper for the geometry column of the table.
        /// </summary>
        Point Geometry { get; set; }

        /// <summary>
        /// Checks if the structure has any assigned conductors.
        /// </summary>
        /// <returns>True, if the structure has assigned conductors.</returns>
        public bool HasConductors();
    }
}

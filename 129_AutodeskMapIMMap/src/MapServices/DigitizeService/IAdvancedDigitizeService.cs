using System;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Map.MapServices.DigitizeService
{
    /// <summary>
    /// Interface for advanced digitize operations.
    /// </summary>
    public interface IAdvancedDigitizeService : IDigitizeService
    {
        /// <summary>
        /// Sets the stylization layer for the overrides.
        /// </summary>
        /// <param name="featureClass">The feature class.</param>
        /// <exception cref="ArgumentNullException">If the parameter <paramref name="featureClass"/> is null.</exception>
        /// <exception cref="ArgumentException">If the parameter <paramref name="featureClass"/> does not contain a Topobase stylized layer in its IFdoAssociations component.</exception>
        void SetStylizationLayer([NotNull] FeatureClass featureClass);

        /// <summary>
        /// Sets the stylization layer for the overrides.
        /// </summary>
        /// <param name="styleLayer">The style layer.</param>
        /// <exception cref="ArgumentNullException">If the parameter <paramref name="styleLayer"/> is null.</exception>
        /// <exception cref="ArgumentException">If the parameter <paramref name="styleLayer"/> is empty or does not contain a Topobase stylized layer.</exception>
        void SetStylizationLayer([NotNull] string styleLayer);

        /// <summary>
        /// Resets stylization layer to the original feature class.
        /// </summary>
        void ResetStylizationLayer();
    }
}

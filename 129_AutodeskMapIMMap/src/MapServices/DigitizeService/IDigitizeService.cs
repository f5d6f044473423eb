using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Map.MapServices.DigitizeService
{
    /// <summary>
    /// Interface for digitize operations.
    /// </summary>
    public interface IDigitizeService : IMapService
    {
        /// <summary>
        /// Digitize a point command on the line 
        /// </summary>
        /// <remarks>
        /// The graphics manager will not be refreshed or regenerated.
        /// </remarks>
        /// <param name="connectionHandle">Connection handle (not null). </param>
        /// <param name="prompt">The prompt given to the user during the command. Must not be null, can contain an empty string.</param>
        /// <param name="featureTableName">The feature table containing the point. Must not be null.</param>
        /// <param name="noDimensions">The number of dimensions</param>
        PointResult DigitizePoint(int connectionHandle, string prompt, string featureTableName, int noDimensions);

        /// <summary>
        /// Digitize a line string command on the line 
        /// </summary>
        /// <remarks>
        /// The graphics manager will not be refreshed or regenerated.
        /// </remarks>
        /// <param name="connectionHandle">Connection handle (not null).</param>
        /// <param name="prompt">The prompt given to the user during the command. Must not be null, can contain an empty string.</param>
        /// <param name="featureTableName">The feature table containing the line string. Must not be null.</param>
        /// <param name="noDimensions">The number of dimensions</param>
        /// <param name="onlyOne">Indicates if the Map Service should ask the user to accept when the line string is finished to be digitized.</param>
        /// <returns>The digitized line string and the prompt status.</returns>
        LineResult DigitizeLineString(int connectionHandle, string prompt, string featureTableName, int noDimensions, bool onlyOne);

        /// <summary>
        /// Digitize a polygon command on the line 
        /// </summary>
        /// <remarks>
        /// The graphics manager will not be refreshed or regenerated.
        /// </remarks>
        /// <param name="connectionHandle">Connection handle (not null).</param>
        /// <param name="prompt">The prompt given to the user during the command. Must not be null, can contain an empty string.</param>
        /// <param name="featureTableName">The feature table containing the polygon. Must not be null.</param>
        /// <param name="noDimensions">The number of dimensions.</param>
        /// <param name="onlyOne">Indicates if the Map Service should ask the user to accept when the polygon is finished to be digitized..</param>
        /// <returns>The digitized polygon and the prompt status.</returns>
        PolygonResult DigitizePolygon(int connectionHandle, string prompt, string featureTableName, int noDimensions, bool onlyOne);

        /// <summary>
        /// Determines whether the specified feature class can execute digitize operations.
        /// </summary>
        /// <param name="featureClass">The feature class.</param>
        /// <returns>
        /// 	<c>true</c> if the specified feature class can execute digitize operations; otherwise, <c>false</c>.
        /// </returns>
        bool CanExecute(FeatureClass featureClass);
    }
}

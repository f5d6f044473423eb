/*
 * Shared update step for line and polygon handlers. For each ID it reads the edited geometry back
 * from the graphics connection, removes adjacent duplicate vertices and assigns the geometry to
 * the stored feature. The changed features are collected and returned, and this code makes no call
 * that writes them back.
 */
namespace Autodesk.Map.IM.Map.FeatureHandling
{
    using System.Collections.Generic;

    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Graphic;

    /// <summary>
    /// Handler for LineString and Polygon
    /// </summary>
    internal abstract class PolyFeatureHandling : AbstractFeatureHandling
    {
        protected PolyFeatureHandling()
        {
        }

        /// <summary>
        /// Ueberschreibt Polygon-Features
        /// </summary>
        /// <param name="FIDs">[in] zu ueberschreibende Polygon-ID's</param>
        /// <param name="fc">[in] Ziel-FeatureClass</param>
        /// <param name="mapInterface">[in] Schnittstelle zum IModell</param>
        /// <param name="graphicsConnection">[in] aktive graphische Verbindung</param>
        /// <returns>Liste geaenderter Objekte</returns>
        public override Feature[] UpdateFeatures(
            long[] FIDs, 
            FeatureClass fc, 
            MapInterface mapInterface, 
            int graphicsConnection)
        {
            if (fc == null)
            {
                return null;
            }

            var aktFeatureList = new List<Feature>();
            Feature aktFeature = null;

            for (int counter = 0; counter < FIDs.Length; counter++)
            {
                // An ID for which the graphics return no geometry is skipped and does not appear
                // in the result.
                Geometry newGeometry = mapInterface.GetLSGeometry(graphicsConnection, FIDs[counter], fc.Dimensions);

                if (newGeometry != null)
                {
                    // The notice is written only when the map interface implements WriteMessage.
                    if ((newGeometry as LineString).RemoveDuplicateAdjacentVertices(fc.Tolerance)
                        && mapInterface.IsImplemented(MapInterface.ImplementedMask.WriteMessage))
                    {
                        mapInterface.WriteMessage(Properties.Resources.DuplicateAdjacentVerticesRemoved);
                    }

                    aktFeature = fc.GetFeature(FIDs[counter], false, false);

                    if (aktFeature == null)
                    {
                        // A missing feature throws and ends the whole call, so features changed
                        // earlier in the loop are not returned.
                        throw new IMException(IMExceptionType.FeatureNotFound, Properties.Resources.UpdateFeatures, fc.Caption);
                    }

                    aktFeature.Geometry = newGeometry;
                    aktFeatureList.Add(aktFeature);
                }
            }

            return aktFeatureList.ToArray();
        }
    }
}

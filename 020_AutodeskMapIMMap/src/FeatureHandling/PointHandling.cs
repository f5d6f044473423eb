/*
 * Digitizes a single point feature: it asks the map interface for coordinates, builds a point from
 * them and wraps it in a new feature of the target class.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Map.FeatureHandling
{
    /// <summary>
    /// Handler for Point
    /// </summary>
    internal class PointHandling : SimpleFeatureHandling
    {
        public override Feature DigitizeFeatures(FeatureClass featureClass, MapInterface mapInterface, int graphicsConnection, string prompt, bool onlyOne)
        {
            double[] pointValues = null;
         
            if (featureClass == null)
            {
                return null;
            }

            try
            {
                // Only an IndustryModelException is caught; its message and source are written and
                // null is returned.
                pointValues = mapInterface.DigitizePoint(graphicsConnection, prompt, featureClass.Name, featureClass.Dimensions, onlyOne);
            }
            catch (IndustryModelException imException)
            {
                mapInterface.WriteMessage(imException.Message + "\n" + "Source: " + imException.Source);
                return null;
            }

            if (pointValues == null)
            {
                return null;
            }

            var point = new Point(pointValues[0], pointValues[1]);
            // Z is set only when the class has more than two dimensions and a third value came
            // back: with Dimensions 3 and values [10, 20, 5], Z becomes 5, while with Dimensions 2
            // a third value is ignored.
            if (featureClass.Dimensions > 2 && pointValues.Length > 2)
            {
                point.Z = pointValues[2];
            }

            // The feature is returned unsaved by this method; no write call follows.
            Feature newPoint = featureClass.CreateFeature();
            newPoint.Geometry = point;
            return newPoint;
        }

        /// <summary>
        /// Liefert bevorzugte Element-Art, basierter Behaelter
        /// </summary>
        /// <returns>Element-Art (inbes. auch Fehler- und NULL-Behaelter)</returns>
        public override MapLogic.Members GetDigitizeMember()
        {
            return MapLogic.Members.DigitizePoint;
        }
    }
}

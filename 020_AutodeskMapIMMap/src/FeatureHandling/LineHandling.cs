/*
 * Digitizes a new line-string feature through the map interface, while updates of existing
 * features come from PolyFeatureHandling. Digitizing asks for a line string using the class's
 * name, dimensions and elevation setting. It then removes adjacent duplicate vertices within the
 * class tolerance and wraps the result in a new feature of the class. Failures of the caught kinds
 * are reported as messages and yield null.
 */
namespace Autodesk.Map.IM.Map.FeatureHandling
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Graphic;
    /// <summary>
    /// Handler for Curve
    /// </summary>
    internal class LineHandling : PolyFeatureHandling
    {
        public LineHandling()
        {

        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override Feature DigitizeFeatures(FeatureClass featureClass, MapInterface mapInterface, int graphicsConnection, string prompt, bool onlyOne)
        {
            LineString lineString;
            
            Feature newFeature;

            if (featureClass == null)
            {
                return null;
            }

            try
            {
                lineString = mapInterface.DigitizeLineString(
                    graphicsConnection,
                    prompt,
                    featureClass.Name,
                    featureClass.Dimensions,
                    onlyOne,
                    featureClass.UserDefinedElevation);

                // A null line string ends the method with null, and no feature is created.
                if (lineString == null)
                {
                    return null;
                }

                // Cleaning runs before the feature is created, so the feature only receives the
                // reduced vertex list; the message is just a notice.
                if (lineString.RemoveDuplicateAdjacentVertices(featureClass.Tolerance))
                {
                    mapInterface.WriteMessage(Properties.Resources.DuplicateAdjacentVerticesRemoved);
                }

                // create the new feature
                newFeature = featureClass.CreateFeature();
                // The feature is returned with its geometry set; this method makes no call that
                // writes it to the class.
                newFeature.Geometry = lineString;
                return newFeature;
            }
            catch (IMException imException)
            {
                // IMException, IndustryModelException and NullReferenceException are each reported
                // with the same prefix and give null; any other exception leaves the method.
                mapInterface.WriteMessage(Properties.Resources.ErrorCreatingLinestring + "\n" + imException.Message);
                return null;
            }
            catch (IndustryModelException industryModelException)
            {
                mapInterface.WriteMessage(Properties.Resources.ErrorCreatingLinestring + "\n" + industryModelException.Message);
                return null;
            }
            catch (NullReferenceException nullReferenceException)
            {
                mapInterface.WriteMessage(Properties.Resources.ErrorCreatingLinestring + "\n" + nullReferenceException.Message);
                return null;
            }
        }

        /// <summary>
        /// Liefert bevorzugte Element-Art, basierter Behaelter
        /// </summary>
        /// <returns>Element-Art (inbes. auch Fehler- und NULL-Behaelter)</returns>
        public override MapLogic.Members GetDigitizeMember()
        {
            return MapLogic.Members.DigitizeLineString;
        }
    }
}
